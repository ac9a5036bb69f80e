/*
 * Orders pick-list values numerically when both hold a digit, otherwise as text.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace FenroNor.ElriTor
{
    public class PicklistValueComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            // at least one value is null or empty
            if (string.IsNullOrEmpty(x) || string.IsNullOrEmpty(y))
            {
                return string.Compare(x, y);
            }
            
            // Any digit in both values selects the numeric path, e.g. "10" sorts after "9" while
            // text order would put it first.
            var nums = new Regex("[\\d]");
            if (nums.IsMatch(x) && nums.IsMatch(y))
            {
                try
                {
                    var val1 = FormatUtils.GetMmOrInchValue(x);
                    var val2 = FormatUtils.GetMmOrInchValue(y);
                    // Equal numbers from different text, such as "2" and "2.0", or two values
                    // GetMmOrInchValue cannot parse such as "A1" and "B2" (both double.MinValue),
                    // fall back to text order.
                    var res = val1.CompareTo(val2);
                    // if same numeric value, sort textual
                    if (res == 0 && string.Compare(x, y) != 0)
                    {
                        return string.Compare(x, y);
                    }
                    return res;
                }
                catch (Exception)
                {
                }
            }
            
            // sort textual
            return string.Compare(x, y);
        }
    }
}
