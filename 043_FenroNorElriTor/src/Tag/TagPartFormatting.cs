/*
 * Turns a raw tag-part value into its display text according to a format string. The constructor
 * classifies the format once, as numeric, text or mixed, and records whether it is fixed length.
 * ApplyValueFormatting then sends each value to the matching formatter. Numeric formats only
 * zero-pad digit strings. Text formats rebuild the value one character at a time, marking missing
 * positions with '?'. Mixed formats return the value unchanged.
 */
using System;
using System.Text;

namespace FenroNor.ElriTor.Tag
{
    /// <summary>
    /// Formatting logic extracted from TagPart to support formatting
    /// for text-only and numeric properties
    /// </summary>
    public class TagPartFormatting
    {
        /// <summary>
        /// Set only by DetermineFormattingType during construction and never changed afterwards.
        /// </summary>
        private TagPartFormattingType m_formattingType;
        /// <summary>
        /// True when the format has no '*'. It is set for every format type but only read by
        /// FormatNumeric.
        /// </summary>
        private bool m_isFixedLength;
        private readonly string m_formatString;

        /// <summary>
        /// formatString must be non-null, because DetermineFormattingType calls Contains on it and
        /// would throw on null.
        /// </summary>
        internal TagPartFormatting(string formatString)
        {
            m_formatString = formatString;
            DetermineFormattingType();
        }

        public string FormatString { get { return m_formatString; } }

        public TagPartFormattingType FormattingType { get { return m_formattingType; } }

        /// <summary>
        /// Applies formatting to a raw value based on the format string pattern
        /// </summary>
        /// <param name="value">The raw value to format</param>
        /// <returns>The formatted value</returns>
        public string ApplyValueFormatting(object value)
        {
            // A null value becomes the empty string, so the formatters never see null; an empty
            // value comes back as empty from every branch.
            var rawValue = value == null ? string.Empty : value.ToString();

            switch (m_formattingType)
            {
                case TagPartFormattingType.NumericOnly:
                    return FormatNumeric(rawValue);
                case TagPartFormattingType.TextOnly:
                    return FormatText(rawValue);
                case TagPartFormattingType.Mixed:
                    return rawValue;
                default:
                    return rawValue;
            }
        }

        /// <summary>
        /// Digit-only values, including the empty string, are returned untouched. Otherwise each
        /// format position consumes the raw character at the same index.
        /// </summary>
        private string FormatText(string rawValue)
        {
            bool numericValue = true;
            foreach (var ch in rawValue)
            {
                if (!IsDigit(ch))
                {
                    numericValue = false;
                    break;
                }
            }

            if (numericValue)
            {
                return rawValue;
            }

            var result = new StringBuilder();

            // Example: format "AAa*" with "abcdef" gives "AB", then 'c', then '*' after 'a'
            // appends "def", so the result is "ABcdef". Format "AAA" with "x" gives "X??".
            for (int i = 0; i < m_formatString.Length; i++)
            {
                // The value has run out at this position: a '*' ends the output, while any other
                // format character is padded with '?'. That '?' is what TagUtils.IsComplete treats
                // as an incomplete tag.
                if (rawValue.Length <= i)
                {
                    if (m_formatString[i] == '*')
                    {
                        break;
                    }
                    else
                    {
                        result.Append('?');
                    }
                }
                else
                {
                    switch (m_formatString[i])
                    {
                        case 'A':
                            result.Append(rawValue[i].ToString().ToUpper());
                            break;
                        case '*':
                            // Check if the previous format was 'A', meaning we should uppercase the rest
                            if (i > 0 && m_formatString[i-1] == 'A')
                            {
                                result.Append(rawValue.Substring(i).ToUpper());
                            }
                            else
                            {
                                result.Append(rawValue.Substring(i));
                            }
                            break;
                        case 'a':
                            result.Append(rawValue[i]);
                            break;
                        // Format characters other than 'A', 'a' and '*' append nothing, so the raw
                        // character at that index is dropped.
                        default:
                            break;
                    }
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Only values made entirely of ASCII digits are padded. Anything else passes through as
        /// is.
        /// </summary>
        private string FormatNumeric(string rawValue)
        {
            bool numericValue = true;
            foreach (var ch in rawValue)
            {
                if (!IsDigit(ch))
                {
                    numericValue = false;
                    break;
                }
            }

            if (numericValue)
            {
                if (!m_isFixedLength)
                {
                    return rawValue;
                }
                else
                {
                    // Pad with leading zeroes to match format length
                    if (rawValue.Length < m_formatString.Length)
                    {
                        // Example: format "NNNN" with "42" gives "0042". "12345" is already longer
                        // than the format and is returned unchanged.
                        return rawValue.PadLeft(m_formatString.Length, '0');
                    }
                    return rawValue;
                }
            }
            else
            {
                // Handle mixed content in numeric field
                return rawValue;
            }
        }

        /// <summary>
        /// Accepts only '0' to '9', unlike char.IsDigit, which also accepts digits from other
        /// Unicode scripts.
        /// </summary>
        private static bool IsDigit(char c)
        {
            return c >= '0' && c <= '9';
        }

        /// <summary>
        /// Letters are matched in either case. Examples: "NNN" is NumericOnly, "AAa*" is TextOnly,
        /// and "AN", "*" or "" are Mixed.
        /// </summary>
        private void DetermineFormattingType()
        {
            bool containsN = m_formatString.Contains("N") || m_formatString.Contains("n");
            bool containsA = m_formatString.Contains("A") || m_formatString.Contains("a");

            if (containsN && !containsA)
            {
                m_formattingType = TagPartFormattingType.NumericOnly;
            }
            else if (!containsN && containsA)
            {
                m_formattingType = TagPartFormattingType.TextOnly;
            }
            else
            {
                m_formattingType = TagPartFormattingType.Mixed;
            }

            // Check for fixed length (* indicates variable length)
            m_isFixedLength = !m_formatString.Contains("*");
        }
    }
} // namespace
