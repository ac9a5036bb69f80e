/*
 * A request asking whether a license update is needed, written as "<bool>-<version number>", for
 * example "True-3". GetAsString writes the flag as StringBuilder's bool text and the enum as its
 * integer. The string constructor splits at the first '-' and converts both halves back.
 */
using System;

namespace FenroNor.Swp
{
  public class GetProductsLicensesUpdateCheckPLSRequest : PLSRequest
  {
    private const char Separator = '-';

    public GetProductsLicensesUpdateCheckPLSRequest(bool runLicenseUpdateNow, PLSRequestVersion currentServerVersion)
    {
      this.RunLicenseUpdateNow = runLicenseUpdateNow;
      this.CurrentServerVersion = currentServerVersion;
    }

    public GetProductsLicensesUpdateCheckPLSRequest(string request)
    {
      if (String.IsNullOrEmpty(request))
        throw new ArgumentNullException("request");

      // With no '-' the index is -1 and Substring throws ArgumentOutOfRangeException. An empty
      // left half reads as false, and a non-numeric right half makes Convert.ToInt32 throw
      // FormatException.
      int sepiIdx = request.IndexOf(Separator);
      string s1 = request.Substring(0, sepiIdx);
      this.RunLicenseUpdateNow = !string.IsNullOrWhiteSpace(s1) ? Convert.ToBoolean(s1) : false;

      string l2 = request.Substring(sepiIdx + 1, request.Length - sepiIdx - 1);
      this.CurrentServerVersion = (PLSRequestVersion)Convert.ToInt32(l2);
    }

    public override PLSRequestType RequestType
    {
      get { return PLSRequestType.GeLicensesUpdateIsNeeded; }
    }

    public bool RunLicenseUpdateNow { get; private set; }

    public PLSRequestVersion CurrentServerVersion { get; private set; }

    public override string GetAsString()
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      sb.Append(RunLicenseUpdateNow);
      sb.Append(Separator);
      sb.Append((int)CurrentServerVersion);
      return sb.ToString();
    }
  }
}
