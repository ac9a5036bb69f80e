/*
 * Holds one client's license as tracked by the server: who asked (endpoint, application, version,
 * user, machine) and which license ID. The subscription and rental dates, version range and
 * validity flag are filled in later through setters. Liveness works by ticks: the constructor
 * stamps _lastConfirmTime, ConfirmLicense refreshes it, and Expired turns true once more than 10
 * seconds pass without a refresh. GetAsString turns the license into one pipe-separated line for
 * the response, so VersionsInterval must be set before it is called.
 */
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Net;
using System.Text;

namespace FenroNor.Swp
{
    public class ClientLicense : PLSResponse
    {
        #region Private Fields
        private readonly IPEndPoint _clientEndPoint;
        private readonly string _applicationName;
        private readonly string _licenseID;
        private readonly string _appVersion;
        private readonly string _user;
        private readonly string _machineName;
        private readonly DateTime _creationTime;
        /// <summary>
        /// Stored as DateTime.Now ticks (100 ns units) so Expired can subtract it directly from the
        /// current ticks.
        /// </summary>
        private long _lastConfirmTime;
        /// <summary>
        /// Milliseconds; 10000 means a client must confirm at least every 10 seconds.
        /// </summary>
        private const int LicenseExpireTimeout = 10000;
        #endregion Private Fields
        #region Constructors

        /// <summary>
        /// Stays false until a caller sets IsValid.
        /// </summary>
        private bool _isValid = false;
        private DateTime? _rentalStartDate = null;
        private DateTime? _rentalEndDate = null;
        private VersionsInterval _versionsInterval = null;
        private DateTime? _subscriptionEndDate = null;

        public ClientLicense(IPEndPoint clientEndPoint, string applicationName, string licenseID, string appVersion, string user, string machineName)
        {
            // The endpoint address and licenseID are dereferenced here, so a null for either
            // throws before any field is set.
            Log.Debug($"[ClientLicense] - IP: {clientEndPoint.Address.ToString()}; appName: {applicationName}; licId: {licenseID.ToString()}; appVersion: {appVersion}");

            _clientEndPoint = clientEndPoint;
            _applicationName = applicationName;
            _licenseID = licenseID;
            _appVersion = appVersion;
            _user = user;
            _machineName = machineName;
            _lastConfirmTime = DateTime.Now.Ticks;
            _creationTime = DateTime.Now;
        }

        #endregion Constructors
        #region Public Methods

        //This method is called next time i get the license status. When the client calls again PLS, the license state is updated, resetting the timer in _lastConfirmTimer...
        public void ConfirmLicense()
        {
            // Restarts the 10-second window that Expired measures.
            _lastConfirmTime = DateTime.Now.Ticks;
        }
        #endregion Public Methods

        #region Overrides

        /// <summary>
        /// Field order is ID|subscription end|rental start|rental end|lowest|highest|lowest
        /// description|highest description: eight fields and seven separators. A reader must split
        /// on the same order.
        /// </summary>
        public override string GetAsString()
        {
            StringBuilder resultBuilder = new StringBuilder();

            resultBuilder.Append(_licenseID);
            resultBuilder.Append('|');
            resultBuilder.Append(DateToString(SubscriptionEndDate));
            resultBuilder.Append('|');
            resultBuilder.Append(DateToString(RentalStartDate));
            resultBuilder.Append('|');
            resultBuilder.Append(DateToString(RentalEndDate));
            resultBuilder.Append('|');
            // Dereferenced without a check, so a null VersionsInterval throws here.
            resultBuilder.Append(VersionsInterval.LowestVersion);
            resultBuilder.Append('|');
            resultBuilder.Append(VersionsInterval.HighestVersion);
            resultBuilder.Append('|');
            resultBuilder.Append(VersionsInterval.LowestVersionDescription);
            resultBuilder.Append('|');
            resultBuilder.Append(VersionsInterval.HighestVersionDescription);

            return resultBuilder.ToString();
        }

        /// <summary>
        /// Returns only the license ID, unlike GetAsString, which gives the full line.
        /// </summary>
        public override string ToString()
        {
            return _licenseID;
        }

        #endregion Overrides

        #region Public Properties

        public IPEndPoint ClientEndPoint
        {
            get { return _clientEndPoint; }
        }

        public string ApplicationName
        {
            get { return _applicationName; }
        }

        public string License
        {
            get { return _licenseID; }
        }

        public bool Expired
        {
            // Example: confirmed at tick T and read 12 s later, the difference is 120,000,000
            // ticks, or 12000 ms, which is more than 10000, so Expired is true. At exactly 10000
            // ms it is still false because the test is strict.
            get { return TimeSpan.FromTicks(DateTime.Now.Ticks - _lastConfirmTime).TotalMilliseconds > LicenseExpireTimeout; }
        }

        public DateTime CreationTime
        {
            get { return _creationTime; }
        }

        public string Version
        {
            get { return _appVersion; }
        }

        public string UserName
        {
            get { return _user; }
        }

        public string MachineName
        {
            get { return _machineName; }
        }

        public DateTime? SubscriptionEndDate
        {
            get { return _subscriptionEndDate; }
            set { _subscriptionEndDate = value; }
        }

        public DateTime? RentalStartDate
        {
            get { return _rentalStartDate; }
            set { _rentalStartDate = value; }
        }

        public DateTime? RentalEndDate
        {
            get { return _rentalEndDate; }
            set { _rentalEndDate = value; }
        }

        public VersionsInterval VersionsInterval
        {
            get { return _versionsInterval; }
            set { _versionsInterval = value; }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

        #endregion Public Properties

        #region Private Fields
        private static readonly ILog Log = LogManager.GetLogger(typeof(ClientLicense));
        #endregion Private Fields
    }
}
