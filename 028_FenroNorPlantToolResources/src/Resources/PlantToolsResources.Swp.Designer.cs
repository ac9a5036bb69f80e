// Strings that FenroNor.Swp (017) reads and no designer file of the first commit declared.
namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string Msg_AcquireFailed {
            get {
                return ResourceManager.GetString("Msg_AcquireFailed", resourceCulture);
            }
        }
        
        public static string Msg_ActivateSwappedWithEqualSerialNumber {
            get {
                return ResourceManager.GetString("Msg_ActivateSwappedWithEqualSerialNumber", resourceCulture);
            }
        }
        
        public static string Msg_ActivationOK {
            get {
                return ResourceManager.GetString("Msg_ActivationOK", resourceCulture);
            }
        }
        
        public static string Msg_ActivationProblem {
            get {
                return ResourceManager.GetString("Msg_ActivationProblem", resourceCulture);
            }
        }
        
        public static string Msg_ActivationProblemWithStatusCode {
            get {
                return ResourceManager.GetString("Msg_ActivationProblemWithStatusCode", resourceCulture);
            }
        }
        
        public static string Msg_ActivationProblem_Content0 {
            get {
                return ResourceManager.GetString("Msg_ActivationProblem_Content0", resourceCulture);
            }
        }
        
        public static string Msg_AppCannotStart {
            get {
                return ResourceManager.GetString("Msg_AppCannotStart", resourceCulture);
            }
        }
        
        public static string Msg_BorrowLicenseSucceeded {
            get {
                return ResourceManager.GetString("Msg_BorrowLicenseSucceeded", resourceCulture);
            }
        }
        
        public static string Msg_BorrowedLicenseAutomaticallyReturned {
            get {
                return ResourceManager.GetString("Msg_BorrowedLicenseAutomaticallyReturned", resourceCulture);
            }
        }
        
        public static string Msg_BorrowedLicenseEndDateExpired {
            get {
                return ResourceManager.GetString("Msg_BorrowedLicenseEndDateExpired", resourceCulture);
            }
        }
        
        public static string Msg_BorrowedLicenseNotValidAnymore {
            get {
                return ResourceManager.GetString("Msg_BorrowedLicenseNotValidAnymore", resourceCulture);
            }
        }
        
        public static string Msg_BorrowedLicense_VersionNotSupported {
            get {
                return ResourceManager.GetString("Msg_BorrowedLicense_VersionNotSupported", resourceCulture);
            }
        }
        
        public static string Msg_BorrowingProductLicenseNotPossible {
            get {
                return ResourceManager.GetString("Msg_BorrowingProductLicenseNotPossible", resourceCulture);
            }
        }
        
        public static string Msg_BorrowingProductLicenseNotPossible_Content0 {
            get {
                return ResourceManager.GetString("Msg_BorrowingProductLicenseNotPossible_Content0", resourceCulture);
            }
        }
        
        public static string Msg_CheckUpdateError {
            get {
                return ResourceManager.GetString("Msg_CheckUpdateError", resourceCulture);
            }
        }
        
        public static string RentalPeriod {
            get {
                return ResourceManager.GetString("RentalPeriod", resourceCulture);
            }
        }
        
        public static string ReturnBorrowLicenseForm_LicenseServerName {
            get {
                return ResourceManager.GetString("ReturnBorrowLicenseForm_LicenseServerName", resourceCulture);
            }
        }
        
        public static string ReturnBorrowLicenseForm_ReturnLicenseBtn {
            get {
                return ResourceManager.GetString("ReturnBorrowLicenseForm_ReturnLicenseBtn", resourceCulture);
            }
        }
        
        public static string ReturnBorrowLicenseForm_Title {
            get {
                return ResourceManager.GetString("ReturnBorrowLicenseForm_Title", resourceCulture);
            }
        }
        
        public static string ReturnBorrowedLicense {
            get {
                return ResourceManager.GetString("ReturnBorrowedLicense", resourceCulture);
            }
        }
        
        public static string ReturnBorrowedLicenseMenuText {
            get {
                return ResourceManager.GetString("ReturnBorrowedLicenseMenuText", resourceCulture);
            }
        }
    }
}
