/*
 * Defines the '#'-separated text messages exchanged with a licensing server. Request types
 * serialize themselves with GetAsString, and their string constructors parse the same text back.
 * Response types are parsed from server text or built from values. In each format, leading fields
 * are read by position and optional fields are found by a bracketed tag prefix such as "[CUTO]" or
 * "[RSD]". ServerRequest and ServerResponse hold the separators, tags and the tag/date helpers the
 * concrete types share, and the Network and Swapped subclasses reuse a parent's format while
 * reporting a different RequestType. ServerLinkEventArgs hands a list of network license product
 * entries to event handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.Swp
{
    /// <summary>
    /// Event payload holding a list of network license product entries; the constructor stores the
    /// given list reference unchecked, so it may be null and is the same object the raiser passed
    /// in.
    /// </summary>
    public class ServerLinkEventArgs : EventArgs
    {
        private readonly List<NetworkLicenseProductInfo> _licensesList;

        #region ======================== CLASS METHODS ========================

        /// <summary>
        /// Creates a new instance of ServerLinkEventArgs.
        /// </summary>
        public ServerLinkEventArgs(List<NetworkLicenseProductInfo> licensesList)
        {
            _licensesList = licensesList;
        }

        #endregion ===================== END CLASS METHODS =======================


        /// <summary>
        /// Gets the licenses that the request handled
        /// </summary>
        public List<NetworkLicenseProductInfo> LicensesList
        {
            get { return _licensesList; }
        }
    }
    /// <summary>
    /// This class holds parameters for the activation request.
    /// </summary>
    public class ActivationServerRequest : ServerRequest
    {
        #region ==================== CLASS DATA ========================

        /// <summary>
        /// Request code written as the first field of the string form; every public constructor
        /// sets it, and GetAsString dereferences it, so a subclass using the parameterless
        /// constructor must assign it before serializing.
        /// </summary>
        protected RequestCode _requestCode;
        /// <summary>
        /// Hours the local clock is ahead of UTC, such as 2.0 or -5.0; stays null when a parsed
        /// string had no [CUTO] field, and GetAsString then omits that field.
        /// </summary>
        protected double? _customerUtcTimezoneOffset;
        /// <summary>
        /// Machine name with '#' replaced; null when the lookup failed or a parsed string had no
        /// [PCNAME] field, in which case GetAsString omits it.
        /// </summary>
        protected string _pcName;
        #endregion

        #region ===================== CLASS PROPERTIES ========================

        /// <summary>
        /// Resolves the logger through LogHelper on each access instead of keeping it in a field.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #endregion ================= END CLASS PROPERTIES ===================


        #region =================== CONSTRUCTORS ==========================

        /// <summary>
        /// Constructor.
        /// </summary>
        public ActivationServerRequest(RequestCode requestCode)
        {            
            // An empty or malformed code is not rejected here, only null.
            if (requestCode == null)
            {
                throw new ArgumentNullException("requestCode", PlantToolsResources.Msg_NullOrEmptyParameter);
            }
            this._requestCode = requestCode;
            
            // Local time minus UTC time gives the offset in hours, e.g. UTC+2 gives 2.0 and UTC-5
            // gives -5.0; the two clocks are read separately, so a tiny drift like 1.9999999 can
            // appear, which the one-decimal formatting writes as "2.0".
            _customerUtcTimezoneOffset = ((DateTime.Now - DateTime.UtcNow).TotalHours);

            // Failing to read the machine name must not stop the request from being built, so the
            // error is only logged and _pcName stays null.
            try
            {
                _pcName = Environment.MachineName;


                if (!String.IsNullOrEmpty(this._pcName))
                {
                    // '#' is the field Separator, so an unreplaced "LAB#2" would be written as
                    // "[PCNAME]LAB#2" and parsed back as the PC name "LAB" plus a stray field "2";
                    // replacing it gives "LAB-2".
                    this._pcName = this._pcName.Replace('#', '-');
                }

            }
            catch (Exception exception)
            {
                Log.Error("[ActivationServerRequest] - failed to get PCName", exception);
                
            }
        }

     
        /// <summary>
        /// Creates a new RequestServer object by parsing the given string.
        /// </summary>
        /// <param name="request">The string, that will be parsed to a RequestServer object.</param>
        /// <exception cref="ArgumentException">It is thrown when incorrect string is passed to the method.</exception>
        public ActivationServerRequest(string request)
        {
            if (String.IsNullOrEmpty(request))
            {
                throw new ArgumentException(PlantToolsResources.Msg_NullOrEmptyParameter, "request");
            }

            // Field 0 is the request code; later fields are optional tagged values in any order.
            string[] tmpRequest = request.Split(Separator);
            if (tmpRequest.Length < 1)
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "request");
            }

            this._requestCode = new RequestCode(tmpRequest[0]);

            // Each remaining field is matched against the known tags; unknown fields are ignored,
            // and if a tag repeats, the last occurrence wins.
            for (int i = 1; i < tmpRequest.Length; i++)
            {
                // Doubled separators such as "code##[CUTO]1.0" produce empty fields, which are
                // skipped.
                if (String.IsNullOrEmpty(tmpRequest[i]))
                {
                    continue;
                }

                if (tmpRequest[i].StartsWith(CustomerUtcTimezoneOffsetCode))
                {
                    // A malformed number after the tag makes double.Parse throw FormatException,
                    // which leaves this constructor as is rather than as ArgumentException.
                    _customerUtcTimezoneOffset = CustomerUtcTimezoneOffsetFromString(tmpRequest[i]);
                }


                if (tmpRequest[i].StartsWith(PCNameCode))
                {
                    // PCNameFromString keeps everything after the tag, so "[PCNAME]" alone yields
                    // an empty name.
                    _pcName = PCNameFromString(tmpRequest[i]);
                }
            }
        }

        /// <summary>
        /// Constructor used for encrypted classes
        /// </summary>
        protected ActivationServerRequest()
        {

        }
        #endregion ================= END CONSTRUCTORS =======================


        #region =================== CLASS PROPERTIES ======================


        public RequestCode RequestCode
        {
            get { return this._requestCode; }
        }

        /// <summary>
        /// Fixed to Activation; the Network subclass overrides only this to reuse the same string
        /// format under a different kind.
        /// </summary>
        public override RequestType RequestType
        {
            get { return RequestType.Activation; }
        }


        public double? CustomerUtcTimezoneOffset
        {
            get { return this._customerUtcTimezoneOffset; }
        }

        public string PCName
        {
            get { return this._pcName; }
        }

        #endregion ================ END CLASS PROPERTIES ====================

        #region ====================== CLASS METHODS =======================

        /// <summary>
        /// Get's string representation of the object.
        /// </summary>
        /// <returns>The object's string representation</returns>
        public override string GetAsString()
        {
            // Builds "<request code>#[CUTO]2.0#[PCNAME]WS-01" when both optional values exist;
            // each optional field is appended with its own leading separator, so a missing one
            // leaves no empty slot.
            StringBuilder builder = new StringBuilder();

            // Has to be first, since customer service simply cuts the first n chars.
            builder.Append(this._requestCode.GetAsString());

            if (this._customerUtcTimezoneOffset.HasValue)
            {
                builder.Append(Separator);
                builder.Append(CustomerUtcTimezoneOffsetToString(this._customerUtcTimezoneOffset.Value));
            }


            // A name that was null or empty is left out entirely instead of writing a bare
            // "[PCNAME]" tag.
            if (!String.IsNullOrEmpty(this._pcName))
            {
                builder.Append(Separator);
                builder.Append(PCNameToString(this._pcName));

            }

            return builder.ToString();
        }
        #endregion =================== END CLASS METHODS ====================
    }

    /// <summary>
    /// This class holds parameters for the activation request when the license is swapped.
    /// </summary>
    public class SwappedActivationServerRequest : ActivationServerRequest
    {
        #region ==================== CLASS DATA ========================

        /// <summary>
        /// The replaced request code and its activation code; the object constructor rejects null
        /// for both, and the string constructor reads them from fields 1 and 2.
        /// </summary>
        private readonly RequestCode _oldRequestCode;
        private readonly ActivationCode _oldActivationCode;

        #endregion ================== END CLASS DATA ======================

        #region ===================== CLASS PROPERTIES ========================

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }


        #endregion ================= END CLASS PROPERTIES ===================

        #region =================== CONSTRUCTORS ==========================
        /// <summary>
        /// Constructor.
        /// </summary>
        public SwappedActivationServerRequest(RequestCode requestCode, RequestCode oldRequestCode,
                                              ActivationCode oldActivationCode)
            : base(requestCode)
        {
            // Checked after the base constructor has already validated the new request code and
            // captured the offset and PC name.
            if (oldRequestCode == null)
            {
                throw new ArgumentNullException("oldRequestCode", PlantToolsResources.Msg_NullOrEmptyParameter);
            }

            if (oldActivationCode == null)
            {
                throw new ArgumentNullException("oldActivationCode", PlantToolsResources.Msg_NullOrEmptyParameter);
            }

            this._oldRequestCode = oldRequestCode;
            this._oldActivationCode = oldActivationCode;
        }

        /// <summary>
        /// Creates a new object by parsing the given string.
        /// </summary>
        /// <param name="request">The string, that will be parsed to a object.</param>
        /// <exception cref="ArgumentException">It is thrown when incorrect string is passed to the method.</exception>
        public SwappedActivationServerRequest(string request)
        {
            // This constructor runs through the protected parameterless base constructor, so no
            // offset or PC name is captured from the local machine; only what the string carries
            // is set.
            if (String.IsNullOrEmpty(request))
            {
                throw new ArgumentException(PlantToolsResources.Msg_NullOrEmptyParameter, "request");
            }

            // Layout is new request code, old request code, old activation code by position,
            // followed by optional tagged fields.
            string[] tmpRequest = request.Split(Separator);
            if (tmpRequest.Length == 0)
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "request");
            }
            // Fewer than three fields, for example "a#b", cannot fill the positional codes and are
            // rejected with ArgumentException.
            if (tmpRequest.Length < 3)
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "request");
            }
            // Assigned directly because the base constructor that validates and stores the request
            // code is not called on this path.
            this._requestCode = new RequestCode(tmpRequest[0]);
            this._oldRequestCode = new RequestCode(tmpRequest[1]);
            this._oldActivationCode = new ActivationCode(tmpRequest[2]);

            // Only the [CUTO] tag is recognized after the positional codes; a [PCNAME] field is
            // ignored, and empty fields simply fail the StartsWith test.
            for (int i = 3; i < tmpRequest.Length; i++)
            {
                if (tmpRequest[i].StartsWith(CustomerUtcTimezoneOffsetCode))
                {
                    _customerUtcTimezoneOffset = CustomerUtcTimezoneOffsetFromString(tmpRequest[i]);
                }


            }
        }
        #endregion ================= END CONSTRUCTORS =======================


        #region =================== CLASS PROPERTIES ======================
        /// <summary>
        /// Fixed to SwappedActivation; NetworkSwappedActivationServerRequest overrides it again
        /// while keeping this format.
        /// </summary>
        public override RequestType RequestType
        {
            get { return RequestType.SwappedActivation; }
        }

        public ActivationCode OldActivationCode
        {
            get { return this._oldActivationCode; }
        }

        public RequestCode OldRequestCode
        {
            get { return this._oldRequestCode; }
        }
        #endregion ================ END CLASS PROPERTIES ====================

        #region ====================== CLASS METHODS =======================

        /// <summary>
        /// Get's string representation of the object.
        /// </summary>
        /// <returns>The object's string representation</returns>
        public override string GetAsString()
        {
            // Writes the three codes in the fixed order the string constructor reads them, then
            // the offset if present, e.g. "<new>#<old>#<old activation>#[CUTO]-5.0"; unlike the
            // base class, no PC name field is written.
            StringBuilder builder = new StringBuilder();
            builder.Append(this._requestCode.GetAsString());
            builder.Append(Separator);
            builder.Append(this._oldRequestCode.GetAsString());
            builder.Append(Separator);
            builder.Append(this._oldActivationCode.GetAsString());

            if (_customerUtcTimezoneOffset.HasValue)
            {
                builder.Append(Separator);
                builder.Append(CustomerUtcTimezoneOffsetToString(this._customerUtcTimezoneOffset.Value));
            }

            return builder.ToString();
        }
        #endregion =================== END CLASS METHODS ====================
    }

    /// <summary>
    /// This class holds parameters for the license info request.
    /// </summary>
    public class CheckLicenseInfoServerRequest : ServerRequest
    {
        #region ==================== CLASS DATA ========================

        /// <summary>
        /// The serial number may be null or empty; only the product name is validated.
        /// </summary>
        private readonly string _serialNumber;
        private readonly string _productName;

        #endregion ================== END CLASS DATA ======================

        #region ===================== CLASS PROPERTIES ========================

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #endregion ================= END CLASS PROPERTIES ===================

        #region =================== CONSTRUCTORS ==========================

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException">It is thrown if productName parameter is null or empty</exception>
        public CheckLicenseInfoServerRequest(string serialNumber, string productName)
        {
            // An empty product name is reported with ArgumentNullException too, not
            // ArgumentException.
            if (String.IsNullOrEmpty(productName))
            {
                throw new ArgumentNullException("productName");
            }

            this._serialNumber = serialNumber;
            this._productName = productName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CheckLicenseInfoServerRequest(string request)
        {
            if (String.IsNullOrEmpty(request))
            {
                throw new ArgumentException(PlantToolsResources.Msg_NullOrEmptyParameter, "request");
            }

            string[] tmpRequest = request.Split(Separator);
            // Exactly two fields are required, so a product name containing '#' would produce
            // three fields and the string would be rejected.
            if (tmpRequest.Length != 2)
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "request");
            }

            // An empty first field is accepted, so "#ProductX" yields an empty serial number.
            this._serialNumber = tmpRequest[0];

            if (String.IsNullOrEmpty(tmpRequest[1]))
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "request");
            }

            this._productName = tmpRequest[1];
        }

        #endregion ================= END CONSTRUCTORS =======================

        #region =================== CLASS PROPERTIES ======================

        public override RequestType RequestType
        {
            get { return RequestType.LicenseInfo; }
        }

        public string SerialNumber
        {
            get { return this._serialNumber; }
        }

        public string ProductName
        {
            get { return this._productName; }
        }
        #endregion ================ END CLASS PROPERTIES ====================

        #region ====================== CLASS METHODS =======================

        /// <summary>
        /// Get's string representation of the object.
        /// </summary>
        /// <returns>The object's string representation</returns>
        public override string GetAsString()
        {
            StringBuilder builder = new StringBuilder();
            // StringBuilder.Append of a null string appends nothing, so a null serial is written
            // as "#<product>" and parses back as an empty string rather than null.
            builder.Append(this._serialNumber);
            builder.Append(Separator);
            builder.Append(this._productName);

            return builder.ToString();
        }


        #endregion =================== END CLASS METHODS ====================
    }

    /// <summary>
    /// This class holds parameters for the update check request.
    /// </summary>
    public class CheckUpdateServerRequest : ServerRequest
    {
        #region ==================== CLASS DATA ========================

        private readonly string _serialNumber;
        /// <summary>
        /// Not readonly because the ProductName property has a setter.
        /// </summary>
        private string _productName;
        private readonly Version _currentVersion;

        #endregion ================== END CLASS DATA ======================

        #region ===================== CLASS PROPERTIES ========================

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #endregion ================= END CLASS PROPERTIES ===================

        #region =================== CONSTRUCTORS ==========================

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException">It is thrown if productName is null or empty or currentVersion is null</exception>
        public CheckUpdateServerRequest(string serialNumber, string productName, Version currentVersion)
        {

            // An empty product name is reported with ArgumentNullException as well.
            if (String.IsNullOrEmpty(productName))
            {
                throw new ArgumentNullException("productName");
            }

            if (currentVersion == null)
            {
                throw new ArgumentNullException("currentVersion");
            }

            this._serialNumber = serialNumber;
            this._productName = productName;
            this._currentVersion = currentVersion;
        }

        public CheckUpdateServerRequest(string request)
        {
            if (String.IsNullOrEmpty(request))
            {
                throw new ArgumentException(PlantToolsResources.Msg_NullOrEmptyParameter, "request");
            }

            string[] tmpRequest = request.Split(Separator);
            // Exactly three fields: serial number, product name and current version.
            if (tmpRequest.Length != 3)
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "request");
            }

            this._serialNumber = tmpRequest[0];

            if (String.IsNullOrEmpty(tmpRequest[1]))
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "request");
            }

            this._productName = tmpRequest[1];

            try
            {
                // Version(string) needs two to four dot-separated numbers: "2" throws
                // ArgumentException, "2.x" throws FormatException, and a component beyond Int32
                // range throws OverflowException.
                this._currentVersion = new Version(tmpRequest[2]);
            }
            catch (Exception ex)
            {
                // These three parse failures are wrapped into an ArgumentException naming
                // "request", with the original exception kept as the inner one; anything else is
                // rethrown with "throw;" so its stack trace is kept.
                if (ex is ArgumentException || ex is FormatException || ex is OverflowException)
                {
                    throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "request", ex);
                }
                else
                {
                    throw;
                }

            }
        }

        #endregion ================= END CONSTRUCTORS =======================

        #region =================== CLASS PROPERTIES ======================
        public override RequestType RequestType
        {
            get { return RequestType.CheckUpdate; }
        }
        public string SerialNumber
        {
            get { return this._serialNumber; }
        }
        /// <summary>
        /// 'ProductName' specifies ProductId. Each product that use the activation service has different ProductId.
        /// If we start to use the one webservice then it is VERY important that every product must use different 
        /// 'ProductName', otherwise the service would be simply a crash.
        /// </summary>
        public string ProductName
        {
            get { return this._productName; }
            // Unlike the constructors, the setter does not check for null or empty values.
            set { this._productName = value; }
        }

        public Version CurrentVersion
        {
            get { return this._currentVersion; }
        }
        #endregion ================ END CLASS PROPERTIES ====================

        #region ====================== CLASS METHODS =======================

        /// <summary>
        /// Get's string representation of the object.
        /// </summary>
        /// <returns>The object's string representation</returns>
        public override string GetAsString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(this._serialNumber);
            builder.Append(Separator);
            builder.Append(this._productName);
            builder.Append(Separator);
            // Version.ToString writes only the components that were set, so new Version(2, 1)
            // becomes "2.1" and parses back to the same value.
            builder.Append(this._currentVersion.ToString());

            return builder.ToString();
        }


        #endregion =================== END CLASS METHODS ====================
    }
    public abstract class ServerRequest
    {
        #region ==================== CLASS DATA ========================

        /// <summary>
        /// All request formats split and join on '#', which is why values containing it either get
        /// rewritten (PC name) or change the field count the parsers check.
        /// </summary>
        protected const char Separator = '#';
        /// <summary>
        /// Tags are kept as part of the field text, e.g. "[CUTO]2.0", so optional fields can be
        /// recognized by prefix wherever they appear after the positional fields.
        /// </summary>
        protected const string CustomerUtcTimezoneOffsetCode = "[CUTO]";
        protected const string PCNameCode = "[PCNAME]";

        #endregion ================== END CLASS DATA ======================

        #region ===================== CLASS PROPERTIES ========================



        #endregion ================= END CLASS PROPERTIES ===================


        #region =================== CONSTRUCTORS ==========================

        protected ServerRequest()
        {

        }

        #endregion ================= END CONSTRUCTORS =======================

        #region =================== CLASS PROPERTIES ======================
        /// <summary>
        /// Overridable property.
        /// </summary>
        public abstract RequestType RequestType
        {
            get;
        }

        #endregion ================ END CLASS PROPERTIES ====================


        #region ====================== CLASS METHODS =======================

        /// <summary>
        /// Overridable method representing the string representation of this object.
        /// </summary>
        /// <returns>The object's string representation.</returns>
        public abstract string GetAsString();



        /// <summary>
        /// Uses invariant culture with one decimal, so 2 becomes "[CUTO]2.0" and -3.5 becomes
        /// "[CUTO]-3.5" on any locale; a comma-decimal culture would otherwise write "2,0". An
        /// offset such as 5.75 is rounded to one decimal place.
        /// </summary>
        protected static string CustomerUtcTimezoneOffsetToString(double offset)
        {
            return string.Format("{0}{1}", CustomerUtcTimezoneOffsetCode,
                                 offset.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));

        }

        /// <summary>
        /// Removes the tag by its length without checking it is there, so callers test StartsWith
        /// first; parses with the same invariant culture used for writing, so "[CUTO]-3.5" gives
        /// -3.5.
        /// </summary>
        protected static double CustomerUtcTimezoneOffsetFromString(string str)
        {
            return double.Parse(str.Remove(0, CustomerUtcTimezoneOffsetCode.Length), System.Globalization.CultureInfo.InvariantCulture);
        }

        #region ====== PCNAME ======
        /// <summary>
        /// Prepends the tag; a null name would yield just "[PCNAME]", which is why GetAsString
        /// calls this only for a non-empty name.
        /// </summary>
        protected static string PCNameToString(string pcName)
        {
            return string.Format("{0}{1}", PCNameCode, pcName);
        }
        /// <summary>
        /// Strips the tag only when present; any other input, including null and empty, is returned
        /// unchanged.
        /// </summary>
        protected static string PCNameFromString(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                if (str.StartsWith(PCNameCode))
                {
                    return str.Remove(0, PCNameCode.Length);
                }                                    
            }
                                   
            return str;            
        }
        #endregion ====== PCNAME ======

        #endregion =================== END CLASS METHODS ====================
    }

    /// <summary>
    /// This class holds parameters for the update download request.
    /// </summary>
    public class DownloadServerRequest : ServerRequest
    {
        #region ==================== CLASS DATA ========================

        private readonly string _serialNumber;
        private readonly string _productName;
        private readonly Version _currentVersion;
        private readonly Version _updateVersion;
        /// <summary>
        /// Selects DownloadURL as the request type; set only by the five-argument constructor and
        /// not part of the string form.
        /// </summary>
        private readonly bool _requestURL;
        #endregion ================== END CLASS DATA ======================


        #region ===================== CLASS PROPERTIES ========================

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }


        #endregion ================= END CLASS PROPERTIES ===================


        #region =================== CONSTRUCTORS ==========================

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException">It is thrown if productName is null or empty or a version is null</exception>
        public DownloadServerRequest(string serialNumber, string productName, Version currentVersion, Version updateVersion)
        {
            // An empty product name is reported with ArgumentNullException here as well.
            if (String.IsNullOrEmpty(productName))
            {
                throw new ArgumentNullException("productName");
            }

            if (currentVersion == null)
            {
                throw new ArgumentNullException("currentVersion");
            }

            if (updateVersion == null)
            {
                throw new ArgumentNullException("updateVersion");
            }

            this._serialNumber = serialNumber;
            this._productName = productName;
            this._currentVersion = currentVersion;
            this._updateVersion = updateVersion;
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException">It is thrown if productName is null or empty or a version is null</exception>
        public DownloadServerRequest(string serialNumber, string productName, Version currentVersion, Version updateVersion, bool requestURL)
            : this(serialNumber, productName, currentVersion, updateVersion)
        {
            // Runs after the four-argument constructor, so the same null checks apply before the
            // flag is stored.
            this._requestURL = requestURL;
        }

        public DownloadServerRequest(string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                throw new ArgumentException(PlantToolsResources.Msg_NullOrEmptyParameter, "str");
            }

            string[] tmpRequest = str.Split(Separator);
            // Exactly four fields: serial number, product name, current version and update
            // version.
            if (tmpRequest.Length != 4)
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "str");
            }

            // An empty serial number field is accepted.
            this._serialNumber = tmpRequest[0];

            if (String.IsNullOrEmpty(tmpRequest[1]))
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "str");
            }

            this._productName = tmpRequest[1];
            try
            {
                // Both versions are parsed in one try block, so a bad value in either field
                // becomes the same ArgumentException naming "str"; exception types other than the
                // three caught below propagate unchanged.
                this._currentVersion = new Version(tmpRequest[2]);
                this._updateVersion = new Version(tmpRequest[3]);
            }
            catch (ArgumentException exception)
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "str", exception);
            }
            catch (FormatException exception)
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "str", exception);
            }
            catch (OverflowException exception)
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "str", exception);
            }
        }
        #endregion ================= END CONSTRUCTORS =======================


        #region =================== CLASS PROPERTIES ======================
        public override RequestType RequestType
        {
            // Because the string form does not carry the flag, an instance built by parsing always
            // reports Download.
            get { return this._requestURL ? RequestType.DownloadURL : RequestType.Download; }
        }
        public string SerialNumber
        {
            get { return this._serialNumber; }
        }

        public string ProductName
        {
            get { return this._productName; }
        }
        public Version UpdateVersion
        {
            get { return this._updateVersion; }
        }
        public Version CurrentVersion
        {
            get { return this._currentVersion; }
        }

        public bool RequestUrl
        {
            get { return this._requestURL; }
        }
        #endregion ================ END CLASS PROPERTIES ====================


        #region ====================== CLASS METHODS =======================

        /// <summary>
        /// Get's string representation of the object.
        /// </summary>
        /// <returns>The object's string representation</returns>
        public override string GetAsString()
        {
            // Produces "<serial>#<product>#1.0#1.1" for those versions; the URL flag is not
            // written, so parsing this text yields a request with the flag false.
            StringBuilder builder = new StringBuilder();
            builder.Append(this._serialNumber);
            builder.Append(Separator);
            builder.Append(this._productName);
            builder.Append(Separator);
            builder.Append(this._currentVersion.ToString());
            builder.Append(Separator);
            builder.Append(this._updateVersion.ToString());

            return builder.ToString();
        }


        #endregion =================== END CLASS METHODS ====================
    }

    #region NETWORKCL


    /// <summary>
    /// This class holds parameters for the activation request.
    /// </summary>
    public class NetworkActivationServerRequest : ActivationServerRequest
    {
        #region ====================== CLASS PROPERTIES ========================

        /// <summary>
        /// Resolves the logger through LogHelper on each access.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }


        #endregion ================= END CLASS PROPERTIES ===================


        #region =================== CONSTRUCTORS ==========================

        /// <summary>
        /// Constructor.
        /// </summary>
        public NetworkActivationServerRequest(RequestCode requestCode)
            : base(requestCode)
        {

        }


        /// <summary>
        /// Creates a new RequestServer object by parsing the given string.
        /// </summary>
        /// <param name="request">The string, that will be parsed to a RequestServer object.</param>
        /// <exception cref="ArgumentException">It is thrown when incorrect string is passed to the method.</exception>
        public NetworkActivationServerRequest(string request) : base(request)
        {

        }

        #endregion ================= END CONSTRUCTORS =======================


        #region =================== CLASS PROPERTIES ======================

        /// <summary>
        /// Only the request type differs; parsing, the optional [CUTO] and [PCNAME] fields and
        /// GetAsString are inherited from ActivationServerRequest.
        /// </summary>
        public override RequestType RequestType
        {
            get { return RequestType.NetworkActivation; }
        }


        #endregion ================ END CLASS PROPERTIES ====================

    }

    /// <summary>
    /// This class holds parameters for the activation request when the license is swapped.
    /// </summary>
    public class NetworkSwappedActivationServerRequest : SwappedActivationServerRequest
    {
        #region ====================== CLASS PROPERTIES ========================

        /// <summary>
        /// Resolves the logger through LogHelper on each access.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }


        #endregion ================= END CLASS PROPERTIES ===================


        #region =================== CONSTRUCTORS ==========================
        /// <summary>
        /// Constructor.
        /// </summary>
        public NetworkSwappedActivationServerRequest(RequestCode requestCode, RequestCode oldRequestCode,
                                              ActivationCode oldActivationCode)
            : base(requestCode, oldRequestCode, oldActivationCode)
        {

        }

        /// <summary>
        /// Creates a new object by parsing the given string.
        /// </summary>
        /// <param name="request">The string, that will be parsed to a object.</param>
        /// <exception cref="ArgumentException">It is thrown when incorrect string is passed to the method.</exception>
        public NetworkSwappedActivationServerRequest(string request) : base(request)
        {

        }
        #endregion ================= END CONSTRUCTORS =======================


        #region =================== CLASS PROPERTIES ======================
        /// <summary>
        /// Only the request type differs; the three positional codes and the optional offset come
        /// from SwappedActivationServerRequest.
        /// </summary>
        public override RequestType RequestType
        {
            get { return RequestType.NetworkSwappedActivation; }
        }

        #endregion ================ END CLASS PROPERTIES ====================


    }

    /// <summary>
    /// Request whose whole string form is a single request code, with no separators or tagged
    /// fields.
    /// </summary>
    public class NetworkLicenseCheckServerRequest : ServerRequest
    {
        #region ==================== CLASS DATA ========================

        /// <summary>
        /// Set by both constructors and never null after construction.
        /// </summary>
        private readonly RequestCode _requestCode;


        #endregion ================== END CLASS DATA ======================


        #region ===================== CLASS PROPERTIES ========================

        /// <summary>
        /// Resolves the logger through LogHelper on each access.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }


        #endregion ================= END CLASS PROPERTIES ===================


        #region =================== CONSTRUCTORS ==========================

        /// <summary>
        /// Creates a new NetworkLicenseCheckServerRequest object.
        /// </summary>
        /// <exception cref="ArgumentNullException">It is thrown if requestCode parameter is null</exception>
        public NetworkLicenseCheckServerRequest(RequestCode requestCode)
        {
            if (requestCode == null)
            {
                throw new ArgumentNullException("requestCode", PlantToolsResources.Msg_NullOrEmptyParameter);
            }
            this._requestCode = requestCode;
        }

        /// <summary>
        /// The entire string becomes the request code without splitting on '#', matching
        /// GetAsString, which writes only that code.
        /// </summary>
        public NetworkLicenseCheckServerRequest(string request)
        {
            if (String.IsNullOrEmpty(request))
            {
                throw new ArgumentException(PlantToolsResources.Msg_NullOrEmptyParameter, "request");
            }
            this._requestCode = new RequestCode(request);
        }

        #endregion ================= END CONSTRUCTORS =======================

        #region =================== CLASS PROPERTIES ======================
        public RequestCode RequestCode
        {
            get { return this._requestCode; }
        }

        public override RequestType RequestType
        {
            get { return RequestType.NetworkLicenseUpdate; }
        }

        #endregion ================ END CLASS PROPERTIES ====================



        #region ====================== CLASS METHODS =======================

        /// <summary>
        /// Get's string representation of the object.
        /// </summary>
        /// <returns>The object's string representation</returns>
        public override string GetAsString()
        {
            // Round-trips with the string constructor, which takes the whole text as the code.
            return this._requestCode.GetAsString();
        }
        #endregion =================== END CLASS METHODS ====================
    }
    #endregion NETWORKCL

    /// <summary>
    /// Base for server responses: holds the '#' field separator, the date format helpers and the
    /// tag prefixes for optional response fields.
    /// </summary>
    public abstract class ServerResponse
    {
        #region ==================== CLASS DATA ========================

        protected const char Separator = '#';
        /// <summary>
        /// Splits dates into year, month and day for ParseDate and joins them in DateToString.
        /// </summary>
        protected const char DateTimeSeparator = '-';
        protected const char SubFieldsSeparator = ',';
        /// <summary>
        /// Tags for optional response fields; "[LV]" and "[LVD]" do not collide because their
        /// fourth characters differ (']' versus 'D'), so a "[LVD]" field is never taken for a
        /// lowest version, and the same holds for "[HV]" and "[HVD]".
        /// </summary>
        protected const string RentalStartDateCode = "[RSD]";
        protected const string RentalEndDateCode = "[RED]";
        protected const string ResetBorrowedLicenseCode = "[RBL]";
        protected const string LowestVersionCode = "[LV]";
        protected const string HighestVersionCode = "[HV]";
        protected const string SubscriptionEndDateCode = "[SED]";

        protected const string LowestVersionDescriptionCode = "[LVD]";

        protected const string HighestVersionDescriptionCode = "[HVD]";
        #endregion ================== END CLASS DATA ======================

        #region ===================== CLASS PROPERTIES ========================



        #endregion ================= END CLASS PROPERTIES ===================

        #region =================== CONSTRUCTORS ==========================


        protected ServerResponse()
        {

        }
        #endregion ================= END CONSTRUCTORS =======================

        #region ====================== CLASS METHODS =======================

        /// <summary>
        /// Overridable method representing the string representation of this object.
        /// </summary>
        /// <returns>The object's string representation.</returns>
        public abstract string GetAsString();



        /// <summary>
        /// Needs exactly three dash-separated integers in year, month, day order. Non-numeric parts
        /// make Int32.Parse throw FormatException, and an impossible date such as month 13 makes
        /// the DateTime constructor throw ArgumentOutOfRangeException. The result has a midnight
        /// time and Unspecified kind.
        /// </summary>
        protected static DateTime ParseDate(string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "str");
            }
            string[] tmpStrs = str.Split(DateTimeSeparator);
            if (tmpStrs.Length != 3)
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "str");
            }
            int year = Int32.Parse(tmpStrs[0]);
            int month = Int32.Parse(tmpStrs[1]);

            int day = Int32.Parse(tmpStrs[2]);

            return new DateTime(year, month, day);
        }
        protected static string DateToString(DateTime dt)
        {
            // The pattern becomes "yyyy-MM-dd", built from the same DateTimeSeparator that
            // ParseDate splits on; the time of day is dropped.
            return dt.ToString(String.Format("yyyy{0}MM{0}dd", DateTimeSeparator));
        }

        protected static string RentalStartDateToString(DateTime rsd)
        {
            // Prepends "[RSD]" to the dashed date so the parser can find the field by prefix.
            return String.Format("{0}{1}", RentalStartDateCode, DateToString(rsd));
        }

        protected static string RentalEndDateToString(DateTime red)
        {
            return String.Format("{0}{1}", RentalEndDateCode, DateToString(red));
        }
        protected static DateTime RentalStartDateFromString(string str)
        {
            // Removes the tag by length, so callers must check the prefix first; parse errors from
            // ParseDate propagate to the caller.
            return ParseDate(str.Remove(0, RentalStartDateCode.Length));
        }
        protected static DateTime RentalEndDateFromString(string str)
        {
            // Same as the start-date helper but for the "[RED]" tag.
            return ParseDate(str.Remove(0, RentalEndDateCode.Length));
        }

        protected static string LowestVersionToString(string version)
        {
            // The version text is written as given, with no format checking.
            return String.Format("{0}{1}", LowestVersionCode, version);
        }
        protected static string HighestVersionToString(string version)
        {
            return String.Format("{0}{1}", HighestVersionCode, version);
        }

        protected static string LowestVersionDescriptionToString(string version)
        {
            return String.Format("{0}{1}", LowestVersionDescriptionCode, version);
        }
        protected static string HighestVersionDescriptionToString(string version)
        {
            return String.Format("{0}{1}", HighestVersionDescriptionCode, version);
        }
        protected static string SubscriptionEndDateToString(DateTime subscriptionExpDate)
        {
            // Same tag-plus-dashed-date shape as the rental dates, under "[SED]".
            return String.Format("{0}{1}", SubscriptionEndDateCode, DateToString(subscriptionExpDate));
        }
        protected static DateTime SubscriptionEndDateFromString(string str)
        {
            // Removes the "[SED]" tag by length and parses the rest with ParseDate, whose errors
            // propagate.
            return ParseDate(str.Remove(0, SubscriptionEndDateCode.Length));
        }

        /// <summary>
        /// Returns null only for null or empty input; a bare "[LV]" field yields an empty string.
        /// </summary>
        protected static string LowestVersionFromString(string str)
        {
            if (!String.IsNullOrEmpty(str))
            {
                return str.Remove(0, LowestVersionCode.Length);
            }

            return null;
            
        }

        /// <summary>
        /// Same as LowestVersionFromString for the "[HV]" tag.
        /// </summary>
        protected static string HighestVersionFromString(string str)
        {
            if (!String.IsNullOrEmpty(str))
            {
                return str.Remove(0, HighestVersionCode.Length);
            }

            return null;
        }

        /// <summary>
        /// Removes "[LVD]" by length; callers check the prefix first.
        /// </summary>
        protected static string LowestVersionDescriptionFromString(string str)
        {
            if (!String.IsNullOrEmpty(str))
            {
                return str.Remove(0, LowestVersionDescriptionCode.Length);
            }

            return null;

        }

        /// <summary>
        /// Removes "[HVD]" by length; callers check the prefix first.
        /// </summary>
        protected static string HighestVersionDescriptionFromString(string str)
        {
            if (!String.IsNullOrEmpty(str))
            {
                return str.Remove(0, HighestVersionDescriptionCode.Length);
            }

            return null;
        }

        #endregion =================== END CLASS METHODS ====================
    }

    /// <summary>
    /// Response to an activation request: a required activation code, an untagged expiration date
    /// in the second field, and optional tagged rental dates and version bounds.
    /// </summary>
    public class ActivationServerResponse : ServerResponse
    {
        #region ==================== CLASS DATA ========================

        protected ActivationCode m_activationCode;
        /// <summary>
        /// Identified only by position: it must be field 1, with no tag.
        /// </summary>
        protected DateTime? m_expirationDate;
        protected DateTime? m_rentalStartDate;
        protected DateTime? m_rentalEndDate;
        protected string m_lowestVersion;
        protected string m_highestVersion;

        protected string m_lowestVersionDescription;

        protected string m_highestVersionDescription;


        #endregion ================== END CLASS DATA ======================

        #region ===================== CLASS PROPERTIES ========================



        #endregion ================= END CLASS PROPERTIES ===================

        #region =================== CONSTRUCTORS ==========================

        /// <summary>
        /// Constructor.
        /// </summary>
        public ActivationServerResponse(string response)
        {
            if (String.IsNullOrEmpty(response))
            {
                throw new ArgumentException(PlantToolsResources.Msg_NullOrEmptyParameter, "response");
            }

            string[] tmpResponse = response.Split(Separator);
            if (tmpResponse.Length < 1)
            {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "response");
            }

            // Field 0 is the activation code; ActivationCode receives the raw text.
            this.m_activationCode = new ActivationCode(tmpResponse[0]);

            if (tmpResponse.Length > 1)
            {
                // Field 1 is tried as a plain date and any failure is swallowed, leaving the
                // expiration null. For "<code>#[RSD]yyyy-MM-dd", the first dash part still carries
                // the tag, so Int32.Parse fails silently here and the loop below reads that field
                // as the rental start.
                if (!String.IsNullOrEmpty(tmpResponse[1]))
                {
                    // Should always work, this is just a safety.
                    try
                    {
                        this.m_expirationDate = ActivationServerResponse.ParseDate(tmpResponse[1]);
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            if (tmpResponse.Length > 1)
            {
                // Starts again at field 1; an untagged expiration date matches no tag and is
                // ignored. Unlike the expiration date, a malformed tagged date throws out of the
                // constructor, and a repeated tag overwrites the earlier value.
                for (int i = 1; i < tmpResponse.Length; i++)
                {
                    if (tmpResponse[i].StartsWith(RentalStartDateCode))
                    {
                        this.m_rentalStartDate = RentalStartDateFromString(tmpResponse[i]);
                    }

                    if (tmpResponse[i].StartsWith(RentalEndDateCode))
                    {
                        this.m_rentalEndDate = RentalEndDateFromString(tmpResponse[i]);
                    }

                    if (tmpResponse[i].StartsWith(LowestVersionCode))
                    {
                        this.m_lowestVersion = LowestVersionFromString(tmpResponse[i]);
                    }

                    if (tmpResponse[i].StartsWith(HighestVersionCode))
                    {
                        this.m_highestVersion = HighestVersionFromString(tmpResponse[i]);
                    }

                    if (tmpResponse[i].StartsWith(LowestVersionDescriptionCode))
                    {
                        this.m_lowestVersionDescription = LowestVersionDescriptionFromString(tmpResponse[i]);
                    }

                    if (tmpResponse[i].StartsWith(HighestVersionDescriptionCode))
                    {
                        this.m_highestVersionDescription = HighestVersionDescriptionFromString(tmpResponse[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Only the activation code is required; every other value may be null and is then left out
        /// of GetAsString.
        /// </summary>
        public ActivationServerResponse(ActivationCode activationCode, DateTime? expirationDate, DateTime? rentalStartDate,
                                        DateTime? rentalEndDate, string lowestVersion, string highestVersion, string lowestVersionDescription, string highestVersionDescription)
        {
            if (activationCode == null)
            {
                throw new ArgumentNullException("activationCode", PlantToolsResources.Msg_NullOrEmptyParameter);
            }

            this.m_activationCode = activationCode;
            this.m_expirationDate = expirationDate;
            this.m_rentalStartDate = rentalStartDate;
            this.m_rentalEndDate = rentalEndDate;
            this.m_lowestVersion = lowestVersion;
            this.m_highestVersion = highestVersion;
            this.m_lowestVersionDescription = lowestVersionDescription;
            this.m_highestVersionDescription = highestVersionDescription;
        }


        #endregion ================= END CONSTRUCTORS =======================


        #region =================== CLASS PROPERTIES ======================

        public ActivationCode ActivationCode
        {
            get { return this.m_activationCode; }
        }

        /// <summary>
        /// An absent expiration date is reported as DateTime.MinValue instead of null.
        /// </summary>
        public DateTime ExpirationDate
        {
            get
            {
                if (m_expirationDate.HasValue)
                {
                    return this.m_expirationDate.Value;
                }

                return DateTime.MinValue;
            }
        }

        public DateTime? RentalStartDate
        {
            get { return this.m_rentalStartDate; }
        }


        public DateTime? RentalEndDate
        {
            get { return this.m_rentalEndDate; }
        }

        public string LowestVersion
        {
            get { return this.m_lowestVersion; }
        }

        public string HighestVersion
        {
            get { return this.m_highestVersion; }
        }

        public string LowestVersionDescription
        {
            get { return this.m_lowestVersionDescription; }
        }

        public string HighestVersionDescription
        {
            get { return this.m_highestVersionDescription; }
        }
        #endregion ================ END CLASS PROPERTIES ====================

        #region ====================== CLASS METHODS =======================

        /// <summary>
        /// Overridable method representing the string representation of this object.
        /// </summary>
        /// <returns>The object's string representation.</returns>
        public override string GetAsString()
        {
            // The expiration date has to come straight after the activation code because the
            // parser finds it by position; tagged fields follow in a fixed order, though the
            // parser accepts them in any order. Empty version strings are skipped, so after a
            // round trip they read back as null.
            StringBuilder builder = new StringBuilder();
            builder.Append(this.m_activationCode.GetAsString());
            if (this.m_expirationDate.HasValue)
            {
                builder.Append(Separator);
                builder.Append(DateToString(this.m_expirationDate.Value));
            }
            if (this.m_rentalStartDate.HasValue)
            {
                builder.Append(Separator);
                builder.Append(RentalStartDateToString(this.m_rentalStartDate.Value));
            }
            if (this.m_rentalEndDate.HasValue)
            {
                builder.Append(Separator);
                builder.Append(RentalEndDateToString(this.m_rentalEndDate.Value));
            }
            if (!String.IsNullOrEmpty(this.m_lowestVersion))
            {
                builder.Append(Separator);
                builder.Append(LowestVersionToString(this.m_lowestVersion));
            }
            if (!String.IsNullOrEmpty(this.m_highestVersion))
            {
                builder.Append(Separator);
                builder.Append(HighestVersionToString(this.m_highestVersion));
            }
            if (!String.IsNullOrEmpty(this.m_lowestVersionDescription))
            {
                builder.Append(Separator);
                builder.Append(LowestVersionDescriptionToString(this.m_lowestVersionDescription));
            }
            if (!String.IsNullOrEmpty(this.m_highestVersionDescription))
            {
                builder.Append(Separator);
                builder.Append(HighestVersionDescriptionToString(this.m_highestVersionDescription));
            }

            return builder.ToString();
        }
        #endregion =================== END CLASS METHODS ====================
    }

    /// <summary>
    /// Uses the same text format and parsing as ActivationServerResponse; only the type differs, so
    /// callers can tell a swapped activation answer apart.
    /// </summary>
    public class SwappedActivationServerResponse : ActivationServerResponse
    {

        #region =================== CONSTRUCTORS ==========================

        /// <summary>
        /// Constructor.
        /// </summary>
        public SwappedActivationServerResponse(string response)
            : base(response)
        {

        }

        /// <summary>
        /// Passes every value to the base constructor, which rejects only a null activation code.
        /// </summary>
        public SwappedActivationServerResponse(ActivationCode activationCode, DateTime? expirationDate, DateTime? rentalStartDate,
                                        DateTime? rentalEndDate, string lowestVersion, string highestVersion, string lowestVersionDescription, string highestVersionDescription)
            : base(activationCode, expirationDate, rentalStartDate, rentalEndDate, lowestVersion, highestVersion, lowestVersionDescription, highestVersionDescription)
        {

        }

        #endregion ================= END CONSTRUCTORS =======================
    }

}
