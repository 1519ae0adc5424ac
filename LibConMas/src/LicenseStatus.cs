/// <summary>
/// Carries three boolean license flags; it holds data only and has no logic.
/// </summary>
public class LicenseStatus
{
    public bool Excel { get; set; }
    public bool ScanditLimitted { get; set; }
    public bool EdgeOcrLimitted { get; set; }
}
