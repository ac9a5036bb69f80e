/*
 * Checks a serial number string, returning true only if it is non-empty and matches five, five and
 * six digits, then one or more digits, joined by hyphens.
 */
using System.Text.RegularExpressions;

namespace FenroNor.Swp
{
    public static class LicensePattern
    {
        private const string SerialNumberPattern = @"\d\d\d\d\d-\d\d\d\d\d-\d\d\d\d\d\d-\d+";

        public static bool IsValidSerialNumberFormat(string serialNumber)
        {
            return !string.IsNullOrEmpty(serialNumber) && Regex.IsMatch(serialNumber, SerialNumberPattern);
        }
    }
}
