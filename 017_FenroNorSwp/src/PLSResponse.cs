/*
 * Base for response messages. It gives derived classes the '|' field separator and helpers that
 * write nullable dates as yyyy-MM-dd text and read them back. DateToString turns null into an
 * empty string and ParseDate(object) turns an empty string back into null, so missing dates
 * survive a round trip.
 */
using System;
using System.Text.RegularExpressions;

namespace FenroNor.Swp
{
  public abstract class PLSResponse
  {
    protected const char Separator = '|';
    protected const char DateTimeSeparator = '-';

    // -------------------------------------------------------------------------
    protected PLSResponse()
    { }

    // -------------------------------------------------------------------------
    public abstract string GetAsString();

    // -------------------------------------------------------------------------
    protected static DateTime? ParseDate(object str)
    {
      if (str == null
        || String.IsNullOrEmpty(str.ToString()))
      {
        return null;
      }
      return new DateTime?(ParseDate(str.ToString()));
    }

    // -------------------------------------------------------------------------
    protected static DateTime ParseDate(string str)
    {
      if (String.IsNullOrEmpty(str))
        throw new ArgumentException("Invalid argument", "str");

      // Exactly three '-'-separated numbers are required. Int32.Parse throws FormatException on
      // non-digits, and the DateTime constructor throws ArgumentOutOfRangeException for an
      // impossible month or day.
      string[] dateParts = str.Split(DateTimeSeparator);
      if (dateParts.Length != 3)
        throw new ArgumentException("Invalid argument", "str");

      int year = Int32.Parse(dateParts[0]);
      int month = Int32.Parse(dateParts[1]);
      int day = Int32.Parse(dateParts[2]);

      return new DateTime(year, month, day);
    }

    // -------------------------------------------------------------------------
    protected static string DateToString(DateTime? dt)
    {
      return dt.HasValue ? dt.Value.ToString(
        String.Format("yyyy{0}MM{0}dd", DateTimeSeparator)) : string.Empty;
    }

    /// <summary>
    /// Matches only a whole string of four, two and two digits joined by '-'. A new instance is
    /// built for each response object.
    /// </summary>
    protected Regex _dateReg = new Regex(@"\A\d\d\d\d-\d\d-\d\d\z", RegexOptions.Multiline | RegexOptions.IgnoreCase);
  }
}
