/*
 * Holds the user options for printing revision comparisons. The constructor fills in defaults, and
 * LoadFromXml and SaveToXml pass the whole object through UtilSerialize. GetShowValueParameters
 * turns the value-display options into a ShowValueParameters object.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantReporterCommon.Revisions
{
    [Serializable]
    public class PrePrintSettings
    {
        public PrePrintSettings()
        { // Default values
            // By default all four comparison categories are combined as flags, so unchanged,
            // changed, added and deleted entries are all included.
            CompareMode = CompareMode.NoChanges | CompareMode.Changes | CompareMode.Additions | CompareMode.Deletions;
            FieldsSelectionMode = FieldsSelectionModes.FieldsInReport;
            ValuesShowMode = ValuesShowModes.ShowOldAndNew;
            // While this stays true, ValuesDelimiter has no effect.
            ValuesLineBreak = true;
            ValuesDelimiter = ",";
            PrefixNewValue = "New: ";
            PrefixOldValue = "Old: ";
            SuffixNewValue = string.Empty;
            SuffixOldValue = string.Empty;
            UseColors = true;
        }

        public CompareMode CompareMode { get; set; }
        public FieldsSelectionModes FieldsSelectionMode { get; set; }
        // ShowValues option
        public ValuesShowModes ValuesShowMode { get; set; }
        public bool ValuesLineBreak { get; set; }
        public string ValuesDelimiter { get; set; }
        public string PrefixNewValue { get; set; }
        public string PrefixOldValue { get; set; }
        public string SuffixNewValue { get; set; }
        public string SuffixOldValue { get; set; }
        public bool UseColors { get; set; }

        public ShowValueParameters GetShowValueParameters()
        {
            // Delimiter becomes Environment.NewLine while ValuesLineBreak is true, and
            // ValuesDelimiter otherwise. The other four options are copied over unchanged.
            return new ShowValueParameters(ValuesShowMode)
            {
                Delimiter = ValuesLineBreak ? Environment.NewLine : ValuesDelimiter,
                PrefixNewValue = PrefixNewValue,
                PrefixOldValue = PrefixOldValue,
                SuffixNewValue = SuffixNewValue,
                SuffixOldValue = SuffixOldValue,
            };
        }

        public static PrePrintSettings LoadFromXml(string filePath)
        {
            // Any read or deserialization failure, or a file holding another type, yields null
            // rather than a default instance, so callers must handle null.
            try
            {
                return UtilSerialize.LoadFromXml(filePath, typeof(PrePrintSettings)) as PrePrintSettings;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool SaveToXml(string filePath, PrePrintSettings prePrintSettings)
        {
            try
            {
                // Any exception is discarded, and the failure is reported only through the false
                // return value.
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
