namespace FenroNor.Swp
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Xml;
    using System.Xml.Serialization;

    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolsCommon;
    using log4net;
    /// <summary>
    /// A network licensing data sent from a client to the master.
    /// </summary>
    public class MasterNetworkLicenseData
    {
        #region Data members

        private string _serialNumber;
        private string _activationCode;
        private string _requestCode;
        private StatusCode _status = StatusCode.NotActivated;
        private List<ProductData> _licensedProducts = new List<ProductData>();
        private List<BorrowedLicense> _borrowedLicenses = new List<BorrowedLicense>();
        /// <summary>
        /// Snapshot of the state last loaded or saved. SaveToFile compares against it to skip
        /// rewriting unchanged data, and Copy never fills it, so copies start with null.
        /// </summary>
        private MasterNetworkLicenseData _saveCopy = null;

        private static ILog Log => LogHelper.Log();

        #endregion

        #region SerialNumber

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>The serial number.</value>
        public string SerialNumber
        {
            get => _serialNumber;
            set => _serialNumber = value;
        }

        #endregion

        #region Status

        /// <summary>
        /// Gets or sets the activation status.
        /// </summary>
        /// <value>The activation status.</value>
        public StatusCode Status
        {
            get => _status;
            set => _status = value;
        }

        #endregion

        #region ActivationCode

        /// <summary>
        /// Gets or sets the activation code.
        /// </summary>
        /// <value>The activation code.</value>
        public string ActivationCode
        {
            get => _activationCode;
            set => _activationCode = value;
        }

        #endregion

        #region RequestCode

        /// <summary>
        /// Gets or sets the request code.
        /// </summary>
        /// <value>The request code.</value>
        public string RequestCode
        {
            get => _requestCode;
            set => _requestCode = value;
        }

        #endregion

        #region ObsoleteLicensedProducts
        
        /// <summary>
        /// Gets or sets a list of obsolete licensed products.
        /// </summary>
        /// <value>A list of obsolete licensed products.</value>
        [XmlArray("LicensedProducts")]
        public List<StringIntPair> ObsoleteLicensedProducts { get; set; }

        #endregion

        #region Products

        /// <summary>
        /// Gets or sets a list of licensed products.
        /// </summary>
        /// <value>A list of licensed products.</value>
        public List<ProductData> Products
        {
            get => _licensedProducts;
            set => _licensedProducts = value;
        }

        #endregion

        #region BorrowedLicenses

        /// <summary>
        /// Gets or sets a list of borrowed licenses.
        /// </summary>
        /// <value>A list of borrowed licenses.</value>
        public List<BorrowedLicense> BorrowedLicenses
        {
            get => _borrowedLicenses;
            set => _borrowedLicenses = value;
        }

        #endregion

        #region BorrowedLicensesToReset

        private List<string> _borrowedLicensesToReset;

        /// <summary>
        /// Gets or sets a list of borrowed licenses that the client is requesting to be reset.
        /// </summary>
        /// <value>A list of borrowed licenses that the client is requesting to be reset.</value>
        public List<string> BorrowedLicensesToReset
        {
            get => _borrowedLicensesToReset;
            set => _borrowedLicensesToReset = value;
        }

        #endregion

        #region SaveCopy

        /// <summary>
        /// Gets or sets a save copy of this object.
        /// </summary>
        /// <value>A save copy of this object.</value>
        public MasterNetworkLicenseData SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        #endregion

        #region SaveToFile

        /// <summary>
        /// Saves this object to <paramref name="fileName"/>.
        /// </summary>
        /// <param name="fileName">The path of the file.</param>
        /// <returns><c>True</c> if the object has been successfully saved to a file, <c>false</c> otherwise.</returns>
        public bool SaveToFile(string fileName)
        {
            try
            {
                // Overloaded != compares values, so an unchanged object is not rewritten. A null
                // snapshot always differs, so the first save always writes.
                if (SaveCopy != this)
                {
                    // File key and IV come from SwpKeys, so LoadFromFile must use the same pair to
                    // read this file back.
                    CryptoHelper.SymEncrypt(fileName, this, SwpKeys.FileSymKey, SwpKeys.FileSymIV);

                    // On Linux we cannot set the right to Everyone
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    {
                        try
                        {
                            // Granting Everyone full control lets other accounts on the station
                            // rewrite the file. Any failure here is swallowed, so the method still
                            // returns true.
                            var fs = new FileSecurity();
                            var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

                            fs.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl,
                                                                      AccessControlType.Allow));

                            var fileInfo = new FileInfo(fileName);
                            fileInfo.SetAccessControl(fs);
                        }
                        catch
                        {
                        }
                    }
                    // Snapshot taken only after a successful write, so a failed write leaves the
                    // old snapshot and the next call tries again.
                    SaveCopy = Copy();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("[SaveToFile] - exception caught", ex);
                return false;
            }
        }

        #endregion

        #region LoadFromFile

        /// <summary>
        /// Deserializes an instance of <b>MasterNetworkLicenseData</b> from a local file.
        /// </summary>
        /// <param name="fileName">The path to a file that contains an instance of <b>MasterNetworkLicenseData</b> class
        /// serialized to string.</param>
        /// <returns>An instance of <b>MasterNetworkLicenseData</b> class deserialized from the
        /// given <paramref name="fileName"/> or <c>NULL</c> if some error occurred or <paramref
        /// name="fileName"/> is <c>NULL</c>.</returns>
        public static MasterNetworkLicenseData LoadFromFile(string fileName)
        {
            try
            {
                // A null or unreadable file throws, or yields null and fails below; both end in
                // the catch and return null.
                var result = (MasterNetworkLicenseData)CryptoHelper.SymDecrypt(fileName, typeof(MasterNetworkLicenseData),
                                      SwpKeys.FileSymKey, SwpKeys.FileSymIV);

                // Files in the older layout keep products in the "LicensedProducts" array as
                // name/value pairs; they are moved into Products once.
                if (result.ObsoleteLicensedProducts != null && result.ObsoleteLicensedProducts.Count > 0)
                {
                    foreach (var entry in result.ObsoleteLicensedProducts)
                    {
                        // Only name and value survive from the old format; every other product
                        // field starts as null.
                        var p = new ProductData(entry.Key,entry.Value,null, null, null, null, null, null, null);
                        result.Products.Add(p);
                    }
                    // Clearing before the save below writes the file in the new layout, so the
                    // next load skips this branch. A failed rewrite is ignored and the migration
                    // simply runs again next time.
                    result.ObsoleteLicensedProducts.Clear();
                    result.ObsoleteLicensedProducts = null;
                    try
                    {
                        result.SaveToFile(fileName);
                    }
                    catch (Exception)
                    {
                    }
                }
                // Taken after migration so a save with no further changes writes nothing.
                result.SaveCopy = result.Copy();
                return result;
            }
            catch (Exception ex)
            {
                Log.Error("[LoadFromFile] - exception caught", ex);
                return null;
            }
        }

        #endregion

        #region GetAsString

        /// <summary>
        /// Serializes this object to a string.
        /// </summary>
        /// <returns>A string that represents a serialized version of this object.</returns>
        public string GetAsString()
        {
            string result;

            var serializer = new XmlSerializer(GetType());
            using (StringWriter textWriter = new())
            {
                serializer.Serialize(textWriter, this);
                result = textWriter.ToString();
            }
            return result;
        }
        #endregion

        #region Copy

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        public MasterNetworkLicenseData Copy()
        {
            // Every list is rebuilt element by element so edits to this object never reach the
            // snapshot; lists that are null stay null.
            var result = new MasterNetworkLicenseData
            {
                SerialNumber = SerialNumber.StringCopy(),
                Status = Status,
                ActivationCode = ActivationCode.StringCopy(),
                RequestCode = RequestCode.StringCopy(),
                ObsoleteLicensedProducts = ObsoleteLicensedProductsCopy(),
                Products = ProductsCopy(),
                BorrowedLicenses = BorrowedLicensesCopy(),
                BorrowedLicensesToReset = BorrowedLicensesToResetCopy()
            };
            return result;
        }

        private List<StringIntPair> ObsoleteLicensedProductsCopy()
        {
            if (ObsoleteLicensedProducts == null)
            {
                return null;
            }

            var result = new List<StringIntPair>();
            foreach (var product in ObsoleteLicensedProducts)
            {
                result.Add(product.Copy());
            }
            return result;
        }

        private List<ProductData> ProductsCopy()
        {
            if (Products == null)
            {
                return null;
            }

            var result = new List<ProductData>();
            foreach (var product in Products)
            {
                result.Add(product.Copy());
            }
            return result;
        }

        private List<BorrowedLicense> BorrowedLicensesCopy()
        {
            if (BorrowedLicenses == null)
            {
                return null;
            }

            var result = new List<BorrowedLicense>();
            foreach (var bLicense in BorrowedLicenses)
            {
                result.Add(bLicense.Copy());
            }
            return result;
        }

        private List<string> BorrowedLicensesToResetCopy()
        {
            if (BorrowedLicensesToReset == null)
            {
                return null;
            }

            var result = new List<string>();
            foreach (var s in BorrowedLicensesToReset)
            {
                result.Add(s.StringCopy());
            }
            return result;
        }

        #endregion

        #region Compare

        /// <summary>
        /// Compares this instance to a specified instance.
        /// </summary>
        /// <param name="second">The instance that should be compared with this instance.</param>
        /// <returns><c>True</c> if the instances are equal, <c>false</c> otherwise.</returns>
        public bool Compare(MasterNetworkLicenseData second)
        {
            // Null is never equal; the other members assume both sides have Products and
            // BorrowedLicenses lists.
            if(second == null)
            {
                return false;
            }

            // Strings go through CompareStrings with a case-insensitive culture comparison, while
            // the list helpers below use default element equality.
            return SerialNumber.CompareStrings(second.SerialNumber, StringComparison.CurrentCultureIgnoreCase) &&
                   Status == second.Status &&
                   ActivationCode.CompareStrings(second.ActivationCode, StringComparison.CurrentCultureIgnoreCase) &&
                   RequestCode.CompareStrings(second.RequestCode, StringComparison.CurrentCultureIgnoreCase) &&
                   ProductsEquals(Products, second.Products) &&
                   ObsoleteLicensedProductsEquals(ObsoleteLicensedProducts, second.ObsoleteLicensedProducts) &&
                   BorrowedLicensesEquals(BorrowedLicenses, second.BorrowedLicenses) &&
                   BorrowedLicensesToResetEquals(BorrowedLicensesToReset, second.BorrowedLicensesToReset);
        }

        private static bool ProductsEquals(List<ProductData> first, List<ProductData> second)
        {
            // Products are matched by name rather than position, so order does not matter.
            if (first.Count() != second.Count())
            {
                return false;
            }
            foreach (var firstProduct in first)
            {
                var key = firstProduct.ProductName;
                // Name matching is ordinal and case-sensitive, and products in second need a
                // non-null name.
                var secondProduct = second.FirstOrDefault(o => o.ProductName.Equals(firstProduct.ProductName));
                if (secondProduct == null)
                {
                    return false;
                }

                if (firstProduct != secondProduct)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool ObsoleteLicensedProductsEquals(List<StringIntPair> first, List<StringIntPair> second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null || second == null)
            {
                return false;
            }
            // Count plus Except ignores order and duplicates, e.g. [a, a, b] and [a, b, b] both
            // have three entries and no difference, so they count as equal.
            return first.Count() == second.Count() &&
                   !first.Except(second).Any();
        }

        private static bool BorrowedLicensesEquals(List<BorrowedLicense> first, List<BorrowedLicense> second)
        {
            // Same count-plus-Except rule as above, with no null handling, so both lists must
            // exist.
            return first.Count() == second.Count() &&
                   !first.Except(second).Any();
        }

        private static bool BorrowedLicensesToResetEquals(List<string> first, List<string> second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null || second == null)
            {
                return false;
            }
            // String entries compare ordinally and case-sensitively here.
            return first.Count() == second.Count() &&
                   !first.Except(second).Any();
        }

        #endregion

        #region Equals, ==, != and GetHashCode

        /// <summary>
        /// Returns <c>true</c> if the two given instances are equal, <c>false</c>
        /// otherwise.
        /// </summary>
        /// <param name="first">The first instance that should be compared.</param>
        /// <param name="second">The second instance that should be compared.</param>
        /// <returns><c>True</c> if the two given instances are equal, <c>false</c>
        /// otherwise.</returns>
        public static bool Equals(object first, object second)
        {
            // Parameters are typed object, so these == checks compare references and do not call
            // back into the overloaded operator.
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            // Both arguments must be MasterNetworkLicenseData; any other type throws an
            // InvalidCastException.
            return ((MasterNetworkLicenseData)first).Compare((MasterNetworkLicenseData)second);
        }

        /// <summary>
        /// Determines whether this instance and a specified object, which must also be a
        /// <b>MasterNetworkLicenseData</b> object, have the same value.
        /// </summary>
        /// <param name="second">An object to compare to this instance.</param>
        /// <returns><c>True</c> if this instance and a specified object, which must also be a
        /// <b>MasterNetworkLicenseData</b> object, have the same value, <c>false</c> otherwise.
        /// </returns>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            // The type test makes other types return false instead of throwing as the static
            // overload does.
            return second is MasterNetworkLicenseData && Compare((MasterNetworkLicenseData)second);
        }

        /// <summary>
        /// Returns <c>true</c> if the two given instances are equal, <c>false</c>
        /// otherwise.
        /// </summary>
        /// <param name="first">The first instance that should be compared.</param>
        /// <param name="second">The second instance that should be compared.</param>
        /// <returns><c>True</c> if the two given instances are equal, <c>false</c>
        /// otherwise.</returns>
        public static bool operator ==(MasterNetworkLicenseData first, MasterNetworkLicenseData second)
        {
            // Routes to the static Equals, so two nulls are equal and one null is unequal.
            return Equals(first, second);
        }

        /// <summary>
        /// Returns <c>true</c> if the two given instances are not equal, <c>false</c>
        /// otherwise.
        /// </summary>
        /// <param name="first">The first instance that should be compared.</param>
        /// <param name="second">The second instance that should be compared.</param>
        /// <returns><c>True</c> if the two given instances are not equal, <c>false</c>
        /// otherwise.</returns>
        public static bool operator !=(MasterNetworkLicenseData first, MasterNetworkLicenseData second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this <see cref="T:System.Object"></see>, suitable
        /// for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Each field is folded in as result * 3 XOR its hash, e.g. an empty SerialNumber gives
            // 7 * 3 ^ 0 = 21 before Status is added.
            int result = 7;

            // Null and empty strings both contribute 0, so they hash alike.
            result = (result * 3) ^ (string.IsNullOrEmpty(SerialNumber) ? 0 : SerialNumber.GetHashCode());
            result = (result * 3) ^ (Status.GetHashCode());
            result = (result * 3) ^ (string.IsNullOrEmpty(ActivationCode) ? 0 : ActivationCode.GetHashCode());
            result = (result * 3) ^ (string.IsNullOrEmpty(RequestCode) ? 0 : RequestCode.GetHashCode());
            result = (result * 3) ^ (Products == null ? 0 : Products.GetHashCode());
            result = (result * 3) ^ (ObsoleteLicensedProducts == null ? 0 : ObsoleteLicensedProducts.GetHashCode());
            result = (result * 3) ^ (BorrowedLicenses == null ? 0 : BorrowedLicenses.GetHashCode());
            result = (result * 3) ^ (BorrowedLicensesToReset == null ? 0 : BorrowedLicensesToReset.GetHashCode());
            return result;
        }
        #endregion

        #region FromString

        /// <summary>
        /// Deserializes an instance of <b>MasterNetworkLicenseData</b> from a string.
        /// </summary>
        /// <param name="serializedData">A string that represents a serialized version of the object.</param>
        /// <returns>An instance of <b>MasterNetworkLicenseData</b> class deserialized from the
        /// given <paramref name="serializedData"/> or <c>NULL</c> if some error occurred or <paramref
        /// name="serializedData"/> is <c>NULL</c>.</returns>
        public static MasterNetworkLicenseData FromString(string serializedData)
        {
            XmlSerializer serializer = new(typeof(MasterNetworkLicenseData));
            // DTDs are prohibited and no resolver is set, so input with a DTD throws and no
            // external resource is fetched.
            using (TextReader textReader = new StringReader(serializedData))
            using (var xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                var o = (MasterNetworkLicenseData)serializer.Deserialize(xmlReader);
                return o;
            }
        }

        #endregion
    }
}
