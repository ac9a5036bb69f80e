/*
 * Holds the options for printing a revision comparison: which compare modes and fields apply, how
 * old and new values are shown, and whether colors are used. The constructor fills in defaults,
 * GetShowValueParameters turns the value options into a ShowValueParameters, and the two static
 * methods persist the settings through UtilSerialize, reporting failure as null or false instead
 * of throwing.
 */
using System;

namespace FenroNor.PlantReporterCommon.Revisions
{
    [Serializable]
    public class PrePrintSettings
    {
        public PrePrintSettings()
        {
            // ORs the four CompareMode values, so by default all four are set.
            this.CompareMode = CompareMode.NoChanges | CompareMode.Changes | CompareMode.Additions | CompareMode.Deletions;
            this.FieldsSelectionMode = FieldsSelectionModes.FieldsInReport;
            this.ValuesShowMode = ValuesShowModes.ShowOldAndNew;
            this.ValuesLineBreak = true;
            this.ValuesDelimiter = ",";
            this.PrefixNewValue = "New: ";
            this.PrefixOldValue = "Old: ";
            this.SuffixNewValue = string.Empty;
            this.SuffixOldValue = string.Empty;
            this.UseColors = true;
        }

        public CompareMode CompareMode { get; set; }

        public FieldsSelectionModes FieldsSelectionMode { get; set; }

        public ValuesShowModes ValuesShowMode { get; set; }

        public bool ValuesLineBreak { get; set; }

        public string ValuesDelimiter { get; set; }

        public string PrefixNewValue { get; set; }

        public string PrefixOldValue { get; set; }

        public string SuffixNewValue { get; set; }

        public string SuffixOldValue { get; set; }

        public bool UseColors { get; set; }

        /// <summary>
        /// When ValuesLineBreak is true, ValuesDelimiter is ignored and Environment.NewLine is the
        /// delimiter; with it false and the default ",", the delimiter is ",".
        /// </summary>
        public ShowValueParameters GetShowValueParameters()
        {
            return new ShowValueParameters(this.ValuesShowMode)
            {
                Delimiter = this.ValuesLineBreak ? Environment.NewLine : this.ValuesDelimiter,
                PrefixNewValue = this.PrefixNewValue,
                PrefixOldValue = this.PrefixOldValue,
                SuffixNewValue = this.SuffixNewValue,
                SuffixOldValue = this.SuffixOldValue,
            };
        }

        /// <summary>
        /// Any exception, such as a missing file or unreadable XML, returns null, so callers must
        /// check for it.
        /// </summary>
        public static PrePrintSettings LoadFromXml(string filePath)
        {
            try
            {
                return (PrePrintSettings)UtilSerialize.LoadFromXml(filePath, typeof(PrePrintSettings));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns false on any exception instead of throwing.
        /// </summary>
        public static bool SaveToXml(string filePath, PrePrintSettings prePrintSettings)
        {
            try
            {
                UtilSerialize.SaveToXml(prePrintSettings, filePath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
