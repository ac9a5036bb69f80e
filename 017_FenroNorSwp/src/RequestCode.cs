/*
 * Holds a serial number, product name, product version and hardware id, and converts them to and
 * from one ';' separated string. One constructor takes the first three from the caller and gets
 * the hardware id from HardwareIdUtils.GenerateHardwareId. The other constructor parses a string
 * in the form GetAsString writes.
 */
using System;
using System.Text;

using FenroNor.PlantToolResources.Resources;

namespace FenroNor.Swp {
    public class RequestCode {
        private readonly string _serialNumber;
        private readonly string _hwdId;
        private readonly string _productName;
        private readonly string _productVersion;

        private const char Separator = ';';


        /// <summary>
        /// All three arguments must be non-empty. None may contain ';', or GetAsString produces
        /// more than four parts and the parsing constructor rejects the result.
        /// </summary>
        public RequestCode(string serialNumber, string productName, string productVersion) {
            if (string.IsNullOrEmpty(serialNumber)) {
                throw new ArgumentException(PlantToolsResources.Msg_NullOrEmptyParameter, "serialNumber");
            }
            if (string.IsNullOrEmpty(productName)) {
                throw new ArgumentException(PlantToolsResources.Msg_NullOrEmptyParameter, "productName");
            }
            if (string.IsNullOrEmpty(productVersion)) {
                throw new ArgumentException(PlantToolsResources.Msg_NullOrEmptyParameter, "productVersion");
            }

            _serialNumber = serialNumber;
            _productName = productName;
            _productVersion = productVersion;
            _hwdId = HardwareIdUtils.GenerateHardwareId();
        }

        /// <summary>
        /// Requires exactly four ';' parts, each non-empty, in the order serial, name, version,
        /// hardware id. Example: "SN1;ProdA;2.0;HW1" sets all four fields, while "SN1;ProdA;2.0" or
        /// "SN1;;2.0;HW1" throws ArgumentException.
        /// </summary>
        public RequestCode(string str) {
            if (string.IsNullOrEmpty(str)) {
                throw new ArgumentException(PlantToolsResources.Msg_NullOrEmptyParameter, "str");
            }
            string[] item = str.Split(Separator);
            if (item.Length != 4) {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "str");
            }
            if (string.IsNullOrEmpty(item[0])) {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "str");
            }
            _serialNumber = item[0];
            if (string.IsNullOrEmpty(item[1])) {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "str");
            }
            _productName = item[1];
            if (string.IsNullOrEmpty(item[2])) {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "str");
            }
            _productVersion = item[2];
            if (string.IsNullOrEmpty(item[3])) {
                throw new ArgumentException(PlantToolsResources.Msg_InvalidArgument, "str");
            }
            _hwdId = item[3];
        }

        /// <summary>
        /// Joins the fields without escaping, in the same order the parsing constructor reads them.
        /// </summary>
        public string GetAsString() {
            StringBuilder result = new StringBuilder();
            result.Append(_serialNumber);
            result.Append(Separator);
            result.Append(_productName);
            result.Append(Separator);
            result.Append(_productVersion);
            result.Append(Separator);
            result.Append(_hwdId);
            return result.ToString();
        }

        public string SerialNumber {
            get { return _serialNumber; }
        }

        public string ProductName {
            get { return _productName; }
        }

        public string ProductVersion {
            get { return _productVersion; }
        }

        public string HardwareId {
            get { return _hwdId; }
        }
    }
}
