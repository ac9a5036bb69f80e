/*
 * Holds a license response made of a license, a master network license, three optional dates and a
 * version range, and converts it to and from a '|'-joined string using PLSResponse's helpers. A
 * two-part string fills only the license and master license. A longer string must have nine parts,
 * read in one of two layouts chosen by whether the second part looks like a date. The value
 * constructor takes dates and versions from an optional ClientLicense.
 */
using System;
using System.Text;

namespace FenroNor.Swp
{
  public class GetLicensePLSResponse : PLSResponse
  {
    public GetLicensePLSResponse(string response)
    {
      if (String.IsNullOrEmpty(response))
        throw new ArgumentNullException("response");

      string[] parts = response.Split(Separator);
      if (parts.Length < 2)
        throw new ArgumentException(
          FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidArgument, "response");

      this.License = parts[0];
      // With more than two parts, nine are needed in total; fewer makes a later index run past the
      // array and throw IndexOutOfRangeException.
      if (parts.Length > 2)
      {
        var index = 1;

        var headVar = parts[index];
        bool dateRecognized = false;
        // The flag is set only when the second part is non-empty and does not match yyyy-MM-dd. In
        // that case it is the master license at index 1 and the dates start at 2. Otherwise the
        // dates start at 1 and the master license is read last, at index 8.
        if (!string.IsNullOrEmpty(headVar))
        {
          if (!_dateReg.IsMatch(headVar))
          {
            dateRecognized = true;
          }
        }

        if (dateRecognized)
          this.MasterNetworkLicense = parts[index++];

        // The cast to object picks the ParseDate overload that returns null for an empty field. So
        // "L|M|||||||" yields null dates and empty version strings instead of an exception.
        this.SubscriptionEndDate = ParseDate((object)parts[index++]);
        this.RentalStartDate = ParseDate((object)parts[index++]);
        this.RentalEndDate = ParseDate((object)parts[index++]);
        this.LowestVersion = parts[index++];
        this.HighestVersion = parts[index++];
        this.LowestVersionDescription = parts[index++];
        this.HighestVersionDescription = parts[index++];

        if(!dateRecognized)
          this.MasterNetworkLicense = parts[index++];
      }
      else
      {
        this.MasterNetworkLicense = parts[1];
        this.SubscriptionEndDate = null;
        this.RentalStartDate = null;
        this.RentalEndDate = null;
        this.LowestVersion = null;
        this.HighestVersion = null;
        this.LowestVersionDescription = null;
        this.HighestVersionDescription = null;
      }

    }

    public GetLicensePLSResponse(string license, string masterNetworkLicense, ClientLicense clientLicense = null)
    {
      // Only the text before the first '|' is kept as License; a null license throws
      // NullReferenceException here.
      var parts = license.Split(Separator);

      this.License = parts[0];
      this.MasterNetworkLicense = masterNetworkLicense;
      this.SubscriptionEndDate = null;
      this.RentalStartDate = null;
      this.RentalEndDate = null;
      this.LowestVersion = null;
      this.HighestVersion = null;
      this.LowestVersionDescription = null;
      this.HighestVersionDescription = null;

      if (clientLicense != null)
      {
        SubscriptionEndDate = clientLicense.SubscriptionEndDate;
        RentalStartDate = clientLicense.RentalStartDate;
        RentalEndDate = clientLicense.RentalEndDate;

        // Versions stay null when the client license has no interval, and GetAsString then writes
        // them as empty fields.
        if (clientLicense.VersionsInterval != null)
        {
          this.LowestVersion = clientLicense.VersionsInterval.LowestVersion;
          this.HighestVersion = clientLicense.VersionsInterval.HighestVersion;
          this.LowestVersionDescription = clientLicense.VersionsInterval.LowestVersionDescription;
          this.HighestVersionDescription = clientLicense.VersionsInterval.HighestVersionDescription;
        }
      }

    }

    public string MasterNetworkLicense { get; private set; }

    public string License { get; private set; }

    public DateTime? SubscriptionEndDate { get; private set; }

    public DateTime? RentalStartDate { get; private set; }

    public DateTime? RentalEndDate { get; private set; }

    public string LowestVersion { get; private set; }

    public string HighestVersion { get; private set; }

    public string LowestVersionDescription { get; private set; }

    public string HighestVersionDescription { get; private set; }

    public override string GetAsString()
    {
      StringBuilder sb = new StringBuilder();
      // Always writes nine fields with the master license second, matching the layout the string
      // constructor reads when that field is non-empty and not a date.
      sb.Append(License);
      sb.Append(Separator);
      sb.Append(MasterNetworkLicense);
      sb.Append(Separator);
      sb.Append(DateToString(SubscriptionEndDate));
      sb.Append(Separator);
      sb.Append(DateToString(RentalStartDate));
      sb.Append(Separator);
      sb.Append(DateToString(RentalEndDate));
      sb.Append(Separator);
      sb.Append(LowestVersion);
      sb.Append(Separator);
      sb.Append(HighestVersion);
      sb.Append(Separator);
      sb.Append(LowestVersionDescription);
      sb.Append(Separator);
      sb.Append(HighestVersionDescription);
      return sb.ToString();
    }
  }
}
