/*
 * Converts between zero-based column indexes and spreadsheet-style letter names and back, so 0 is
 * A, 25 is Z and 26 is AA.
 */
namespace FenroNor.PlantProjectConfig.Utilities
{
  public static class AANotation
  {
    public static string ToAANotation(this int n)
    {
      string s = string.Empty;
      int A1 = 26;
      // Shifting to one-based makes 0 map to A; any n below -1 skips the loop and yields an empty
      // string.
      n += 1;
      while (n > 0)
      {
        char character = (char)((n - 1) % A1 + 'A');
        s = character + s;
        n = (n - 1) / A1;
      }
      return s;
    }
    public static int FromAANotation(this string n)
    {
      int retVal = -1;
      // Empty input, and any character that is not a letter A to Z in either case, returns -1.
      if (string.IsNullOrEmpty(n)) return retVal;
      int A1 = 26;
      int value = 0;
      foreach (char c in n)
      {
        char upper = char.ToUpper(c);
        if (upper < 'A' || upper >= 'A' + A1)
        {
          return -1;
        }
        value = value * A1 + (upper - 'A' + 1);
      }
      retVal = value - 1;
      return retVal;
    }
  }
}
