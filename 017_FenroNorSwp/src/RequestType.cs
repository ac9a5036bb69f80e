/*
 * Names the request kinds with fixed values 0 to 8, keeping each member's number stable.
 */
namespace FenroNor.Swp
{
    public enum RequestType
    {
        Activation = 0,
        SwappedActivation = 1,
        CheckUpdate = 2,
        Download = 3,
        DownloadURL = 4,
        NetworkActivation = 5,
        NetworkSwappedActivation = 6,
        NetworkLicenseUpdate = 7,
        LicenseInfo = 8
    }
}
