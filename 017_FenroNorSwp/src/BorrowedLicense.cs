/*
 * Holds one borrowed license as a mutable record with value equality. Copy builds a new instance
 * field by field. Compare matches strings case-insensitively in the current culture, matches both
 * dates exactly and compares VersionsInterval with ==. The == and != operators go through the
 * static Equals, which handles nulls before calling Compare. GetHashCode folds every field into
 * one number.
 */
using System;
using FenroNor.PlantToolsCommon;

namespace FenroNor.Swp
{
  public class BorrowedLicense
  {
    #region "Constructors"

    public BorrowedLicense(string applicationName, string licenseSN, string machineName, string userName, DateTime startDate, DateTime endDate, string version, VersionsInterval versionsInterval)
    {
      ApplicationName = applicationName;
      LicenseSN = licenseSN;
      UserName = userName;
      MachineName = machineName;
      StartDate = startDate;
      EndDate = endDate;
      Version = version;
      VersionsInterval = versionsInterval;
    }

    /// <summary>
    /// Copy uses this constructor and then sets every property through an object initializer.
    /// </summary>
    public BorrowedLicense()
    {
    }

    #endregion "Constructors"

    #region "Properties"

    public string ApplicationName { get; set; }

    public string LicenseSN { get; set; }

    public string MachineName { get; set; }

    public string UserName { get; set; }

    public DateTime StartDate { get; set; }

    public DateTime EndDate { get; set; }

    public string Version { get; set; }

    public VersionsInterval VersionsInterval { get; set; }

    #endregion "Properties"

    #region "Methods"

    #region "Copy, Compare"

    public BorrowedLicense Copy()
    {
      BorrowedLicense result;

      result = new BorrowedLicense
      {
        ApplicationName = ApplicationName.StringCopy(),
        LicenseSN = LicenseSN.StringCopy(),
        MachineName = MachineName.StringCopy(),
        UserName = UserName.StringCopy(),
        StartDate = StartDate,
        EndDate = EndDate,
        Version = Version.StringCopy(),
        VersionsInterval = VersionsInterval.Copy()
      };

      return result;
    }

    public bool Compare(BorrowedLicense second)
    {
      // A null argument is never equal, even though this instance exists.
      if (second is null)
        return false;

      return
        StringUtils.CompareStrings(ApplicationName, second.ApplicationName, StringComparison.CurrentCultureIgnoreCase) &&
        StringUtils.CompareStrings(LicenseSN, second.LicenseSN, StringComparison.CurrentCultureIgnoreCase) &&
        StringUtils.CompareStrings(MachineName, second.MachineName, StringComparison.CurrentCultureIgnoreCase) &&
        StringUtils.CompareStrings(UserName, second.UserName, StringComparison.CurrentCultureIgnoreCase) &&
        StartDate == second.StartDate &&
        EndDate == second.EndDate &&
        StringUtils.CompareStrings(Version, second.Version, StringComparison.CurrentCultureIgnoreCase) &&
        VersionsInterval == second.VersionsInterval;
    }

    /// <summary>
    /// Both null gives true and one null gives false. Otherwise both are cast to BorrowedLicense,
    /// and the cast throws if either is another type. The null checks compare as object, so they do
    /// not call the overloaded operators again.
    /// </summary>
    public static bool Equals(object first, object second)
    {
      if ((first == null) && (second == null))
        return true;

      if (first == null)
        return false;

      if (second == null)
        return false;

      return ((BorrowedLicense)first).Compare((BorrowedLicense)second);
    }

    /// <summary>
    /// Any argument that is not a BorrowedLicense gives false instead of throwing.
    /// </summary>
    public override bool Equals(object second)
    {
      if (second == null)
        return false;

      return second is BorrowedLicense && Compare((BorrowedLicense)second);
    }

    public static bool operator ==(BorrowedLicense first, BorrowedLicense second)
    {
      return Equals(first, second);
    }

    public static bool operator !=(BorrowedLicense first, BorrowedLicense second)
    {
      return !Equals(first, second);
    }

    #region "GetHashCode"

    /// <summary>
    /// Starting from 7, each step multiplies by 3 and then XORs in the next field hash, because *
    /// binds tighter than ^. For example, the first step gives 21 ^ the ApplicationName hash. Null
    /// or empty strings add 0, so the two hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      int result;

      result = 7;
      result = result * 3 ^ (string.IsNullOrEmpty(ApplicationName) ? 0 : ApplicationName.GetHashCode());
      result = result * 3 ^ (string.IsNullOrEmpty(LicenseSN) ? 0 : LicenseSN.GetHashCode());
      result = result * 3 ^ (string.IsNullOrEmpty(MachineName) ? 0 : MachineName.GetHashCode());
      result = result * 3 ^ (string.IsNullOrEmpty(UserName) ? 0 : UserName.GetHashCode());
      result = result * 3 ^ StartDate.GetHashCode();
      result = result * 3 ^ EndDate.GetHashCode();
      result = result * 3 ^ (string.IsNullOrEmpty(Version) ? 0 : Version.GetHashCode());
      result = result * 3 ^ VersionsInterval.GetHashCode();

      return result;
    }

    #endregion "GetHashCode"

    #endregion "Copy, Compare"

    #endregion "Methods"
  }
}
