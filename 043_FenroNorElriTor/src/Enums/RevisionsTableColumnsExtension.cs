/*
 * Describes the columns of a revisions table: the stored column name, the .NET type, whether nulls
 * are allowed, and a size for each RevisionsTableColumns value. It also provides localized display
 * names and descriptions. Display name and description are found by building a resource key from
 * the stored name. When the resource is missing or blank, they fall back to the name or to fixed
 * text. Values outside the known members give null, true or 0 rather than throwing. Use Name
 * rather than the enum's ToString when a column name is needed, because some spellings differ from
 * the member names.
 */
using System;
using System.Globalization;
using FenroNor.PlantToolResources.Resources;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.ElriTor.Enums
{
  public static class RevisionsTableColumnsExtension
  {
    private static ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }

    public static string Name(this RevisionsTableColumns revisionType)
    {
      string revisionTypeName = null;
      switch (revisionType)
      {
        case RevisionsTableColumns.VersionType: return "VersionType";
        case RevisionsTableColumns.VersionNumber: return "VersionNumber";
        // Stored as "RCFName" and, below, "PCName", not as the member spellings RcfName and
        // PcName.
        case RevisionsTableColumns.RcfName: return "RCFName";
        case RevisionsTableColumns.DateTime: return "DateTime";
        case RevisionsTableColumns.UserName: return "UserName";
        case RevisionsTableColumns.PcName: return "PCName";
        case RevisionsTableColumns.ProjectType: return "ProjectType";
        case RevisionsTableColumns.PnPDrawingGuid: return "PnPDrawingGuid";
        case RevisionsTableColumns.ChangeDescription: return "ChangeDescription";
        case RevisionsTableColumns.Guid: return "Guid";
        case RevisionsTableColumns.ParentGuid: return "ParentGuid";
        case RevisionsTableColumns.PTStatus: return "PTStatus";
      }
      return revisionTypeName;
    }

    /// <summary>
    /// DateTime maps to DateTime and ChangeDescription to Array. Every other known column is a
    /// string, and unknown values give null.
    /// </summary>
    public static Type DbType(this RevisionsTableColumns revisionType)
    {
      switch (revisionType)
      {
        case RevisionsTableColumns.DateTime: return typeof(DateTime);
        case RevisionsTableColumns.ChangeDescription: return typeof(Array);
        case RevisionsTableColumns.VersionType:
        case RevisionsTableColumns.VersionNumber:
        case RevisionsTableColumns.RcfName:
        case RevisionsTableColumns.UserName:
        case RevisionsTableColumns.PcName:
        case RevisionsTableColumns.ProjectType:
        case RevisionsTableColumns.PnPDrawingGuid:
        case RevisionsTableColumns.Guid:
        case RevisionsTableColumns.ParentGuid:
        case RevisionsTableColumns.PTStatus: return typeof(string);
      }
      return null;
    }

    /// <summary>
    /// The first six columns (VersionType through PcName) reject nulls. The remaining known
    /// columns, and any unknown value, allow them.
    /// </summary>
    public static bool AllowDBNull(this RevisionsTableColumns revisionType)
    {
      switch (revisionType)
      {
        case RevisionsTableColumns.VersionType: return false;
        case RevisionsTableColumns.VersionNumber: return false;
        case RevisionsTableColumns.RcfName: return false;
        case RevisionsTableColumns.DateTime: return false;
        case RevisionsTableColumns.UserName: return false;
        case RevisionsTableColumns.PcName: return false;
        case RevisionsTableColumns.ProjectType: return true;
        case RevisionsTableColumns.PnPDrawingGuid: return true;
        case RevisionsTableColumns.ChangeDescription: return true;
        case RevisionsTableColumns.Guid: return true;
        case RevisionsTableColumns.ParentGuid: return true;
        case RevisionsTableColumns.PTStatus: return true;
      }
      return true;
    }

    /// <summary>
    /// Guid-holding columns use 40 and ChangeDescription uses 1024. An unknown value gives 0.
    /// </summary>
    public static int Size(this RevisionsTableColumns revisionType)
    {
      switch (revisionType)
      {
        case RevisionsTableColumns.VersionType: return 8;
        case RevisionsTableColumns.VersionNumber: return 16;
        case RevisionsTableColumns.RcfName: return 512;
        case RevisionsTableColumns.DateTime: return 255;
        case RevisionsTableColumns.UserName: return 255;
        case RevisionsTableColumns.PcName: return 255;
        case RevisionsTableColumns.ProjectType: return 255;
        case RevisionsTableColumns.PnPDrawingGuid: return 40;
        case RevisionsTableColumns.ChangeDescription: return 1024;
        case RevisionsTableColumns.Guid: return 40;
        case RevisionsTableColumns.ParentGuid: return 40;
        case RevisionsTableColumns.PTStatus: return 255;
      }
      return 0;
    }

    public static string DisplayName(this RevisionsTableColumns revisionType)
    {
      return DisplayName(revisionType, PlantToolsResources.Culture);
    }

    public static string DisplayName(this RevisionsTableColumns revisionType, CultureInfo culture)
    {
      var revisionTypeName = revisionType.Name();
      // For RcfName the key is "RevisionsTableColumns_DisplayName_RCFName". If that resource is
      // missing or blank, the stored name "RCFName" is returned. For an unknown value Name is
      // null, so the key is the bare prefix and the fallback is null.
      var resName = "RevisionsTableColumns_DisplayName_" + revisionTypeName;
      var revisionTypeDisplayName = PlantToolsResources.ResourceManager.GetString(resName, culture);

      if (string.IsNullOrWhiteSpace(revisionTypeDisplayName))
      {
        revisionTypeDisplayName = revisionTypeName;
      }

      return revisionTypeDisplayName;
    }

    public static string Description(this RevisionsTableColumns revisionType)
    {
      return Description(revisionType, PlantToolsResources.Culture);
    }

    /// <summary>
    /// The key is "RevisionsTableColumns_Description_" plus the stored name.
    /// </summary>
    public static string Description(this RevisionsTableColumns revisionType, CultureInfo culture)
    {
      var revisionTypeName = revisionType.Name();
      var resName = "RevisionsTableColumns_Description_" + revisionTypeName;
      var revisionTypeDescription = PlantToolsResources.ResourceManager.GetString(resName, culture);

      if (string.IsNullOrWhiteSpace(revisionTypeDescription))
      {
        revisionTypeDescription = revisionTypeName;

        // Without a resource, each known column gets a fixed "get ..." text. PTStatus has no case
        // here, so it reaches the default and returns null.
        switch (revisionType)
        {
          case RevisionsTableColumns.VersionType: revisionTypeDescription = "get VersionType"; break;
          case RevisionsTableColumns.VersionNumber: revisionTypeDescription = "get VersionNumber"; break;
          case RevisionsTableColumns.RcfName: revisionTypeDescription = "get RCFName"; break;
          case RevisionsTableColumns.DateTime: revisionTypeDescription = "get DateTime"; break;
          case RevisionsTableColumns.UserName: revisionTypeDescription = "get UserName"; break;
          case RevisionsTableColumns.PcName: revisionTypeDescription = "get PCName"; break;
          case RevisionsTableColumns.ProjectType: revisionTypeDescription = "get ProjectType"; break;
          case RevisionsTableColumns.PnPDrawingGuid: revisionTypeDescription = "get PnPDrawingGuid"; break;
          case RevisionsTableColumns.ChangeDescription: revisionTypeDescription = "get ChangeDescription"; break;
          case RevisionsTableColumns.Guid: revisionTypeDescription = "get gGuid"; break;
          case RevisionsTableColumns.ParentGuid: revisionTypeDescription = "get ParentGuid"; break;
          default: revisionTypeDescription = null; break;
        }
      }

      return revisionTypeDescription;
    }
  }
}
