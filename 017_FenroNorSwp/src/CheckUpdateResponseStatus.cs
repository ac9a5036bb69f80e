/*
 * Lists the three possible outcomes of an update check.
 */
namespace FenroNor.Swp
{
    public enum CheckUpdateResponseStatus
    {
        NewVersionLicenseSupport,
        NewVersionNoLicenseSupport,
        NoNewVersion
    }
}
