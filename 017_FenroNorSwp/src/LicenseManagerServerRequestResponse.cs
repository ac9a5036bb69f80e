using System;
using System.Text;

namespace FenroNor.Swp
{
    /// <summary>
    /// Represent generic server network licenses <see cref="PLSRequest"/> types
    /// </summary>
    public abstract class PLSRequest
    {
        #region abstract members
        /// <summary>
        /// Get the network licenses server <see cref="PLSRequestType"/>
        /// </summary>
        public abstract PLSRequestType RequestType { get; }

        /// <summary>
        /// Get string representation
        /// </summary>
        /// <returns>The concrete server request specific network licenses string parameters</returns>
        public abstract string GetAsString();
        
        #endregion

    }

    #region concrete server network licenses request classes

    /// <summary>
    /// Represent get license server network licenses request
    /// </summary>
    public class GetLicensePLSRequest : PLSRequest
    {
        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="productName">>The product name to get license for</param>
        public GetLicensePLSRequest(string productName)
        {
            // Empty is rejected as well as null, both reported as ArgumentNullException.
            if (string.IsNullOrEmpty(productName))
            {
                throw new ArgumentNullException(nameof(productName));
            }

            ProductName = productName;
        }
        #endregion

        #region properties
        /// <summary>
        /// Get the <see cref="PLSRequestType"/>
        /// </summary>
        public override PLSRequestType RequestType
        {
            get { return PLSRequestType.GetLicense; }
        }

        /// <summary>
        /// Get or set the script product name
        /// </summary>
        public string ProductName
        {
            get;
            private set;
        }

        #endregion

        #region public methods
        /// <summary>
        /// Convert <see cref="GetLicensePLSRequest"/> specific propertiy to string
        /// </summary>
        /// <returns>The concrete <see cref="GetLicensePLSRequest"/>  as string>GetLicensePLSRequest</returns>
        public override string GetAsString()
        {
            // The wire form of this request is the product name alone.
            return ProductName;
        }
        #endregion
    }

    /// <summary>
    /// Represent return license server network licenses request
    /// </summary>
    public class ReleaseLicensePLSRequest : PLSRequest
    {
        #region attributes
        /// <summary>
        /// Wire form is "product-license"; parsing splits at the first '-', so a product name must
        /// not contain '-' while the license may.
        /// </summary>
        private const char Separator = '-';
        #endregion

        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="productName">The product name of the license</param>
        /// <param name="license">The license</param>
        public ReleaseLicensePLSRequest(string productName, string license)
        {
            if (string.IsNullOrEmpty(productName))
            {
                throw new ArgumentNullException(nameof(productName));
            }

            if (string.IsNullOrEmpty(license))
            {
                throw new ArgumentNullException(nameof(license));
            }

            ProductName = productName;
            License = license;
        }

        /// <summary>
        /// Secondary constructor
        /// </summary>
        /// <param name="request">Raw concrete ReleaseLicensePLSRequest string</param>
        public ReleaseLicensePLSRequest(string request)
        {
            if (string.IsNullOrEmpty(request))
            {
                throw new ArgumentNullException("request");
            }

            // If the text has no '-', IndexOf returns -1 and Substring throws
            // ArgumentOutOfRangeException.
            int sepPos = request.IndexOf(Separator);
            ProductName = request.Substring(0, sepPos);
            // Example: "Tool-AB-12" gives product "Tool" and license "AB-12".
            License = request.Substring(sepPos + 1, request.Length - sepPos - 1);
        }
        #endregion

        #region properties
        /// <summary>
        /// Get the <see cref="PLSRequestType"/>
        /// </summary>
        public override PLSRequestType RequestType
        {
            get { return PLSRequestType.ReleaseLicense; }
        }
        /// <summary>
        /// Get or set the product name to release license for
        /// </summary>
        public string ProductName
        {
            get;
            private set;
        }
  
        /// <summary>
        /// Get or set the license
        /// </summary>
        public string License
        {
            get;
            private set;
        }

        #endregion

