namespace FenroNor.Swp
{
    /// <summary>
    /// Contains all response status codes from underlying interfaces.
    /// </summary>
    public enum StatusCode 
    { 
        /// <summary>
        /// Codes fall in ranges: 210s request validation, 220s acquire and activation state, 230s
        /// to 250s network, borrow and server results, 260s update and download progress, 270s
        /// availability and local errors, 280s borrow and connection errors, 290s general results.
        /// </summary>
        InvalidSerialNumber = 210,
        InvalidVersion = 211,
        InvalidProduct = 212,
        UnknownSerialNumber = 213,
        InvalidHardwareId = 214,
        SwappedActivationExists = 215,
        /// <summary>
        /// Version is not valid
        /// </summary>
        NotSupportedVersion = 216,
        /// <summary>
        /// Product is not Active
        /// </summary>
        InactiveLicense = 217,
        OutOfRentalPeriod = 218,
        AcquireSucceeded = 220,
        AcquireFailed = 221,
        AcquireLost = 222,
        NoLicenseAvailable = 223,
        /// <summary>
        /// Product is not Isued
        /// </summary>
        NotActivated = 225,
        /// <summary>
        /// In old swp this is product not licensed
        /// </summary>
        Activated = 226,
        /// <summary>
        /// ProductStatus.Swapped takes this value, so changing it changes that COM-visible status
        /// too.
        /// </summary>
        Swapped = 227,
        /// <summary>
        /// Product is disabled from remote server. Should stop working and delete license.
        /// </summary>
        Disabled = 228,
        ProductNotLicensed = 230,
        NoFreeLicense = 231,
        /// <summary>
        /// New License is available.
        /// Note: This is similar with NotActivated.
        /// </summary>
        NewLicenseAvailable = 232,
        ACPServerUnreachable = 233,
        LicenseActivatedForAnotherHwd = 234,
        InvalidMasterNwLicenseSerialNumber = 235,
        MasterNwLicenseNotActivated = 236,
        SerialNumberAlreadyExported = 237,
        NoMasterNwLicense = 238,
        BorrowedLicenseInvalid = 239,
        ProductHasNoLicensesToBorrow = 240,
        ProductVersionNotLicensed = 241,
        /// <summary>
        /// Maps to ProductStatus.RentalExpired; keep the two in step.
        /// </summary>
        RentalExpired = 242,
        Acquired = 250,
        ServerError = 251,
        ServerUnreachable = 252,
        Lost = 253,
        ProductFailedLicensesToBorrow = 254,
        ProductFailedLicensesToImport = 255,
        CheckUpdateStarted = 260,
        CheckUpdateCompleted = 261,
        CheckUpdateFailed = 262,
        DownloadStarted = 263,
        DownloadCompleted = 264,
        DownloadFailed = 265,
        LicenseDisabled = 266,
        Available = 270,
        NotAvailableForProduct = 271,
        /// <summary>
        /// Product is already confitmed locally
        /// </summary>
        Confirmed = 272,
        NewAvailable = 273,
        EmptySerialNumber = 275,
        LicensesServerUnreachable = 276,
        FailedToExportLicense = 277,
        ProductLicenseNotInitialized = 278,
        ActivationProblem = 279,
        /// <summary>
        /// If error occurs while borrowing product license and it is not defined properly.
        /// </summary>
        BorrowingProductLicenseNotPossible = 280,
        NoBorrowedProductLicense = 281,
        CheckUpdateError = 282,
        ServerNotAvailable = 283,
        ProxyAuthenticationRequired = 284,
        ServerConnectionError = 285,
        CurrentSerialNumberEqualsSerialNumber = 286,
        NotSupportedVersionForActivation = 287,
        InvalidVersionForActivation = 288,
        /// <summary>
        /// Ok, UndefinedError and None sit at the top of the range, apart from the specific codes.
        /// </summary>
        Ok = 296,
        UndefinedError = 298,
        None = 299
    }

}
