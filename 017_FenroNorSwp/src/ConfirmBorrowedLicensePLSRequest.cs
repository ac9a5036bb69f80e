/*
 * Models a request that confirms a borrowed license, carrying product, license serial, machine and
 * user, and converts it to and from a '#'-joined string. Both constructors refuse empty fields.
 * The string constructor reads positions 0 to 3 in the same order that GetAsString writes them and
 * that the field constructor takes its parameters. A round trip works as long as no field contains
 * '#'.
 */
using System;

namespace FenroNor.Swp
{
  public class ConfirmBorrowedLicensePLSRequest : PLSRequest
  {
    private const char Separator = '#';

    // ------------------------------------------------------------------------
    public ConfirmBorrowedLicensePLSRequest(string productName, string licenseSN, string machineName, string userName)
    {
      // Each argument must be non-empty; null and an empty string are both refused before any
      // property is set.
      if (String.IsNullOrEmpty(productName))
        throw new ArgumentNullException(productName);

      if (String.IsNullOrEmpty(licenseSN))
        throw new ArgumentNullException(licenseSN);

      if (String.IsNullOrEmpty(machineName))
        throw new ArgumentNullException(machineName);

      if (String.IsNullOrEmpty(userName))
        throw new ArgumentNullException(userName);

      this.ProductName = productName;
      this.LicenseSN = licenseSN;
      this.MachineName = machineName;
      this.UserName = userName;
    }

    // ------------------------------------------------------------------------
    public ConfirmBorrowedLicensePLSRequest(string requestAsString)
    {
      if (String.IsNullOrEmpty(requestAsString))
        throw new ArgumentNullException("requestAsString");

      // Splitting "P#SN#M#U" gives four parts. A fifth or later part is ignored, while fewer than
      // four throws below. A '#' inside any field shifts every later field.
      string[] parts = requestAsString.Split(Separator);

      if (parts.Length < 4)
        throw new ArgumentException("Invalid request", requestAsString);

      // Each position is checked before it is assigned, so "P##M#U" fails on the empty serial.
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
      // Every instance reports ConfirmBorrowedLicense, whatever its field values.
      get { return PLSRequestType.ConfirmBorrowedLicense; }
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
      // The write order product, serial, machine, user must stay in step with the indexes read by
      // the string constructor.
      sb.Append(ProductName);
      sb.Append(ConfirmBorrowedLicensePLSRequest.Separator);
      sb.Append(LicenseSN);
      sb.Append(ConfirmBorrowedLicensePLSRequest.Separator);
      sb.Append(MachineName);
      sb.Append(ConfirmBorrowedLicensePLSRequest.Separator);
      sb.Append(UserName);
      return sb.ToString();
    }
    // ------------------------------------------------------------------------
  }
}
