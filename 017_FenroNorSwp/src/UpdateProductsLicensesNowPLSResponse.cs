/*
 * A response reporting whether licenses were updated and the server's version number, as
 * "<bool>|<int>", for example "True|4". The string constructor rejects blank input, splits at the
 * first '|', maps an empty flag to false and casts the number to PLSRequestVersion. GetAsString
 * writes the same two fields back.
 */
using System;
using System.Text;

namespace FenroNor.Swp
{
  public class UpdateProductsLicensesNowPLSResponse : PLSResponse
  {
    public UpdateProductsLicensesNowPLSResponse(string response)
    {
      if (String.IsNullOrWhiteSpace(response))
        throw new ArgumentNullException("response");

      // Without a '|' the index is -1 and Substring throws ArgumentOutOfRangeException; a
      // non-numeric right half makes Convert.ToInt32 throw FormatException.
      int sepiIdx = response.IndexOf(Separator);
      string s1 = response.Substring(0, sepiIdx);
      this.IsUpdated = !string.IsNullOrWhiteSpace(s1) ? Convert.ToBoolean(s1) : false;

      string l2 = response.Substring(sepiIdx + 1, response.Length - sepiIdx - 1);
      this.CurrentServerVersion = (PLSRequestVersion)Convert.ToInt32(l2);
    }

    public UpdateProductsLicensesNowPLSResponse(bool isUpdated, PLSRequestVersion currentServerVersion)
    {
      this.IsUpdated = isUpdated;
      this.CurrentServerVersion = currentServerVersion;
    }

    public bool IsUpdated { get; private set; }

    public PLSRequestVersion CurrentServerVersion { get; private set; }

    public override string GetAsString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(IsUpdated);
      sb.Append(Separator);
      sb.Append((int)CurrentServerVersion);
      return sb.ToString();
    }
  }
}
