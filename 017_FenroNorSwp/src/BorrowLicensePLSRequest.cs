/*
 * Represents a borrow-license request as three '#'-joined fields: product, user and machine. It
 * converts between the object and that string. Both constructors reject empty values. GetAsString
 * writes the fields in the order the string constructor reads them, so an object survives a round
 * trip as long as no field contains '#'.
 */
using System;

namespace FenroNor.Swp
{
  public class BorrowLicensePLSRequest : PLSRequest
  {
    /// <summary>
    /// This is the field delimiter for this request's string form. It is separate from the '|' that
    /// PLSResponse gives to response classes.
    /// </summary>
    private const char Separator = '#';

    // ------------------------------------------------------------------------
    public BorrowLicensePLSRequest(string productName, string userName, string machineName)
    {
      if (String.IsNullOrEmpty(productName))
        throw new ArgumentNullException(productName);

      if (String.IsNullOrEmpty(userName))
        throw new ArgumentNullException(userName);

      if (String.IsNullOrEmpty(machineName))
        throw new ArgumentNullException(machineName);

      this.ProductName = productName;
      this.UserName = userName;
      this.MachineName = machineName;
    }

    // ------------------------------------------------------------------------
    public BorrowLicensePLSRequest(string requestAsString)
    {
      if (String.IsNullOrEmpty(requestAsString))
        throw new ArgumentNullException("requestAsString");

      // Parts after the third are ignored, so "P#U#M#extra" still parses as product P, user U and
      // machine M. Fewer than three parts throws below.
      string[] parts = requestAsString.Split(Separator);

      if (parts.Length < 3)
        throw new ArgumentException("Invalid request", requestAsString);

      // An empty position, as in "P##M", is refused even when the part count is enough.
      if (String.IsNullOrEmpty(parts[0]))
        throw new ArgumentException("Invalid product name in request string", requestAsString);
      this.ProductName = parts[0];

      if (String.IsNullOrEmpty(parts[1]))
        throw new ArgumentException("Invalid user name in request string", requestAsString);
      this.UserName = parts[1];

      if (String.IsNullOrEmpty(parts[2]))
        throw new ArgumentException("Invalid machine name in request string", requestAsString);
      this.MachineName = parts[2];
    }

    // ------------------------------------------------------------------------
    public override PLSRequestType RequestType
    {
      // Every instance reports BorrowLicense, whatever its field values.
      get { return PLSRequestType.BorrowLicense; }
    }

    // ------------------------------------------------------------------------
    public string ProductName { get; private set; }

    // ------------------------------------------------------------------------
    public string UserName { get; private set; }

    // ------------------------------------------------------------------------
    public string MachineName { get; private set; }

    // ------------------------------------------------------------------------
    public override string GetAsString()
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      // The write order must match the indexes the string constructor reads: 0 product, 1 user, 2
      // machine.
      sb.Append(ProductName);
      sb.Append(BorrowLicensePLSRequest.Separator);
      sb.Append(UserName);
      sb.Append(BorrowLicensePLSRequest.Separator);
      sb.Append(MachineName);
      return sb.ToString();
    }
    // ------------------------------------------------------------------------
  }
}
