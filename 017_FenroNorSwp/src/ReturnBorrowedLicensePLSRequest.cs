/*
 * Models a request that returns a borrowed license, with product, license serial, machine and
 * user, and converts it to and from a '#'-joined string. Both constructors refuse empty values.
 * GetAsString writes the four fields in the order the string constructor reads them, so a round
 * trip works as long as no field contains '#'.
 */
using System;

namespace FenroNor.Swp
{
  public class ReturnBorrowedLicensePLSRequest : PLSRequest
  {
    private const char Separator = '#';

    // ------------------------------------------------------------------------
    public ReturnBorrowedLicensePLSRequest(string productName, string licenseSN, string machineName, string userName)
    {
      // The checks run in a different order from the assignments, user before machine, which only
      // changes which empty argument is reported first.
      if (String.IsNullOrEmpty(productName))
        throw new ArgumentNullException(productName);

      if (String.IsNullOrEmpty(licenseSN))
        throw new ArgumentNullException(licenseSN);

      if (String.IsNullOrEmpty(userName))
        throw new ArgumentNullException(userName);

      if (String.IsNullOrEmpty(machineName))
        throw new ArgumentNullException(machineName);

      this.ProductName = productName;
      this.LicenseSN = licenseSN;
      this.MachineName = machineName;
      this.UserName = userName;
    }

    // ------------------------------------------------------------------------
    public ReturnBorrowedLicensePLSRequest(string requestAsString)
    {
      if (String.IsNullOrEmpty(requestAsString))
        throw new ArgumentNullException("requestAsString");

      // For "P#SN#M#U" the parts are product, serial, machine and user. Parts after the fourth are
      // ignored, and fewer than four throws.
      string[] parts = requestAsString.Split(Separator);

      if (parts.Length < 4)
        throw new ArgumentException("Invalid request", requestAsString);

      // An empty position, as in "P##M#U", is refused even when the part count is enough.
      if (String.IsNullOrEmpty(parts[0]))
        throw new ArgumentException("Invalid product name in request string", requestAsString);
      this.ProductName = parts[0];

      if (String.IsNullOrEmpty(parts[1]))
        throw new ArgumentException("Invalid license SN in request string", requestAsString);
      this.LicenseSN = parts[1];

      if (String.IsNullOrEmpty(parts[2]))
        throw new ArgumentException("Invalid machine name in request string", requestAsString);
      this.MachineName = parts[2];

      if (String.IsNullOrEmpty(parts[3]))
        throw new ArgumentException("Invalid user name in request string", requestAsString);
      this.UserName = parts[3];
    }

    // ------------------------------------------------------------------------
    public override PLSRequestType RequestType
    {
      // Every instance reports ReturnBorrowedLicense, whatever its field values.
      get { return PLSRequestType.ReturnBorrowedLicense; }
    }

    // ------------------------------------------------------------------------
    public string ProductName { get; private set; }

    // ------------------------------------------------------------------------
    public string UserName { get; private set; }

    // ------------------------------------------------------------------------
    public string MachineName { get; private set; }

    // ------------------------------------------------------------------------
    public string LicenseSN { get; private set; }

    // ------------------------------------------------------------------------
    public override string GetAsString()
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      // The write order product, serial, machine, user must stay aligned with the string
      // constructor's indexes 0 to 3.
      sb.Append(ProductName);
      sb.Append(ReturnBorrowedLicensePLSRequest.Separator);
      sb.Append(LicenseSN);
      sb.Append(ReturnBorrowedLicensePLSRequest.Separator);
      sb.Append(MachineName);
      sb.Append(ReturnBorrowedLicensePLSRequest.Separator);
      sb.Append(UserName);
      return sb.ToString();
    }
    // ------------------------------------------------------------------------
  }
}
