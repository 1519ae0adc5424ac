/*
 * Which table of the EdgeOCR mapping setting a view shows.
 */
namespace ConMasClient.ViewModels
{
    public enum TableToViewEnum
    {
        OutputTable,
        MatchingTable,
    }
}
