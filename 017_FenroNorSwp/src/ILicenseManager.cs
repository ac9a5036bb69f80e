using FenroNor.PlantToolsCommon;
using System;
using System.Runtime.InteropServices;

namespace FenroNor.Swp
{
    /// <summary>
    /// ILicenseManager interface describes the public members of the LicenseManager class.
    /// LicenseManager provides methods and properties for managing product licenses.
    /// </summary>
    [Guid("b1d376d3-0680-4468-bb29-cc8a9f79eef4")]
    [ComVisible(true)]
    public interface ILicenseManager
    {
        #region PROPERTIES
        /// <summary>
        /// Gets settings related to remote connection with the server.
        /// </summary>
        IConnectionSettings ConnectionSettings { get; set; }

        /// <summary>
        /// Gets info about current license status.
        /// </summary>
        string LicenseInfo { get; }

        /// <summary>
        /// Get Trial Uses left.
        /// </summary>
        [Obsolete("Use TrialDaysLeft instead")] 
        int TrialUsesLeft { get; }

        /// <summary>
        /// Get trial days left.
        /// </summary>
        int TrialDaysLeft { get; }


        /// <summary>
        /// Get current product serial number.
        /// </summary>
        string CurrentSerialNumber { get; }

        /// <summary>
        /// Get serial expiration date.
        /// </summary>
        string ExpirationDate { get; }

        /// <summary>
        /// Determines if product activation is allowed.
        /// </summary>
        bool IsActivationAllowed { get; }

        /// <summary>
        /// Determines if check for update is allowed.
        /// </summary>
        bool IsCheckForUpdateAllowed { get; }

        /// <summary>
        /// Determines if license export is allowed.
        /// </summary>
        bool IsExportAllowed { get; }

        /// <summary>
        /// Determines if license import is allowed.
        /// </summary>
        bool IsImportAllowed { get; }

        /// <summary>
        /// Determines if product license is valid.
        /// </summary>
        bool IsLicenseValid { get; }

        /// <summary>
        /// Determines if product license borrow is allowed/possible.
        /// </summary>
        bool IsBorrowLicenseAllowed { get; }

        /// <summary>
        /// Determines if product license return is allowed/possible.
        /// </summary>
        bool IsReturnBorrowLicenseAllowed { get; }
        #endregion

        #region EVENTS
        /// <summary>
        /// CLR event arises if network license is lost.
        /// </summary>
        event EventHandler NetworkLicenseLost;

        /// <summary>
        /// CLR event arises when the status of the product is changed.
        /// </summary>
        event EventHandler<ProductStatusChangedEventArgs> ProductStatusChanged;
        #endregion

        #region METHODS
        /// <summary>
        /// Initialization method.
        /// </summary>
        /// <param name="serverUrl">Specifies server url.</param>
        /// <param name="productName">Specifies product name.</param>
        /// <param name="productVersion">Specifies product version.</param>
        /// <param name="licenseFile">Specifies license store file.</param>
        /// <param name="connectionSettings">Specifies connection settings.</param>
        /// <param name="hklmRegistryKeyPath">Specifies the local machine registry key path for defining the license repository path.</param>
        void Init(string serverUrl, string productName, string productVersion,
            string licenseFile, IConnectionSettings connectionSettings, string hklmRegistryKeyPath = null);

        /// <summary>
        /// Method that enables logging.
        /// </summary>
        /// <param name="xmlConfigFile">Specifies log4net configuration file.</param>
        /// <returns>True if successful.</returns>
        bool EnableLogging(string xmlConfigFile);

        /// <summary>
        /// Activates the product.
        /// </summary>
        void Activate();

        /// <summary>
        /// Activates product and makes main window to be opened from screen center.
        /// </summary>
        /// <param name="centerScreen">True is main screen should be opened from screen center.</param>
        void Activate(bool centerScreen);

        /// <summary>
        /// Checks product license silently.
        /// </summary>
        /// <param name="runCheckImmediately">Specifies if license check will be executed immediately or with predefined time interval.</param>
        void CheckLicense(bool runCheckImmediately = false);

        /// <summary>
        /// Checks product license.
        /// </summary>
        /// <param name="silent">Specifies if check will run silently.</param>
        /// <param name="checkNow">Specifies if license check will be executed immediately or with predefined time interval.</param>
        /// <param name="runCheckImmediately">Specifies if license check will start as new thread.</param>
        void CheckLicense(bool silent, bool checkNow, bool runCheckImmediately = false);

        /// <summary>
        /// Exports the license of the product in XML format.
        /// </summary>
        /// <param name="file">File to export XML to.</param>
        void ExportLicense(string file);

        /// <summary>
        /// Imports the license in XML format.
        /// </summary>
        /// <param name="file">File to import XML from.</param>
        void ImportLicense(string file);

        /// <summary>
        /// Method for releasing network license.
        /// </summary>
        void ReleaseNetworkLicenseIfUsed();

        /// <summary>
        /// Method that borrows license from master to client computer where product is running. Client and Master are connected within Local area network (LAN).
        /// </summary>
        void BorrowLicense();

        /// <summary>
        /// Method that borrows license from master to client computer where product is running. Client and Master are connected within Local area network (LAN).
        /// </summary>
        /// <param name="serverName">Specifies host name of the lic. server.</param>
        /// <param name="userName">Specifies user who is borrowing license.</param>
        /// <param name="machineName">Specifies machine where license will be borrowed.</param>
        void BorrowLicense(string serverName, string userName, string machineName);

        /// <summary>
        /// Method that returns borrowed license from client back to master computer.
        /// </summary>
        void ReturnBorrowedLicense();

        /// <summary>
        /// Method that returns borrowed license from client back to master computer.
        /// </summary>
        /// <param name="serverName">Specifies host name of the lic. server.</param>
        void ReturnBorrowedLicense(string serverName);

        /// <summary>
        /// Executes cleaning data before terminating.
        /// </summary>
        void Dispose();

        #endregion
    }
}
