/*
 * Holds the numeric ids of the licence manager's message dialogs, in one enum nested under the
 * tool's class.
 */
namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Identifiers of the plant tools' message dialogs, grouped by tool; a dialog's number keys its
    /// "do not show again" state, so each must stay unique and stable.
    /// </summary>
    public static class PlantToolT
    {
        /// <summary>
        /// Dialogs of the licensing (the licence manager's messages).
        /// </summary>
        public static class ToolPowerUser
        {
            /// <summary>
            /// Only the first member has an explicit value (1000), and each following member is one
            /// higher. Inserting or reordering members therefore renumbers every member after that
            /// point, so a new member belongs at the end or needs an explicit value.
            /// </summary>
            public enum EngineeringChoice
            {
                AcquireFailed = 1000,
                ActivationProblem,
                BorrowedLicenseAutomaticallyReturned,
                BorrowedLicenseEndDateExpired,
                BorrowedLicenseNotValid,
                BorrowedLicenseNotValidForProductVersion,
                BorrowingProductLicenseFailed,
                BorrowingProductLicenseNotPossible,
                CheckUpdateError,
                CurrentSerialNumberEqualsSerialNumber,
                Disabled,
                DisabledStatus,
                DoSingleLicenseExport,
                DoSingleLicenseImport,
                EmptySerialNumber,
                FailedToExportLicense,
                FailedToImportLicense,
                InvalidHardwareId,
                InvalidSerialNumber,
                InvalidVersion,
                InvalidVersionForActivation,
                LicenseDisabled,
                /// <summary>
                /// Counting from AcquireFailed at 1000, this member is 1022.
                /// </summary>
                LicensesServerUnreachable,
                LostNetworkLicense,
                NoBorrowedProductLicense,
                NoLicenseAvailable,
                NoMasterNetworkLicense,
                NotSupportedVersionForActivation,
                OtherFailure,
                OutOfRentalPeriod,
                ProductHasNoLicensesToBorrow,
                ProductLicenseNotInitialized,
                ProductNotLicensed,
                ProductVersionNotLicensed,
                ProxyAuthenticationRequired,
                RentalExpired,
                RentalExpiredStatus,
                ReturnBorrowingProductLicenseFailed,
                SerialNumberAlreadyExported,
                ServerConnectionError,
                ServerError,
                ServerNotAvailable,
                ServerUnreachable,
                SingleLicenseActiveInUse,
                SubscriptionExpirationDateNotification,
                SwappedActivationExists,
                SwappedStatus,
                UnknownSerialNumber,
                VersionSupportQuery,
                VersionSupportWarning,
                /// <summary>
                /// The last member, 1050, making 51 ids in the range 1000 to 1050.
                /// </summary>
                VersionSupportedInfo
            }
        }
    }
}