        #region public methods
        /// <summary>
        /// Convert <see cref="ReleaseLicensePLSRequest"/> specific propertiy to string
        /// </summary>
        /// <returns>The concrete <see cref="ReleaseLicensePLSRequest"/> as string>GetLicensePLSRequest</returns>
        public override string GetAsString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ProductName);
            sb.Append(Separator);
            sb.Append(License);
            return sb.ToString();
        }
        #endregion   
    }

    /// <summary>
    /// Represent confirm license server network licenses request
    /// </summary>
    public class ConfirmLicensePLSRequest : PLSRequest
    {
        #region attributes
        /// <summary>
        /// Same "product-license" form and first '-' split as the release request.
        /// </summary>
        private const char Separator = '-';
        #endregion

        #region constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="productName">The product name of the license</param>
        /// <param name="license">The license</param>
        public ConfirmLicensePLSRequest(string productName, string license)
        {
            if (string.IsNullOrEmpty(productName))
            {
                throw new ArgumentNullException(nameof(productName));
            }

            if (string.IsNullOrEmpty(license))
            {
                throw new ArgumentNullException(nameof(license));
            }

            ProductName = productName;
            License = license;
        }

        /// <summary>
        /// Secondary constructor
        /// </summary>
        /// <param name="request">Raw concrete ConfirmLicensePLSRequest string</param>
        public ConfirmLicensePLSRequest(string request)
        {
            if (string.IsNullOrEmpty(request))
            {
                throw new ArgumentNullException("request");
            }

            // A string without '-' makes IndexOf return -1 and Substring throw.
            int sepPos = request.IndexOf(Separator);
            ProductName = request.Substring(0, sepPos);
            License = request.Substring(sepPos + 1, request.Length - sepPos - 1);
        }
        #endregion

        #region properties
        /// <summary>
        /// Get the <see cref="PLSRequestType"/>
        /// </summary>
        public override PLSRequestType RequestType
        {
            get { return PLSRequestType.ConfirmLicense; }
        }

        /// <summary>
        /// Get or set the product name to confirm license for
        /// </summary>
        public string ProductName
        {
            get;
            private set;
        }

        /// <summary>
        /// Get or set the license
        /// </summary>
        public string License
        {
            get;
            private set;
        }

        #endregion

        #region public methods
        /// <summary>
        /// Convert <see cref="ConfirmLicensePLSRequest"/> specific propertiy to string
        /// </summary>
        /// <returns>The concrete <see cref="ConfirmLicensePLSRequest"/> as string>GetLicensePLSRequest</returns>
        public override string GetAsString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ProductName);
            sb.Append(Separator);
            sb.Append(License);
            return sb.ToString();
        }
        #endregion
    }

    /// <summary>
    /// Carries changed license data; the string constructor parses the same text that GetAsString
    /// produces.
    /// </summary>
    public class LicenseChangedNotificationPLSRequest : PLSRequest
    {
        #region constructors
        /// <summary>
        /// No null check; a null license data only fails later in GetAsString.
        /// </summary>
        public LicenseChangedNotificationPLSRequest(MasterNetworkLicenseData licenseData)
        {
            LicenseData = licenseData;
        }

        public LicenseChangedNotificationPLSRequest(string licenseData)
        {
            LicenseData = MasterNetworkLicenseData.FromString(licenseData);
        }

        #endregion

        #region public properties

        public override PLSRequestType RequestType
        {
            get { return PLSRequestType.LicenseChangedNotification; }
        }

        public MasterNetworkLicenseData LicenseData
        {
            get; set;
        }
        #endregion

        #region public method

        // Convert to string
        public override string GetAsString()
        {
            return LicenseData.GetAsString();
        }
        #endregion
    }

    /// <summary>
    /// Has no parameters, so its string form is empty.
    /// </summary>
    public class GetServiceHostNamePLSRequest : PLSRequest
    {
        #region public properties
        public override PLSRequestType RequestType
        {
            get { return PLSRequestType.GetServiceHostName; }
        }

        #endregion

        #region public method

        // Convert to string
        public override string GetAsString()
        {
            return string.Empty;
        }
        #endregion
    }



    /// <summary>
    /// Asks for the status of all products, so it has no parameters and an empty string form.
    /// </summary>
    public class GetProductsLicensesStatusPLSRequest : PLSRequest
    {
        #region public properties
        public override PLSRequestType RequestType
        {
            get { return PLSRequestType.GetProductsLicensesStatus; }
        }

        #endregion

        #region public method

        // Convert to string
        public override string GetAsString()
        {
            return string.Empty;
        }
        #endregion
    }
    #endregion
}
