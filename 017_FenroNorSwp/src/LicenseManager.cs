/*
 * Keeps one product's license state and runs the server calls and dialogs around it: a trial, a
 * single license activated against an activation server, a license acquired from a network license
 * server, or one borrowed from that server. The state sits in a LicenseData record stored twice,
 * as encrypted XML in a file and as encrypted delimited text in a registry value. SaveLicenseData
 * writes both only when the record differs from its SaveCopy, then runs a silent CheckLicense
 * through the static Instance. InitInternal must run first and needs a record that
 * InitializeLicense has already written.
 */
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.Swp
{
    /// <summary>
    /// Static fields (_instance, _isInUse, the dialog suppression list and the session expiration
    /// flag) are shared by every object of this class. Each parameterless construction and each
    /// first InitInternal call makes that object Instance. SaveLicenseData and ImportLicense use
    /// Instance for their follow-up work.
    /// </summary>
    [Guid("40757F67-7CB3-45DF-8661-F7F78E3739D5")]
	[ComVisible(true)]
	public class LicenseManager : IDisposable, ILicenseManager
	{
		#region Private fields

		/// <summary>
		/// Only TrialUsesLeft reads this value: with ProductRuns at 30 it reports 70.
		/// </summary>
		private const int MaxRuns = 100;
		/// <summary>
		/// Default registry root. InitInternal and InitializeLicense append the product name to it
		/// when no key path is given, so each product gets its own subkey.
		/// </summary>
		private const string HKLMDefaultRegKey = @"HKEY_LOCAL_MACHINE\Software\FenroNor\PlantTools\";

		private string _productName;

        private string _productVersion;

        private string _licFile;

		private string _serverUrl;

		private string _registryKey;

        private IConnectionSettings _connSettings;

		private LicenseData _currentLicenseData;

		/// <summary>
		/// Backing field of UseNetworkLicense. LoadNetworkLicenseInfoFromRegistry assigns it
		/// directly, bypassing the setter, so loading does not write the value straight back to the
		/// registry.
		/// </summary>
		private bool _useNetworkLicense;

        /// <summary>
        /// Acquirer for the network license. AcquireNetworkLicense creates it and keeps reusing it
        /// while the server address matches, and ReleaseNetworkLicenseInternal sets it to null.
        /// Many properties read the network record from it while UseNetworkLicense is set.
        /// </summary>
        private NetworkLicenseAcquirer _nwLicenseAcq;

		private Form _owner;

		/// <summary>
		/// Kept so ShowActivationForm can skip opening a second form while this one is still
		/// visible.
		/// </summary>
		private ActivationForm _activationForm;

        /// <summary>
        /// Set once the activation form has been requested for a Trial record. CheckLicense asks
        /// for the form in Trial status only while this is false, so at most once per manager
        /// object.
        /// </summary>
        private bool _activationFormShownInTrialMode = false;

		/// <summary>
		/// Set by InitInternal. Later InitInternal calls return at once, and the public operations
		/// check it before doing anything.
		/// </summary>
		private bool _initialized = false;

		/// <summary>
		/// Days left in the trial, as ApplyLicenseDateRules computed them at start. It stays 0
		/// unless the record is a running trial.
		/// </summary>
		private int _trialDaysLeft = 0;

        /// <summary>
        /// True once StartCheckLicenseInfo has started a server check, or once an activation has
        /// filled the record from its response. CheckLicense with checkNow clears it so another
        /// check can start.
        /// </summary>
        private bool _licenseInfoChecked = false;

        /// <summary>
        /// The pending license-info request. Its completion and failure handlers set the field back
        /// to null.
        /// </summary>
        private CheckLicenseInfoOperation _checkLicenseInfoOp;

		private bool _hideContinueBtnOnTrialOver = false;

		private bool _hideTrialExpiredMessage = false;

		/// <summary>
		/// Dialog ids already shown in this process, shared by all instances. DoNotShowSoonAgain
		/// adds an id on its first show. ClearDoNotShowSoonAgainDialog empties the list when
		/// CheckLicense finds an Active single license.
		/// </summary>
		private static List<int> _doNotShowSoonAgainList = new List<int>();

		#endregion Private fields
        
        // Internal settings
        private const int NetworkLicenseServerPort = 19801;
        /// <summary>
        /// Name of the binary registry value that holds the encrypted record text. The next three
        /// names hold the network settings written by SaveNetworkLicenseInfoToRegistry.
        /// </summary>
        private const string SettingsRegValName = "Settings";
        private const string UseNetworkLicenseRegValName = "UseNetworkLicense";
        private const string NetworkLicenseServerAddressRegValName = "NetworkLicenseServerAddress";
        private const string NetworkLicenseExpirationDateInfoShownRegValName = "NetworkLicenseExpirationDateInfoShown";
        /// <summary>
        /// Used twice in FileDialogLicenseFilter, once for each placeholder of the filter text.
        /// </summary>
        private const string LicenseFileExtension = "lic";
        /// <summary>
        /// Starting value, replaced by LoadNetworkLicenseInfoFromRegistry. That method uses the
        /// same host name as its default when the registry value is missing.
        /// </summary>
        private string _networkLicenseServerAddress = "localhost";
        private bool _networkLicenseExpirationDateInfoShown = false;
        /// <summary>
        /// Result of the last version-range check. IsLicenseValid, IsExportAllowed,
        /// IsCheckForUpdateAllowed and IsBorrowedLicenseValid all require it. Both check methods
        /// set it to true before testing, so it is false only after a failed test.
        /// </summary>
        private bool _currentVersionSupported = true;
        /// <summary>
        /// While true, SaveLicenseData returns without writing. InitInternal holds it during
        /// loading, so status changes made by ApplyLicenseDateRules are written once at the end.
        /// Those changes still raise messages and ProductStatusChanged; only their saves are
        /// deferred. ReleaseSingleLicenseInternal also checks it.
        /// </summary>
        private static bool _isInUse = false;
        /// <summary>
        /// The most recently registered manager. SaveLicenseData reaches the live object through it
        /// for its follow-up CheckLicense. InitInternal resets it to null when loading fails.
        /// </summary>
        private static LicenseManager _instance = null;
        /// <summary>
        /// Static, so the subscription expiration notice is offered at most once per process,
        /// however many checks or instances run.
        /// </summary>
        private static bool _subscriptionExpirationInfoShownInSession = false;
        /// <summary>
        /// Days until the subscription expires, set by CheckSubscriptionExpirationDate. The large
        /// start value keeps IsCheckForUpdateAllowed's negative-days test passing until an
        /// expiration date has been evaluated.
        /// </summary>
        private int _subscriptionTotalDays = 999999;
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Raised with this manager as sender when the acquirer reports that the network license
        /// was lost.
        /// </summary>
        public event EventHandler NetworkLicenseLost;
        /// <summary>
        /// Raised after the current record's status changes. OnLicenseDataProductStatusChanged
        /// raises it after showing any message and before saving.
        /// </summary>
        public event EventHandler<ProductStatusChangedEventArgs> ProductStatusChanged;
        /// <summary>
        /// Snapshot of a license borrowed from a network license server: the borrowed key, the
        /// master license it came from, the borrow period, the server address, the product version
        /// it was borrowed for, and the licensed version range. LicenseData stores it as one
        /// comma-separated field and compares it field by field.
        /// </summary>
        public class BorrowedLicenseData
		{
			public string License { get; set; }
			public string MasterNetworkLicense { get; set; }
			public DateTime StartDate { get; set; }
			public DateTime EndDate { get; set; }
            public string NetworkLicenseServerAddress { get; set; }
            public string Version { get; set; }
            public string LowestVersion { get; set; }
			public string HighestVersion { get; set; }
			public string LowestVersionDescription { get; set; }
			public string HighestVersionDescription { get; set; }
			/// <summary>
			/// Builds an independent copy through StringCopy for each text field. LicenseData.Copy
			/// uses it so that SaveCopy does not share this object with the live record.
			/// </summary>
			public BorrowedLicenseData Copy()
			{
				BorrowedLicenseData copy = new BorrowedLicenseData()
				{
					License = License.StringCopy(),
					MasterNetworkLicense = MasterNetworkLicense.StringCopy(),
					StartDate = StartDate,
					EndDate = EndDate,
					NetworkLicenseServerAddress = NetworkLicenseServerAddress.StringCopy(),
                    Version = Version.StringCopy(),
                    LowestVersion = LowestVersion.StringCopy(),
					HighestVersion = HighestVersion.StringCopy(),
					LowestVersionDescription = LowestVersionDescription.StringCopy(),
					HighestVersionDescription = HighestVersionDescription.StringCopy()
				};
				return copy;
			}
			/// <summary>
			/// Field-by-field equality. Text fields compare through CompareStrings, ignoring case
			/// under the current culture; dates compare exactly. A null argument is never equal.
			/// </summary>
			public bool Compare(BorrowedLicenseData second)
			{
				if (second == null) return false;
				return (License.CompareStrings(second.License, StringComparison.CurrentCultureIgnoreCase) &&
					   MasterNetworkLicense.CompareStrings(second.MasterNetworkLicense, StringComparison.CurrentCultureIgnoreCase) &&
					   StartDate == second.StartDate &&
					   EndDate == second.EndDate &&
					   NetworkLicenseServerAddress.CompareStrings(second.NetworkLicenseServerAddress, StringComparison.CurrentCultureIgnoreCase) &&
                       Version.CompareStrings(second.Version, StringComparison.CurrentCultureIgnoreCase) &&
                       LowestVersion.CompareStrings(second.LowestVersion, StringComparison.CurrentCultureIgnoreCase) &&
					   HighestVersion.CompareStrings(second.HighestVersion, StringComparison.CurrentCultureIgnoreCase) &&
					   LowestVersionDescription.CompareStrings(second.LowestVersionDescription, StringComparison.CurrentCultureIgnoreCase) &&
					   HighestVersionDescription.CompareStrings(second.HighestVersionDescription, StringComparison.CurrentCultureIgnoreCase));
			}
			/// <summary>
			/// Hides object.Equals(object, object) within this type, and both operators call it.
			/// Two nulls are equal and one null is not; otherwise both arguments are cast and
			/// compared with Compare.
			/// </summary>
			public static bool Equals(object first, object second)
			{
				if (first == null && second == null) { return true; }
				if (first == null) { return false; }
				if (second == null) { return false; }
				return ((BorrowedLicenseData)first).Compare((BorrowedLicenseData)second);
			}
			/// <summary>
			/// Only another BorrowedLicenseData can be equal; any other object, and null, gives
			/// false.
			/// </summary>
			public override bool Equals(object second)
			{
				if (second == null) { return false; }
				return ((second is BorrowedLicenseData) && Compare((BorrowedLicenseData)second));
			}
			public static bool operator != (BorrowedLicenseData first, BorrowedLicenseData second)
			{
				return !(Equals((object)first, (object)second));
			}
			public static bool operator ==(BorrowedLicenseData first, BorrowedLicenseData second)
			{
				return Equals((object)first, (object)second);
			}
			/// <summary>
			/// Folds each field in as hash = (3 * hash) XOR fieldHash, because * binds tighter than
			/// ^. Starting from 7, the first step gives 21 XOR the hash of License. Null or empty
			/// strings contribute 0, and overflow wraps in the default unchecked context.
			/// </summary>
			public override int GetHashCode()
			{
				int hash = 7;
				hash = 3 * hash ^ (String.IsNullOrEmpty(License) ? 0 : License.GetHashCode());
				hash = 3 * hash ^ (String.IsNullOrEmpty(MasterNetworkLicense) ? 0 : MasterNetworkLicense.GetHashCode());
				hash = 3 * hash ^ StartDate.GetHashCode();
				hash = 3 * hash ^ EndDate.GetHashCode();
				hash = 3 * hash ^ (String.IsNullOrEmpty(NetworkLicenseServerAddress) ? 0 : NetworkLicenseServerAddress.GetHashCode());
                hash = 3 * hash ^ (String.IsNullOrEmpty(Version) ? 0 : Version.GetHashCode());
                hash = 3 * hash ^ (String.IsNullOrEmpty(LowestVersion) ? 0 : LowestVersion.GetHashCode());
				hash = 3 * hash ^ (String.IsNullOrEmpty(HighestVersion) ? 0 : HighestVersion.GetHashCode());
				hash = 3 * hash ^ (String.IsNullOrEmpty(LowestVersionDescription) ? 0 : LowestVersionDescription.GetHashCode());
				hash = 3 * hash ^ (String.IsNullOrEmpty(HighestVersionDescription) ? 0 : HighestVersionDescription.GetHashCode());
				return hash;
			}
		}

		/// <summary>
		/// The persisted license record. SaveFileLicense writes it as XML and GetAsString writes it
		/// as '|'-separated text for the registry. LoadFileLicense and FromString read it back.
		/// SaveLicenseData compares it against SaveCopy to decide whether a write is needed.
		/// </summary>
		[Serializable]
		public class LicenseData
		{
			private const char Separator = '|';
			private const char BorrowedLicenseSeparator = ',';
			/// <summary>
			/// Prefixes that tag the optional fields from position 10 onward in the text form.
			/// FromString finds each of these fields by its prefix, not by its position.
			/// </summary>
			private const string RentalStartDateMarker = "RSD";
			private const string RentalEndDateMarker = "RED";
			private const string BorrowedLicenseMarker = "BORROWED";
			private const string LowestVersionMarker = "LV";
			private const string HighestVersionMarker = "HV";
			private const string LowestVersionDescriptionMarker = "LVD";
			private const string HighestVersionDescriptionMarker = "HVD";
			private const string TotalTrialDaysMarker = "TRIAL";
			private const string CurrentUserMarker = "CU";
			private string _productName;

			private string _productSN = String.Empty;

			private string _productRC = String.Empty;

			private string _productAC = String.Empty;

			private int _productRuns = 0;
				
			/// <summary>
			/// New records start as Trial. Status changes go through the ProductStatus setter so
			/// that subscribers see them.
			/// </summary>
			private ProductStatus _productStatus = ProductStatus.Trial;

			private DateTime _installUtcDateTime = DateTime.MinValue;

			private DateTime _lastUsageUtcDateTime = DateTime.MinValue;

			private DateTime _expirationDate = DateTime.MinValue;

			/// <summary>
			/// Whether the subscription expiration notice was already shown for the current
			/// expiration date. It is reset to false whenever a server reports a different date.
			/// </summary>
			private bool _expirationDateInfoShown = false;

			/// <summary>
			/// Rental window. Both dates must be set before ApplyLicenseDateRules,
			/// StartCheckLicenseInfo or the rental properties use it.
			/// </summary>
			private DateTime? _rentalStartDate = null;

			private DateTime? _rentalEndDate = null;

			private string _lowestVersion = null;

			private string _highestVersion = null;

			private string _lowestVersionDescription = null;

			private string _highestVersionDescription = null;

			/// <summary>
			/// Trial length in days. InitializeLicense overwrites it with its totalTrialDays
			/// argument on every call.
			/// </summary>
			private int _totalTrialDays = 14;

			/// <summary>
			/// Windows user last recorded for this license. It is stored in both forms but left out
			/// of Compare.
			/// </summary>
			private string _currentUser = String.Empty;

			public event EventHandler<ProductStatusChangedEventArgs> ProductStatusChanged;

			public string ProductName { get => _productName; set => _productName = value; }

			public string ProductSN { get => _productSN; set => _productSN = value; }

            public string ProductRC { get => _productRC; set => _productRC = value; }

            public string ProductAC { get => _productAC; set => _productAC = value; }

            public int ProductRuns { get => _productRuns; set => _productRuns = value; }

			/// <summary>
			/// The setter raises ProductStatusChanged only when the value actually changes. It
			/// stores the new value first, so handlers that read ProductStatus already see the new
			/// value.
			/// </summary>
			public ProductStatus ProductStatus
			{
				get { return _productStatus; }
				set
				{
					if (_productStatus != value)
					{
                        ProductStatus oldValue = _productStatus;
                        _productStatus = value;
                        ProductStatusChanged?.Invoke(this, new ProductStatusChangedEventArgs(_productStatus, oldValue));
					}
				}
			}

            public DateTime InstallUtcDateTime { get => _installUtcDateTime; set => _installUtcDateTime = value; }

            public DateTime LastUsageUtcDateTime { get => _lastUsageUtcDateTime; set => _lastUsageUtcDateTime = value; }

            public DateTime ExpirationDate { get => _expirationDate; set => _expirationDate = value; }

            public bool ExpirationDateInfoShown { get => _expirationDateInfoShown; set => _expirationDateInfoShown = value; }

            public DateTime? RentalStartDate { get => _rentalStartDate; set => _rentalStartDate = value; }

            public DateTime? RentalEndDate { get => _rentalEndDate; set => _rentalEndDate = value; }

            public string LowestVersion { get => _lowestVersion; set => _lowestVersion = value; }

			public string HighestVersion { get => _highestVersion; set => _highestVersion = value; }

			public string LowestVersionDescription { get => _lowestVersionDescription; set => _lowestVersionDescription = value; }

			public string HighestVersionDescription { get => _highestVersionDescription; set => _highestVersionDescription = value; }

			public BorrowedLicenseData BorrowedLicense { get => _borrowedLicense; set => _borrowedLicense = value; }

			public int TotalTrialDays { get => _totalTrialDays; set => _totalTrialDays = value; }
			/// <summary>
			/// Reading a null, empty or whitespace value replaces it with the process's user name
			/// and keeps that name. The getter therefore does not return blank, and GetAsString and
			/// Copy both read through it.
			/// </summary>
			public string CurrentUser
			{
				get
				{
					if (string.IsNullOrWhiteSpace(_currentUser))
					{
						_currentUser = LicenseManager.CurrentUser;
					}
					return _currentUser;
				}
				set { _currentUser = value; }
			}

            /// <summary>
            /// Parses the text form that GetAsString writes. The first six '|' fields are
            /// positional and required: name, SN, RC, AC, runs, and status as an integer. Fields 6
            /// to 9 are positional and optional, and every later field is identified by its prefix.
            /// Exceptions from Convert, DateTime.Parse and Boolean.Parse propagate. No handler is
            /// attached yet, so setting ProductStatus here raises nothing outward.
            /// </summary>
            public static LicenseData FromString(string str)
            {
                LicenseData data = new LicenseData();
                char[] separator = new char[] { Separator };
                string[] strArr = str.Split(separator);
                // Fewer than six fields cannot hold the required part. For example,
                // 'App|SN|RC|AC|0' splits into five fields and is rejected.
                if (strArr.Length < 6)
                {
                    throw new ArgumentException("Invalid parameter");
                }
                data.ProductName = strArr[0];
                data.ProductSN = strArr[1];
                data.ProductRC = strArr[2];
                data.ProductAC = strArr[3];
                data.ProductRuns = Convert.ToInt32(strArr[4]);

                data.ProductStatus = (ProductStatus)(Convert.ToInt32(strArr[5]));
                if (strArr.Length > 6)
                {
					// Dates are parsed with the current culture, matching GetAsString, which
					// appends them with the current culture's default format. Text written under
					// one culture's date format is therefore read with the format of the culture
					// in effect at load time.
					data.InstallUtcDateTime = DateTime.Parse(strArr[6]);
                }
				if (strArr.Length > 7)
				{
					data.LastUsageUtcDateTime = DateTime.Parse(strArr[7]);
				}
				if (strArr.Length > 8)
				{
					data.ExpirationDate = DateTime.Parse(strArr[8]);
				}
				if (strArr.Length > 9)
				{
					data.ExpirationDateInfoShown = Boolean.Parse(strArr[9]);
				}
				if (strArr.Length > 10)
				{
					// From index 10 on, field order does not matter. An unknown or empty field,
					// such as the empty string after the trailing separator, matches no prefix and
					// is skipped. LVD and HVD are tested before LV and HV because a field 'LVDx'
					// also starts with 'LV'.
					for (int strIndex=10; strIndex < strArr.Length; strIndex++)
					{
						string strField = strArr[strIndex];

						if (strField.StartsWith(RentalStartDateMarker))
						{
							strField = strField.Substring(RentalStartDateMarker.Length);
							if (!String.IsNullOrEmpty(strField))
							{
								data.RentalStartDate = DateTime.Parse(strField);
							}
						}
						else if (strField.StartsWith(RentalEndDateMarker))
						{
							strField = strField.Substring(RentalEndDateMarker.Length);
							if (!String.IsNullOrEmpty(strField))
							{
								data.RentalEndDate = DateTime.Parse(strField);
							}
						}
						else if (strField.StartsWith(BorrowedLicenseMarker))
						{
							strField = strField.Substring(BorrowedLicenseMarker.Length);
							if (!String.IsNullOrEmpty(strField))
							{
								// A BORROWED field with content is parsed into a
								// BorrowedLicenseData. If it has fewer than five comma fields,
								// BorrowedLicenseFromString throws, and the whole parse fails.
								data.BorrowedLicense = BorrowedLicenseFromString(strField);
							}
						}
						else if (strField.StartsWith(TotalTrialDaysMarker))
						{
							strField = strField.Substring(TotalTrialDaysMarker.Length);
							if (!String.IsNullOrEmpty(strField))
							{
                                // A TRIAL value that is not an integer is ignored, and the new
                                // record keeps its default of 14 days.
                                if (int.TryParse(strField, out int totalTrialDays))
                                {
                                    data.TotalTrialDays = totalTrialDays;
                                }
                            }
						}
						else if (strField.StartsWith(LowestVersionDescriptionMarker))
						{
							strField = strField.Substring(LowestVersionDescriptionMarker.Length);
							if (!String.IsNullOrEmpty(strField))
							{
								data.LowestVersionDescription = strField;
							}
						}
						else if (strField.StartsWith(HighestVersionDescriptionMarker))
						{
							strField = strField.Substring(HighestVersionDescriptionMarker.Length);
							if (!String.IsNullOrEmpty(strField))
							{
								data.HighestVersionDescription = strField;
							}
						}
						else if (strField.StartsWith(LowestVersionMarker))
						{
							strField = strField.Substring(LowestVersionMarker.Length);
							if (!String.IsNullOrEmpty(strField))
							{
								data.LowestVersion = strField;
							}
						}
						else if (strField.StartsWith(HighestVersionMarker))
						{
							strField = strField.Substring(HighestVersionMarker.Length);
							if (!String.IsNullOrEmpty(strField))
							{
								data.HighestVersion = strField;
							}
						}
						else if (strField.StartsWith(CurrentUserMarker))
						{
							strField = strField.Substring(CurrentUserMarker.Length);
							if (!String.IsNullOrEmpty(strField))
							{
								// A CU field with no name falls back to the process user; the
								// CurrentUser getter would do the same on first read.
								data.CurrentUser = strField;
							}
							else
							{
								data.CurrentUser = LicenseManager.CurrentUser;
							}
						}
					}
				}
                return data;
            }

            /// <summary>
            /// Writes the inverse of FromString: ten positional fields, then the marker fields,
            /// each followed by '|', so the text always ends with a separator. Empty optional
            /// values still write their marker; for example, a record without rental dates
            /// contributes 'RSD|RED|'. Status is written as its integer value, and dates use the
            /// current culture's default format.
            /// </summary>
            public string GetAsString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(_productName);
                sb.Append(Separator);
                sb.Append(_productSN);
                sb.Append(Separator);
                sb.Append(_productRC);
                sb.Append(Separator);
                sb.Append(_productAC);
                sb.Append(Separator);
                sb.Append(_productRuns);
                sb.Append(Separator);
                sb.Append((int)_productStatus);
                sb.Append(Separator);
				sb.Append(InstallUtcDateTime);
                sb.Append(Separator);
				sb.Append(LastUsageUtcDateTime);
                sb.Append(Separator);
				sb.Append(ExpirationDate);
                sb.Append(Separator);
				sb.Append(ExpirationDateInfoShown);
                sb.Append(Separator);
				sb.Append(RentalStartDateMarker);
				if (RentalStartDate != null)
				sb.Append(RentalStartDate.Value);
				sb.Append(Separator);
				sb.Append(RentalEndDateMarker);
				if (RentalEndDate != null)
				sb.Append(RentalEndDate.Value);
                sb.Append(Separator);
				// The borrowed license is nested with ',' between its own fields. Its values must
				// therefore contain neither ',' nor '|', since either character splits the nested
				// or outer fields when the text is read back.
				sb.Append(BorrowedLicenseMarker);
				if (BorrowedLicense != null)
				{
					sb.Append(BorrowedLicenseToString(BorrowedLicense));
				}
				sb.Append(Separator);
				sb.Append(TotalTrialDaysMarker);
				sb.Append(TotalTrialDays);
				sb.Append(Separator);
				sb.Append(LowestVersionMarker);
				if (!String.IsNullOrEmpty(LowestVersion))
				{
					sb.Append(LowestVersion);
				}
				sb.Append(Separator);
				sb.Append(HighestVersionMarker);
				if (!String.IsNullOrEmpty(HighestVersion))
				{
					sb.Append(HighestVersion);
				}
				sb.Append(Separator);
				sb.Append(LowestVersionDescriptionMarker);
				if (!String.IsNullOrEmpty(LowestVersionDescription))
				{
					sb.Append(LowestVersionDescription);
				}
				sb.Append(Separator);
				sb.Append(HighestVersionDescriptionMarker);
				if (!String.IsNullOrEmpty(HighestVersionDescription))
				{
					sb.Append(HighestVersionDescription);
				}
				sb.Append(Separator);
				// Reading CurrentUser here fills a blank user with the process user, so the CU
				// field normally carries a name.
				sb.Append(CurrentUserMarker);
				if (!String.IsNullOrEmpty(CurrentUser))
				{
					sb.Append(CurrentUser);
				}
				sb.Append(Separator);
				return sb.ToString();
            }

			/// <summary>
			/// Writes ten comma-separated fields in the order BorrowedLicenseFromString reads them.
			/// Null strings append nothing, so they come back as empty strings rather than null.
			/// </summary>
			private static string BorrowedLicenseToString(BorrowedLicenseData data)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(data.License);
				sb.Append(BorrowedLicenseSeparator);
				sb.Append(data.MasterNetworkLicense);
				sb.Append(BorrowedLicenseSeparator);
				sb.Append(data.StartDate);
				sb.Append(BorrowedLicenseSeparator);
				sb.Append(data.EndDate);
				sb.Append(BorrowedLicenseSeparator);
				sb.Append(data.NetworkLicenseServerAddress);
				sb.Append(BorrowedLicenseSeparator);
				sb.Append(data.Version);
				sb.Append(BorrowedLicenseSeparator);
				sb.Append(data.LowestVersion);
				sb.Append(BorrowedLicenseSeparator);
				sb.Append(data.HighestVersion);
				sb.Append(BorrowedLicenseSeparator);
				sb.Append(data.LowestVersionDescription);
				sb.Append(BorrowedLicenseSeparator);
				sb.Append(data.HighestVersionDescription);
				
				return sb.ToString();
			}

            /// <summary>
            /// Needs at least the first five fields: license, master license, start, end and
            /// server. The five version fields are optional, so shorter text from records without
            /// them still parses.
            /// </summary>
            private static BorrowedLicenseData BorrowedLicenseFromString(string data)
			{
				char[] dataStrings = new char[]{BorrowedLicenseSeparator };
				string[] dataArr = data.Split(dataStrings);
				if (dataArr.Length < 5)
				{
                    throw new ArgumentException("Invalid argument");
                }
				BorrowedLicenseData bor = new BorrowedLicenseData()
				{
					License = dataArr[0],
					MasterNetworkLicense = dataArr[1],
					StartDate = DateTime.Parse(dataArr[2]),
					EndDate = DateTime.Parse(dataArr[3]),
					NetworkLicenseServerAddress = dataArr[4]
				};
				if (dataArr.Length > 5)
				{
					bor.Version = dataArr[5];
				}
				if (dataArr.Length > 6)
				{
					bor.LowestVersion = dataArr[6];
				}
				if (dataArr.Length > 7)
				{
					bor.HighestVersion = dataArr[7];
				}
				if (dataArr.Length > 8)
				{
					bor.LowestVersionDescription = dataArr[8];
				}
				if (dataArr.Length > 9)
				{
					bor.HighestVersionDescription = dataArr[9];
				}
				return bor;
			}

			/// <summary>
			/// Snapshot taken after each load and after each successful file save. SaveLicenseData
			/// compares against it to skip unchanged writes. XmlIgnore keeps it out of the
			/// serialized file.
			/// </summary>
			[XmlIgnore]
			public LicenseData SaveCopy { get => _saveCopy; set => _saveCopy = value; }

            private BorrowedLicenseData _borrowedLicense;

			/// <summary>
			/// Deep copy used for SaveCopy. It copies every persisted field, including CurrentUser,
			/// but not SaveCopy and not the subscribers of ProductStatusChanged.
			/// </summary>
			public LicenseData Copy()
			{
				LicenseData copy = new LicenseData()
				{
					ProductName = ProductName.StringCopy(),
					ProductSN = ProductSN.StringCopy(),
					ProductRC = ProductRC.StringCopy(),
					ProductAC = ProductAC.StringCopy(),
					ProductRuns = ProductRuns,
					ProductStatus = ProductStatus,
					InstallUtcDateTime = InstallUtcDateTime,
					LastUsageUtcDateTime = LastUsageUtcDateTime,
					ExpirationDate = ExpirationDate,
					ExpirationDateInfoShown = ExpirationDateInfoShown,
					RentalStartDate = RentalStartDate,
					RentalEndDate = RentalEndDate,
					LowestVersion = LowestVersion.StringCopy(),
					HighestVersion = HighestVersion.StringCopy(),
					LowestVersionDescription = LowestVersionDescription.StringCopy(),
					HighestVersionDescription = HighestVersionDescription.StringCopy(),
					BorrowedLicense = BorrowedLicense != null ? BorrowedLicense.Copy() : null,
					TotalTrialDays = TotalTrialDays,
					CurrentUser = CurrentUser.StringCopy()
				};
				return copy;
			}

            private LicenseData _saveCopy = null;

            /// <summary>
            /// Defines what counts as a change for SaveLicenseData. CurrentUser and SaveCopy are
            /// not compared, so a record that differs from its snapshot only in CurrentUser is
            /// treated as unchanged and is not written. Text compares ignore case under the current
            /// culture. BorrowedLicense goes through its == operator, which handles nulls.
            /// </summary>
            public bool Compare(LicenseData second)
            {
                if (second == null) { return false; }
                return ((ProductName.CompareStrings(second.ProductName, StringComparison.CurrentCultureIgnoreCase) &&
                       ProductSN.CompareStrings(second.ProductSN, StringComparison.CurrentCultureIgnoreCase) &&
                       ProductRC.CompareStrings(second.ProductRC, StringComparison.CurrentCultureIgnoreCase) &&
                       ProductAC.CompareStrings(second.ProductAC, StringComparison.CurrentCultureIgnoreCase) &&
                       ProductRuns == second.ProductRuns) &&
                       ProductStatus == second.ProductStatus &&
                       InstallUtcDateTime == second.InstallUtcDateTime &&
                       LastUsageUtcDateTime == second.LastUsageUtcDateTime &&
					   ExpirationDate == second.ExpirationDate &&
					   ExpirationDateInfoShown == second.ExpirationDateInfoShown &&
					   RentalStartDate == second.RentalStartDate &&
                       RentalEndDate == second.RentalEndDate &&
					   LowestVersion.CompareStrings(second.LowestVersion, StringComparison.CurrentCultureIgnoreCase) &&
					   HighestVersion.CompareStrings(second.HighestVersion, StringComparison.CurrentCultureIgnoreCase) &&
					   LowestVersionDescription.CompareStrings(second.LowestVersionDescription, StringComparison.CurrentCultureIgnoreCase) &&
					   HighestVersionDescription.CompareStrings(second.HighestVersionDescription, StringComparison.CurrentCultureIgnoreCase) &&
					   BorrowedLicense == second.BorrowedLicense &&
					   TotalTrialDays == second.TotalTrialDays);
            }

			public static bool Equals(object first, object second)
            {
                if (first == null && second == null) { return true; }
                if (first == null) { return false; }
                if (second == null) { return false; }
				return ((LicenseData)first).Compare((LicenseData)second);
            }

            public override bool Equals(object second)
            {
                if (second == null) { return false; }
                return ((second is LicenseData) && Compare((LicenseData)second));
            }

            public static bool operator != (LicenseData first, LicenseData second)
            {
                return !(Equals((object)first, (object)second));
            }

            public static bool operator ==(LicenseData first, LicenseData second)
            {
                return Equals((object)first, (object)second);
            }

            /// <summary>
            /// Same folding scheme as BorrowedLicenseData. The nullable rental dates hash through
            /// Nullable&lt;T&gt;.GetHashCode, which gives 0 for null.
            /// </summary>
            public override int GetHashCode()
            {
                int hash = 7;              
                hash = 3 * hash ^ (String.IsNullOrEmpty(ProductName) ? 0 : ProductName.GetHashCode());
				hash = 3 * hash ^ (String.IsNullOrEmpty(ProductSN) ? 0 : ProductSN.GetHashCode());
				hash = 3 * hash ^ (String.IsNullOrEmpty(ProductRC) ? 0 : ProductRC.GetHashCode());
				hash = 3 * hash ^ (String.IsNullOrEmpty(ProductAC) ? 0 : ProductAC.GetHashCode());
				hash = 3 * hash ^ ProductRuns.GetHashCode();
				hash = 3 * hash ^ ProductStatus.GetHashCode();
				hash = 3 * hash ^ InstallUtcDateTime.GetHashCode();
				hash = 3 * hash ^ LastUsageUtcDateTime.GetHashCode();
				hash = 3 * hash ^ ExpirationDate.GetHashCode();
				hash = 3 * hash ^ ExpirationDateInfoShown.GetHashCode();
				hash = 3 * hash ^ RentalStartDate.GetHashCode();
				hash = 3 * hash ^ RentalEndDate.GetHashCode();
				hash = 3 * hash ^ (String.IsNullOrEmpty(LowestVersion) ? 0 : LowestVersion.GetHashCode());
				hash = 3 * hash ^ (String.IsNullOrEmpty(HighestVersion) ? 0 : HighestVersion.GetHashCode());
				hash = 3 * hash ^ (String.IsNullOrEmpty(LowestVersionDescription) ? 0 : LowestVersionDescription.GetHashCode());
				hash = 3 * hash ^ (String.IsNullOrEmpty(HighestVersionDescription) ? 0 : HighestVersionDescription.GetHashCode());
				hash = 3 * hash ^ (BorrowedLicense == null ? 0 : BorrowedLicense.GetHashCode());
				hash = 3 * hash ^ TotalTrialDays.GetHashCode();
				return hash;
			}

            /// <summary>
            /// Public parameterless constructor, which XmlSerializer needs to create records in
            /// LoadFileLicense.
            /// </summary>
            public LicenseData()
            {
            }

            /// <summary>
            /// Builds a record view of a network license. The master license goes into ProductSN.
            /// The acquirer state maps AcquireSucceeded to Active, RentalExpired to RentalExpired,
            /// and every other state to Disabled. The expiration, rental and version fields are
            /// taken over. The result has no SaveCopy and is not saved here.
            /// </summary>
            public static explicit operator LicenseData (NetworkLicenseAcquirer networkLicense)
			{
				LicenseData licenseData = new LicenseData()
				{
					ProductName = networkLicense.ProductName,
					ProductSN = networkLicense.MasterLicense
				};
				switch (networkLicense.State)
				{
                    case StatusCode.AcquireSucceeded:
                        licenseData.ProductStatus = ProductStatus.Active;
                        break;
                    case StatusCode.RentalExpired:
                        licenseData.ProductStatus = ProductStatus.RentalExpired;
                        break;
                    default:
						licenseData.ProductStatus = ProductStatus.Disabled;
						break;
				}
				licenseData.ExpirationDate = networkLicense.ExpirationDate;
				licenseData.ExpirationDateInfoShown = networkLicense.ExpirationDateInfoShown;
				licenseData.RentalStartDate = networkLicense.RentalStartDate;
				licenseData.RentalEndDate = networkLicense.RentalEndDate;
				licenseData.LowestVersion = networkLicense.LowestVersion;
				licenseData.HighestVersion = networkLicense.HighestVersion;
				licenseData.LowestVersionDescription = networkLicense.LowestVersionDescription;
				licenseData.HighestVersionDescription = networkLicense.HighestVersionDescription;
				licenseData.CurrentUser = LicenseManager.CurrentUser;

				return licenseData;
			}

			
		}

        #region ILicenseManager implementation

        // Public
		public static LicenseManager Instance => _instance;

        /// <summary>
        /// Registers the new object as Instance without loading anything; Init must run before the
        /// license operations.
        /// </summary>
        public LicenseManager()
		{
			_instance = this;
		}

		/// <summary>
		/// Initializes a new instance of the LicenseManager class with the specified server url, product name and version,
		/// license file and connection settings.
		/// </summary>
		/// <param name="serverUrl">A string containing the license server URL.</param>
		/// <param name="productName">A string containing the product name.</param>
		/// <param name="productVersion">A string containing the product version.</param>
		/// <param name="licenseFile">A string containing license filename to be used.</param>
		/// <param name="connectionSettings">A connection settings implementation with custom connection settings.</param>
		/// <param name="hklmRegistryKeyPath">Custom HKLM registry key path.</param>
		public 	LicenseManager(string serverUrl, string productName, string productVersion, string licenseFile, IConnectionSettings connectionSettings, string hklmRegistryKeyPath = null)
		{
			InitInternal(serverUrl, productName, productVersion, licenseFile, connectionSettings, hklmRegistryKeyPath);
		}

		/// <summary>
		/// Runs the same two release steps as Dispose. Both steps catch and log their own
		/// exceptions.
		/// </summary>
		~LicenseManager()
		{
			ReleaseSingleLicenseInternal();
			ReleaseNetworkLicenseInternal();
		}

		// IDisposable implementation

		/// <summary>
		/// Implements the <see cref="IDisposable.Dispose"/> method.
		/// </summary>
		public void Dispose()
		{
			// Sets the single-license record's user to empty and saves it (unless loading is in
			// progress), then closes any network license acquirer.
			ReleaseSingleLicenseInternal();
			ReleaseNetworkLicenseInternal();
		}

		/// <summary>
		/// The setter moves the status-change subscription from the old record to the new one, so
		/// only the current record's changes reach OnLicenseDataProductStatusChanged.
		/// </summary>
		public LicenseData CurrentLicenseData 
		{ 
			get => _currentLicenseData;
			set
			{
				if (_currentLicenseData != null)
				{
					_currentLicenseData.ProductStatusChanged -= OnLicenseDataProductStatusChanged;
				}
				_currentLicenseData = value;
				if (_currentLicenseData != null)
				{
					_currentLicenseData.ProductStatusChanged += OnLicenseDataProductStatusChanged;
				}
			}
		}

        /// <summary>
        /// Handles a status change on the current record. Statuses other than Active and Trial get
        /// an immediate non-silent message; for example, Disabled shows the disabled-license
        /// dialog. The change is then forwarded to ProductStatusChanged and the record is saved.
        /// The save is skipped while _isInUse is set.
        /// </summary>
        private void OnLicenseDataProductStatusChanged(object sender, ProductStatusChangedEventArgs e)
        {
			if (e.NewProductStatus != e.OldProductStatus)
			{
				if (e.NewProductStatus != ProductStatus.Active && (e.NewProductStatus != ProductStatus.Trial))
				{
					CheckLicenseMessage(false, e.NewProductStatus);
				}
				ProductStatusChanged?.Invoke(this, new ProductStatusChangedEventArgs(e));
                SaveLicenseData(_licFile, _registryKey, CurrentLicenseData);
            }
        }

        /// <summary>
        /// Moves an Active single license into an encrypted export file and marks the local record
        /// Swapped. The SwappedStatus dialog id is added to the suppression list before the status
        /// change. The message that change triggers through OnLicenseDataProductStatusChanged then
        /// finds the id and stays hidden. If encryption or the dialog fails, the status stays
        /// Active and the error is rethrown as FailedToExportLicense.
        /// </summary>
        public void ExportLicense(string file)
		{
			if (!_initialized)
			{
				throw new SwpException(StatusCode.ProductLicenseNotInitialized, "License not initialized");
			}
			if (CurrentLicenseData.ProductStatus != ProductStatus.Active)
			{
				throw new SwpException(StatusCode.FailedToExportLicense, 
                    PlantToolResources.Resources.PlantToolsResources.Msg_FailedToExportLicense);
			}
            try
            {
                // The whole record, including its activation codes, is encrypted with the export
                // key pair from SwpKeys; ImportLicense decrypts with the same pair.
                CryptoHelper.SymEncrypt(file, CurrentLicenseData, SwpKeys.ExportImportSymKey, SwpKeys.ExportImportSymIV);
				GenericDialog.ShowWarning(
					(int)PlantToolsCommon.PlantToolT.ToolPowerUser.EngineeringChoice.DoSingleLicenseExport,
					null,
					PlantToolResources.Resources.PlantToolsResources.Msg_LicenseExported_MainInstruction,
					string.Join(PlantToolsCommon.RTNL.RTNL2, new List<string>()
					{
						string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_LicenseExported_Content_Success,
							Path.GetFileName(file),
							Path.GetDirectoryName(file))
					}));
				DoNotShowSoonAgainDialog((int)PlantToolT.ToolPowerUser.EngineeringChoice.SwappedStatus);
            }
			catch (Exception e)
			{
				throw new SwpException(StatusCode.FailedToExportLicense, 
                    PlantToolResources.Resources.PlantToolsResources.Msg_FailedToExportLicense, e);
			}
			// Setting the status raises OnLicenseDataProductStatusChanged, which raises
			// ProductStatusChanged and saves. The save below writes only if the record still
			// differs from SaveCopy.
			CurrentLicenseData.ProductStatus = ProductStatus.Swapped;
			CurrentLicenseData.CurrentUser = CurrentUser;
			SaveLicenseData(_licFile, _registryKey, CurrentLicenseData);
        }

        /// <summary>
        /// Re-activates an exported license on this machine through a swapped activation request,
        /// and only when IsImportAllowed holds. SwpExceptions from the request go to
        /// CheckLicenseMessage, whose code selects the dialog. Any other failure shows an info
        /// naming the serial number when known, and the current rental window when both dates are
        /// set. On success the mode leaves network licensing, and the setter persists that to the
        /// registry.
        /// </summary>
        public void ImportLicense(string file)
		{
			if (!_initialized)
			{
				throw new SwpException(StatusCode.ProductLicenseNotInitialized, "License not initialized");
			}
			if (!IsImportAllowed)
			{
				throw new SwpException(StatusCode.ProductFailedLicensesToImport, 
                    PlantToolResources.Resources.PlantToolsResources.Msg_FailedToImportLicense);
			}
			string serialNumber = null;
			try
			{
				// A file that decrypts to some other type yields null here. Reading ProductSN then
				// throws, and that exception lands in the generic handler below.
				LicenseData licenseData = CryptoHelper.SymDecrypt(file, typeof(LicenseData), SwpKeys.ExportImportSymKey, SwpKeys.ExportImportSymIV) as LicenseData;
                if (!LicensePattern.IsValidSerialNumberFormat(licenseData.ProductSN))
                {
                    throw new Exception(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidSerialNumber);
                }
                serialNumber = licenseData.ProductSN;
                DoSwappedActivation(licenseData);
				GenericDialog.ShowInfo(
					(int)PlantToolsCommon.PlantToolT.ToolPowerUser.EngineeringChoice.DoSingleLicenseImport,
					null,
					PlantToolResources.Resources.PlantToolsResources.Msg_LicenseImport_MainInstruction,
					string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_LicenseImport_Content, serialNumber));
				UseNetworkLicense = false;
			}
			catch (SwpException ex)
			{
				// Disabled is only the fallback status. The exception's SwpExceptionCode picks the
				// dialog; for example, OutOfRentalPeriod shows the rental dates from the server
				// response.
				Instance.CheckLicenseMessage(false, ProductStatus.Disabled, false, false, false, null, ex);
			}
			catch (Exception)
			{
				string dbgStr = String.IsNullOrEmpty(serialNumber) ?
					PlantToolResources.Resources.PlantToolsResources.Msg_FailedToImportLicense : 
					string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_FailedToImportLicenseSN, serialNumber);
                Log.Info(dbgStr);
				List<string> lines = new List<string>() { dbgStr };
				if (CurrentLicenseData.RentalStartDate.HasValue && CurrentLicenseData.RentalEndDate.HasValue)
				{
					lines.Add(string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_FailedToImportLicense_Content0_Add,
						CurrentLicenseData.RentalStartDate.Value.Date.ToString("dd-MMM-yyyy"),
						CurrentLicenseData.RentalEndDate.Value.Date.ToString("dd-MMM-yyyy")));
				}
                GenericDialog.ShowInfo(
					(int)PlantToolT.ToolPowerUser.EngineeringChoice.FailedToImportLicense,
					null, 
                    PlantToolResources.Resources.PlantToolsResources.Msg_FailedToImportLicense_Instruction, 
					string.Join(RTNL.RTNL2, new List<string>()
					{
						string.Join(Environment.NewLine, lines)
					}));
			}
		}

        /// <summary>
        /// Shows the activation form centered on its parent after the initialization check.
        /// Exceptions are logged and rethrown unchanged.
        /// </summary>
        public void Activate()
        {
			try
			{
				Log.Debug("[Activate] - enter");
				if (!_initialized)
				{
					throw new SwpException(StatusCode.ProductLicenseNotInitialized, "License not initialized");
				}
				ShowActivationForm();
			}
			catch (Exception ex)
			{
				Log.Debug("[Activate] - exception", ex);
				throw;
			}
			finally
			{
				Log.Debug("[Activate] - leave");
			}
		}

        /// <summary>
        /// Same as Activate(), but centerScreen can place the form in the middle of the screen
        /// instead.
        /// </summary>
        public void Activate(bool centerScreen)
        {
			try
			{
				Log.Debug("[Activate] - enter");
				if (!_initialized)
				{
					throw new SwpException(StatusCode.ProductLicenseNotInitialized, "License not initialized");
				}
				ShowActivationForm(centerScreen);
			}
			catch (Exception ex)
			{
				Log.Debug("[Activate] - exception", ex);
				throw;
			}
			finally
			{
				Log.Debug("[Activate] - leave");
			}
		}

        /// <summary>
        /// Non-silent check that always asks for fresh license info, because checkNow is true.
        /// </summary>
        public void CheckLicense(bool runCheckImmediately = false)
        {
			bool checkNow = true;
            CheckLicense(false, checkNow, runCheckImmediately);
        }

        /// <summary>
        /// Re-evaluates the license and reports problems. A borrowed license is handled first, then
        /// network mode, then the single record. Each branch may ask for the activation form, which
        /// opens only for non-silent calls and only after all checks, outside the try. Silent calls
        /// suppress the messages and the form chosen in this method.
        /// </summary>
        public void CheckLicense(bool silent, bool checkNow, bool runCheckImmediately = false)
		{
			bool showActivationForm = false;

			try
			{
				Log.Debug("[CheckLicense] -- enter");
				if (!_initialized)
				{
					throw new SwpException(StatusCode.ProductLicenseNotInitialized, "License not initialized");
				}
				// checkNow clears the flag so StartCheckLicenseInfo sends a fresh request.
				// Otherwise no new request is sent while the flag stays set.
				if (checkNow)
				{
					_licenseInfoChecked = false;
				}

                // The license-info request runs in the background. Failures while starting it are
                // only logged, so the local checks below still run.
                try
                {
                    if (IsCheckLicenseInfoAllowed())
                    {
                        if (!_licenseInfoChecked)
                        {
                            StartCheckLicenseInfo(IsNetworkLicenseAcquired || IsUsingBorrowedLicense);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("[CheckLicense] - error while trying to retrieve license info", ex);
                }

                // Borrowed branch: first return an overdue borrowed license, then ask the server
                // whether the borrow still holds. Either step can drop the borrowed record, which
                // is why IsUsingBorrowedLicense is read again after each.
                if (IsUsingBorrowedLicense)
                {
                    Log.Debug("~~~~~~ CheckBorrowedLicenseEndDate");
                    CheckBorrowedLicenseEndDate(silent);
                    if (IsUsingBorrowedLicense)
                    {
                        Log.Debug("~~~~~~ ConfirmBorrowedLicenseValidity");
                        ConfirmBorrowedLicenseValidity();
                        if (!IsUsingBorrowedLicense)
                        {
                            Log.Debug("~~~~~~ !IsUsingBorrowedLicense");
                            if (!silent)
                            {
                                CheckLicenseMessage(silent, ProductStatus.Disabled, true);
                            }
                        }
                        else
                        {
                            if (!IsBorrowedLicenseValid)
                            {
                                Log.Debug("~~~~~~ !IsBorrowedLicenseValid");
                                if (!silent)
                                {
                                    CheckLicenseMessage(silent, ProductStatus.Disabled, false, true);
                                }
                            }
                        }
                    }
                    // Once the borrowed license is gone, try a network license at the stored
                    // server address. Failures are ignored, and the activation form is requested
                    // whatever the outcome.
                    if (!IsUsingBorrowedLicense)
                    {
                        try
                        {
                            Log.Debug("~~~~~~ AcquireNetworkLicense");
                            if (!silent)
                            {
                                Cursor.Current = Cursors.WaitCursor;
                            }
                            AcquireNetworkLicense(NetworkLicenseServerAddress);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            if (!silent)
                            {
                                Cursor.Current = Cursors.Default;
                            }
                        }
                        showActivationForm = true;
                    }
                    if (!IsUsingBorrowedLicense)
                    {
                        showActivationForm = true;
                    }
                }
				else if (UseNetworkLicense)
				{
					try
					{
						// When the acquirer already reports NoLicenseAvailable, the method returns
						// at once: no new attempt, no message and no activation form. The finally
						// below still resets the cursor for non-silent calls.
						if (_nwLicenseAcq != null && _nwLicenseAcq.State == StatusCode.NoLicenseAvailable)
						{
                            Log.Debug("~~~~~~ Cancel Network License Check ~~~~~~");
                            return;
                        }
						if (!silent)
						{
							Cursor.Current = Cursors.WaitCursor;
						}
                        Log.Debug("~~~~~~ UseNetworkLicense ~~~~~~");
                        // runCheckImmediately goes to the acquirer's AcquireLicense. The state
                        // afterwards picks the outcome: NoLicenseAvailable shows a message,
                        // RentalExpired shows a message and requests the activation form, and
                        // other states do nothing here.
                        AcquireNetworkLicense(NetworkLicenseServerAddress, runCheckImmediately);
						if (_nwLicenseAcq != null)
						{
							switch (_nwLicenseAcq.State)
							{
								case StatusCode.NoLicenseAvailable:
                                    Log.Debug("~~~~~~ NoLicenseAvailable");
                                    CheckLicenseMessage(silent, ProductStatus.Disabled, false, false, false, null, null, StatusCode.NoLicenseAvailable);
									break;
                                case StatusCode.RentalExpired:
                                    Log.Debug("~~~~~~ RentalExpired");
                                    CheckLicenseMessage(silent, ProductStatus.Disabled, false, false, false, null, null, StatusCode.RentalExpired);
                                    showActivationForm = true;
                                    break;
								default:
									break;
							}
						}
					}
					catch (SwpException ex)
					{
                        Log.Debug("~~~~~~ UseNetworkLicense ... SwpException");
                        // SwpExceptions from acquiring are shown only for non-silent calls. Other
                        // exception types reach the outer handler, which logs and rethrows them.
                        if (!silent)
						{
							CheckLicenseMessage(silent, ProductStatus.Disabled, false, false, true, ex, ex);
							showActivationForm = true;
						}
					}
					finally
					{
						if (!silent)
						{
							Cursor.Current = Cursors.Default;
						}
					}
				}
				else
				{
					Log.Debug($"~~~ ProductStatus: {CurrentLicenseData.ProductStatus}");
					// An Active single license resets the session suppression list, so messages
					// suppressed earlier can show again after a later status change.
					if (CurrentLicenseData.ProductStatus == ProductStatus.Active)
					{
						ClearDoNotShowSoonAgainDialog();
					}
					if (!silent)
					{
                        switch (CurrentLicenseData.ProductStatus)
                        {
                            case ProductStatus.Trial:
                                // A trial requests the activation form once per manager object;
                                // TrialExpired requests it on every non-silent check.
                                if (!_activationFormShownInTrialMode)
                                {
                                    showActivationForm = true;
                                    _activationFormShownInTrialMode = true;
                                }
                                break;
                            case ProductStatus.TrialExpired:
                                showActivationForm = true;
                                break;
                            case ProductStatus.Swapped:
                                Log.Debug("~~~~~~ Swapped");
                                CheckLicenseMessage(silent, CurrentLicenseData.ProductStatus);
                                break;
                            case ProductStatus.Disabled:
                                Log.Debug("~~~~~~ Disabled");
                                CheckLicenseMessage(silent, CurrentLicenseData.ProductStatus);
                                showActivationForm = true;
                                break;
                            case ProductStatus.RentalExpired:
                                Log.Debug("~~~~~~ RentalExpired");
                                CheckLicenseMessage(silent, CurrentLicenseData.ProductStatus);
                                showActivationForm = true;
                                break;
                            case ProductStatus.Active:
                                Log.Debug("~~~~~~ Active ~~~~~~");
                                // For an Active license whose product version is outside the
                                // licensed range, the user is offered an update from the server.
                                // OK runs UpdateLicense synchronously, which refreshes the range
                                // and re-runs the version check. An info or a warning then says
                                // whether this version is now supported. Cancel changes nothing.
                                // Exceptions from UpdateLicense propagate out of CheckLicense.
                                if (!_currentVersionSupported)
                                {
                                    IWin32Window owner = null;
                                    string title = PlantToolResources.Resources.PlantToolsResources.Msg_NotSupportedVersion_Header;
                                    string msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_NotSupportedVersion_Description, ProductVersion);

                                    GenericDialogButtons buttonDef = GenericDialogButtons.OKCancel;
                                    GenericDialogIcons iconStyle = GenericDialogIcons.Warning;
                                    Dictionary<GenericDialogButtonKey, string> gdCustomBtnTexts = null; // custom texts
                                    string hintOrFurtherInfo = null;
                                    GenericDialog.ChangeButtonText(
                                        GenericDialogButtonKey.Cancel,
                                        PlantToolResources.Resources.PlantToolsResources.Close_Btn,
                                        ref gdCustomBtnTexts);
                                    GenericDialog.ChangeButtonText(
                                        GenericDialogButtonKey.OK,
                                        PlantToolResources.Resources.PlantToolsResources.UpdateLicense_Btn,
                                        ref gdCustomBtnTexts);
                                    int dlgId = (int)PlantToolsCommon.PlantToolT.ToolPowerUser.EngineeringChoice.VersionSupportQuery;

                                    DialogResult result = PlantToolsCommon.GenericDialog.ShowGenericDialog(
                                        dlgId, -1,
                                        owner, null,
                                        title, msg, buttonDef, iconStyle, hintOrFurtherInfo, null,
                                        GenericDialogIcons.System,
                                        false, null, 0, null, 0, true, false,
                                        null, null, 0,
                                        false, gdCustomBtnTexts
                                        );
                                    if (result == DialogResult.OK)
                                    {
                                        Cursor.Current = Cursors.WaitCursor;
                                        UpdateLicense();
                                        Cursor.Current = Cursors.Default;

                                        if (IsCurrentVersionSupported)
                                        {
                                            dlgId = (int)PlantToolsCommon.PlantToolT.ToolPowerUser.EngineeringChoice.VersionSupportedInfo;
                                            string info = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseUpdateSucceeded_VersionSupported;

                                            GenericDialog.ShowInfo(dlgId, -1, owner, null, null, info);
                                        }
                                        else
                                        {
                                            dlgId = (int)PlantToolsCommon.PlantToolT.ToolPowerUser.EngineeringChoice.VersionSupportWarning;
                                            string warning = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseUpdateSucceeded_VersionNotSupported;
                                            GenericDialog.ShowWarning(dlgId, -1, owner, null, null, warning);
                                            Log.Warn(PlantToolResources.Resources.PlantToolsResources.Msg_LicenseUpdateSucceeded_VersionNotSupported);
                                        }
                                    }
                                }
                                break;
                        }
					}
				}
			}
			catch (Exception ex)
			{
				Log.Debug("[CheckLicense - exception]", ex);
				throw;
			}
			finally
			{
				Log.Debug("[CheckLicense] -- leave");
			}
			// The form opens after the try/finally, so exceptions thrown while showing it are not
			// logged by the handler above.
			if (showActivationForm)
			{
				Log.Debug("~~~~~~ ShowActivationForm");
				if (!silent)
				{
					ShowActivationForm();
				}                
			}
		}

		/// <summary>
		/// Builds and shows one licensing message. The text comes from the first matching source:
		/// the two borrowed-license flags, then the status code switch, then a fallback on
		/// productStatus if no title was set. The switch runs when UseNetworkLicenseException is
		/// set or a code is known. Nothing is shown when silent, when no title results (for example
		/// Trial or TrialExpired without a code), or when the dialog id was already shown in this
		/// process.
		/// </summary>
		public void CheckLicenseMessage(bool silent, ProductStatus productStatus = ProductStatus.Disabled, 
			bool IsNotUsingBorrowedLicense = false, bool IsBorrowedLicenseInValid = false, bool UseNetworkLicenseException = false, 
			Exception exception = null, SwpException swpException = null, StatusCode swpExceptionCode = StatusCode.None)
        {
			// -999 marks that no dialog id has been chosen. The status fallback fills in its own
			// id only while this value is still set, so codes that defer the text keep their own
			// id.
			int dlgId = -999;
			bool hasWarning = false;
			bool hasInfo = false;
			string msgTitle = null;
			string msgContent = null;
			LicenseData licenseData = CurrentLicenseData;
			if (swpException != null)
            {
				// A code passed explicitly wins over the code carried by swpException.
				if (swpExceptionCode == StatusCode.None)
                {
					swpExceptionCode = swpException.SwpExceptionCode;
				}
			}
			// In network mode, the texts that read license data use the acquirer's record instead
			// of the single-license record.
			if (UseNetworkLicense && _nwLicenseAcq != null)
			{
				licenseData = _nwLicenseAcq.LicenseData;
			}
			// The two borrowed-license flags win over any code. Both produce error dialogs, with
			// the exception attached when one was passed.
			if (IsNotUsingBorrowedLicense)
			{
				dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.BorrowedLicenseNotValid;
				hasInfo = false;
				hasWarning = false;
				msgTitle = PlantToolResources.Resources.PlantToolsResources.ErrorText;
				msgContent = PlantToolResources.Resources.PlantToolsResources.Msg_BorrowedLicenseNotValidAnymore;
				Log.Error(PlantToolResources.Resources.PlantToolsResources.Msg_BorrowedLicenseNotValidAnymore);
			}
			else if (IsBorrowedLicenseInValid)
			{
				dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.BorrowedLicenseNotValidForProductVersion;
				hasInfo = false;
				hasWarning = false;
				msgTitle = PlantToolResources.Resources.PlantToolsResources.ErrorText;
				msgContent = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_BorrowedLicense_VersionNotSupported, ProductVersion);
				Log.Error(string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_BorrowedLicense_VersionNotSupported, ProductVersion));
			}
			else if ((UseNetworkLicenseException) || (swpExceptionCode != StatusCode.None))
            {
				// Most cases set their own text and clear exception, so an error dialog appears
				// without exception details. Disabled, LicenseDisabled and RentalExpired only pick
				// a dialog id and change productStatus, leaving the text to the status fallback
				// below. The default case keeps the exception and reads its Message, so an
				// unlisted code needs a non-null exception.
				switch (swpExceptionCode)
				{
                    case StatusCode.AcquireFailed:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.AcquireFailed;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_AcquireFailed;
						if (exception != null || swpException != null)
						{
							msgContent = ExceptionTraceHelper.GetExceptionMessages(exception != null ? exception : swpException, Environment.NewLine + Environment.NewLine, 3, true);
						}
						exception = null;
						break;
                    case StatusCode.ActivationProblem:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.ActivationProblem;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblem;
						if (exception != null || swpException != null)
						{
							msgContent = ExceptionTraceHelper.GetExceptionMessages(exception != null ? exception : swpException, Environment.NewLine + Environment.NewLine, 3, true);
						}
						else
						{
							msgContent = PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblem_Content0;
						}
						exception = null;
                        break;
                    case StatusCode.BorrowingProductLicenseNotPossible:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.BorrowingProductLicenseNotPossible;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_BorrowingProductLicenseNotPossible;
						msgContent = PlantToolResources.Resources.PlantToolsResources.Msg_BorrowingProductLicenseNotPossible_Content0;
						exception = null;
                        break;
                    case StatusCode.CheckUpdateError:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.CheckUpdateError;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_CheckUpdateError;
						var warning = PlantToolResources.Resources.PlantToolsResources.CheckUpdateError;
						if (exception != null || swpException != null)
						{
							var tabs = " ";
							var details = ExceptionTraceHelper.GetExceptionMessages(exception != null ? exception : swpException, Environment.NewLine + Environment.NewLine, 3, true);
							msgContent = string.Join(Environment.NewLine, new List<string> { warning, tabs, details });
						}
						else
						{
							msgContent = warning;
						}
						exception = null;
                        break;
                    case StatusCode.CurrentSerialNumberEqualsSerialNumber:
						hasInfo = false;
						dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.CurrentSerialNumberEqualsSerialNumber;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedFailed;
						msgContent = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_ActivateSwappedWithEqualSerialNumber, CurrentLicenseData.ProductSN);
						exception = null;
                        break;
                    case StatusCode.Disabled:
						dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.Disabled;
						productStatus = ProductStatus.Disabled;
                        break;
                    case StatusCode.EmptySerialNumber:
						dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.EmptySerialNumber;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedFailed;
						msgContent = PlantToolResources.Resources.PlantToolsResources.Msg_EmptySerialNumber;
						exception = null;
                        break;
                    case StatusCode.FailedToExportLicense:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.FailedToExportLicense;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_FailedToExportLicense;
						if (exception != null || swpException != null)
						{
							msgContent = ExceptionTraceHelper.GetExceptionMessages(exception != null ? exception : swpException, Environment.NewLine + Environment.NewLine, 3, true);
						}
						else
						{
							msgContent = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_FailedToExportLicense_Content0, ProductName);
						}
						exception = null;
						break;
                    case StatusCode.InvalidHardwareId:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.InvalidHardwareId;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedFailed;
						msgContent = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedForAnotherHwd_Content0;
						exception = null;
                        break;
                    case StatusCode.InvalidSerialNumber:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.InvalidSerialNumber;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_InvalidSerialNumber;
						string usedSn = (swpException != null) ? swpException.OriginalMessage : null;
						string currentSn = (!string.IsNullOrEmpty(usedSn)) ? usedSn : CurrentSerialNumber;
						msgContent = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidSerialNumber_Content0, currentSn);
						exception = null;
						break;
                    case StatusCode.InvalidVersion:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.InvalidVersion;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_InvalidVersion;
						var txt01 = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_ProductVersionNotLicensed0, ProductName, ProductVersion);
						var txt02 = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseDisabled_Content1;
						msgContent = string.Join(RTNL.RTNL2, new List<string> { txt01, txt02 });
						exception = null;
						break;
                    case StatusCode.InvalidVersionForActivation:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.InvalidVersionForActivation;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedFailed;
						var txt0101 = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_ProductVersionNotLicensed0, ProductName, ProductVersion);
						var txt0202 = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseDisabled_Content1;
						msgContent = string.Join(RTNL.RTNL2, new List<string> { txt0101, txt0202 });
                        exception = null;
                        break;
                    case StatusCode.LicenseDisabled:
						dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.LicenseDisabled;
						productStatus = ProductStatus.Disabled;
                        break;
                    case StatusCode.LicensesServerUnreachable:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.LicensesServerUnreachable;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_NwLicensesServerUnreachable;
						var txt00 = ExceptionTraceHelper.GetExceptionMessages(exception != null ? exception : swpException, Environment.NewLine + Environment.NewLine, 3, true);
						var txt0022 = PlantToolResources.Resources.PlantToolsResources.Msg_NwLicenseLost_Content1;
						msgContent = string.Join(RTNL.RTNL2, new List<string> { txt00, txt0022 });
						exception = null;
                        break;
                    case StatusCode.Lost:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.LostNetworkLicense;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_NwLicenseLost_MainInstruction;
						var txt0001 = string.Join(Environment.NewLine, new List<string> { PlantToolResources.Resources.PlantToolsResources.Msg_NwLicenseLost_Content0, Environment.NewLine + Environment.NewLine + ExceptionTraceHelper.GetExceptionMessages(exception != null ? exception : swpException, Environment.NewLine + Environment.NewLine, 3, true) });
						var txt0023 = PlantToolResources.Resources.PlantToolsResources.Msg_NwLicenseLost_Content1;
						msgContent = string.Join(RTNL.RTNL2, new List<string> { txt0001, txt0023 });
						exception = null;
                        break;
                    case StatusCode.NoBorrowedProductLicense:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.NoBorrowedProductLicense;
						hasInfo = true;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_NoBorrowedProductLicense;
						msgContent = PlantToolResources.Resources.PlantToolsResources.Msg_NoBorrowedProductLicense_Content0;
						exception = null;
                        break;
                    case StatusCode.NoLicenseAvailable:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.NoLicenseAvailable;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_NoLicenseAvailable;
						var txt000 = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_NoLicenseAvailable_Content0, ProductName);
						var txt0022222 = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_NoLicenseAvailable_Content1, ProductName);
						msgContent = string.Join(RTNL.RTNL2, new List<string> { txt000, txt0022222 });
						exception = null;
                        break;
                    case StatusCode.NoMasterNwLicense:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.NoMasterNetworkLicense;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedFailed;
						msgContent = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedFailed_Content0, ProductName);
						exception = null;
                        break;
                    case StatusCode.NotSupportedVersionForActivation:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.NotSupportedVersionForActivation;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedFailed;
						var txtzzz0 = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_NotSupportedVersionForActivation_Content0, ProductName, ProductVersion);
						var txtzzz2 = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseDisabled_Content1;
						msgContent = string.Join(RTNL.RTNL2, new List<string> { txtzzz0, txtzzz2 });
						exception = null;
                        break;
                    case StatusCode.OutOfRentalPeriod:
						// With a server response, the dialog names the imported serial number and
						// the rental window read from the response body. Without a response,
						// productStatus becomes RentalExpired, and the fallback supplies both the
						// text and the RentalExpiredStatus id. This case reads swpException
						// directly, so it must be non-null.
						if (swpException.HttpResponse != null)
                        {
							dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.OutOfRentalPeriod;
							hasInfo = true;
							hasWarning = true;
							ReadRentalDates(swpException.HttpResponseStreamAsString, out DateTime? rentalStartDate, out DateTime? rentalEndDate);
							msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_FailedToImportLicense_Instruction;
							string sn = null;
							if (swpException.LicenseData != null)
							{
								string dbgSN = swpException.LicenseData.ProductSN;
								sn = (!string.IsNullOrEmpty(dbgSN)) ?
								string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_FailedToImportLicenseSN, dbgSN) :
									PlantToolResources.Resources.PlantToolsResources.Msg_FailedToImportLicense;
							}
							string dts = null;
							if (rentalStartDate.HasValue && rentalEndDate.HasValue)
							{
								dts = string.Format(
									PlantToolResources.Resources.PlantToolsResources.Msg_FailedToImportLicense_Content0_Add, 
									rentalStartDate.Value.Date.ToString("dd-MMM-yyyy"), 
									rentalEndDate.Value.Date.ToString("dd-MMM-yyyy"));
                            }
							else
							{
								dts = PlantToolResources.Resources.PlantToolsResources.Msg_FailedToActivateLicense_OutOfRentalPeriod;
							}
							if (!String.IsNullOrEmpty(sn))
							{
								dts.Trim();
							}
							var txt11 = string.Join(Environment.NewLine, new List<string> { sn, dts });
							var txt22 = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseDisabled_Content1;
							msgContent = string.Join(RTNL.RTNL2, new List<string> { txt11, txt22 });
						}
						else
						{
							productStatus = ProductStatus.RentalExpired;
						}
						exception = null;
						break;

                    case StatusCode.ProductFailedLicensesToBorrow:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.BorrowingProductLicenseFailed;
						hasInfo = false;
						hasWarning = true;
                        msgTitle = PlantToolResources.Resources.PlantToolsResources.BorrowLicense;
						string errorMessage = PlantToolResources.Resources.PlantToolsResources.Msg_FailedToBorrowLicense;
						// When the server answered, only its status code goes into the text;
						// otherwise the exception messages are appended below the general failure
						// text.
						if (swpException != null && swpException.HttpResponse != null)
						{
							msgContent = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_FailedToBorrowLicenseWithDetails, swpException.HttpResponse.StatusCode);
						}
						else
						{
							if (exception != null || swpException != null)
							{
								var tabs = " ";
								var details = ExceptionTraceHelper.GetExceptionMessages(exception != null ? exception : swpException, Environment.NewLine + Environment.NewLine, 3, true);
								msgContent = string.Join(Environment.NewLine, new List<string> { errorMessage, tabs, details });
							}
							else
							{
								msgContent = errorMessage;
							}
						}
						exception = null;
                        break;

                    case StatusCode.ProductFailedLicensesToImport:
                        // ReturnBorrowedLicenseAsync and ImportLicense both throw this code. Its
                        // dialog uses the return-borrowed-license title and id.
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.ReturnBorrowingProductLicenseFailed;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.ReturnBorrowedLicense;
                        string error = PlantToolResources.Resources.PlantToolsResources.Msg_FailedToImportLicense;
                        if (exception != null || swpException != null)
                        {
                            var tabs = " ";
                            var details = ExceptionTraceHelper.GetExceptionMessages(exception != null ? exception : swpException, Environment.NewLine + Environment.NewLine, 3, true);
                            msgContent = string.Join(Environment.NewLine, new List<string> { error, tabs, details });
                        }
                        else
                        {
                            msgContent = error;
                        }
                        exception = null;
                        break;

                    case StatusCode.ProductHasNoLicensesToBorrow:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.ProductHasNoLicensesToBorrow;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.BorrowLicense;
						msgContent = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_ProductHasNoLicensesToBorrow_Content0, ProductName);
						exception = null;
                        break;

                    case StatusCode.ProductLicenseNotInitialized:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.ProductLicenseNotInitialized;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_ProductLicenseNotInitialized;
						msgContent = PlantToolResources.Resources.PlantToolsResources.Msg_ProductLicenseNotInitialized_Content0;
						exception = null;
						break;

                    case StatusCode.ProductNotLicensed:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.ProductNotLicensed;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_ProductNotLicensed;
						var txtyyy1 = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_ProductNotLicensed_Content0, ProductName);
						var txtyyy2 = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseDisabled_Content1;
						msgContent = string.Join(RTNL.RTNL2, new List<string> { txtyyy1, txtyyy2 });
						exception = null;
                        break;

                    case StatusCode.ProductVersionNotLicensed:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.ProductVersionNotLicensed;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_ProductNotLicensed;
						string cnt0 = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_ProductVersionNotLicensed0, ProductName, ProductVersion);
						string cnt1 = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseDisabled_Content1;
						msgContent = string.Join(RTNL.RTNL2, new List<string> { cnt0, cnt1 });
						exception = null;
                        break;
                    case StatusCode.ProxyAuthenticationRequired:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.ProxyAuthenticationRequired;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_ProxyAuthenticationRequired_Instruction;
						msgContent = PlantToolResources.Resources.PlantToolsResources.Msg_ProxyAuthenticationRequired_Content0;
						exception = null;
						break;
                    case StatusCode.RentalExpired:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.RentalExpired;
						productStatus = ProductStatus.RentalExpired;
						exception = null;
						break;
					case StatusCode.SerialNumberAlreadyExported:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.SerialNumberAlreadyExported;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_FailedToExportLicense;
						msgContent = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_SerialNumberAlreadyExported_Content0, CurrentLicenseData.ProductSN);
						exception = null;
                        break;

                    case StatusCode.ServerConnectionError:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.ServerConnectionError;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_ProxyAuthenticationRequired_Instruction;
						string dExMsg = PlantToolResources.Resources.PlantToolsResources.Msg_ServerConnectionError_Content0;
						if (exception != null || swpException != null)
						{
							msgContent = ExceptionTraceHelper.GetExceptionMessages(exception != null ? exception : swpException, Environment.NewLine + Environment.NewLine, 3, true);
						}
						else
						{
							msgContent = dExMsg;
						}
						exception = null;
                        break;

                    case StatusCode.ServerError:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.ServerError;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_AcquireFailed;
						if (exception != null || swpException != null)
						{
							msgContent = ExceptionTraceHelper.GetExceptionMessages(exception != null ? exception : swpException, Environment.NewLine + Environment.NewLine, 3, true);
						}
						exception = null;
						break;

                    case StatusCode.ServerNotAvailable:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.ServerNotAvailable;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_ProxyAuthenticationRequired_Instruction;
						string txtxxx = PlantToolResources.Resources.PlantToolsResources.Msg_ServerNotAvailable_Content0;
						if (exception != null || swpException != null)
						{
							msgContent = ExceptionTraceHelper.GetExceptionMessages(exception != null ? exception : swpException, Environment.NewLine + Environment.NewLine, 3, true);
						}
						else
						{
							msgContent = txtxxx;
						}
						exception = null;
                        break;

                    case StatusCode.ServerUnreachable:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.ServerUnreachable;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_NwLicensesServerUnreachable;
						string dtxt0 = ExceptionTraceHelper.GetExceptionMessages(exception != null ? exception : swpException, Environment.NewLine + Environment.NewLine, 3, true);
						string dtxt1 = PlantToolResources.Resources.PlantToolsResources.Msg_NwLicenseLost_Content1;
						msgContent = string.Join(RTNL.RTNL2, new List<string> { dtxt0, dtxt1 });
						exception = null;
                        break;

                    case StatusCode.SwappedActivationExists:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.SwappedActivationExists;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedFailed;
						msgContent = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedForAnotherHwd_Content0;
						exception = null;
                        break;

                    case StatusCode.UnknownSerialNumber:
                        dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.UnknownSerialNumber;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_InvalidSerialNumber;
						string dsn = (swpException != null) ? swpException.OriginalMessage : null;
						string dcsn = (!string.IsNullOrEmpty(dsn)) ? dsn : CurrentSerialNumber;
						msgContent = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidSerialNumber_Content0, dcsn);
						exception = null;
                        break;

					default:
						dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.OtherFailure;
						hasInfo = false;
						hasWarning = false;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.ErrorText;
						msgContent = exception.Message;
						Log.Error("[CheckLicense] - exception", exception);
						break;
                }
            }

			// Status fallback, used only when no title was set above. The RentalExpired text reads
			// both rental dates with .Value, so they must be set on the chosen record.
			if (String.IsNullOrEmpty(msgTitle))
            {
				switch (productStatus)
				{
					case ProductStatus.Swapped:
						if (dlgId == -999)
							dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.SwappedStatus;
						hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseExported_MainInstruction;
						msgContent = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseExported_Content;
						break;
					case ProductStatus.Disabled:
						if (dlgId == -999)
							dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.DisabledStatus;
						hasInfo = false;
						hasWarning = true;
						msgTitle = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_LicenseDisabled_MainInstruction, ProductName);
						var txt0 = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseDisabled_Content;
						var txt1 = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseDisabled_Content1;
						msgContent = string.Join(RTNL.RTNL2, new List<string> { txt0, txt1 });
						break;
					case ProductStatus.RentalExpired:
                        if (dlgId == -999)
                            dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.RentalExpiredStatus;
                        hasInfo = false;
						hasWarning = true;
						msgTitle = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_LicenseRentalExpired, ProductName);
						string nmsg0 = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_LicenseRentalExpired_Content0, ProductName, licenseData.RentalStartDate.Value.ToString("D", PlantToolResources.Resources.PlantToolsResources.Culture), licenseData.RentalEndDate.Value.ToString("D", PlantToolResources.Resources.PlantToolsResources.Culture));
						string nmsg1 = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseDisabled_Content1;
						msgContent = string.Join(RTNL.RTNL2, new List<string> { nmsg0, nmsg1 });
						break;
					case ProductStatus.Active:
                        // The Active text names the user stored in the chosen record, which is the
                        // acquirer's record in network mode.
                        if (dlgId == -999)
                            dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.SingleLicenseActiveInUse;
                        hasInfo = false;
						hasWarning = true;
						msgTitle = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseNoSingle_Instruction;
						var txt_0 = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_LicenseNoSingle_Content0, ProductName, licenseData.CurrentUser);
						var txt_1 = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_LicenseNoSingle_Content1_Line0, licenseData.CurrentUser);
						var txt_2 = string.Empty;
						var txt_3 = PlantToolResources.Resources.PlantToolsResources.Msg_LicenseNoSingle_Content1_Line2;
						var txt_4 = string.Join(Environment.NewLine, new List<string> { txt_1, txt_2, txt_3 });
						msgContent = string.Join(RTNL.RTNL2, new List<string>() { txt_0, txt_4 });
						break;
				}
			}

			// DoNotShowSoonAgain both tests and records the id, so the first call for an id shows
			// and later calls stay quiet until the list is cleared. It runs only when the other
			// two conditions hold, so silent calls do not use up an id.
			if (!silent && !String.IsNullOrEmpty(msgTitle) && !DoNotShowSoonAgain(dlgId))
			{
                char[] msgTitleTrimChars = { '.', '?', '!', ',', ';', ' ', '\t' };
                string delimWith = " ";
				// The log line is a one-line form of the dialog. Trailing punctuation and spaces
				// are trimmed from the title; line breaks, '|' and <b>/<i> tags are removed from
				// the content. For example, title 'License disabled.' with content 'A', a blank
				// line and 'B' logs '[License disabled] - A B'.
				string fullMsg = "[" + msgTitle.Trim().TrimEnd(msgTitleTrimChars) + "]";
                if (!string.IsNullOrEmpty(msgContent))
                {
                    fullMsg += " - " + msgContent.Replace("|", delimWith).Replace(Environment.NewLine + Environment.NewLine, delimWith).Replace(Environment.NewLine, delimWith).Replace("\n", delimWith).Replace("<b>", string.Empty).Replace("</b>", string.Empty).Replace("<i>", string.Empty).Replace("</i>", string.Empty);
                }
                // Info wins over warning. An error dialog carries the exception only when
                // exception is still set, as after the default case, Disabled, LicenseDisabled,
                // the borrowed-license flags, or the status fallback without a code.
                if (hasInfo)
                {
					GenericDialog.ShowInfo(dlgId, null, msgTitle, msgContent);
                    Log.Info(fullMsg);
                }
                else if (hasWarning)
				{
					GenericDialog.ShowWarning(dlgId, null, msgTitle, msgContent);
                    Log.Warn(fullMsg);
                }
				else if (exception == null)
				{
					GenericDialog.ShowError(dlgId, null, msgTitle, msgContent);
					Log.Warn(fullMsg);
				}
				else
				{
                    GenericDialog.ShowError(dlgId, null, msgTitle, msgContent, exception);
                    Log.Error(fullMsg, exception);
                }
			}
		}

		/// <summary>
		/// Returns true when the id is already listed. Otherwise it adds the id and returns false,
		/// so the caller shows the dialog this one time.
		/// </summary>
		private bool DoNotShowSoonAgain(int dlgId)
		{
			bool ret = false;
			if (_doNotShowSoonAgainList == null || (!_doNotShowSoonAgainList.Contains(dlgId)))
			{
				DoNotShowSoonAgainDialog(dlgId);
                ret = false;
            }
			else
			{
				ret = true;
			}
			Log.Debug($"~~~~~~~~~ DoNotShowSoonAgain({dlgId}): {ret}");
			return ret;
		}

		/// <summary>
		/// Adds an id to the process-wide list so CheckLicenseMessage skips that dialog. Duplicate
		/// ids do no harm, because the list is only queried with Contains.
		/// </summary>
		public static void DoNotShowSoonAgainDialog(int dlgId)
		{
			if (_doNotShowSoonAgainList == null)
			_doNotShowSoonAgainList = new List<int>();
            _doNotShowSoonAgainList.Add(dlgId);
		}

        /// <summary>
        /// Replaces the list with an empty one, so every dialog can show once more.
        /// </summary>
        public static void ClearDoNotShowSoonAgainDialog()
		{
			_doNotShowSoonAgainList = new List<int>();

		}

		private int SubscriptionTotalDays 
		{ 
			get => _subscriptionTotalDays; 
			set => _subscriptionTotalDays = value;
		}

		/// <summary>
		/// Warns about a subscription ending within 14 days. The network record is checked when an
		/// acquirer is passed, otherwise the single record. The remaining days are
		/// floor(ExpirationDate − today): today + 3 days gives 3 and the n-days text, today gives
		/// 0, and yesterday gives −1 and the expired text naming the date. The notice appears at
		/// most once per process, and not when the record says it was shown.
		/// </summary>
		private void CheckSubscriptionExpirationDate(LicenseData licenseData, NetworkLicenseAcquirer networkLicenseAcquirer)
        {
			bool forSingle = ((licenseData != null) && (networkLicenseAcquirer == null));
			LicenseData toCheck = ((forSingle) ? licenseData : networkLicenseAcquirer.LicenseData);

			// Nothing happens unless IsLicenseValid, and SubscriptionTotalDays then keeps its
			// previous value.
			if (IsLicenseValid)
			{
				string msg = null;
				if (!toCheck.ExpirationDate.IsMinDateTime())
				{
					TimeSpan ts = toCheck.ExpirationDate - DateTime.Now.Date;
					SubscriptionTotalDays = (int)Math.Floor(ts.TotalDays);

					if (SubscriptionTotalDays <= 14)
					{
						toCheck.CurrentUser = CurrentUser;
						if (forSingle)
						{
							SaveLicenseData(_licFile, _registryKey, toCheck);
						}

						if (SubscriptionTotalDays == 1)
						{
							msg = PlantToolResources.Resources.PlantToolsResources.Msg_ExpirationDateUserNotification_OneDay;
						}
						else if (SubscriptionTotalDays == 0)
						{
							msg = PlantToolResources.Resources.PlantToolsResources.Msg_ExpirationDateUserNotification_Today;
						}
                        else if (SubscriptionTotalDays > 0)
                        {
                            msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_ExpirationDateUserNotification, SubscriptionTotalDays);
                        }
                        else
						{
							msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_ExpirationDateUserNotification_Expired, toCheck.ExpirationDate.ToShortDateString());
						}
					}
				}
				int expirationMessageDlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.SubscriptionExpirationDateNotification;
				if (!String.IsNullOrWhiteSpace(msg))
				{
					if (!_subscriptionExpirationInfoShownInSession)
					{
						if (!toCheck.ExpirationDateInfoShown)
						{
							_subscriptionExpirationInfoShownInSession = true;

							// Reminder flags offered in the dialog. Each flag whose day count from
							// AsDays is at or below the remaining days is set, so more flags apply
							// with more days left; negative days set none.
							var skipSkipReminderFlags = SkipReminderFlagDefinition.SkipReminderFlag.None;
							if (SubscriptionTotalDays >= SkipReminderFlagDefinition.AsDays(SkipReminderFlagDefinition.SkipReminderFlag.ToSkip30Days))
								skipSkipReminderFlags |= SkipReminderFlagDefinition.SkipReminderFlag.ToSkip30Days;
							if (SubscriptionTotalDays >= SkipReminderFlagDefinition.AsDays(SkipReminderFlagDefinition.SkipReminderFlag.ToSkip15Days))
								skipSkipReminderFlags |= SkipReminderFlagDefinition.SkipReminderFlag.ToSkip15Days;
							if (SubscriptionTotalDays >= SkipReminderFlagDefinition.AsDays(SkipReminderFlagDefinition.SkipReminderFlag.ToSkip7Days))
								skipSkipReminderFlags |= SkipReminderFlagDefinition.SkipReminderFlag.ToSkip7Days;
							if (SubscriptionTotalDays >= SkipReminderFlagDefinition.AsDays(SkipReminderFlagDefinition.SkipReminderFlag.ToSkip3Days))
								skipSkipReminderFlags |= SkipReminderFlagDefinition.SkipReminderFlag.ToSkip3Days;
							if (SubscriptionTotalDays >= SkipReminderFlagDefinition.AsDays(SkipReminderFlagDefinition.SkipReminderFlag.ToSkip1Day))
								skipSkipReminderFlags |= SkipReminderFlagDefinition.SkipReminderFlag.ToSkip1Day;
							if (SubscriptionTotalDays >= SkipReminderFlagDefinition.AsDays(SkipReminderFlagDefinition.SkipReminderFlag.ToSkipToday))
								skipSkipReminderFlags |= SkipReminderFlagDefinition.SkipReminderFlag.ToSkipToday;

							string title = PlantToolResources.Resources.PlantToolsResources.Msg_ExpirationWarning;
							string info = msg;
							GenericDialog.ShowInfo(expirationMessageDlgId, -1, null, null, info, title, null, GenericDialogIcons.System,
								false, skipSkipReminderFlags);

							// reset the dialog with the result to show it again during next start
							if (SubscriptionTotalDays < 0)
							{
								DoNotShowAgainFlagDialogResultStorage.Remove(expirationMessageDlgId);
								// Marking the record shown stops the expired notice in later
								// sessions, until a server reports a different date, which resets
								// the flag. In network mode the acquirer's flag is set as well.
								toCheck.ExpirationDateInfoShown = true;
								if (!forSingle)
								{
									networkLicenseAcquirer.ExpirationDateInfoShown = true;
								}
							}
						}
					}
				}
                else
                {
					// reset the dialog with the result to show it again during next start
					DoNotShowAgainFlagDialogResultStorage.Remove(expirationMessageDlgId);
					toCheck.ExpirationDateInfoShown = false;
					if (!forSingle)
					{
						networkLicenseAcquirer.ExpirationDateInfoShown = false;
					}
				}
			}
        }

        /// <summary>
        /// Closes the network license acquirer after the initialization check; UseNetworkLicense is
        /// left as it is.
        /// </summary>
        public void ReleaseNetworkLicenseIfUsed()
		{
			if (!_initialized)
			{
				throw new SwpException(StatusCode.ProductLicenseNotInitialized, "License not initialized");
			}
			ReleaseNetworkLicenseInternal();
		}

		/// <summary>
		/// Same path as the full constructor; on an already initialized object the call does
		/// nothing.
		/// </summary>
		public void Init(string serverUrl, string productName, string productVersion, string licenseFile, 
			IConnectionSettings connectionSettings, string hklmRegistryKeyPath = null)
		{
			InitInternal(serverUrl, productName, productVersion, licenseFile, connectionSettings, hklmRegistryKeyPath);
		}

		/// <summary>
		/// Configures log4net from the given XML file and returns false on any exception.
		/// </summary>
		public bool EnableLogging(string xmlConfigFile)
		{
			try
			{
				log4net.Config.XmlConfigurator.Configure(new FileInfo(xmlConfigFile));
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Borrows a network license.
		/// </summary>
		public void BorrowLicense()
		{
			try
			{
				Log.Debug("[BorrowLicense] - enter");
				if (!_initialized)
				{
					throw new SwpException(StatusCode.ProductLicenseNotInitialized, "License not initialized");
				}
				using (BorrowLicenseForm dlg = new BorrowLicenseForm(this))
				{
					dlg.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				Log.Debug("[BorrowLicense] - exception", ex);
				throw;
			}
			finally
			{
				Log.Debug("[BorrowLicense] - leave");
			}			
		}

		/// <summary>
		/// Borrows a network license synchronously.
		/// </summary>
		/// <param name="serverName">A string containing the network license server name.</param>
		/// <param name="userName">A string containing the user name to be used for borrowing. If empty or null, the windows user is used.</param>
		/// <param name="machineName">A string containing the machine name used for borrowing ... different machines can have the same <see cref="userName"/>. If empty or null, <see cref="Environment.MachineName"/> is used.</param>
		public void BorrowLicense(string serverName, string userName = null, string machineName = null)
		{
			// Runs the async borrow on a pool thread and blocks until it ends.
			// GetAwaiter().GetResult() rethrows the original exception rather than an
			// AggregateException.
			Task.Run(() => BorrowLicenseAsync(serverName, userName, machineName)).GetAwaiter().GetResult();
		}

        /// <summary>
        /// Borrows a license from the network license server at serverName, over an HTTP URL built
        /// from serverName and NetworkLicenseServerPort, and stores it as
        /// CurrentLicenseData.BorrowedLicense. A network license held at the time is released
        /// first. If borrowing fails, finally tries to acquire it again at
        /// NetworkLicenseServerAddress, which by then holds serverName.
        /// </summary>
        private async Task BorrowLicenseAsync(string serverName, string userName = null, string machineName = null)
        {
            bool success = false;
            bool usedNetworkLicense = false;
            try
			{
				try
				{
                    Log.Debug("[BorrowLicense] - enter");
                    if (!_initialized)
					{
						throw new SwpException(StatusCode.ProductLicenseNotInitialized, "License not initialized");
					}
					if (!IsBorrowLicenseAllowed)
					{
						throw new SwpException(StatusCode.BorrowingProductLicenseNotPossible,
                            PlantToolResources.Resources.PlantToolsResources.Msg_BorrowingProductLicenseNotPossible);
                    }
                    // A held or rental-expired network license is released before borrowing.
                    // usedNetworkLicense remembers this for the restore attempt in finally.
                    if (IsNetworkLicenseAcquired || IsNetworkLicenseRentalExpired)
                    {
                        ReleaseNetworkLicenseIfUsed();
						usedNetworkLicense = true;
					}
					// Empty or null user and machine names fall back to the process user and
					// Environment.MachineName.
					userName = String.IsNullOrEmpty(userName) ? CurrentUser : userName;
					machineName = String.IsNullOrEmpty(machineName) ? Environment.MachineName : machineName;

					try
					{
						// Setting the address persists it to the registry when it changes, even if
						// the borrow fails afterwards.
						NetworkLicenseServerAddress = serverName;

						BorrowLicensePLSRequest request = new BorrowLicensePLSRequest(ProductName, userName, machineName);

						string plsAddress = $"http://{serverName}:{NetworkLicenseServerPort}/NetworkLicense/";
                        Dictionary<string, string> headers = new Dictionary<string, string>();
                        // CurrentVersion is sent only when a product version is known;
                        // RequestVersion is always 2.
                        if (!String.IsNullOrEmpty(_productVersion))
                        {
							headers.Add("CurrentVersion", _productVersion);
                        }
						headers.Add("RequestVersion", 2.ToString());
                        var httpRequest = HttpRequestHelper.PrepareHttpRequest(plsAddress, request, headers);

						using (var client = new HttpClient())
						{
							HttpResponseMessage httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);
							Log.Debug("[BorrowLicense] - status: " + httpResponse.StatusCode.ToString());
							// Only 200 stores a borrowed license; each other listed code maps to
							// its own StatusCode. The generic catch below also catches those
							// SwpExceptions, so they reach the caller wrapped as
							// ProductFailedLicensesToBorrow, with the specific exception inside.
							switch ((int)httpResponse.StatusCode)
							{
								case 200:
									string plsResponseStr = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
									BorrowLicensePLSResponse plsResponse = new BorrowLicensePLSResponse(plsResponseStr);
									CurrentLicenseData.BorrowedLicense = new BorrowedLicenseData
									{
										License = plsResponse.BorrowedLicense,
										MasterNetworkLicense = plsResponse.MasterNetworkLicense,
										StartDate = plsResponse.StartDate,
										EndDate = plsResponse.EndDate,
										NetworkLicenseServerAddress = serverName,
										LowestVersion = plsResponse.LowestVersion,
										HighestVersion = plsResponse.HighestVersion,
										LowestVersionDescription = plsResponse.LowestVersionDescription,
										HighestVersionDescription = plsResponse.HighestVersionDescription,
										Version = _productVersion
									};
									CurrentLicenseData.CurrentUser = CurrentUser;
									SaveLicenseData(_licFile, _registryKey, CurrentLicenseData);

									success = true;
									break;
								case 231:
                                    throw new SwpException(StatusCode.NoLicenseAvailable, 
                                        PlantToolResources.Resources.PlantToolsResources.Msg_NoLicenseAvailableToBorrow);

                                case 230:
                                    throw new SwpException(StatusCode.ProductNotLicensed, 
                                        PlantToolResources.Resources.PlantToolsResources.Msg_ProductNotLicensed);

                                case 241:
                                    throw new SwpException(StatusCode.ProductVersionNotLicensed, 
                                        string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_ProductVersionNotLicensed, _productVersion));
								case 238:
									throw new SwpException(StatusCode.NoMasterNwLicense, 
                                        PlantToolResources.Resources.PlantToolsResources.Msg_NoMasterNwLicense);
								case 240:
									throw new SwpException(StatusCode.ProductHasNoLicensesToBorrow, 
                                        PlantToolResources.Resources.PlantToolsResources.Msg_ProductHasNoLicensesToBorrow);
								default:
									throw new SwpException(StatusCode.ProductFailedLicensesToBorrow, 
                                        string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_FailedToBorrowLicenseWithDetails, httpResponse));
							}
						}
					}
					catch (HttpRequestException ex)
					{
						Log.Debug("[BorrowLicense] - http request exception: " + ex.Message);
						// A failed connection becomes LicensesServerUnreachable. An exception
						// thrown inside this catch is not caught by the sibling catch below, so it
						// leaves with that code.
						if (ex.InnerException is WebException webEx && webEx.Status == WebExceptionStatus.ConnectFailure)
						{
							throw new SwpException(StatusCode.LicensesServerUnreachable, 
                                PlantToolResources.Resources.PlantToolsResources.Msg_NwLicensesServerUnreachable, ex);
						}

						throw new SwpException(StatusCode.ProductFailedLicensesToBorrow, 
                            PlantToolResources.Resources.PlantToolsResources.Msg_FailedToBorrowLicense, ex);
					}
					catch (Exception ex)
					{
						Log.Error("[BorrowLicense] - ex", ex);
						throw new SwpException(StatusCode.ProductFailedLicensesToBorrow, 
                            PlantToolResources.Resources.PlantToolsResources.Msg_FailedToBorrowLicense, ex);
					}
				}
				catch (Exception ex)
				{
					Log.Debug("[BorrowLicense] - exception", ex);
					throw;
				}
			}
            finally
            {
                if (!success && usedNetworkLicense)
                {
                    try
                    {
                        AcquireNetworkLicense(NetworkLicenseServerAddress);
                    }
                    catch (Exception) { }
                }
				Log.Debug("[BorrowLicense] - leave");
			}
        }

        /// <summary>
        /// Returns a previously borrowed network license.
        /// </summary>
        public void ReturnBorrowedLicense()
		{
			try
			{
				Log.Debug("[ReturnBorrowedLicense] - enter");
				if (!_initialized)
				{
					throw new SwpException(StatusCode.ProductLicenseNotInitialized, "License not initialized");
				}
				using (ReturnBorrowedLicenseForm dlg = new ReturnBorrowedLicenseForm(this))
				{
					dlg.ShowDialog();
				}
				// After the dialog, if no valid license remains, the method quietly tries a
				// network license at the stored address. If the license is still invalid, the
				// activation form opens.
				if (!IsLicenseValid)
				{
					try
					{
						AcquireNetworkLicense(NetworkLicenseServerAddress);
					}
					catch (Exception) { }
				}
				if (!IsLicenseValid)
				{
					ShowActivationForm();
				}
			}
			catch (Exception ex)
			{
				Log.Debug("[ReturnBorrowedLicense] - exception", ex);
				throw;
			}
			finally
			{
				Log.Debug("[ReturnBorrowedLicense] - leave");
			}


		}

		/// <summary>
		/// Returns a previously borrowed network license synchronously.
		/// </summary>
		/// <param name="serverName">A string containing the network license server name.</param>
		public void ReturnBorrowedLicense(string serverName)
		{
			// Runs ReturnBorrowedLicenseAsync on a pool thread and blocks until it ends; its
			// exception is rethrown unwrapped.
			Task.Run(() => ReturnBorrowedLicenseAsync(serverName)).GetAwaiter().GetResult();
		}

		/// <summary>
		/// Returns the borrowed license to serverName and, on 200, drops it from the record and
		/// saves. Any other status code, and any exception during the request, ends as
		/// ProductFailedLicensesToImport; a failed connection ends as LicensesServerUnreachable.
		/// The not-initialized and no-borrowed-license checks throw their own codes outside the
		/// inner try.
		/// </summary>
		private async Task ReturnBorrowedLicenseAsync(string serverName)
		{
			try
			{
				Log.Debug("[ReturnBorrowedLicense] - enter");
				if (!_initialized)
				{
					throw new SwpException(StatusCode.ProductLicenseNotInitialized, "License not initialized");
				}
				if (CurrentLicenseData.BorrowedLicense == null)
				{
					throw new SwpException(StatusCode.NoBorrowedProductLicense, "No borrowed license");
				}

				try
				{
					// The address is set before the request, so it persists even when the return
					// fails.
					NetworkLicenseServerAddress = serverName;

					ReturnBorrowedLicensePLSRequest request = new ReturnBorrowedLicensePLSRequest(ProductName,
                        CurrentLicenseData.BorrowedLicense.License, Environment.MachineName, CurrentUser);

					string plsAddress = $"http://{serverName}:{NetworkLicenseServerPort}/NetworkLicense/";
					Dictionary<string, string> headers = new Dictionary<string, string>();
					if (!String.IsNullOrEmpty(_productVersion))
					{
						headers.Add("CurrentVersion", _productVersion);
					}
                    headers.Add("RequestVersion", 2.ToString());
                    var httpRequest = HttpRequestHelper.PrepareHttpRequest(plsAddress, request, headers);

					using (var client = new HttpClient())
					{
						HttpResponseMessage httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);
						Log.Debug("[ReturnBorrowedLicense] - status: " + httpResponse.StatusCode.ToString());
						switch ((int)httpResponse.StatusCode)
						{
							case 200:
								CurrentLicenseData.BorrowedLicense = null;
								CurrentLicenseData.CurrentUser = CurrentUser;
								SaveLicenseData(_licFile, _registryKey, CurrentLicenseData);
                                break;
							default:
                                throw new SwpExceptionX(string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_FailedToReturnBorrowedLicenseWithDetails, httpResponse.StatusCode));
                        }
					}
				}
				catch (HttpRequestException ex)
				{
					Log.Debug("[ReturnBorrowedLicense] - http request exception: " + ex.Message);
					if (ex.InnerException is WebException webEx && webEx.Status == WebExceptionStatus.ConnectFailure)
					{
						throw new SwpException(StatusCode.LicensesServerUnreachable, 
                            PlantToolResources.Resources.PlantToolsResources.Msg_NwLicensesServerUnreachable, ex);
					}

					throw new SwpException(StatusCode.ProductFailedLicensesToImport, 
                        PlantToolResources.Resources.PlantToolsResources.Msg_FailedToImportLicense, ex);
				}
				catch (Exception ex)
				{
					Log.Error("[ReturnBorrowedLicense] - ex", ex);
					throw new SwpException(StatusCode.ProductFailedLicensesToImport, 
						PlantToolResources.Resources.PlantToolsResources.Msg_FailedToImportLicense, ex);
				}

			}
			catch (Exception ex)
			{
				Log.Debug("[ReturnBorrowedLicense] - exception", ex);
				throw;
			}
			finally
			{
				Log.Debug("[ReturnBorrowedLicense] - leave");
			}

		}

		/// <summary>
		/// Gets the product name.
		/// </summary>
		public string ProductName => _productName;

		/// <summary>
		/// Gets the product version.
		/// </summary>
		public string ProductVersion => _productVersion;

		/// <summary>
		/// Formats the dialog filter resource with the license file extension in both of its
		/// placeholders.
		/// </summary>
		public static string FileDialogLicenseFilter => String.Format(PlantToolResources.Resources.PlantToolsResources.FileDialogLicenseFilter, LicenseFileExtension, LicenseFileExtension);

		/// <summary>
		/// Gets or sets the owner window.
		/// </summary>
		public Form Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>
		/// Gets LicenseInfo.
		/// </summary>
		public string LicenseInfo
		{
			// One-line status text, chosen in order: borrowed license, acquired network license,
			// rental-expired network license, then the single record's status. A trial with 3 days
			// left gives the days-left text, 1 day gives the one-day text, and 0 days gives an
			// empty string.
			get
			{
                if (IsUsingBorrowedLicense)
                {
                    return string.Format("{0}\r\n{1}",
                        PlantToolResources.Resources.PlantToolsResources.BorrowedLicense, 
                        CurrentLicenseData.BorrowedLicense.License);
                }
                else if (UseNetworkLicense && IsNetworkLicenseAcquired)
                {
                    return string.Format("{0} {1}",
                        PlantToolResources.Resources.PlantToolsResources.NetworkLicense, CurrentSerialNumber);
                }
                else if (UseNetworkLicense && IsNetworkLicenseRentalExpired)
                {
					return string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_LicenseRentalExpired, ProductName);
				}
				else
				{
                    string msg = string.Empty;
					switch (CurrentLicenseData.ProductStatus)
					{
						case ProductStatus.Trial:
							if (TrialDaysLeft > 1)
							{
								msg = string.Format(PlantToolResources.Resources.PlantToolsResources.TrialDaysLeft, TrialDaysLeft);
							}
							else if (TrialDaysLeft == 1)
							{
								msg = PlantToolResources.Resources.PlantToolsResources.TrialOneDayLeft;
							}
							break;

						case ProductStatus.TrialExpired:
							msg = PlantToolResources.Resources.PlantToolsResources.TrialPeriodExpired;
							break;

						case ProductStatus.Active:
							if (!string.IsNullOrEmpty(CurrentLicenseData.ProductSN))
							{
								msg = string.Format(PlantToolResources.Resources.PlantToolsResources.SerialNumberInfo, CurrentLicenseData.ProductSN);
							}
							break;

						case ProductStatus.Swapped:
							if (!string.IsNullOrEmpty(CurrentLicenseData.ProductSN))
							{
								msg = string.Format(PlantToolResources.Resources.PlantToolsResources.SerialNumberWasExported, CurrentLicenseData.ProductSN);
							}
							break;

						case ProductStatus.Disabled:
							if (!string.IsNullOrEmpty(CurrentLicenseData.ProductSN))
							{
								msg = string.Format(PlantToolResources.Resources.PlantToolsResources.SerialNumberWasDisabled, CurrentLicenseData.ProductSN);
							}
							break;
						case ProductStatus.RentalExpired:
							msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_LicenseRentalExpired, CurrentLicenseData.ProductName);
							break;
					}
					return msg;
				}
			}
		}

        /// <summary>
        /// Gets IsTrialMode.
        /// </summary>
        public bool IsTrialMode => (CurrentLicenseData.ProductStatus == ProductStatus.Trial);

		/// <summary>
		/// Gets IsTrialExpiredMode.
		/// </summary>
		public bool IsTrialExpiredMode => (CurrentLicenseData.ProductStatus == ProductStatus.TrialExpired);

		/// <summary>
		/// Gets CurrentSerialNumber.
		/// </summary>
		public string CurrentSerialNumber
		{
			get
            {
                // For a borrowed license this is the master network license it came from. In
                // network mode it is the acquirer's master license while acquired or
                // rental-expired, and empty otherwise, even when the single record holds a serial
                // number. UpdateLicenseAsync and StartCheckLicenseInfo stop early when this is
                // empty.
                if (IsUsingBorrowedLicense)
				{
					return CurrentLicenseData.BorrowedLicense.MasterNetworkLicense;
                }
				else
				{
                    if (UseNetworkLicense)
                    {
                        if (IsNetworkLicenseAcquired || IsNetworkLicenseRentalExpired)
                        {
                            return _nwLicenseAcq.MasterLicense;
                        }
                    }
                    else
                    {
                        return CurrentLicenseData.ProductSN;
                    }
                    return string.Empty;
                }
			}
		}

		/// <summary>
		/// Gets IsImportAllowed.
		/// </summary>
		public bool IsImportAllowed
        {
            // Import is blocked while borrowing. In network mode it is allowed only without an
            // acquired network license. For the single record it is allowed in the listed
            // statuses, which leave out Active.
            get
            {
                if (IsUsingBorrowedLicense)
                {
                    return false;
                }
                else if (UseNetworkLicense)
                {
                    return (!IsNetworkLicenseAcquired);
                }
                else
                {
                    return ((CurrentLicenseData.ProductStatus == ProductStatus.Trial) ||
                            (CurrentLicenseData.ProductStatus == ProductStatus.TrialExpired) ||
                            (CurrentLicenseData.ProductStatus == ProductStatus.Swapped) ||
                            (CurrentLicenseData.ProductStatus == ProductStatus.Disabled) ||
							(CurrentLicenseData.ProductStatus == ProductStatus.RentalExpired));
                }
            }
        }

		/// <summary>
		/// Gets IsExportAllowed.
		/// </summary>
		public bool IsExportAllowed
		{
			// Only an Active single license whose version is supported can be exported; borrowed
			// and network licenses cannot.
			get 
			{ 
				if (IsUsingBorrowedLicense)
                {
					return false;
                }
				else if (UseNetworkLicense)
				{
					return false;
				}
				else
				{
					return ((CurrentLicenseData.ProductStatus == ProductStatus.Active) && _currentVersionSupported);
				}
			}
		}

		/// <summary>
		/// Gets IsActivationAllowed.
		/// </summary>
		public bool IsActivationAllowed
		{
            get
            {
				// Same rule as import, except that in single mode a missing record throws
				// ProductLicenseNotInitialized instead of returning an answer.
				bool activationAllowed = false;

				if (IsUsingBorrowedLicense)
				{
					activationAllowed = false;
				}
				else if (UseNetworkLicense)
                {
					Log.Debug("[IsActivationAllowed] - using network license");
					activationAllowed = (!IsNetworkLicenseAcquired);
                }
                else
                {
					if (CurrentLicenseData != null)
					{
						Log.Debug("[IsActivationAllowed] - not using network license; status = " + CurrentLicenseData.ProductStatus.ToString());
						activationAllowed = ((CurrentLicenseData.ProductStatus == ProductStatus.Swapped) ||
												 (CurrentLicenseData.ProductStatus == ProductStatus.Trial) ||
												 (CurrentLicenseData.ProductStatus == ProductStatus.TrialExpired) ||
												 (CurrentLicenseData.ProductStatus == ProductStatus.Disabled) ||
												 (CurrentLicenseData.ProductStatus == ProductStatus.RentalExpired));
					}
					else
					{
						throw new SwpException(StatusCode.ProductLicenseNotInitialized, "License not initialized");
					}
				}
				Log.Debug("[IsActivationAllowed] - return value: " + activationAllowed.ToString());
                return activationAllowed;
            }
		}

		/// <summary>
		/// Gets IsCheckForUpdateAllowed.
		/// </summary>
		public bool IsCheckForUpdateAllowed
        {
            get
            {
                // A borrowed license always allows the update check. Otherwise the license must be
                // Active or an acquired network license, its version supported, and the
                // subscription not past: SubscriptionTotalDays of −1 blocks the check, while 0
                // (expiring today) does not.
                if (IsUsingBorrowedLicense)
                {
                    return true;
                }
                else
                {
                    return (((CurrentLicenseData.ProductStatus == ProductStatus.Active) || (UseNetworkLicense && IsNetworkLicenseAcquired))
                        && _currentVersionSupported && !(SubscriptionTotalDays < 0));
                }
            }
        }

        /// <summary>
        /// Gets IsBorrowLicenseAllowed.
        /// </summary>
        public bool IsBorrowLicenseAllowed
        {
            get
            {
                // Borrowing is refused while already borrowing, always allowed in network mode,
                // and in single mode allowed for any status except Active.
                if (IsUsingBorrowedLicense)
                {
                    return false;
                }
                else if (UseNetworkLicense)
                {
                    return true;
                }
                else
                {
                    return (CurrentLicenseData.ProductStatus != ProductStatus.Active);
                }
            }
        }

        /// <summary>
        /// Gets IsReturnBorrowLicenseAllowed.
        /// </summary>
        public bool IsReturnBorrowLicenseAllowed => (IsUsingBorrowedLicense);

        /// <summary>
        /// Gets IsLicenseValid.
        /// </summary>
        public bool IsLicenseValid
        {
            get
            {
				// Without network mode, or without an acquirer, a trial or a borrowed license with
				// a supported version is valid. Network mode then depends only on the acquirer,
				// and single mode needs Active plus a supported version. Example: network mode, no
				// acquirer and a valid borrowed license gives true from the first block; the same
				// without a borrowed license gives false.
				if ((!UseNetworkLicense) || (_nwLicenseAcq == null))
				{
					Log.Debug("[IsLicenseValid] - license status: " + CurrentLicenseData.ProductStatus.ToString());
					if (CurrentLicenseData.ProductStatus == ProductStatus.Trial)
					{
						Log.Debug("[IsLicenseValid] - is trial");
						return true;
					}
					if (IsUsingBorrowedLicense && IsBorrowedLicenseValid)
					{
                        Log.Debug("[IsLicenseValid] - IsBorrowedLicenseValid: " + true.ToString());
						return true;
					}
                }

                if (UseNetworkLicense)
                {
					if (_nwLicenseAcq != null)
					{
						bool na = _nwLicenseAcq.LicenseAcquired;
						Log.Debug($"[IsLicenseValid] - network license acquired: { na } ... { _nwLicenseAcq.State }");
                        return na;
					}
					{
						// This block runs only when the acquirer is null, because the branch above
						// returns.
						Log.Debug("[IsLicenseValid] - using network license, but acquirer is null");
						return false;
					}
				}
                else
                {
                    bool res = ((CurrentLicenseData.ProductStatus == ProductStatus.Active) && _currentVersionSupported);
                    return res;
                }
            }
        }

        /// <summary>
        /// Gets and sets the connection settings.
        /// </summary>
        public IConnectionSettings ConnectionSettings
		{
			get => _connSettings;
			set => _connSettings = value;
		}

        /// <summary>
        /// Gets TrialUsesLeft.
        /// </summary>
        [Obsolete]
		public int TrialUsesLeft => (MaxRuns - CurrentLicenseData.ProductRuns);

        /// <summary>
        /// Gets TrialDaysLeft.
        /// </summary>
        public int TrialDaysLeft => _trialDaysLeft;

		/// <summary>
		/// DateTime.MinValue in the record means no expiration date and gives null.
		/// </summary>
		public DateTime? ExpirationDateRaw
		{
			get
			{
				if (!CurrentLicenseData.ExpirationDate.IsMinDateTime())
				{
					return CurrentLicenseData.ExpirationDate;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets ExpirationDate.
		/// </summary>
		public string ExpirationDate
		{
			get
			{
                if (ExpirationDateRaw != null)
                {
					return ExpirationDateRaw.Value.ToShortDateString();
                }
                return String.Empty;
			}
		}

		/// <summary>
		/// Gets ExpirationDateInfo.
		/// </summary>
		public string ExpirationDateInfo
		{
			// Uses the network record while a network license is acquired or rental-expired. An
			// expiration date of today still counts as future, because the test is >= today's
			// date. An unset date gives an empty string.
			get
			{
				LicenseData licenseData = CurrentLicenseData;
				if (UseNetworkLicense)
                {
					if (IsNetworkLicenseAcquired || IsNetworkLicenseRentalExpired)
					{
						licenseData = _nwLicenseAcq.LicenseData;
					}
				}
				if (!licenseData.ExpirationDate.IsMinDateTime())
				{
					if (licenseData.ExpirationDate >= DateTime.Now.Date)
					{
						return string.Format(PlantToolResources.Resources.PlantToolsResources.FutureSubscriptionExpirationDate, licenseData.ExpirationDate.ToShortDateString());
					}
					return string.Format(PlantToolResources.Resources.PlantToolsResources.PastSubscriptionExpirationDate, licenseData.ExpirationDate.ToShortDateString());
				}
				return string.Empty;
			}
		}

		public DateTime? RentalStartDateRaw
		{
			// A date comes back only for an Active or RentalExpired record with both rental dates
			// set and neither at MinValue. The time of day is dropped.
			get
			{
				LicenseData licenseData = CurrentLicenseData;
				if (UseNetworkLicense)
				{
					if (IsNetworkLicenseAcquired || IsNetworkLicenseRentalExpired)
					{
						licenseData = _nwLicenseAcq.LicenseData;
					}
				}

				if ((licenseData.ProductStatus == ProductStatus.Active) || (licenseData.ProductStatus == ProductStatus.RentalExpired))
				{
					if ((licenseData.RentalStartDate != null) && (!licenseData.RentalStartDate.Value.IsMinDateTime()) &&
						(licenseData.RentalEndDate != null) && (!licenseData.RentalEndDate.Value.IsMinDateTime()))
					{
						return (licenseData.RentalStartDate.Value.Date);
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Gets RentalStartDate.
		/// </summary>
		public string RentalStartDate
		{
			get
			{
				if (RentalStartDateRaw != null)
				{
					// The custom format takes the month abbreviation from the current culture.
					return RentalStartDateRaw.Value.ToString("dd-MMM-yyyy");
				}
				return String.Empty;
			}
		}

		public DateTime? RentalEndDateRaw
		{
			get
			{
				LicenseData licenseData = CurrentLicenseData;
				if (UseNetworkLicense)
				{
					if (IsNetworkLicenseAcquired || IsNetworkLicenseRentalExpired)
					{
						licenseData = _nwLicenseAcq.LicenseData;
					}
				}
				if ((licenseData.ProductStatus == ProductStatus.Active) || (licenseData.ProductStatus == ProductStatus.RentalExpired))
				{
					if ((licenseData.RentalStartDate != null) && (!licenseData.RentalStartDate.Value.IsMinDateTime()) &&
						(licenseData.RentalEndDate != null) && (!licenseData.RentalEndDate.Value.IsMinDateTime()))
					{
						return (licenseData.RentalEndDate.Value.Date);
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Gets RentalEndDate.
		/// </summary>
		public string RentalEndDate
		{
			get
			{
				if (RentalEndDateRaw != null)
				{
					return RentalEndDateRaw.Value.ToString("dd-MMM-yyyy");
				}
				return String.Empty;
			}
		}

		/// <summary>
		/// Gets RentalPeriod.
		/// </summary>
		public string RentalPeriod
		{
			// Same record selection and conditions as RentalStartDateRaw, formatted into the
			// rental period resource text.
			get
			{
				LicenseData licenseData = CurrentLicenseData;
				if (UseNetworkLicense)
				{
					if (IsNetworkLicenseAcquired || IsNetworkLicenseRentalExpired)
					{
						licenseData = _nwLicenseAcq.LicenseData;
					}
				}
				if ((licenseData.ProductStatus == ProductStatus.Active) || (licenseData.ProductStatus == ProductStatus.RentalExpired))
				{
					if (licenseData.RentalStartDate != null && (!licenseData.RentalStartDate.Value.IsMinDateTime() && 
						licenseData.RentalEndDate != null && !licenseData.RentalEndDate.Value.IsMinDateTime()))
					{
						return string.Format(PlantToolResources.Resources.PlantToolsResources.RentalPeriod,
							licenseData.RentalStartDate.Value.Date.ToString("dd-MMM-yyyy"),
							licenseData.RentalEndDate.Value.Date.ToString("dd-MMM-yyyy"));
					}
				}
				return String.Empty;
			}
		}

		/// <summary>
		/// Null unless a borrowed license is in use.
		/// </summary>
		public DateTime? BorrowPeriodStartDateRaw
		{
			get
			{
				if (IsUsingBorrowedLicense)
				{
					return CurrentLicenseData.BorrowedLicense.StartDate;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Gets BorrowPeriodStartDate.
		/// </summary>
		public string BorrowPeriodStartDate
		{
			get
			{
				if (BorrowPeriodStartDateRaw != null)
				{
					return BorrowPeriodStartDateRaw.Value.ToString("dd-MMM-yyyy");
				}
				return String.Empty;
			}
		}

        public DateTime? BorrowPeriodEndDateRaw
        {
            get
            {
                if (IsUsingBorrowedLicense)
                {
                    return CurrentLicenseData.BorrowedLicense.EndDate;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets BorrowPeriodEndDate.
        /// </summary>
        public string BorrowPeriodEndDate
		{
			get
			{
				if (BorrowPeriodEndDateRaw != null)
				{
					return BorrowPeriodEndDateRaw.Value.ToString("dd-MMM-yyyy");
				}
				return String.Empty;
			}
		}

		/// <summary>
		/// Gets BorrowPeriod.
		/// </summary>
		public string BorrowPeriod
		{
			// Returns null rather than an empty string when nothing is borrowed, unlike the borrow
			// date string properties.
			get
			{
				if (IsUsingBorrowedLicense)
				{
					return String.Format(PlantToolResources.Resources.PlantToolsResources.BorrowPeriod, 
						CurrentLicenseData.BorrowedLicense.StartDate.ToString("dd-MMM-yyyy"), 
						CurrentLicenseData.BorrowedLicense.EndDate.ToString("dd-MMM-yyyy"));
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Gets LowestVersion.
		/// </summary>
		public string LowestVersion
		{
			// The borrowed license comes first. Otherwise the network or single record is used,
			// and only while that record is Active, so a rental-expired network record gives null
			// here although the rental properties accept it.
			get
			{
				if (IsUsingBorrowedLicense)
				{
					return CurrentLicenseData.BorrowedLicense.LowestVersion;
				}
				else
				{
					LicenseData licenseData = CurrentLicenseData;
					if (UseNetworkLicense)
					{
						if (IsNetworkLicenseAcquired || IsNetworkLicenseRentalExpired)
						{
							licenseData = _nwLicenseAcq.LicenseData;
						}
					}
					if ((licenseData != null) && (licenseData.ProductStatus == ProductStatus.Active))
					{
                        return licenseData.LowestVersion;
					}
					else
					{
						return null;
					}
				}
			}
		}

		/// <summary>
		/// Gets HighestVersion.
		/// </summary>
		public string HighestVersion
		{
			// Same record selection as LowestVersion.
			get
			{
				if (IsUsingBorrowedLicense)
				{
					return CurrentLicenseData.BorrowedLicense.HighestVersion;
				}
				else
				{
					LicenseData licenseData = CurrentLicenseData;
					if (UseNetworkLicense)
					{
						if (IsNetworkLicenseAcquired || IsNetworkLicenseRentalExpired)
						{
							licenseData = _nwLicenseAcq.LicenseData;
						}
					}
					if ((licenseData != null) && (licenseData.ProductStatus == ProductStatus.Active))
					{
						return licenseData.HighestVersion;
					}
					else
					{
						return null;
					}
				}
			}
		}

		/// <summary>
		/// Gets LowestVersionDescription.
		/// </summary>
		public string LowestVersionDescription
		{
			get
			{
				if (IsUsingBorrowedLicense)
				{
					return CurrentLicenseData.BorrowedLicense.LowestVersionDescription;
				}
				else
				{
					LicenseData licenseData = CurrentLicenseData;
					if (UseNetworkLicense)
					{
						if (IsNetworkLicenseAcquired || IsNetworkLicenseRentalExpired)
						{
							licenseData = _nwLicenseAcq.LicenseData;
						}
					}
					if ((licenseData != null) && (licenseData.ProductStatus == ProductStatus.Active))
					{
						return licenseData.LowestVersionDescription;
					}
					else
					{
						return null;
					}
				}
			}
		}

		/// <summary>
		/// Gets HighestVersionDescription.
		/// </summary>
		public string HighestVersionDescription
		{
			get
			{
				if (IsUsingBorrowedLicense)
				{
					return CurrentLicenseData.BorrowedLicense.HighestVersionDescription;
				}
				else
				{
					LicenseData licenseData = CurrentLicenseData;
					if (UseNetworkLicense)
					{
						if (IsNetworkLicenseAcquired || IsNetworkLicenseRentalExpired)
						{
							licenseData = _nwLicenseAcq.LicenseData;
						}
					}
					if ((licenseData != null) && (licenseData.ProductStatus == ProductStatus.Active))
					{
						return licenseData.HighestVersionDescription;
					}
					else
					{
						return null;
					}
				}
			}
		}

		/// <summary>
		/// Gets SupportedVersionsInfo.
		/// </summary>
		public string SupportedVersionsInfo
		{
			// Same record selection as LowestVersion, formatted by GenerateSupportedVersionsInfo.
			get
			{
				if (IsUsingBorrowedLicense)
				{
					return GenerateSupportedVersionsInfo(CurrentLicenseData.BorrowedLicense.LowestVersion,
						CurrentLicenseData.BorrowedLicense.HighestVersion, 
						CurrentLicenseData.BorrowedLicense.LowestVersionDescription, 
						CurrentLicenseData.BorrowedLicense.HighestVersionDescription);
				}
				else
				{
					LicenseData licenseData = CurrentLicenseData;
					if (UseNetworkLicense)
					{
						if (IsNetworkLicenseAcquired || IsNetworkLicenseRentalExpired)
						{
							licenseData = _nwLicenseAcq.LicenseData;
						}
					}
					if ((licenseData != null) && (licenseData.ProductStatus == ProductStatus.Active))
					{
						return GenerateSupportedVersionsInfo(licenseData.LowestVersion, licenseData.HighestVersion,
							licenseData.LowestVersionDescription, licenseData.HighestVersionDescription);
					}
					else
					{
						return null;
					}
				}
			}
		}

		/// <summary>
		/// Gets and sets HideContinueButtonOnTrialOver.
		/// </summary>
		public bool HideContinueButtonOnTrialOver
		{
			get => _hideContinueBtnOnTrialOver; 
			set => _hideContinueBtnOnTrialOver = value;
		}


		/// <summary>
		/// Gets and sets HideTrialExpiredMessage.
		/// </summary>
		public bool HideTrialExpiredMessage
		{
			get => _hideTrialExpiredMessage;
			set => _hideTrialExpiredMessage = value;
		}

		/// <summary>
		/// Shows the licensing form.
		/// </summary>
		public void ShowLicensingForm()
		{
			// Opens the licensing dialog modally with this manager and disposes it when it closes.
			using (LicensingForm dlg = new LicensingForm(this))
			{
				dlg.ShowDialog();
			}
		}
        #endregion ILicenseManager implementation

        #region Public static methods

        /// <summary>
        /// Initializes the license.
        /// </summary>
        /// <param name="productName">A string containing the product name.</param>
        /// <param name="licenseFile">A string containing the product license filename.</param>
        /// <param name="keepLicenseIfActive">If <c>false</c>, the license data will be reset to its default values when the application is started ... no matter what settings it has. Default value is <c>false</c>.</param>
        /// <param name="licenseReset">If <c>true</c>, the license data will be reset to its default values when the application is started ... no matter what settings it has. Default value is <c>false</c>.</param>
        public static void InitializeLicense(string productName, string licenseFile, string hklmRegistryKey = null, 
            int totalTrialDays = 14, bool keepLicenseIfActive = false, bool licenseReset = false, int setTestStartDate = 0)
		{
			// Prepares the stored record at install time. It loads the file record, falling back
			// to the registry one, or creates a new trial dated now; then applies totalTrialDays
			// and writes both stores with setAccessRights. An Active or Swapped record is
			// discarded unless keepLicenseIfActive is set. Discarding it, and keeping a trial,
			// both set the network-mode registry value to false.
			if (String.IsNullOrEmpty(hklmRegistryKey))
			{
				hklmRegistryKey = HKLMDefaultRegKey + productName;
			}
			LicenseData fileLicense = LoadFileLicense(licenseFile);
			LicenseData registryLicense = LoadRegLicense(productName, hklmRegistryKey);

			// The file record wins whenever it loads. Its product name is checked further down,
			// and a mismatch discards it without falling back to the registry record.
			LicenseData licenseData = fileLicense ?? registryLicense;
			if (licenseReset)
			{
				licenseData = null;
			}

			if (licenseData == null)
			{
				licenseData = new LicenseData()
				{
					ProductName = productName,
					ProductRuns = 0,
					ProductStatus = ProductStatus.Trial,
					InstallUtcDateTime = DateTime.UtcNow
				};
				Log.Debug("License file: " + licenseFile);
			}
			licenseData.TotalTrialDays = totalTrialDays;

            // setTestStartDate holds a date as the eight digits of yyyyMMdd. A positive value that
            // does not parse is ignored, and 0 leaves the install date alone.
            if (setTestStartDate > 0)
            {
                try
                {
                    var testStartDate = DateTime.ParseExact(setTestStartDate.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
                    licenseData.InstallUtcDateTime = testStartDate;
                }
                catch (Exception)
                {
                }
            }

			licenseData.CurrentUser = CurrentUser;

			if (licenseData != null)
			{
				Log.Debug("App was installed before");
				if (licenseData.ProductName != productName)
				{
					licenseData = null;
				}
				else if ((licenseData.ProductStatus == ProductStatus.Active) || (licenseData.ProductStatus == ProductStatus.Swapped))
				{
					if (!keepLicenseIfActive)
					{
						licenseData = null;
						Registry.SetValue(hklmRegistryKey, UseNetworkLicenseRegValName, false);
					}
				}
				else if (licenseData.ProductStatus == ProductStatus.Trial)
				{
					// A trial without an install date restarts: runs are reset to 0 and the
					// install time set to now, which gives the full trial length.
					if (DateTimeUtils.Compare(licenseData.InstallUtcDateTime, DateTime.MinValue) == 0)
					{
						licenseData.ProductRuns = 0;
						licenseData.InstallUtcDateTime = DateTime.UtcNow;
					}
					Registry.SetValue(hklmRegistryKey, UseNetworkLicenseRegValName, false);
				}
			}
			// setAccessRights true makes the file save mark the file hidden and system and grant
			// the Everyone group full control. It also makes the registry save grant Everyone
			// write access to the HKEY_LOCAL_MACHINE key.
			SaveLicenseData(licenseFile, hklmRegistryKey, licenseData, true);
		}

		#endregion Public static methods

		#region Internal methods

		/// <summary>
		/// Validates the serial number locally: empty gives EmptySerialNumber and a bad format
		/// gives InvalidSerialNumber. It then activates the number against the server and leaves
		/// network mode, which is persisted to the registry. Server errors propagate as
		/// SwpException.
		/// </summary>
		internal void Activate(string serialNumber)
		{
			if (string.IsNullOrEmpty(serialNumber))
			{
				throw new SwpException(StatusCode.EmptySerialNumber, PlantToolResources.Resources.PlantToolsResources.Msg_EmptySerialNumber);
			}
            if (!LicensePattern.IsValidSerialNumberFormat(serialNumber))
			{
				throw new SwpException(StatusCode.InvalidSerialNumber, PlantToolResources.Resources.PlantToolsResources.Msg_InvalidSerialNumber);
			}
			DoNormalActivation(serialNumber);
			UseNetworkLicense = false;
		}

		/// <summary>
		/// Switches to network mode at serverName, persisting both the mode and the address when
		/// they change. It then acquires, and checks the network record's subscription expiration.
		/// Exceptions from AcquireLicense propagate; several callers here catch and ignore them.
		/// </summary>
		internal NetworkLicenseAcquirer AcquireNetworkLicense(string serverName, bool runCheckImmediately = false)
		{
			NetworkLicenseServerAddress = serverName;
			UseNetworkLicense = true;
            // A new acquirer is created only when none exists or the server address differs. Each
            // new acquirer gets the lost-license handler.
            if (_nwLicenseAcq == null || (serverName != _nwLicenseAcq.ServerAddress))
			{
                _nwLicenseAcq = new NetworkLicenseAcquirer(serverName, NetworkLicenseServerPort, ProductName, _productVersion);
				_nwLicenseAcq.NetworkLicenseLostEvent += OnNwLicenseAcq_NetworkLicenseLostEvent;
			}
			_nwLicenseAcq.AcquireLicense(runCheckImmediately);
			CheckSubscriptionExpirationDate(null, _nwLicenseAcq);
			return _nwLicenseAcq;
		}

        /// <summary>
        /// The process's Windows user name, read fresh on each call.
        /// </summary>
        private static string CurrentUser
        {
            get
            {
                string dbgUserName = Environment.UserName;
                return dbgUserName;
			}
        }

        internal void UpdateLicense()
		{
            // Blocks the caller until UpdateLicenseAsync ends and rethrows its exception
            // unwrapped.
            Task.Run(() => UpdateLicenseAsync()).GetAwaiter().GetResult();
		}

		/// <summary>
		/// Asks the activation server for current info on CurrentSerialNumber. It copies the
		/// expiration date, disabled flag, rental dates and version range into the single record,
		/// saves, and rechecks the version range. A changed expiration date resets
		/// ExpirationDateInfoShown so the notice can appear again. Error codes become
		/// SwpExceptions, and HTTP failures become ServerNotAvailable or ServerConnectionError.
		/// </summary>
		internal async Task UpdateLicenseAsync()
		{
            if (String.IsNullOrEmpty(CurrentSerialNumber))
			{
                return;
			}

			try
			{
				CheckLicenseInfoServerRequest request = new CheckLicenseInfoServerRequest(CurrentSerialNumber, ProductName);
				var headers = new Dictionary<string, string> {
					{ "ExpirationDate", "1" },
					{ "RentalDates", "1" },
                    { "RequestVersion", 2.ToString() },
				};
				var httpRequest = HttpRequestHelper.PrepareHttpRequest(_serverUrl, request, _connSettings, headers);
				var handler = HttpRequestHelper.CreateHttpClientHandler(_connSettings);
				using (var client = new HttpClient(handler))
				{
                    HttpResponseMessage httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);
                    Log.Info($"[UpdateLicense] - response status code: {(int)httpResponse.StatusCode}");
					switch ((int)httpResponse.StatusCode)
					{
						case 200:
                            string response = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                            if (String.IsNullOrEmpty(response))
							{
								throw new SwpException(StatusCode.CheckUpdateError,
									PlantToolResources.Resources.PlantToolsResources.CheckUpdateError);
							}
							CheckLicenseInfoServerResponse resp = new CheckLicenseInfoServerResponse(response);
							if (CurrentLicenseData.ExpirationDate != resp.ExpirationDate)
							{
								CurrentLicenseData.ExpirationDate = resp.ExpirationDate;
								CurrentLicenseData.ExpirationDateInfoShown = false;
                            }
							if (resp.Disabled)
							{
								CurrentLicenseData.ProductStatus = ProductStatus.Disabled;
							}
							CurrentLicenseData.RentalStartDate = resp.RentalStartDate;
							CurrentLicenseData.RentalEndDate = resp.RentalEndDate;
							CurrentLicenseData.LowestVersion = resp.LowestVersion;
							CurrentLicenseData.HighestVersion = resp.HighestVersion;
							CurrentLicenseData.LowestVersionDescription = resp.LowestVersionDescription;
							CurrentLicenseData.HighestVersionDescription = resp.HighestVersionDescription;
							CurrentLicenseData.CurrentUser = CurrentUser;
							SaveLicenseData(_licFile, _registryKey, CurrentLicenseData);
							CheckIfCurrentVersionIsSupportedForSingleLicense();
							break;
						case 210:
							throw new SwpException(StatusCode.InvalidSerialNumber, CurrentSerialNumber);
						case 213:
							throw new SwpException(StatusCode.UnknownSerialNumber, CurrentSerialNumber);
						case 211:
							throw new SwpException(StatusCode.InvalidVersion, httpResponse, 
                                PlantToolResources.Resources.PlantToolsResources.Msg_InvalidVersion);
						default:
							string errorDetails = httpResponse.StatusCode.ToString();
							if (!String.IsNullOrEmpty(httpResponse.ReasonPhrase))
							{
								errorDetails += " " + httpResponse.ReasonPhrase;
							}
                            throw new SwpExceptionX(string.Format(PlantToolResources.Resources.PlantToolsResources.ServerConnectionErrorWithDetails, errorDetails, httpResponse));
					}
				}
			}
			catch (HttpRequestException ex)
			{
				Log.Error("[CheckLicenseInfoOperation] - http request exception", ex);
				if (ex.InnerException is WebException webEx && webEx.Status == WebExceptionStatus.ConnectFailure)
				{
					throw new SwpException(StatusCode.ServerNotAvailable, 
                        PlantToolResources.Resources.PlantToolsResources.Msg_ServerNotAvailable, ex);
				}

				throw new SwpException(StatusCode.ServerConnectionError, 
                    PlantToolResources.Resources.PlantToolsResources.ServerConnectionError, ex);
			}
			catch (SwpException ex)
			{
				Log.Error("[CheckLicenseInfoOperation] - swp exception", ex);
				throw;
			}
			catch (Exception ex)
			{
				Log.Error("[CheckLicenseInfoOperation] - exception", ex);
				throw new SwpException(StatusCode.ServerConnectionError, 
                    PlantToolResources.Resources.PlantToolsResources.ServerConnectionError, ex);
			}
		}

		// Just for internal use with common activation / update license operations.
		internal bool UseNetworkLicense
		{
			get => _useNetworkLicense;
			set
			{
				// Writes all three network values to the registry, and only when the mode actually
				// changes.
				bool changed = (_useNetworkLicense != value);
				_useNetworkLicense = value;
				if (changed)
				{
					SaveNetworkLicenseInfoToRegistry();
				}
			}
		}

		// Just for internal use with common activation / update license operations.
		internal string NetworkLicenseServerAddress
		{
			get => _networkLicenseServerAddress;
			set
			{
				// Ordinal string comparison, so 'Server' versus 'server' counts as a change and is
				// persisted.
				bool changed = (_networkLicenseServerAddress != value);
				_networkLicenseServerAddress = value;
				if (changed)
				{
					SaveNetworkLicenseInfoToRegistry();
				}
			}
		}

		public bool NetworkLicenseExpirationDateInfoShown
		{
			get => _networkLicenseExpirationDateInfoShown;
			set
			{
				// Persisted together with the network mode and address whenever the value changes.
				bool changed = (_networkLicenseExpirationDateInfoShown != value);
				_networkLicenseExpirationDateInfoShown = value;
				if (changed)
				{
					SaveNetworkLicenseInfoToRegistry();
				}
			}
		}

		// Just for internal use with common activation / update license operations.
		internal bool IsNetworkLicenseAcquired => ((_nwLicenseAcq != null) && _nwLicenseAcq.LicenseAcquired);

		// Just for internal use with common activation / update license operations.
		internal bool IsNetworkLicenseRentalExpired => ((_nwLicenseAcq != null) && (_nwLicenseAcq.State == StatusCode.RentalExpired));

		internal string SingleLicenseSerialNumber => CurrentLicenseData.ProductSN;

		// Just for internal use - borrowed licenses
		internal bool IsUsingBorrowedLicense
		{
			// A borrowed license counts as in use as soon as the record holds one, regardless of
			// its end date. CheckBorrowedLicenseEndDate removes overdue ones.
			get 
			{
				if ((CurrentLicenseData != null) && (CurrentLicenseData.BorrowedLicense != null))
				{
					return true;
				}
				return false;
			}
		}

        /// <summary>
        /// Valid means present with a supported version.
        /// CheckIfCurrentVersionIsSupportedForBorrowedLicense sets that flag during
        /// ApplyLicenseDateRules.
        /// </summary>
        internal bool IsBorrowedLicenseValid
        {
            get
            {
                if ((CurrentLicenseData != null) && (CurrentLicenseData.BorrowedLicense != null) && (_currentVersionSupported))
                {
                    return true;
                }
                return false;
            }
        }

        internal bool IsCurrentVersionSupported => _currentVersionSupported;

        #endregion Internal methods

        #region Private methods

        /// <summary>
        /// Loads and prepares the license record once per object. File and registry records are
        /// each dropped when their product name differs, and the file record is preferred; with
        /// neither, the start fails. Date rules and the last-use stamp are applied while _isInUse
        /// blocks saving, then one save writes the result and the network settings are read. Any
        /// failure clears Instance and rethrows.
        /// </summary>
        private void InitInternal(string serverUrl, string productName, string productVersion, string licenseFile, 
			IConnectionSettings connectionSettings, string hklmRegistryKeyPath)
		{
			try
			{
				Log.Debug("[InitInternal] -- enter " + productName);

                Log.Info("... HttpClient with .Net 8 ...");

                if (_initialized)
				{
					return;
				}
				_instance = this;

				Log.Debug(String.Format("[InitInternal] - version:{0} serverUrl:{1} productName:{2} productVersion:{3} licenseFile:{4}",
					productVersion, serverUrl, productName, productVersion, licenseFile));

                _initialized = true;
				_productName = productName;
                _productVersion = productVersion;
                _serverUrl = serverUrl;
				_connSettings = connectionSettings;
				_licFile = licenseFile;
				_isInUse = true;

				if (String.IsNullOrEmpty(hklmRegistryKeyPath))
				{
					_registryKey = HKLMDefaultRegKey + productName;
				}
				else
				{
					_registryKey = hklmRegistryKeyPath;
				}

				LicenseData fileLicense = LoadFileLicense(licenseFile);
				if (fileLicense != null)
				{
					if (fileLicense.ProductName != productName)
					{
						fileLicense = null;
					}
				}

				LicenseData registryLicense = LoadRegLicense(productName, _registryKey);
				if (registryLicense != null)
				{
					if (registryLicense.ProductName != productName)
					{
						registryLicense = null;
					}
				}

				CurrentLicenseData = fileLicense ?? registryLicense;
				if (CurrentLicenseData == null)
				{
					throw new SwpExceptionX(PlantToolResources.Resources.PlantToolsResources.Msg_AppCannotStart);
				}
				Log.Debug("[InitInternal] - existing LicenseData:  " + CurrentLicenseData.GetAsString());
				ApplyLicenseDateRules();
				// Stamping the last use makes the record differ from SaveCopy, so the save below
				// writes every time.
				CurrentLicenseData.LastUsageUtcDateTime = DateTime.UtcNow;
				Log.Debug("[InitInternal] - updated LicenseData: " + CurrentLicenseData.GetAsString());

				// Saving is re-enabled just before the single save. Its follow-up CheckLicense
				// runs before LoadNetworkLicenseInfoFromRegistry, so that check still sees the
				// default single-license mode.
				_isInUse = false;
				SaveLicenseData(_licFile, _registryKey, CurrentLicenseData);
				LoadNetworkLicenseInfoFromRegistry();
			}
			catch (Exception ex)
			{
				_instance = null;
				Log.Debug("[InitInternal] -- exception", ex);
				throw;
			}
			finally
			{
				Log.Debug("[InitInternal] -- leave");
			}
		}

        /// <summary>
        /// The trial, rental and version rules on the current licence record, as a start applies them:
        /// a trial whose install or last-use time lies in the future, or whose days are used up,
        /// expires; an active licence outside its rental window becomes rental-expired; the product
        /// version is checked against the licensed range.
        /// </summary>
        internal void ApplyLicenseDateRules()
        {
                if (CurrentLicenseData.ProductStatus == ProductStatus.Trial)
				{
					// A trial with no install time is treated as expired rather than as started.
					if (CurrentLicenseData.InstallUtcDateTime.IsMinDateTime())
					{
                        Log.Info("[InitInternal] - install date is set to min value => expire trial");
						CurrentLicenseData.ProductStatus = ProductStatus.TrialExpired;
					}
					else
					{
                        // An install time up to two hours ahead of now is tolerated: 1 hour ahead
                        // goes on to the day count, while 3 hours ahead expires the trial.
                        if (CurrentLicenseData.InstallUtcDateTime > DateTime.UtcNow.AddHours(2))
                        {
							CurrentLicenseData.ProductStatus = ProductStatus.TrialExpired;
							_trialDaysLeft = 0;
						}
						else
						{
							// Only whole elapsed days count. With TotalTrialDays of 14, an install
							// 3.2 days ago gives 3 used and 11 left. An install 14.5 days ago
							// gives 14 used and 0 left, which expires the trial and holds the
							// count at 0.
							TimeSpan ts = DateTime.UtcNow - CurrentLicenseData.InstallUtcDateTime;
							int usedDays = (int)Math.Floor(ts.TotalDays);
							_trialDaysLeft = CurrentLicenseData.TotalTrialDays - usedDays;
							if (_trialDaysLeft <= 0)
							{
								CurrentLicenseData.ProductStatus = ProductStatus.TrialExpired;
								_trialDaysLeft = 0;
							}
						}

                        if (CurrentLicenseData.ProductStatus == ProductStatus.Trial)
                        {
                            if (!CurrentLicenseData.LastUsageUtcDateTime.IsMinDateTime())
							{
								// The same two-hour tolerance applies to the last-use time, which
								// InitInternal stamps anew after these rules run.
								if (CurrentLicenseData.LastUsageUtcDateTime > DateTime.UtcNow.AddHours(2))
								{
									CurrentLicenseData.ProductStatus = ProductStatus.TrialExpired;
									_trialDaysLeft = 0;
								}
							}
						}
					}
				}
				else if (CurrentLicenseData.ProductStatus == ProductStatus.Active)
				{
					if (CurrentLicenseData.RentalStartDate != null && CurrentLicenseData.RentalEndDate != null)
					{
						// Dates are compared as calendar days, so both ends are inclusive: with a
						// window from the 1st to the 10th, the 10th still passes and the 11th sets
						// RentalExpired.
						if (DateTime.Now.Date > CurrentLicenseData.RentalEndDate.Value.Date ||
							DateTime.Now.Date < CurrentLicenseData.RentalStartDate.Value.Date)
						{
							CurrentLicenseData.ProductStatus = ProductStatus.RentalExpired;
						}
					}
					// Runs even when the status has just become RentalExpired; the check then
					// finds the record not Active and marks the version as supported.
					CheckIfCurrentVersionIsSupportedForSingleLicense();
				}
				// A borrowed license's range overrides the flag set above.
				if (IsUsingBorrowedLicense)
				{
					CheckIfCurrentVersionIsSupportedForBorrowedLicense();
				}
        }

        /// <summary>
        /// Decides whether CheckLicense may ask the server for license info: yes for a trial, a
        /// borrowed license, an acquired network license or an Active single license. Network mode
        /// without an acquirer gives no.
        /// </summary>
        private bool IsCheckLicenseInfoAllowed()
        {
            if (CurrentLicenseData.ProductStatus == ProductStatus.Trial)
            {
                return true;
            }
            else if (IsUsingBorrowedLicense)
            {
                return true;
            }
            else if (UseNetworkLicense)
            {
				if (_nwLicenseAcq != null)
				{
					return _nwLicenseAcq.LicenseAcquired;
				}
				else
				{
					Log.Debug("[IsCheckLicenseInfoAllowed] - using network license, but acquirer is null");
					return false;
				}
            }
            else
            {
                return CurrentLicenseData.ProductStatus == ProductStatus.Active;
            }
        }

        /// <summary>
        /// Marks the version as unsupported only for an Active record with a known product version
        /// that VersionsInterval rejects against the record's range. Every other case leaves it
        /// supported.
        /// </summary>
        private void CheckIfCurrentVersionIsSupportedForSingleLicense()
        {
            _currentVersionSupported = true;
            if (CurrentLicenseData.ProductStatus == ProductStatus.Active)
            {
                if (!string.IsNullOrEmpty(_productVersion))
                {
                    if (!VersionsInterval.IsVersionValid(_productVersion, CurrentLicenseData.LowestVersion, CurrentLicenseData.HighestVersion))
                    {
                        _currentVersionSupported = false;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing without a borrowed license, so the flag keeps its earlier value. Otherwise
        /// it tests the product version against the borrowed range.
        /// </summary>
        private void CheckIfCurrentVersionIsSupportedForBorrowedLicense()
        {
            if (IsUsingBorrowedLicense)
            {
                _currentVersionSupported = true;
                if (!string.IsNullOrEmpty(_productVersion))
                {
                    if (!VersionsInterval.IsVersionValid(_productVersion, CurrentLicenseData.BorrowedLicense.LowestVersion, CurrentLicenseData.BorrowedLicense.HighestVersion))
                    {
                        _currentVersionSupported = false;
                    }
                }
            }
        }

        /// <summary>
        /// Closes the acquirer, detaches the lost-license handler and drops the reference.
        /// Exceptions are only logged, so Dispose and the finalizer can both call it.
        /// UseNetworkLicense is left unchanged.
        /// </summary>
        private void ReleaseNetworkLicenseInternal()
		{
			try
			{
				if (_nwLicenseAcq != null)
				{
					Log.Debug("[ReleaseNetworkLicenseInternal] - about to close license acquirer");
					_nwLicenseAcq.Close();
					Log.Debug("[ReleaseNetworkLicenseInternal] - license acquirer closed");

					_nwLicenseAcq.NetworkLicenseLostEvent -= OnNwLicenseAcq_NetworkLicenseLostEvent;
					_nwLicenseAcq = null;
				}
			}
			catch (Exception ex)
			{
				Log.Debug("[ReleaseNetworkLicenseInternal] - caught away exception", ex);
			}
		}

		/// <summary>
		/// Sets the record's user to empty and saves; skipped while _isInUse. Save errors are only
		/// logged.
		/// </summary>
		private void ReleaseSingleLicenseInternal()
		{
			try
			{
                if ((CurrentLicenseData != null) && (!_isInUse))
                {
                    Log.Debug("[ReleaseSingleLicenseInternal] - about to close license acquirer");
					CurrentLicenseData.CurrentUser = string.Empty;
					SaveLicenseData(_licFile, _registryKey, CurrentLicenseData);
					Log.Debug("[ReleaseSingleLicenseInternal] - license acquirer closed");
				}
			}
			catch (Exception ex)
			{
				Log.Debug("[ReleaseSingleLicenseInternal] - caught away exception", ex);
			}
		}

		/// <summary>
		/// A visible, undisposed form is left alone rather than opening a second one. Otherwise a
		/// new modal form opens over _owner, centered on the screen or on its parent.
		/// </summary>
		private void ShowActivationForm(bool centerScreen)
		{
			if ((_activationForm != null) && (!_activationForm.IsDisposed) && (_activationForm.Visible))
            {
				return;
			}
			_activationForm = new ActivationForm(this);
			if (centerScreen)
			{
				_activationForm.StartPosition = FormStartPosition.CenterScreen;
			}
			else
			{
				_activationForm.StartPosition = FormStartPosition.CenterParent;
			}
			_activationForm.ShowDialog(_owner);
		}

		private void ShowActivationForm()
		{
			ShowActivationForm(false);
		}

		/// <summary>
		/// Writes all three network values whenever any one of them changes. Registry errors are
		/// only logged, so the in-memory values can then differ from the stored ones.
		/// </summary>
		private void SaveNetworkLicenseInfoToRegistry()
		{
			try
			{
				Registry.SetValue(_registryKey, UseNetworkLicenseRegValName, _useNetworkLicense);
				Registry.SetValue(_registryKey, NetworkLicenseServerAddressRegValName, _networkLicenseServerAddress);
				Registry.SetValue(_registryKey, NetworkLicenseExpirationDateInfoShownRegValName, _networkLicenseExpirationDateInfoShown);
			}
			catch (Exception ex)
			{
				Log.Error("[SaveNetworkLicenseInfoToRegistry] - caught away exception", ex);
			}
		}

		/// <summary>
		/// Reads the values into the backing fields. Registry.SetValue stores the booleans as the
		/// text 'True' or 'False', which bool.TryParse reads back; unparsable text yields false.
		/// Missing values default to false and to the field's default host name.
		/// </summary>
		private void LoadNetworkLicenseInfoFromRegistry()
		{
			try
			{
                bool.TryParse(Registry.GetValue(_registryKey, UseNetworkLicenseRegValName, false).ToString(), out _useNetworkLicense);

				string dbgAddress = (string)Registry.GetValue(_registryKey, NetworkLicenseServerAddressRegValName, "localhost");
				_networkLicenseServerAddress = dbgAddress;

                bool.TryParse(Registry.GetValue(_registryKey, NetworkLicenseExpirationDateInfoShownRegValName, false).ToString(), out _networkLicenseExpirationDateInfoShown);
			}
			catch (Exception ex)
			{
				Log.Error("[LoadNetworkLicenseInfoFromRegistry] - caught away exception", ex);
			}
		}

		/// <summary>
		/// Activates serialNumber on this machine against the activation server. A Swapped record
		/// cannot be activated again with the serial number it exported. On 200 the codes, serial
		/// number, Active status, expiration date, rental dates and version range are stored and
		/// saved. Other codes become SwpExceptions, and other failures become ServerNotAvailable on
		/// a failed connection, otherwise ActivationProblem.
		/// </summary>
		private void DoNormalActivation(string serialNumber)
		{
			if (CurrentLicenseData.ProductStatus == ProductStatus.Swapped)
            {
				if (CurrentLicenseData.ProductSN == serialNumber)
				{
					throw new SwpException(StatusCode.CurrentSerialNumberEqualsSerialNumber, 
                        PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblem);
				}
			}
			try
			{
				RequestCode requestCode = new RequestCode(serialNumber, ProductName, _productVersion);
				ActivationServerRequest request = new ActivationServerRequest(requestCode);
				var headers = new Dictionary<string, string> {
					{ "ExpirationDate", "1" },
					{ "RentalDates", "1" },
                    { "RequestVersion", 2.ToString() },
                    { "CurrentVersion", _productVersion },
                };
				var httpRequest = HttpRequestHelper.PrepareHttpRequest(_serverUrl, request, _connSettings, headers);
				var handler = HttpRequestHelper.CreateHttpClientHandler(_connSettings);

				// The request is sent on a pool thread and awaited synchronously.
				HttpResponseMessage httpResponse = Task.Run(() => GetHttpResponseMessage(handler, httpRequest)).GetAwaiter().GetResult();

				switch ((int)httpResponse.StatusCode)
				{
					case 200:
						var task = Task.Run(() => httpResponse.Content.ReadAsStringAsync());
                        string response = task.ConfigureAwait(false).GetAwaiter().GetResult();
                        if (String.IsNullOrEmpty(response))
						{
							throw new SwpException(StatusCode.ActivationProblem, 
                                PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblem);
                        }
						ActivationServerResponse resp = new ActivationServerResponse(response);
						CurrentLicenseData.ProductAC = resp.ActivationCode.GetAsString();
						CurrentLicenseData.ProductRC = request.RequestCode.GetAsString();
						CurrentLicenseData.ProductSN = request.RequestCode.SerialNumber;
						// Setting Active raises the status handler, which saves at once with the
						// fields set so far. The fields below reach storage through the explicit
						// save at the end of this case.
						CurrentLicenseData.ProductStatus = ProductStatus.Active;
						CurrentLicenseData.ExpirationDate = resp.ExpirationDate;
						CurrentLicenseData.RentalStartDate = resp.RentalStartDate;
						CurrentLicenseData.RentalEndDate = resp.RentalEndDate;
						CurrentLicenseData.LowestVersion = resp.LowestVersion;
						CurrentLicenseData.HighestVersion = resp.HighestVersion;
						CurrentLicenseData.LowestVersionDescription = resp.LowestVersionDescription;
						CurrentLicenseData.HighestVersionDescription = resp.HighestVersionDescription;
						// The activation response already carried expiration, rental and version
						// data, so no separate info check is needed right after.
						_licenseInfoChecked = true;
						CurrentLicenseData.CurrentUser = CurrentUser;
						SaveLicenseData(_licFile, _registryKey, CurrentLicenseData);
                        break;
					// 210 and 213 both map to UnknownSerialNumber carrying the serial number. 214
					// and 215 share a message but keep different codes.
					case 210:
						throw new SwpException(StatusCode.UnknownSerialNumber, serialNumber);
					case 214:
						throw new SwpException(StatusCode.InvalidHardwareId, 
                            PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedForAnotherHwd);
                    case 215:
						throw new SwpException(StatusCode.SwappedActivationExists, 
                            PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedForAnotherHwd);
                    case 213:
						throw new SwpException(StatusCode.UnknownSerialNumber, serialNumber);
					case 216:
						throw new SwpException(StatusCode.NotSupportedVersionForActivation, 
                            PlantToolResources.Resources.PlantToolsResources.Msg_NotSupportedVersionForActivation);
					case 211:
						throw new SwpException(StatusCode.InvalidVersionForActivation, 
                            string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblemWithStatusCode, PlantToolResources.Resources.PlantToolsResources.Msg_InvalidVersion));
                    case 218:
						throw new SwpException(StatusCode.OutOfRentalPeriod, httpResponse);
					default:
						Log.Error("[DoNormalActivation] - status code: " + ((int)httpResponse.StatusCode).ToString());
						string statCode = ((!string.IsNullOrEmpty(httpResponse.ReasonPhrase)) ?
							string.Format("{0} {1}", httpResponse.StatusCode, httpResponse.ReasonPhrase) :
							httpResponse.StatusCode.ToString());
						throw new SwpExceptionX(string.Format(
                            PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblemWithStatusCode, 
                            statCode));
				}
			}
			catch (SwpException)
			{
				throw;
			}
			catch (HttpRequestException ex)
			{
				if (ex.InnerException is WebException webEx && webEx.Status == WebExceptionStatus.ConnectFailure)
				{
					throw new SwpException(StatusCode.ServerNotAvailable, 
                        PlantToolResources.Resources.PlantToolsResources.Msg_ServerNotAvailable, ex);
                }
				throw new SwpException(StatusCode.ActivationProblem, 
                    PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblem, ex);
			}
			catch (Exception ex)
			{
				throw new SwpException(StatusCode.ActivationProblem, 
                    PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblem, ex);
			}
		}

		/// <summary>
		/// Sends one request with a client built on the given handler. Disposing the client also
		/// disposes the handler, so each handler serves a single request.
		/// </summary>
		private async Task<HttpResponseMessage> GetHttpResponseMessage(HttpClientHandler handler, HttpRequestMessage httpRequest)
		{
			using (var client = new HttpClient(handler))
			{
                HttpResponseMessage httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);
				return httpResponse;
			}

		}

		/// <summary>
		/// The three overloads narrow the input step by step, from response to stream to text to
		/// RentalDatesServerResponse. A null stream, empty text or a parse failure leaves both
		/// dates null.
		/// </summary>
		private void ReadRentalDates(HttpWebResponse httpResponse, out DateTime? rsd, out DateTime? red)
		{
			ReadRentalDates(httpResponse.GetResponseStream(), out rsd, out red);
		}

		private void ReadRentalDates(Stream stream, out DateTime? rsd, out DateTime? red)
		{
			rsd = null;
			red = null;
			if (stream != null)
			{
				using (StreamReader streamReader = new StreamReader(stream, Encoding.UTF8))
				{
					ReadRentalDates(streamReader.ReadToEnd(), out rsd, out red);
				}
			}
		}

		private void ReadRentalDates(string responseAsString, out DateTime? rsd, out DateTime? red)
		{
			rsd = null;
			red = null;
			if (!string.IsNullOrEmpty(responseAsString))
			{
				try
				{
					RentalDatesServerResponse resp = new RentalDatesServerResponse(responseAsString);
					rsd = resp.RentalStartDate;
					red = resp.RentalEndDate;
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Activates an imported record on this machine. A new request code for its serial number
		/// is sent together with the imported request and activation codes. On 200 the local record
		/// takes the new codes and server data, as in DoNormalActivation. Here 215 maps to
		/// InvalidHardwareId, and 218 carries the imported record so the message can name its
		/// serial number.
		/// </summary>
		private void DoSwappedActivation(LicenseData importedLicenseData)
		{
			string errorString = null;
			try
			{
				RequestCode requestCode = new RequestCode(importedLicenseData.ProductSN, ProductName, _productVersion);
				RequestCode reqCode = new RequestCode(importedLicenseData.ProductRC);
				ActivationCode actCode = new ActivationCode(importedLicenseData.ProductAC);
				SwappedActivationServerRequest request = new SwappedActivationServerRequest(requestCode, reqCode, actCode);
				var headers = new Dictionary<string, string> {
					{ "ExpirationDate", "1" },
					{ "RentalDates", "1" },
                    { "RequestVersion", 2.ToString() },
					{ "CurrentVersion", _productVersion },
                };
				var httpRequest = HttpRequestHelper.PrepareHttpRequest(_serverUrl, request, _connSettings, headers);
				var handler = HttpRequestHelper.CreateHttpClientHandler(_connSettings);

				HttpResponseMessage httpResponse = Task.Run(() => GetHttpResponseMessage(handler, httpRequest)).GetAwaiter().GetResult();

				try
				{
					switch ((int)httpResponse.StatusCode)
					{
						case 200:
							var task = Task.Run(() => httpResponse.Content.ReadAsStringAsync());
                            var response = task.ConfigureAwait(false).GetAwaiter();
                            string responseStr = response.GetResult();
                            if (String.IsNullOrEmpty(responseStr))
                            {
                                throw new SwpException(StatusCode.ActivationProblem, 
                                    PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblem);
                            }
							SwappedActivationServerResponse resp = new SwappedActivationServerResponse(responseStr);
							CurrentLicenseData.ProductAC = resp.ActivationCode.GetAsString();
							CurrentLicenseData.ProductRC = request.RequestCode.GetAsString();
							CurrentLicenseData.ProductSN = request.RequestCode.SerialNumber;
							CurrentLicenseData.ProductStatus = ProductStatus.Active;
							CurrentLicenseData.ExpirationDate = resp.ExpirationDate;
							CurrentLicenseData.RentalStartDate = resp.RentalStartDate;
							CurrentLicenseData.RentalEndDate = resp.RentalEndDate;
							CurrentLicenseData.LowestVersion = resp.LowestVersion;
							CurrentLicenseData.HighestVersion = resp.HighestVersion;
							CurrentLicenseData.LowestVersionDescription = resp.LowestVersionDescription;
							CurrentLicenseData.HighestVersionDescription = resp.HighestVersionDescription;
							_licenseInfoChecked = true;
							CurrentLicenseData.CurrentUser = CurrentUser;
							SaveLicenseData(_licFile, _registryKey, CurrentLicenseData);
							break;
						case 210:
							throw new SwpException(StatusCode.UnknownSerialNumber, importedLicenseData.ProductSN);
						case 214:
                            throw new SwpException(StatusCode.InvalidHardwareId, 
                                PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedForAnotherHwd);
						case 215:
                            throw new SwpException(StatusCode.InvalidHardwareId, 
                                PlantToolResources.Resources.PlantToolsResources.Msg_LicenseActivatedForAnotherHwd);
                        case 213:
							throw new SwpException(StatusCode.UnknownSerialNumber, importedLicenseData.ProductSN);
						case 216:
                            throw new SwpException(StatusCode.NotSupportedVersionForActivation, 
                                PlantToolResources.Resources.PlantToolsResources.Msg_NotSupportedVersionForActivation);
						case 211:
							string statCode = PlantToolResources.Resources.PlantToolsResources.Msg_InvalidVersion;
							errorString = string.Format(
                                PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblemWithStatusCode, 
                                statCode);
							throw new SwpException(StatusCode.InvalidVersionForActivation, errorString);
                        case 218:
                            throw new SwpException(StatusCode.OutOfRentalPeriod, httpResponse, importedLicenseData);
                        default:
							Log.Error($"[DoSwappedActivation] - status code: " + ((int)httpResponse.StatusCode).ToString());
							string statCode0 = httpResponse.StatusCode.ToString();
							if (!string.IsNullOrEmpty(httpResponse.ReasonPhrase))
							{
								statCode0 = statCode0 + " " + httpResponse.ReasonPhrase;
							}
							errorString = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblemWithStatusCode, statCode0);
							throw new SwpExceptionX(errorString);
					}
				}
				finally
				{
				}
			}
			catch (SwpException)
			{
				throw;
			}
			catch (HttpRequestException ex)
			{
				Log.Warn("[DoSwappedActivation] - exception", ex);
				if (ex.InnerException is WebException webEx && webEx.Status == WebExceptionStatus.ConnectFailure)
				{
					throw new SwpException(StatusCode.ServerNotAvailable, 
                        PlantToolResources.Resources.PlantToolsResources.Msg_ServerNotAvailable, ex);
				}
				throw new SwpException(StatusCode.ActivationProblem, 
                    PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblem, ex);
			}
            catch (Exception ex)
			{
				throw new SwpException(StatusCode.ActivationProblem, 
                    PlantToolResources.Resources.PlantToolsResources.Msg_ActivationProblem, ex);
			}
		}

		/// <summary>
		/// Starts one background license-info request for CurrentSerialNumber. The flag is set
		/// before the serial-number test, so an empty serial number also counts as checked until
		/// CheckLicense resets it. On completion the expiration date is always updated. For a
		/// single license, the disabled flag, rental window and version range are applied too. The
		/// handler then saves and runs the subscription check on the single record.
		/// </summary>
		private void StartCheckLicenseInfo(bool usingNetworkOrBorrowedLicense)
		{
			if (_licenseInfoChecked)
				return;

			_licenseInfoChecked = true;

            if (String.IsNullOrEmpty(CurrentSerialNumber))
			{
				return;
			}
			CheckLicenseInfoServerRequest request = new CheckLicenseInfoServerRequest(CurrentSerialNumber, ProductName);
			ConnectionSettings clonedSettings = null;
			if (_connSettings != null)
			{
				// The operation gets a clone of the connection settings. A clone of another type
				// becomes null through 'as'.
				clonedSettings = _connSettings.Clone() as ConnectionSettings;
			}
			_checkLicenseInfoOp = new CheckLicenseInfoOperation(_serverUrl, clonedSettings, true);
			_checkLicenseInfoOp.OperationCompleted += (sender, e) =>  //license info response from server
			{
                try
                {
                    CheckLicenseInfoServerResponse resp = e.ServerResponse as CheckLicenseInfoServerResponse;
                    if (resp != null)
                    {
                        if (CurrentLicenseData.ExpirationDate != resp.ExpirationDate)
                        {
                            CurrentLicenseData.ExpirationDate = resp.ExpirationDate;
                            CurrentLicenseData.ExpirationDateInfoShown = false;
                        }
                        if (!usingNetworkOrBorrowedLicense)
                        {
                            if (resp.Disabled)
                            {
                                CurrentLicenseData.ProductStatus = ProductStatus.Disabled;
                            }
                            CurrentLicenseData.RentalStartDate = resp.RentalStartDate;
                            CurrentLicenseData.RentalEndDate = resp.RentalEndDate;
                            // Same inclusive rental-window rule as in ApplyLicenseDateRules,
                            // applied here to the dates the server just sent.
                            if (CurrentLicenseData.RentalStartDate != null && CurrentLicenseData.RentalEndDate != null)
                            {
                                if (DateTime.Now.Date > CurrentLicenseData.RentalEndDate.Value.Date ||
                                    DateTime.Now.Date < CurrentLicenseData.RentalStartDate.Value.Date)
                                {
                                    CurrentLicenseData.ProductStatus = ProductStatus.RentalExpired;
                                }
                            }
                            CurrentLicenseData.LowestVersion = resp.LowestVersion;
                            CurrentLicenseData.HighestVersion = resp.HighestVersion;
                            CurrentLicenseData.LowestVersionDescription = resp.LowestVersionDescription;
                            CurrentLicenseData.HighestVersionDescription = resp.HighestVersionDescription;
                            CheckIfCurrentVersionIsSupportedForSingleLicense();
                        }
                        CurrentLicenseData.CurrentUser = CurrentUser;
                        SaveLicenseData(_licFile, _registryKey, CurrentLicenseData);
                        CheckSubscriptionExpirationDate(CurrentLicenseData, null);
                    }
                    else
                    {
                        Log.Error("[CheckLicenseInfoAsync] - invalid response from server");
                    }
                    // The finished operation is released here and in the failure handler.
                    // _licenseInfoChecked alone decides whether a new one starts.
                    _checkLicenseInfoOp = null;
                }
                catch (Exception ex)
                {
                    Log.Error("[CheckLicenseInfoAsync - op completed] - caught away ex", ex);
                }
			};
            if (_checkLicenseInfoOp != null)
            {
                _checkLicenseInfoOp.OperationFailed += (sender, e) =>
                {
                    try
                    {
                        Log.Error("[CheckLicenseInfoAsync] - failed to get license info", e.Exception);
                        _checkLicenseInfoOp = null;
                    }
                    catch (Exception ex)
                    {
                        Log.Error("[CheckLicenseInfoAsync - op failed] - caught away ex", ex);
                    }
                };
                _checkLicenseInfoOp.Start(request);
            }
		}

        /// <summary>
        /// Handles a borrowed license whose end date has passed. It first tries to return the
        /// license to its server; if that fails, the borrowed record is dropped locally anyway. An
        /// end date of yesterday triggers this, today's does not, since the test is strictly before
        /// today. Non-silent calls get an info saying which of the two happened.
        /// </summary>
        private void CheckBorrowedLicenseEndDate(bool silent)
        {
            if (!IsUsingBorrowedLicense)
            {
                return;
            }

            if (CurrentLicenseData.BorrowedLicense.EndDate < DateTime.Now.Date)
            {
				try
				{
					ReturnBorrowedLicense(CurrentLicenseData.BorrowedLicense.NetworkLicenseServerAddress);

					if (!IsUsingBorrowedLicense)
					{
						if (!silent)
						{
							int dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.BorrowedLicenseAutomaticallyReturned;
							string info = PlantToolResources.Resources.PlantToolsResources.Msg_BorrowedLicenseAutomaticallyReturned;
							GenericDialog.ShowInfo(dlgId, -1, null, null, null, info);
						}
					}
				}
				catch (Exception ex)
				{
					Log.Debug("CheckBorrowedLicenseEndDate", ex);
				}

                if (IsUsingBorrowedLicense)
                {
                    CurrentLicenseData.BorrowedLicense = null;
					CurrentLicenseData.CurrentUser = CurrentUser;
					SaveLicenseData(_licFile, _registryKey, CurrentLicenseData);

                    if (!silent)
                    {
                        int dlgId = (int)PlantToolT.ToolPowerUser.EngineeringChoice.BorrowedLicenseEndDateExpired;
                        string info = PlantToolResources.Resources.PlantToolsResources.Msg_BorrowedLicenseEndDateExpired;
                        GenericDialog.ShowInfo(dlgId, -1, null, null, null, info);
                    }
                }
            }
        }

        public void ConfirmBorrowedLicenseValidity()
        {
            // Blocks until ConfirmBorrowedLicenseValidityAsync ends; that method catches its own
            // exceptions.
            Task.Run(() => ConfirmBorrowedLicenseValidityAsync()).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Asks the server the license was borrowed from, or else the stored network address,
        /// whether the borrow still stands. Codes 238 and 239 drop the borrowed license and save.
        /// Every other answer and every exception keep it, including an unreachable server.
        /// </summary>
        private async Task ConfirmBorrowedLicenseValidityAsync()
        {
            try
            {
                Log.Debug("[ConfirmBorrowedLicenseValidity] - enter");
                if (!_initialized)
                {
                    throw new SwpException(StatusCode.ProductLicenseNotInitialized, "License not initialized");
                }

                if (!IsUsingBorrowedLicense)
                {
                    Log.Debug("No borrowed license");
                    return;
                }

                string userName = CurrentUser;
                string machineName = Environment.MachineName;
                string serverName = CurrentLicenseData.BorrowedLicense.NetworkLicenseServerAddress;
                if (string.IsNullOrEmpty(serverName))
                {
                    serverName = NetworkLicenseServerAddress;
                }
                if (string.IsNullOrEmpty(serverName))
                {
                    Log.Debug($"Failed to check borrowed license validity.");
                    return;
                }

                ConfirmBorrowedLicensePLSRequest request = new ConfirmBorrowedLicensePLSRequest(ProductName, CurrentLicenseData.BorrowedLicense.License, machineName, userName);

                string plsAddress = $"http://{serverName}:{NetworkLicenseServerPort}/NetworkLicense/";
                Dictionary<string, string> headers = new Dictionary<string, string>();
                if (!String.IsNullOrEmpty(_productVersion))
                {
                    headers.Add("CurrentVersion", _productVersion);
                }
                headers.Add("RequestVersion", 2.ToString());
                var httpRequest = HttpRequestHelper.PrepareHttpRequest(plsAddress, request, headers);

                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);
                    Log.Debug("[ConfirmBorrowedLicenseValidity] - status: " + httpResponse.StatusCode.ToString());
                    switch ((int)httpResponse.StatusCode)
                    {
                        case 200:
                            break;
                        case 238:
                        case 239:
                            CurrentLicenseData.BorrowedLicense = null;
                            CurrentLicenseData.CurrentUser = CurrentUser;
                            SaveLicenseData(_licFile, _registryKey, CurrentLicenseData);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug("[ConfirmBorrowedLicenseValidity] - exception", ex);
            }
            finally
            {
                Log.Debug("[ConfirmBorrowedLicenseValidity] - leave");
            }
        }

        /// <summary>
        /// Example: lowest '1.0' with description 'first' and highest '2.0' gives '&lt;label&gt;
        /// 1.0 (first) - 2.0'. Only a lowest gives '&lt;label&gt; &gt;= 1.0', only a highest gives
        /// '&lt;label&gt; &lt;= 2.0', and neither gives null.
        /// </summary>
        private string GenerateSupportedVersionsInfo(string lowestVersion, string highestVersion, string lowestVersionDescription, string highestVersionDescription)
		{
			if (!string.IsNullOrEmpty(lowestVersion) && !string.IsNullOrEmpty(highestVersion))
			{
				string lw = lowestVersion;
				if (!string.IsNullOrEmpty(lowestVersionDescription))
				{
					lw = string.Format("{0} ({1})", lowestVersion, lowestVersionDescription);
				}
				string hw = highestVersion;
				if (!string.IsNullOrEmpty(highestVersionDescription))
				{
					hw = string.Format("{0} ({1})", highestVersion, highestVersionDescription);
				}
				return string.Format("{0} {1} - {2}", PlantToolResources.Resources.PlantToolsResources.SupportedVersions, lw, hw);
			}
			else if (!string.IsNullOrEmpty(lowestVersion) && string.IsNullOrEmpty(highestVersion))
			{
				string lw = lowestVersion;
				if (!string.IsNullOrEmpty(lowestVersionDescription))
				{
					lw = string.Format("{0} ({1})", lowestVersion, lowestVersionDescription);
				}
				return string.Format("{0} >= {1}", PlantToolResources.Resources.PlantToolsResources.SupportedVersions, lw);
			}
			else if (string.IsNullOrEmpty(lowestVersion) && !string.IsNullOrEmpty(highestVersion))
			{
				string hw = highestVersion;
				if (!string.IsNullOrEmpty(highestVersionDescription))
				{
					hw = string.Format("{0} ({1})", highestVersion, highestVersionDescription);
				}
				return string.Format("{0} <= {1}", PlantToolResources.Resources.PlantToolsResources.SupportedVersions, hw);
			}
			return null;
		}

		#endregion Private methods

		#region Static methods

		/// <summary>
		/// Reads the record from the AES-encrypted XML file, using the file key and IV from
		/// SwpKeys. A missing file or any exception gives null. SaveCopy is set to a copy of the
		/// loaded record, so a save right after loading writes nothing unless something changed.
		/// </summary>
		private static LicenseData LoadFileLicense(string filename)
		{
			if (!File.Exists(filename))
			{
				Log.Debug("[LoadF] - file does not exist");
				return null;
			}
			Log.Debug("[LoadF] - file exist");
			FileStream stream = null;
			CryptoStream cryptoStr = null;
			try
			{
				using (var aes = Aes.Create())
                {
					ICryptoTransform decryptor = aes.CreateDecryptor(Convert.FromBase64String(SwpKeys.FileSymKey), Convert.FromBase64String(SwpKeys.FileSymIV));
					stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
					cryptoStr = new CryptoStream(stream, decryptor, CryptoStreamMode.Read);
					XmlSerializer serializer = new XmlSerializer(typeof(LicenseData));
					LicenseData data = serializer.Deserialize(cryptoStr) as LicenseData;
					if (data != null)
					{
						Log.Debug("[LoadF] - loaded: " + data.GetAsString());
					}
					else
					{
						Log.Debug("[LoadF] - is null");
					}
					data.SaveCopy = data.Copy();
					return data;
				}
			}
			catch (Exception ex)
			{
				Log.Debug("[LoadF] - caught away exception", ex);
			}
			finally
			{
				if (cryptoStr != null)
				{
					try
					{
						cryptoStr.Close();
					}
					catch
					{
					}
				}
				if (stream != null)
				{
					try
					{
						stream.Close();
					}
					catch
					{
					}
				}
				Log.Debug("[LoadF] - finally");
			}
			Log.Debug("[LoadF] - return null");
			return null;
		}

		/// <summary>
		/// Reads the binary Settings value, decrypts it with the registry key and IV from SwpKeys,
		/// and parses the ASCII text with FromString. A missing value or any exception gives null.
		/// </summary>
		private static LicenseData LoadRegLicense(string productName, string registryKey)
		{
			Log.Debug("[LoadR] - productName: " + productName);
			MemoryStream memStream = null;
			CryptoStream cryptoStr = null;
			try
			{
				object dataObj = Registry.GetValue(registryKey, SettingsRegValName, null);
				if (dataObj != null)
				{
					byte[] regData = (byte[])dataObj;
					using (var aes = Aes.Create())
					{
						ICryptoTransform decryptor = aes.CreateDecryptor(Convert.FromBase64String(SwpKeys.RegSymKey), Convert.FromBase64String(SwpKeys.RegSymIV));

						memStream = new MemoryStream(regData);
						cryptoStr = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read);

						// Padded AES output is never shorter than its plaintext, so a buffer the
						// size of the ciphertext is enough. The loop reads until the stream
						// returns 0, leaving count at the real length.
						byte[] regDataAfterDecrypt = new byte[regData.Length];
						int count = 0;
						while (count < regDataAfterDecrypt.Length)
						{
							int cr = cryptoStr.Read(regDataAfterDecrypt, count, regDataAfterDecrypt.Length - count);
							if (cr == 0)
							{
								break;
							}
							count += cr;
						}
						string fileContent = Encoding.ASCII.GetString(regDataAfterDecrypt, 0, count);
						LicenseData licenseData = LicenseData.FromString(fileContent);
						licenseData.SaveCopy = licenseData.Copy();
						return licenseData;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Debug("[LoadR] - caught away exception", ex);
			}
			finally
			{
				if (cryptoStr != null)
				{
					try
					{
						cryptoStr.Close();
					}
					catch
					{
					}
				}
				if (memStream != null)
				{
					try
					{
						memStream.Close();
					}
					catch
					{
					}
				}
				Log.Debug("[LoadR] - finally");
			}
			return null;
		}

		/// <summary>
		/// Encrypts the record as XML into fileName, creating its folder if needed. With
		/// setPermissions the file is made hidden and system and the Everyone group gets full
		/// control; failures in that ACL step are ignored. SaveCopy is refreshed only after the
		/// write succeeds. Any other failure becomes SwpExceptionX.
		/// </summary>
		private static void SaveFileLicense(string fileName, LicenseData licenseData, bool setPermissions)
		{
			Log.Debug("[SaveF] - " + licenseData.GetAsString());
			FileStream stream = null;
			CryptoStream cryptoStr = null;
			try
			{
				if (!File.Exists(fileName))
				{
					string dirName = Path.GetDirectoryName(fileName);
					if (!String.IsNullOrEmpty(dirName))
					{
						if (!Directory.Exists(dirName))
						{
							Directory.CreateDirectory(dirName);
						}
					}
				}
				// An existing file is truncated in place rather than recreated, so it keeps its
				// attributes and access rules.
				FileMode fileMode = File.Exists(fileName) ? FileMode.Truncate : FileMode.CreateNew;
				using (var aes = Aes.Create())
				{
					ICryptoTransform encryptor = aes.CreateEncryptor(Convert.FromBase64String(SwpKeys.FileSymKey), Convert.FromBase64String(SwpKeys.FileSymIV));
					stream = new FileStream(fileName, fileMode, FileAccess.Write);
					cryptoStr = new CryptoStream(stream, encryptor, CryptoStreamMode.Write);
					XmlSerializer serializer = new XmlSerializer(typeof(LicenseData));
					serializer.Serialize(cryptoStr, licenseData);
				}
				if (setPermissions)
				{
					Log.Debug("[SaveF] - set attrib");

					File.SetAttributes(fileName, FileAttributes.Hidden | FileAttributes.System);
					if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    {
						try
						{
							FileSecurity aclObj = new FileSecurity();
							SecurityIdentifier everyoneSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null); // S-1-1-0
							aclObj.AddAccessRule(new FileSystemAccessRule(everyoneSid, FileSystemRights.FullControl, AccessControlType.Allow));

							FileInfo lfInfo = new FileInfo(fileName);
							lfInfo.SetAccessControl(aclObj);
						}
						catch
						{
						}
					}
				}
				licenseData.SaveCopy = licenseData.Copy();
			}
			catch (Exception ex)
			{
				Log.Debug("[SaveF] - exception", ex);
				throw new SwpExceptionX(PlantToolResources.Resources.PlantToolsResources.Msg_AppCannotStart);
			}
			finally
			{
				if (cryptoStr != null)
				{
					try
					{
						cryptoStr.Close();
					}
					catch
					{
					}
				}
				if (stream != null)
				{
					try
					{
						stream.Close();
					}
					catch
					{
					}
				}
				Log.Debug("[SaveF] - finally");
			}
		}

		/// <summary>
		/// Encrypts GetAsString's text with the registry key and IV and stores it as the binary
		/// Settings value. The text goes through Encoding.ASCII, so non-ASCII characters, for
		/// example in a user name, are stored as '?'. With setPermissions, a key under
		/// HKEY_LOCAL_MACHINE grants the Everyone group write access. That step only logs its
		/// errors; other failures become SwpExceptionX.
		/// </summary>
		private static void SaveRegLicense(string registryKey, LicenseData licenseData, bool setPermissions)
		{
			Log.Debug("[SaveR] - " + licenseData.GetAsString());
			try
			{
				StringBuilder sb = new StringBuilder(licenseData.GetAsString());
				using (var aes = Aes.Create())
				{
					ICryptoTransform encryptor = aes.CreateEncryptor(Convert.FromBase64String(SwpKeys.RegSymKey), Convert.FromBase64String(SwpKeys.RegSymIV));
					using (MemoryStream memStream = new MemoryStream())
					{
						using (CryptoStream cryptoStr = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
						{
							byte[] byteData = Encoding.ASCII.GetBytes(sb.ToString());
							cryptoStr.Write(byteData, 0, byteData.Length);
							cryptoStr.FlushFinalBlock();
							byte[] regData = memStream.ToArray();
							Log.Debug("[SaveR] - e data");
							Log.Debug("[SaveR]- key name: " + registryKey);
							Registry.SetValue(registryKey, SettingsRegValName, regData);

							if (setPermissions)
							{
								try
								{
									Log.Debug("[SaveR] - set a to r key");
									if (registryKey.StartsWith("HKEY_LOCAL_MACHINE", StringComparison.OrdinalIgnoreCase))
									{
										// Example: 'HKEY_LOCAL_MACHINE\Software\Vendor\App'
										// becomes 'Software\Vendor\App' once the hive name and the
										// leading separator are removed.
										string subKeyName = registryKey.Remove(0, "HKEY_LOCAL_MACHINE".Length);
										subKeyName = subKeyName.TrimStart('\\', '/');
										RegistryKey setKey = Registry.LocalMachine.OpenSubKey(subKeyName, true);
										if (setKey != null)
										{
											SecurityIdentifier everyoneSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
											RegistrySecurity regAcl = setKey.GetAccessControl();
											bool changed = true;
											if (regAcl.AreAccessRulesCanonical)
											{
												regAcl.AddAccessRule(new RegistryAccessRule(everyoneSid, RegistryRights.WriteKey, AccessControlType.Allow));
											}
											else
											{
												Log.Error("[SaveR] - key not canonical");
												regAcl.SetAccessRule(new RegistryAccessRule(everyoneSid, RegistryRights.WriteKey, AccessControlType.Allow));
											}
											if (changed)
											{
												setKey.SetAccessControl(regAcl);
											}
											setKey.Close();
											Log.Debug("[SaveR] - a to r key done");
										}
									}
								}
								catch (Exception ex)
								{
									Log.Error("[SaveR] - permissions", ex);
								}
							}
						}
					}
				}
			}
			catch (CryptographicException ex)
			{
				Log.Debug("[SaveR] - caught away exception", ex);
				throw new SwpExceptionX(PlantToolResources.Resources.PlantToolsResources.Msg_AppCannotStart, ex);
			}
			catch (Exception ex)
			{
				Log.Debug("[SaveR] - exception", ex);
				throw new SwpExceptionX(PlantToolResources.Resources.PlantToolsResources.Msg_AppCannotStart, ex);
			}
			finally
			{
				Log.Debug("[SaveR] - finally");
			}
		}

		/// <summary>
		/// Central save, skipped while _isInUse and skipped when the record equals its SaveCopy
		/// under LicenseData.Compare. Otherwise both stores are written independently, and only
		/// when both fail is the file error thrown. The live manager then runs a silent
		/// CheckLicense with checkNow. That can start a server check whose result saves again; a
		/// save that finds nothing changed ends the chain.
		/// </summary>
		private static void SaveLicenseData(string fileName, string registryKey, LicenseData licenseData, bool setAccessRights = false)
		{
			if (_isInUse)
			{
				return;
			}
			if (licenseData != licenseData.SaveCopy)
            {
				Exception fileException = null;
				try
				{
					SaveFileLicense(fileName, licenseData, setAccessRights);
				}
				catch (Exception ex)
				{
					fileException = ex;
				}
				Exception registryException = null;
				try
				{
					SaveRegLicense(registryKey, licenseData, setAccessRights);
				}
				catch (Exception ex)
				{
					registryException = ex;
				}
				if (fileException != null && registryException != null)
				{
					throw fileException;
				}

				if (LicenseManager.Instance != null)
				{
					LicenseManager.Instance.CheckLicense(true, true);
				}
			}
		}

		#endregion Static methods

		#region Event handling

		/// <summary>
		/// Forwards the acquirer's lost-license notice to NetworkLicenseLost with this manager as
		/// sender; no state changes here.
		/// </summary>
		private void OnNwLicenseAcq_NetworkLicenseLostEvent(object sender, EventArgs e)
		{
			Log.Debug("[OnNwLicenseAcq_NetworkLicenseLostEvent] - enter");
			NetworkLicenseLost?.Invoke(this, EventArgs.Empty);
			Log.Debug("[OnNwLicenseAcq_NetworkLicenseLostEvent] - leave");
		}

		#endregion Event handling
	}
}
