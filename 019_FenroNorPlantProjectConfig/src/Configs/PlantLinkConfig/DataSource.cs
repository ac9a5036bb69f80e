/*
 * Describes where external data comes from: a file path held in two formats, a source type, an
 * entity type and a table name. It can also list the files that the source depends on. Setting
 * either file name property goes through PathVariablesUtilities, which fills both backing fields
 * and can raise HasFilePathChanges. The entity type and table name setters check the parent
 * LinkConfiguration. While the parent is loading they only store values; otherwise a real change
 * clears the parent's lists, and an entity type change also drops the table name. Clone,
 * AssignFrom, Compare and GetHashCode follow the same copy and equality scheme as the other link
 * types here.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using System.Collections.Generic;
using System.IO;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig
{
  /// <summary>
  /// Information about where to get external data
  /// </summary>
  public class DataSource 
  {
    #region Static
    private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();
    #endregion Static

    private LinkConfiguration _parent;
    private bool _hasFilePathChanges;

    private string _dataSourceFileNameInternal;
    private string _dataSourceFileName;
    private string _externalTableName;
    private DataSource _saveCopy;

    [XmlIgnore]
    public LinkConfiguration Parent
    {
      get
      {
        // Lazily adopts LinkConfiguration.LastOwner and caches it, so an object created without an
        // explicit Parent still finds an owner. Later reads keep that first value even if
        // LastOwner changes afterwards.
        if (_parent == null)
        {
          _parent = LinkConfiguration.LastOwner;
        }
        return _parent;
      }

      set => _parent = value;
    }

    [XmlIgnore]
    public bool HasFilePathChanges { get => _hasFilePathChanges; set => _hasFilePathChanges = value; }

    [XmlIgnore]
    public string DataSourceFileNameInternal
    {
      get => _dataSourceFileNameInternal;
      // Both backing fields are out arguments, so each set replaces both formats at once. The
      // getter returns the internal field as stored, while DataSourceFileName converts on read.
      set => PathVariablesUtilities.SetFileNameFormats(value, true, out _dataSourceFileName, out _dataSourceFileNameInternal, ref _hasFilePathChanges);
    }

    [XmlElement(ElementName = "DataSourceFileName")]
    public string DataSourceFileName
    {
      // The serialized name is computed from the stored field on every read, and the ref argument
      // lets that read update HasFilePathChanges.
      get
      { return PathVariablesUtilities.GetFileNameFormats(_dataSourceFileName, false, ref _hasFilePathChanges); }
      set
      { PathVariablesUtilities.SetFileNameFormats(value, false, out _dataSourceFileName, out _dataSourceFileNameInternal, ref _hasFilePathChanges); }
    }

    [XmlAttribute]
    public DataSourceType DataSourceType { get; set; }

    /// <summary>
    /// Starts as All. A None value arriving while the parent is loading is also turned into All.
    /// </summary>
    private DataSourceEntityType _dataSourceEntityType = DataSourceEntityType.All;

    [XmlAttribute]
    public DataSourceEntityType ExternalDbEntityType
    {
      get
      {
        return _dataSourceEntityType;
      }
      set
      {
        if (IsLoading)
        {
          _dataSourceEntityType = value;
          if (_dataSourceEntityType == DataSourceEntityType.None)
          {
            _dataSourceEntityType = DataSourceEntityType.All;
          }
        }
        else
        {
          // Only a real change has effects here. Setting ExternalTableName to null can itself call
          // ClearLists when a name was set, so the parent's lists may be cleared twice.
          if (_dataSourceEntityType != value)
          {
            _dataSourceEntityType = value;
            ExternalTableName = null;
            Parent?.ClearLists();
          }
        }
      }
    }

    [XmlAttribute]
    public string ExternalTableName
    {
      get => _externalTableName;
      set
      {
        // During loading, values are taken as they come, without clearing the parent's lists.
        if (IsLoading)
        {
          _externalTableName = value;
        }
        else
        {
          if (_externalTableName != value)
          {
            _externalTableName = value;
            Parent?.ClearLists();
          }
        }
      }
    }
    
    /// <summary>
    /// The Config is being loaded.
    /// </summary>
    [XmlIgnore]
    private bool IsLoading => Parent != null && Parent.IsLoading;

    [XmlIgnore] public DataSource SaveCopy { get => _saveCopy; set => _saveCopy = value; }

    public bool HasChanges()
    {
      return false || AreTablesMissing();
    }
    public bool AreTablesMissing()
    {
      return false;
    }

    public bool HasErrors()
    {
      return false;
    }

    public void MakeSaveCopy()
    {
      SaveCopy = Clone(true);
    }

    public bool IsValid()
    {
      return true;
    }

    public DataSource Clone(bool makeSaveCopy = false)
    {
      DataSource dstObj = new DataSource();
      dstObj.AssignFrom(this, makeSaveCopy);
      return dstObj;
    }
    /// <summary>
    /// Builds a DataSource from the data source fields held directly on a V13 LinkConfiguration.
    /// </summary>
    public static DataSource CloneFrom(V13.LinkConfiguration linkConfiguration, bool makeSaveCopy = false)
    {
      DataSource dstObj = new DataSource();
      dstObj.AssignFrom(linkConfiguration, makeSaveCopy);
      return dstObj;
    }
    public void AssignFrom(DataSource src, bool makeSaveCopy = false)
    {
      // The entity type is assigned before the table name. The entity-type setter nulls the table
      // name when the type changes, so the reverse order would lose the copied name outside
      // loading.
      DataSourceFileNameInternal = src.DataSourceFileNameInternal.StringCopy();
      DataSourceType = src.DataSourceType;
      ExternalDbEntityType = src.ExternalDbEntityType;
      ExternalTableName = src.ExternalTableName.StringCopy();
    }
    public void AssignFrom(V13.LinkConfiguration src, bool makeSaveCopy = false)
    {
      DataSourceFileNameInternal = src.DataSourceFileNameInternal.StringCopy();
      DataSourceType = src.DataSourceType;
      ExternalDbEntityType = src.ExternalDbEntityType;
      ExternalTableName = src.ExternalTableName.StringCopy();
    }

    public bool Compare(DataSource second)
    {
      if (second is null)
        return false;

      // ExternalTableName takes part in equality as GetHashCode includes it, so equal objects
      // hash alike.
      if (!(DataSourceFileNameInternal == second.DataSourceFileNameInternal &&
          DataSourceType == second.DataSourceType &&
          ExternalDbEntityType == second.ExternalDbEntityType &&
          ExternalTableName == second.ExternalTableName))
        return false;

      return true;
    }
    public static bool Equals(object first, object second)
    {
      if (first is null && second is null)
        return true;
      else if (first is null)
        return false;
      else if (second is null)
        return false;

      return ((DataSource)first).Compare((DataSource)second);
    }
    public override bool Equals(object second)
    {
      if (second is null)
        return false;

      return second is DataSource ? Compare((DataSource)second) : false;
    }
    public static bool operator ==(DataSource first, DataSource second) => Equals(first, second);
    public static bool operator !=(DataSource first, DataSource second) => !Equals(first, second);
    public override int GetHashCode()
    {
      // Folds in the same four fields that Compare checks, multiplying by 3 before each XOR with
      // the next hash. Null strings add 0.
      return
        (((unchecked(7 * 3) ^ (DataSourceFileNameInternal != null ? DataSourceFileNameInternal.GetHashCode() : 0)) * 3 ^
        DataSourceType.GetHashCode()) * 3 ^
        ExternalDbEntityType.GetHashCode()) * 3 ^
        (ExternalTableName != null ? ExternalTableName.GetHashCode() : 0);
    }

    /// <summary>
    /// Adds the files this source depends on to the list, creating the list when it is null.
    /// Returns true only if this call added at least one entry; a blank path adds nothing and
    /// returns false.
    /// </summary>
    public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
    {
      bool rc = false;

      if (string.IsNullOrWhiteSpace(DataSourceFileNameInternal))
        return rc;

      if (additionalSettingFiles == null)
      {
        additionalSettingFiles = new List<string>();
      }

      // Excel sources contribute only their own file, and only once.
      if (DataSourceType == DataSourceType.Excel)
      {
        if (!additionalSettingFiles.Contains(DataSourceFileNameInternal))
        {
          additionalSettingFiles.Add(DataSourceFileNameInternal);
          rc = true;
        }
      }
      else if (DataSourceType == DataSourceType.Udl)
      {
        if (!additionalSettingFiles.Contains(DataSourceFileNameInternal))
        {
          additionalSettingFiles.Add(DataSourceFileNameInternal);
          rc = true;
          // In a collaboration project the UDL file is downloaded when it is first added to the
          // list, which happens before the File.Exists check below.
          var coll = SettingsManager.Instance.CollaborationUtils;
          if (coll != null && coll.IsCollaborationProject())
          {
            coll.Download(DataSourceFileNameInternal,true);
          }
        }
        // This check runs even if the path was already listed, so the UDL's target is still
        // examined. If the file is not on disk, the result so far is returned.
        if (!File.Exists(DataSourceFileNameInternal))
          return rc;

        UdlHelper helper = new UdlHelper(DataSourceFileNameInternal, new PathVariables());
        var fullDataSourcePath = helper.FullDataSourcePath;
        // Example: a UDL already in the list whose target path is new adds only the target, and
        // the method returns true.
        if (string.IsNullOrWhiteSpace(fullDataSourcePath) || additionalSettingFiles.Contains(fullDataSourcePath))
          return rc;

        additionalSettingFiles.Add(fullDataSourcePath);
        rc = true;
      }
      return rc;
    }
  }
}
