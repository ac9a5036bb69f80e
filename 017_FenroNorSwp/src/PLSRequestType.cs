/*
 * Names the request kinds with fixed integer values 0 to 10, so each member's number stays stable.
 */
namespace FenroNor.Swp
{
    public enum PLSRequestType
    {
        GetLicense = 0,
        ConfirmLicense = 1,
        ReleaseLicense = 2,
        LicenseChangedNotification = 3,
        GetProductsLicensesStatus = 4,
        GeLicensesUpdateIsNeeded = 5,
        UpdateLicensesNow = 6,
        GetServiceHostName = 7,
        BorrowLicense = 8,
        ReturnBorrowedLicense = 9,
        ConfirmBorrowedLicense = 10
    }
}
