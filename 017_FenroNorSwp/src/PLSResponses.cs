/*
 * Converts license-server reply strings to typed objects and back.
 * GetProductsLicensesStatusPLSResponse reads a '|' separated header of master network license and
 * status code. An optional third segment holds a ';' separated list of products. Each product has
 * ',' separated count fields followed by tagged entries for rental subsets, acquired licenses and
 * borrowed licenses, and each tagged entry splits its own values on '#'. GetAsString rebuilds that
 * layout through the private *ToString helpers while the string constructor uses the *FromString
 * helpers, so a change to field order on one side must be mirrored on the other.
 * BorrowLicensePLSResponse does the same for a flat '|' separated reply about one borrowed
 * license.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace FenroNor.Swp
{
    public class GetProductsLicensesStatusPLSResponse : PLSResponse
    {
        /// <summary>
        /// Tags that prefix each entry after a product's four count fields; the constructor
        /// dispatches on StartsWith against them. The closing bracket stops "[LV]" from matching
        /// "[LVD]..." and "[HV]" from matching "[HVD]...", so the order of the prefix checks does
        /// not matter.
        /// </summary>
        private const string RentalPeriodCode = "[RentalPeriod]";
        private const string AcquiredLicenseCode = "[AcquiredLicense]";
        private const string BorrowedLicenseCode = "[BorrowedLicense]";
        private const string LowestVersionCode = "[LV]";
        private const string HighestVersionCode = "[HV]";
        private const string LowestVersionDescriptionCode = "[LVD]";
        private const string HighestVersionDescriptionCode = "[HVD]";
        private const string SubscriptionEndDateCode = "[SED]";
        private const string DummyAcquiredLicensesCountCode = "[DummyAcquiredLicensesCount]";

        /// <summary>
        /// Selects the borrowed-license layout in GetAsString. Only the second constructor sets it;
        /// the parsing constructor leaves it at the enum's default value.
        /// </summary>
        private readonly PLSRequestVersion _requestVersion;

        #region Constructors and destructors
        /// <summary>
        /// Expects at least "master|status", and a third segment, if present, holds the products.
        /// Example: "ML|1|ProdA,10,2,3" gives MasterNetworkLicese "ML", status (StatusCode)1 and
        /// one product with 10 total, 2 borrowed and 3 acquired licenses and empty sublists.
        /// int.Parse throws FormatException for a non-numeric status or count, and segments after
        /// the third are ignored.
        /// </summary>
        public GetProductsLicensesStatusPLSResponse(string response)
        {
            // Product data is split further only after this, so no name or entry value may contain
            // '|', or the segments shift.
            string[] splitResponse = response.Split('|');
            if ( splitResponse.Length < 2 )
            {
                throw new ArgumentException("Invalid response format", "response");
            }
            MasterNetworkLicese = splitResponse[0];
            // The cast accepts any integer, including one with no named StatusCode member.
            MasterNetworkLiceseStatus = (StatusCode)int.Parse(splitResponse[1]);

            ProductsLicensesInfo = new List<NetworkLicenseProductInfo>();
            if ( splitResponse.Length > 2 )
            {
                string productsInfo = splitResponse[2];
                // RemoveEmptyEntries lets a trailing or doubled ';' pass without producing an
                // empty product, which would otherwise fail the four-field check below.
                string[] productsInfoList = productsInfo.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach( string productInfo in productsInfoList )
                {
                    string[] productInfoList = productInfo.Split(',');
                    // A product with fewer than name, total, borrowed and acquired fields rejects
                    // the whole response, not just that product.
                    if ( productInfoList.Length < 4 )
                    {
                        throw new ArgumentException("Invalid response format", "response");
                    }
                    string productName = productInfoList[0];
                    int totalLicenses = int.Parse(productInfoList[1]);
                    int borrowedLicenses = int.Parse(productInfoList[2]);
                    int acquiredLicenses = int.Parse(productInfoList[3]);
                    // The wire order is total, borrowed, acquired, but this constructor takes
                    // acquired before borrowed, so index 3 is passed ahead of index 2.
                    NetworkLicenseProductInfo licenseProductInfo = new NetworkLicenseProductInfo(productName, totalLicenses, acquiredLicenses, borrowedLicenses, new List<LicenseSubset>(), new List<BorrowedLicense>());
                    // The remaining fields are tagged entries in any order; a field with an
                    // unknown prefix is skipped.
                    for ( int i = 4; i < productInfoList.Length; ++i )
                    {
                        if ( productInfoList[i].StartsWith(RentalPeriodCode) )
                        {
                            LicenseSubset subset = LicenseSubsetFromString(productInfoList[i]);
                            // LicenseSubsetFromString returns null when the entry has fewer than
                            // three '#' parts, and such entries are dropped here.
                            if ( subset != null )
                            {
                                licenseProductInfo.Subsets.Add(subset);
                            }
                        }
                        else if ( productInfoList[i].StartsWith(AcquiredLicenseCode) )
                        {
                            AcquiredLicense acquiredLicense = AcquiredLicenseFromString(productInfoList[i]);
                            licenseProductInfo.AcquiredLicenses.Add(acquiredLicense);
                        }
                        else if ( productInfoList[i].StartsWith(BorrowedLicenseCode) )
                        {
                            BorrowedLicense borrowedLicense = BorrowedLicenseFromString(productInfoList[i]);
                            licenseProductInfo.BorrowedLicenses.Add(borrowedLicense);
                        }
                    }
                    ProductsLicensesInfo.Add(licenseProductInfo);
                }
            }
        }

        /// <summary>
        /// Builds a response for sending. requestVersion decides whether borrowed licenses are
        /// written in the six-field V1 form or the longer form with version data. The list
        /// reference is stored as given.
        /// </summary>
        public GetProductsLicensesStatusPLSResponse(PLSRequestVersion requestVersion, string masterNetworkLicense, StatusCode status, List<NetworkLicenseProductInfo> licensesInfo)
        {
            _requestVersion = requestVersion;
            MasterNetworkLicese = masterNetworkLicense;
            MasterNetworkLiceseStatus = status;
            ProductsLicensesInfo = licensesInfo;
        }
        #endregion

        #region Public properties
        public string MasterNetworkLicese
        {
            get;
            private set;
        }

        public StatusCode MasterNetworkLiceseStatus
        {
            get;
            private set;
        }

        public List<NetworkLicenseProductInfo> ProductsLicensesInfo
        {
            get;
            private set;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Produces "master|status". When there is at least one product, it adds '|' and the
        /// products joined by ';'. Each product is written as "name,total,borrowed,acquired",
        /// followed by one ',' field per subset, then per acquired license, then per borrowed
        /// license. Example: master "ML", status 1 and ProdA with 10/2/3 and no entries give
        /// "ML|1|ProdA,10,2,3", which the string constructor reads back to the same values.
        /// </summary>
        public override string GetAsString()
        {
            StringBuilder result = new StringBuilder();
            result.Append(MasterNetworkLicese);
            result.Append('|');
            result.Append((int)MasterNetworkLiceseStatus);
            // A null or empty product list writes no third segment, which the parser reads back as
            // an empty list.
            if ( ProductsLicensesInfo != null && ProductsLicensesInfo.Count > 0 )
            {
                result.Append('|');
                // Puts ';' between products but not before the first one.
                bool firstElement = true;
                foreach( NetworkLicenseProductInfo licenseInfo in ProductsLicensesInfo )
                {
                    if ( !firstElement )
                    {
                        result.Append(";");
                    }
                    else
                    {
                        firstElement = false;
                    }
                    result.Append(licenseInfo.ApplicationName);
                    result.Append(",");
                    result.Append(licenseInfo.TotalLicenses.ToString());
                    result.Append(",");
                    result.Append(licenseInfo.BorrowedLicensesCount.ToString());
                    result.Append(",");
                    result.Append(licenseInfo.AcquiredLicensesCount.ToString());
                    if ( licenseInfo.Subsets != null && licenseInfo.Subsets.Count > 0 )
                    {
                        foreach( LicenseSubset subset in licenseInfo.Subsets )
                        {
                            result.Append(",");
                            result.Append(LicenseSubsetToString(subset));
                        }
                    }
                    foreach( AcquiredLicense license in licenseInfo.AcquiredLicenses )
                    {
                        result.Append(",");
                        result.Append(AcquiredLicenseToString(license));
                    }
                    if ( licenseInfo.BorrowedLicenses != null )
                    {
                        foreach( BorrowedLicense license in licenseInfo.BorrowedLicenses )
                        {
                            result.Append(",");
                            // The same _requestVersion applies to every borrowed license of every
                            // product.
                            result.Append(BorrowedLicenseToString(license, _requestVersion));
                        }
                    }
                }
            }
            return result.ToString();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Strips the tag by its length without checking it, so callers test StartsWith first. Null
        /// or empty input returns null; the three helpers below work the same way for their tags.
        /// </summary>
        private static string LowestVersionFromString(string str)
        {
            if ( string.IsNullOrEmpty(str) )
            {
                return null;
            }
            return str.Remove(0, LowestVersionCode.Length);
        }

        private static string HighestVersionFromString(string str)
        {
            if ( string.IsNullOrEmpty(str) )
            {
                return null;
            }
            return str.Remove(0, HighestVersionCode.Length);
        }

        private static string LowestVersionDescriptionFromString(string str)
        {
            if ( string.IsNullOrEmpty(str) )
            {
                return null;
            }
            return str.Remove(0, LowestVersionDescriptionCode.Length);
        }

        private static string HighestVersionDescriptionFromString(string str)
        {
            if ( string.IsNullOrEmpty(str) )
            {
                return null;
            }
            return str.Remove(0, HighestVersionDescriptionCode.Length);
        }

        /// <summary>
        /// string.Format writes a null version as empty text, leaving just the tag, which the
        /// matching FromString helper turns into an empty string.
        /// </summary>
        private static string LowestVersionToString(string version)
        {
            return string.Format("{0}{1}", LowestVersionCode, version);
        }

        private static string HighestVersionToString(string version)
        {
            return string.Format("{0}{1}", HighestVersionCode, version);
        }

        private static string LowestVersionDescriptionToString(string version)
        {
            return string.Format("{0}{1}", LowestVersionDescriptionCode, version);
        }

        private static string HighestVersionDescriptionToString(string version)
        {
            return string.Format("{0}{1}", HighestVersionDescriptionCode, version);
        }

        private static string SubscriptionEndDateToString(DateTime sed)
        {
            return string.Format("{0}{1}", SubscriptionEndDateCode, DateToString(sed));
        }

        /// <summary>
        /// Assumes the tag is present. Nothing is caught here, unlike the date parsing in
        /// BorrowedLicenseFromString.
        /// </summary>
        private static DateTime SubscriptionEndDateFromString(string str)
        {
            return ParseDate(str.Remove(0, SubscriptionEndDateCode.Length));
        }

        /// <summary>
        /// Writes "[RentalPeriod]count#start#end", with empty text for a missing date, then one
        /// "#tag value" part for each non-empty version string and for the subscription end date.
        /// Example: count 5, no dates and lowest version "1.0" give "[RentalPeriod]5###[LV]1.0".
        /// The three fixed parts are always written because LicenseSubsetFromString reads them by
        /// position.
        /// </summary>
        private static string LicenseSubsetToString(LicenseSubset subset)
        {
            string rentalStartDate = subset.RentalStartDate.HasValue ? DateToString(subset.RentalStartDate.Value) : string.Empty;
            string rentalEndDate = subset.RentalEndDate.HasValue ? DateToString(subset.RentalEndDate.Value) : string.Empty;
            StringBuilder result = new StringBuilder();

            result.Append(string.Format("{0}{1}#{2}#{3}", RentalPeriodCode, subset.Count, rentalStartDate, rentalEndDate));

            if ( subset.VersionsInterval != null )
            {
                if ( !string.IsNullOrEmpty(subset.VersionsInterval.LowestVersion) )
                {
                    result.Append("#");
                    result.Append(LowestVersionToString(subset.VersionsInterval.LowestVersion));
                }
                if ( !string.IsNullOrEmpty(subset.VersionsInterval.HighestVersion) )
                {
                    result.Append("#");
                    result.Append(HighestVersionToString(subset.VersionsInterval.HighestVersion));
                }
                if ( !string.IsNullOrEmpty(subset.VersionsInterval.LowestVersionDescription) )
                {
                    result.Append("#");
                    result.Append(LowestVersionDescriptionToString(subset.VersionsInterval.LowestVersionDescription));
                }
                if ( !string.IsNullOrEmpty(subset.VersionsInterval.HighestVersionDescription) )
                {
                    result.Append("#");
                    result.Append(HighestVersionDescriptionToString(subset.VersionsInterval.HighestVersionDescription));
                }
            }
            if ( subset.SubscriptionEndDate != null )
            {
                result.Append("#");
                result.Append(SubscriptionEndDateToString(subset.SubscriptionEndDate.Value));
            }
            return result.ToString();
        }

        /// <summary>
        /// Reads count, start and end by position and the rest by tag. Tracing
        /// "[RentalPeriod]5###[LV]1.0": removing the tag and splitting on '#' gives ["5", "", "",
        /// "[LV]1.0"], so Count is 5, both dates stay null and LowestVersion is "1.0". Fewer than
        /// three parts returns null, and a non-numeric count throws.
        /// </summary>
        private static LicenseSubset LicenseSubsetFromString(string str)
        {
            if ( !str.StartsWith(RentalPeriodCode) )
            {
                return null;
            }
            str = str.Remove(0, RentalPeriodCode.Length);
            string[] data = str.Split('#');
            if ( data.Length < 3 )
            {
                return null;
            }
            LicenseSubset subset = new LicenseSubset();
            subset.Count = int.Parse(data[0]);
            if ( !string.IsNullOrEmpty(data[1]) )
            {
                subset.RentalStartDate = ParseDate(data[1]);
            }
            if ( !string.IsNullOrEmpty(data[2]) )
            {
                subset.RentalEndDate = ParseDate(data[2]);
            }
            // The interval is always created, so a subset written without version data comes back
            // with an interval whose four values are null rather than with a null interval.
            subset.VersionsInterval = new VersionsInterval(null, null, null, null);
            for ( int i = 3; i < data.Length; ++i )
            {
                if ( data[i].StartsWith(LowestVersionCode) )
                {
                    subset.VersionsInterval.LowestVersion = LowestVersionFromString(data[i]);
                }
                else if ( data[i].StartsWith(HighestVersionCode) )
                {
                    subset.VersionsInterval.HighestVersion = HighestVersionFromString(data[i]);
                }
                else if ( data[i].StartsWith(LowestVersionDescriptionCode) )
                {
                    subset.VersionsInterval.LowestVersionDescription = LowestVersionDescriptionFromString(data[i]);
                }
                else if ( data[i].StartsWith(HighestVersionDescriptionCode) )
                {
                    subset.VersionsInterval.HighestVersionDescription = HighestVersionDescriptionFromString(data[i]);
                }
                else if ( data[i].StartsWith(SubscriptionEndDateCode) )
                {
                    subset.SubscriptionEndDate = SubscriptionEndDateFromString(data[i]);
                }
            }
            return subset;
        }

        /// <summary>
        /// Writes six '#' fields in the order AcquiredLicenseFromString reads them: application,
        /// client address, creation time, license id, user and machine.
        /// </summary>
        private static string AcquiredLicenseToString(AcquiredLicense license)
        {
            return string.Format("{0}{1}#{2}#{3}#{4}#{5}#{6}", AcquiredLicenseCode, license.ApplicationName, license.ClientAddress, license.CreationTime, license.LicenseId, license.UserName, license.MachineName);
        }

        /// <summary>
        /// V1 writes six '#' fields ending with the two dates. Any other version adds the license
        /// version and the four interval values, giving eleven. Null values become empty text, so
        /// the positions stay fixed, and BorrowedLicenseFromString accepts both lengths.
        /// </summary>
        private static string BorrowedLicenseToString(BorrowedLicense license, PLSRequestVersion reqVersion)
        {
            if ( reqVersion == PLSRequestVersion.V1 )
                return string.Format("{0}{1}#{2}#{3}#{4}#{5}#{6}", BorrowedLicenseCode,
                    license.ApplicationName, license.LicenseSN, license.MachineName, license.UserName,
                    DateToString(license.StartDate), DateToString(license.EndDate));
            else
            {
                string lowestVersion;
                string highestVersion;
                string lowestVersionDescription;
                string highestVersionDescription;

                // A missing interval is written as four empty fields rather than left out, keeping
                // the field count at eleven.
                if ( license.VersionsInterval != null )
                {
                    lowestVersion = license.VersionsInterval.LowestVersion;
                    highestVersion = license.VersionsInterval.HighestVersion;
                    lowestVersionDescription = license.VersionsInterval.LowestVersionDescription;
                    highestVersionDescription = license.VersionsInterval.HighestVersionDescription;
                }
                else
                {
                    lowestVersion = null;
                    highestVersion = null;
                    lowestVersionDescription = null;
                    highestVersionDescription = null;
                }

                return string.Format("{0}{1}#{2}#{3}#{4}#{5}#{6}#{7}#{8}#{9}#{10}#{11}", BorrowedLicenseCode,
                    license.ApplicationName, license.LicenseSN, license.MachineName, license.UserName,
                    DateToString(license.StartDate), DateToString(license.EndDate),
                    license.Version, lowestVersion, highestVersion, lowestVersionDescription, highestVersionDescription);
            }
        }

        /// <summary>
        /// Needs at least four '#' parts and returns null otherwise. User and machine names are
        /// optional fifth and sixth parts that stay null when absent, and extra parts are ignored.
        /// </summary>
        private static AcquiredLicense AcquiredLicenseFromString(string str)
        {
            if ( !str.StartsWith(AcquiredLicenseCode) )
            {
                return null;
            }
            str = str.Remove(0, AcquiredLicenseCode.Length);
            string[] data = str.Split('#');
            if ( data.Length < 4 )
            {
                return null;
            }
            string userName = null;
            string machineName = null;
            if ( data.Length > 4 )
            {
                userName = data[4];
            }
            if ( data.Length > 5 )
            {
                machineName = data[5];
            }
            return new AcquiredLicense(data[0], data[1], data[2], data[3], userName, machineName);
        }

        /// <summary>
        /// Parts 0 to 5 are required: product, serial, machine, user, start and end. Parts 6 to 10
        /// are optional and stay null when absent, so both the six-field V1 form and the
        /// eleven-field form parse.
        /// </summary>
        private static BorrowedLicense BorrowedLicenseFromString(string str)
        {
            if ( !str.StartsWith(BorrowedLicenseCode) )
            {
                return null;
            }
            str = str.Remove(0, BorrowedLicenseCode.Length);
            string[] data = str.Split('#');
            if ( data.Length < 6 )
            {
                return null;
            }
            string productName = data[0];
            string licenseSN = data[1];
            string machineName = data[2];
            string userName = data[3];
            DateTime startDate;
            // If ParseDate throws, the whole entry becomes null instead of the exception failing
            // the response.
            try
            {
                startDate = ParseDate(data[4]);
            }
            catch ( Exception )
            {
                return null;
            }
            DateTime endDate;
            try
            {
                endDate = ParseDate(data[5]);
            }
            catch ( Exception )
            {
                return null;
            }
            string version = null;
            if ( data.Length > 6 )
            {
                version = data[6];
            }

            VersionsInterval interval = null;
            string lowestVersion = null;
            string highestVersion = null;
            string lowestVersionDescription = null;
            string highestVersionDescription = null;

            if ( data.Length > 7 )
            {
                lowestVersion = data[7];
            }
            if ( data.Length > 8 )
            {
                highestVersion = data[8];
            }
            if ( data.Length > 9 )
            {
                lowestVersionDescription = data[9];
            }
            if ( data.Length > 10 )
            {
                highestVersionDescription = data[10];
            }
            // An interval is built only when the lowest or highest version is non-empty, so
            // descriptions on their own are discarded. An eleven-field entry written without an
            // interval has all four parts empty, so it comes back with a null interval.
            if ( !string.IsNullOrEmpty(lowestVersion) || !string.IsNullOrEmpty(highestVersion) )
            {
                interval = new VersionsInterval(lowestVersion, highestVersion, lowestVersionDescription, highestVersionDescription);
            }
            return new BorrowedLicense(productName, licenseSN, machineName, userName, startDate, endDate, version, interval);
        }

        /// <summary>
        /// Linear search that returns the first product whose ApplicationName equals appName under
        /// ordinal, case-sensitive string equality, or null when none matches.
        /// </summary>
        private static NetworkLicenseProductInfo FindLicense(string appName, List<NetworkLicenseProductInfo> list)
        {
            foreach( NetworkLicenseProductInfo license in list )
            {
                if ( license.ApplicationName == appName )
                {
                    return license;
                }
            }
            return null;
        }
        #endregion

    }

    public class BorrowLicensePLSResponse : PLSResponse
    {
        #region Constructors and destructors
        /// <summary>
        /// Needs at least four '|' fields: borrowed license, master license, start date and end
        /// date. Lowest and highest version and their descriptions are optional fields five to
        /// eight and stay null when absent. An empty string is rejected with ArgumentNullException,
        /// the same as null.
        /// </summary>
        public BorrowLicensePLSResponse(string response)
        {
            if(string.IsNullOrEmpty(response))
            {
                throw new ArgumentNullException("response");
            }
            string[] splitResponse = response.Split('|');
            if ( splitResponse.Length < 4 )
            {
                throw new ArgumentException(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");
            }
            BorrowedLicense = splitResponse[0];
            MasterNetworkLicense = splitResponse[1];
            StartDate = ParseDate(splitResponse[2]);
            EndDate = ParseDate(splitResponse[3]);
            if ( splitResponse.Length > 4 )
            {
                LowestVersion = splitResponse[4];
            }
            if ( splitResponse.Length > 5 )
            {
                HighestVersion = splitResponse[5];
            }
            if ( splitResponse.Length > 6 )
            {
                LowestVersionDescription = splitResponse[6];
            }
            if ( splitResponse.Length > 7 )
            {
                HighestVersionDescription = splitResponse[7];
            }
        }

        public BorrowLicensePLSResponse(string borrowLicense, string masterNetworkLicense, DateTime startDate, DateTime endDate, string lowestVersion, string highestVersion, string lowestVersionDescription, string highestVersionDescription)
        {
            BorrowedLicense = borrowLicense;
            MasterNetworkLicense = masterNetworkLicense;
            StartDate = startDate;
            EndDate = endDate;
            LowestVersion = lowestVersion;
            HighestVersion = highestVersion;
            LowestVersionDescription = lowestVersionDescription;
            HighestVersionDescription = highestVersionDescription;
        }
        #endregion

        #region Public properties
        public string BorrowedLicense
        {
            get;
            private set;
        }

        public string MasterNetworkLicense
        {
            get;
            private set;
        }

        public DateTime StartDate
        {
            get;
            private set;
        }

        public DateTime EndDate
        {
            get;
            private set;
        }

        public string LowestVersion
        {
            get;
            private set;
        }

        public string HighestVersion
        {
            get;
            private set;
        }

        public string LowestVersionDescription
        {
            get;
            private set;
        }

        public string HighestVersionDescription
        {
            get;
            private set;
        }

        /// <summary>
        /// Always writes all eight fields, with null versions as empty text, so parsing the result
        /// gives empty strings rather than nulls for them. Example: with all versions null the
        /// output ends "end||||", which still splits into eight parts.
        /// </summary>
        public override string GetAsString()
        {
            StringBuilder result = new StringBuilder();
            result.Append(BorrowedLicense);
            result.Append('|');
            result.Append(MasterNetworkLicense);
            result.Append('|');
            result.Append(DateToString(StartDate));
            result.Append('|');
            result.Append(DateToString(EndDate));
            result.Append('|');
            result.Append(LowestVersion);
            result.Append('|');
            result.Append(HighestVersion);
            result.Append('|');
            result.Append(LowestVersionDescription);
            result.Append('|');
            result.Append(HighestVersionDescription);
            return result.ToString();
        }
        #endregion
    }
}
