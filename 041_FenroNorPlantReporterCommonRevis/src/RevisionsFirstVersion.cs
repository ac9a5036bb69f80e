/*
 * Produces revision labels for the numbering schemes of RevDefinitionConfig.RevNumberingType.
 * ToString gives a scheme's display form of its first label. GetNextNumberingValue walks a
 * scheme's sequence from the start and returns the first value not present in the given list, so
 * gaps left by removed revisions are filled first.
 */
using RevDefinitionConfig = FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using System.Collections.Generic;
using System.Text;

namespace FenroNor.PlantReporterCommon.Revisions
{
    public class RevisionsFirstVersion
    {
        public RevisionsFirstVersion(RevDefinitionConfig.RevNumberingType numbering)
        {
            Numbering = numbering;
        }

        public RevDefinitionConfig.RevNumberingType Numbering { get; private set; }

        public override string ToString()
        {
            // For the 0(a) and 0(A) schemes the text shows the scheme. The first value
            // GetNextNumberingValue produces for them is "0". Unlisted enum values return null.
            switch (Numbering)
            {
                case RevDefinitionConfig.RevNumberingType.Numerical0:
                    return "0";
                case RevDefinitionConfig.RevNumberingType.Numerical1:
                    return "1";
                case RevDefinitionConfig.RevNumberingType.AlphaLowerCase0:
                    return "0(a)";
                case RevDefinitionConfig.RevNumberingType.AlphaUpperCase0:
                    return "0(A)";
                case RevDefinitionConfig.RevNumberingType.AlphaLowerCase:
                    return "a";
                case RevDefinitionConfig.RevNumberingType.AlphaUpperCase:
                    return "A";
                default:
                    return null;
            }
        }

        /// <summary>
        /// A null list counts as empty. Numbers start at 0 or 1, padded to numericalLength digits,
        /// and a negative length counts as 0. For Numerical1, length 2 and used values {"01",
        /// "02"}, the result is "03". The match is exact text, so a used "1" does not block "01".
        /// </summary>
        public static string GetNextNumberingValue(RevDefinitionConfig.RevNumberingType numberingMode, List<string> currentValues, int numericalLength = 0)
        {
            string ret = null;
            if (currentValues == null)
                currentValues = new List<string>();
            // Any scheme not handled by the two numeric branches falls through to the letter
            // sequence below, in upper case unless it is one of the lower-case schemes.
            if (numberingMode == RevDefinitionConfig.RevNumberingType.Numerical0 || numberingMode == RevDefinitionConfig.RevNumberingType.Numerical1)
            {
                int num = 0;
                if (numberingMode == RevDefinitionConfig.RevNumberingType.Numerical1)
                    num++;
                if (numericalLength < 0)
                    numericalLength = 0;
                ret = num.ToString(string.Format("D{0}", numericalLength));
                while (currentValues.Contains(ret))
                {
                    num++;
                    ret = num.ToString(string.Format("D{0}", numericalLength));
                }
            }
            else if (numberingMode == RevDefinitionConfig.RevNumberingType.AlphaLowerCase0 || numberingMode == RevDefinitionConfig.RevNumberingType.AlphaUpperCase0)
            {
                // case 0(a) and 0(A) - these types are starting with '0' and alphabet keeps
                if (!currentValues.Contains("0"))
                {
                    // Once "0" is taken these schemes continue with letters, so the used values
                    // {"0", "a"} give "b".
                    ret = "0";
                    return ret;
                }
            }
            if (ret == null)
            { // alphabet types - keep also special circumstances
                bool isLowerCase = numberingMode == RevDefinitionConfig.RevNumberingType.AlphaLowerCase
                    || numberingMode == RevDefinitionConfig.RevNumberingType.AlphaLowerCase0;
                char z = isLowerCase ? 'a' : 'A';
                char zz = isLowerCase ? 'z' : 'Z';
                StringBuilder sb = new StringBuilder(z.ToString());
                ret = sb.ToString();
                // Advances like a counter over letters. It finds the rightmost letter that is not
                // the last letter, increments it and resets everything after it to the first
                // letter. When all letters are last letters, it resets them and appends one more.
                // "a" gives "b", "az" gives "ba", and "zz" becomes "aa" plus "a", which is "aaa".
                while (currentValues.Contains(ret))
                {
                    int k = sb.Length - 1;   // last char
                    while (k >= 0 && sb[k] == zz)
                        k--;
                    // if there is no left digit to increase then append new
                    // otherwise, change only the digit found
                    for (int ii = k + 1; ii < sb.Length; ii++)
                        sb[ii] = z;
                    if (k >= 0)
                        sb[k]++;
                    else
                        sb.Append(z);
                    ret = sb.ToString();
                }
            }
            return ret;
        }
    }
}
