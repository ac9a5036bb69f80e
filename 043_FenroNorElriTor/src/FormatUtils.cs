using System;
using System.IO;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.ElriTor
{
    /// <summary>
    /// These helpers read sizes written either as plain millimetre numbers or as inch values marked
    /// by a quote sign or a fraction slash.
    /// </summary>
    public static class FormatUtils
    {
        /// <summary>
        /// Inch symbol.
        /// </summary>
        public const string InchMarker = "\"";
        
        /// <summary>
        /// Marker for fraction value.
        /// </summary>                
        public const string InchFractionMarker = "/";

		/// <summary>
		/// 'Temporary drawing-number' prefix marker.
		/// </summary>
		public const string TempDrawingNumberPrefix = "!@# ";

        /// <summary>
        /// The logger.
        /// </summary>	        
        private static ILog Log { get { return LogHelper.Log();  } }
        

        /// <summary>
		/// Checks is the value is an inch value.
		/// </summary>
		public static bool IsInchValue(string value, out double numericValue)
        {
            // The out value is always written, so callers get 0 when the text is not an inch value
            // or cannot be parsed.
            numericValue = 0.0;

            if (string.IsNullOrEmpty(value))
                return false;

            try
            {
                // Only text holding a quote sign or a slash counts as inches; a plain number such
                // as "50" returns false here.
                if (value.Contains(InchMarker) || value.Contains(InchFractionMarker))
                {
                    string value2 = value;
                    if (value.Contains(InchMarker))
                        value2 = value2.Replace(InchMarker, string.Empty);
                    if (value2.Contains(InchFractionMarker)) 
                        numericValue = FractionToDouble(value2);
                    else
                        numericValue = (double.Parse(value2));
                    
                    // This returns true even when FractionToDouble gives back 0 for a fraction it
                    // could not split, so "a/b\"" counts as an inch value of 0.
                    return true;
                }                
            }
            catch(Exception)
            { }

            // Parse errors are swallowed so that malformed inch text simply counts as not being an
            // inch value.
            return false;
        }

        /// <summary>
        /// Returns a double value from a string in a mm or inch format.
        /// </summary>
        public static double GetMmOrInchValue(string mmOrInchValue)
        {
            // Null and empty input throw here, unlike in TryGetMmOrInchValue, which returns null
            // for them.
            if (string.IsNullOrEmpty(mmOrInchValue))
                throw new ArgumentNullException("mmOrInchValue");

            double val;
            if (mmOrInchValue.Contains(InchMarker) || mmOrInchValue.Contains(InchFractionMarker))
            {
                var value = mmOrInchValue;
                if (value.Contains(InchMarker))
                    value = value.Replace(InchMarker, string.Empty);
                if (value.Contains(InchFractionMarker))
                {
                    // A fraction returns straight away. For example "2 1/2\"" becomes "2 1/2",
                    // which gives 2.5.
                    return FractionToDouble(value);
                }
                if (double.TryParse(value, out val)) return val;
            }

            // This also covers inch-marked text whose bare number still failed to parse; it fails
            // again and falls through.
            if (double.TryParse(mmOrInchValue, out val)) return val;

            // double.MinValue is the "no number" result, so unparsable text sorts below every real
            // size.
            return double.MinValue;
        }

        /// <summary>
        /// Returns a double value from a string in a mm or inch format.
        /// </summary>
        /// <returns>double value</returns>
        public static double? TryGetMmOrInchValue(string mmOrInchValue)
        {
            double? val;

            if (string.IsNullOrEmpty(mmOrInchValue))
                return null;

            try
            {
                // Only the null or empty case actually throws inside GetMmOrInchValue; unparsable
                // text comes back as double.MinValue and not as null.
                val = GetMmOrInchValue(mmOrInchValue);
            }
            catch (Exception ex)
            {
                Log.Error("[TryGetMmOrInchValue] " + mmOrInchValue, ex);
                val = null;
            }

            return val;
        }

        /// <summary>
        /// Converts a fraction inch string to double.
        /// </summary>
        /// <param name="fraction">fraction string (e.g. 1/2 or 2 1/2)</param>
        private static double FractionToDouble(string fraction)
        {
            double val;

            // A fraction string that is already a plain number, such as "0.5", is returned as it
            // is.
            if (double.TryParse(fraction, out val)) return val;

            // Splitting on both space and slash turns "2 1/2" into three parts and "1/2" into two.
            // Extra spaces add parts and make the match fail.
            string[] arr = fraction.Split(new[] {' ', '/'});
            
            // If 2 array elements, we are dealing with a fraction
			//   1/2.
			// If 3 array elements, we are dealing with a whole number and
			//   a fraction
			//   2 1/2.
			if (arr.Length == 2 || arr.Length == 3)
			{
				int upperPart;
				int lowerPart;
				if (int.TryParse(arr[0], out upperPart) &&
					int.TryParse(arr[1], out lowerPart))
				{
					if (arr.Length == 2)
					{
						// A zero denominator here does not throw; it gives Infinity, or NaN for
						// "0/0".
						return ((double)upperPart / lowerPart);
					}
					int denominator;
					if (int.TryParse(arr[2], out denominator))
					{
						return (upperPart + ((double)lowerPart/denominator));
					}
				}
			}

            // If the text could not be matched, val still holds 0 from the failed TryParse, so 0
            // is returned.
            return val;
        }

		/// <summary>
		/// Generates a temporary drawing-number value from a drawing-name.
		/// </summary>
		public static string FormatTempDrawingNumber(string drawingName)
        {
            string strDisp = null;

            // For null or blank names the result is null and not a bare prefix.
            if (!string.IsNullOrWhiteSpace(drawingName))
            {
                string drwName = Path.GetFileNameWithoutExtension(drawingName);
                // Only the file name part is kept, so "C:\\p\\A-100.dwg" becomes the prefix
                // followed by "A-100".
                strDisp = TempDrawingNumberPrefix + drwName;
            }

            return strDisp;		
        }

        /// <summary>
        /// Formats a temporary drawing-number value to be displayed as a message on the bottom of the highlight window.
        /// </summary>
        public static string FormatDwgDisplaySubText(string inText)
        {
            string strDisp = inText;

            // Text without the temporary prefix is returned unchanged; only temporary numbers are
            // restyled.
            if (!string.IsNullOrWhiteSpace(inText) && inText.StartsWith(TempDrawingNumberPrefix))
            {
                var dName = inText.Substring(TempDrawingNumberPrefix.Length);
                // The angle brackets are escaped as &lt; and &gt; so the markup shows them as text
                // around the italic, smaller drawing name.
                strDisp = "<i><size=-1>&lt;" + dName + "&gt;</size></i>";
            }

            return strDisp;
        }
    }
}
