/*
 * Holds a client ID, a tenant ID and an integer AllowSso setting, given once for the app side and
 * once again for the manager side.
 */
namespace ConMasManager.Models
{
    public interface ISystemMeIdModel
    {
        string AppClientId { get; set; }
        string AppTenantId { get; set; }
        int AppAllowSso { get; set; }

        string ManagerClientId { get; set; }
        string ManagerTenantId { get; set; }
        int ManagerAllowSso { get; set; }
    }
}
