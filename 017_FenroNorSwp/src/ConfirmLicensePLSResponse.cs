/*
 * Carries a license string and a master network license as a '|'-joined pair. The string
 * constructor needs at least two parts but accepts empty ones, so "L|" gives an empty master
 * license. The value constructor does no checking, and GetAsString writes a null property as an
 * empty field.
 */
using System;
using System.Text;

namespace FenroNor.Swp
{
  public class ConfirmLicensePLSResponse : PLSResponse
  {
    public ConfirmLicensePLSResponse(string response)
    {
      if (String.IsNullOrEmpty(response))
        throw new ArgumentNullException("response");

      string[] parts = response.Split(Separator);
      if (parts.Length < 2)
        throw new ArgumentException(
          FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");

      this.License = parts[0];

      this.MasterNetworkLicense = parts[1];
    }

    public ConfirmLicensePLSResponse(string license, string masterNetworkLicense)
    {
      this.License = license;
      this.MasterNetworkLicense = masterNetworkLicense;
    }

    public string MasterNetworkLicense { get; private set; }

    public string License { get; private set; }

    public override string GetAsString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(License);
      sb.Append(Separator);
      sb.Append(MasterNetworkLicense);
      return sb.ToString();
    }
  }
}
