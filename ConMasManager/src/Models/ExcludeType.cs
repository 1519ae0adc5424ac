/*
 * Lists three exclusion kinds; numbering starts at 1, so 0 matches none.
 */
namespace ConMasManager.Models
{
    public enum ExcludeType
    {
        Week = 1,
        Date = 2,
        Holiday = 3,
    }
}
