/*
 * Describes a data cache file by its full path and display name. Two instances count as equal when
 * both of these match. The hash uses only the path, which stays consistent with that equality.
 * CreationDate defaults to the moment of construction, and IsReadyForImport defaults to true,
 * unless the four-argument constructor supplies both values.
 */
using System;

namespace FenroNor.PlantDataManagerPlugin
{
  internal class DataCacheFileInfo
  {
    public DataCacheFileInfo(string fullFileName, string displayName)
    {
      FullFileName = fullFileName;
      DisplayName = displayName;
    }

    public DataCacheFileInfo(string fullFileName, string displayName, DateTime lastChanged, bool isReadyForImport)
      : this(fullFileName, displayName)
    {
      CreationDate = lastChanged;
      IsReadyForImport = isReadyForImport;
    }

    public DateTime CreationDate { get; } = DateTime.Now;

    public string FullFileName { get; }
    public string DisplayName { get; }
    public string LockedOrCheckedOutBy { get; set; }
    public bool IsReadyForImport { get; } = true;

    public override string ToString()
    {
      return DisplayName;
    }

    public override bool Equals(object obj)
    {
      DataCacheFileInfo fileObj = obj as DataCacheFileInfo;
      return fileObj != null && (FullFileName == fileObj.FullFileName && DisplayName == fileObj.DisplayName);
    }

    public bool Equals(DataCacheFileInfo dataCacheFileInfo)
    {
      if (dataCacheFileInfo == null)
      {
        return false;
      }

      return FullFileName == dataCacheFileInfo.FullFileName &&
             DisplayName == dataCacheFileInfo.DisplayName;
    }

    public override int GetHashCode()
    {
      return FullFileName.GetHashCode();
    }
  }
}
