/*
 * Gives a project one shared data-cache database file, stored under the project folder, and
 * exposes it through the DataCacheHandlerBase operations. Most overrides pass the held database
 * processor to a matching base-class helper, log any exception and rethrow it. Deletions are
 * two-step: MarkForDeletion queues SQL WHERE fragments in memory, and nothing reaches the database
 * until CommitDeletions runs them in batches. Migrate reads the shared file user by user and
 * writes each user's rows into a separate per-user file beside it.
 */
using System;
using System.IO;
using FenroNor.ElriTor;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;

namespace FenroNor.DataCacheLibrary
{
  public sealed class SingleDataCacheHandler : DataCacheHandlerBase
  {
    /// <summary>
    /// Public so that GetProjectDataCacheFilePath and DbFilePath build the same file name.
    /// </summary>
    public static readonly string DB_FILE_NAME = "PDMDataCache.dcf";
    private static readonly string DataCacheFolder = Path.Combine("ACPlantTools", "PlantDataManager", "DataCache");
    private readonly IADBProcessor _dbProcessor;
    /// <summary>
    /// Stays null until the first MarkForDeletion call, so the database is asked about the PnPGuid
    /// column at most once per handler.
    /// </summary>
    private bool? _hasPnPGuidColumn;

    /// <summary>
    /// Pending WHERE fragments added by MarkForDeletion and removed as CommitDeletions executes
    /// them.
    /// </summary>
    private readonly List<string> _deletionConditions = new List<string>();

    /// <summary>
    /// The base class gets the cache directory, which is the project folder joined with
    /// DataCacheFolder. DbFilePath later adds DB_FILE_NAME to DbDirectory.
    /// </summary>
    public SingleDataCacheHandler(IADBProcessor dbProcessor, IPlantProject_ plantProject) : base(Path.Combine(plantProject.ProjectFolder, DataCacheFolder), plantProject)
    {
      try
      {
        _dbProcessor = dbProcessor;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public static bool BeingMigrated { get; set; }

    private string DbFilePath
    {
      get { return System.IO.Path.Combine(DbDirectory, DB_FILE_NAME); }
    }


    /// <summary>
    /// Static, so callers can find the cache file of a project folder without building a handler or
    /// opening the database.
    /// </summary>
    public static string GetProjectDataCacheFilePath(string projectPath)
    {
      try
      {
        return Path.Combine(projectPath, DataCacheFolder, DB_FILE_NAME);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override void Save(DataCache data, bool isReadyForImport)
    {
      try
      {
        Log.Debug("Starting to save:");
        Save(_dbProcessor, data, isReadyForImport, null);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override void ConvertProjectPart()
    {
      try
      {
        ConvertProjectPart(_dbProcessor);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override DataCache Load()
    {
      try
      {
        return Load(DbFilePath, _dbProcessor);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Clears RowGuidToRowIdDict before delegating, so no mapping from an earlier load is still in
    /// it when the base Load runs.
    /// </summary>
    public override DataCache Load(string user)
    {
      RowGuidToRowIdDict = null;
      try
      {
        return Load(_dbProcessor, user);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override void Close()
    {
      try
      {
        Close(_dbProcessor);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Nothing is deleted while HasChanges reports rows. The handler is closed first, so the
    /// database is closed before DeleteDataBase is called.
    /// </summary>
    public override void DeleteIfEmpty()
    {
      try
      {
        if (HasChanges(_dbProcessor)) return;
        Close();
        _dbProcessor.DeleteDataBase();
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override void Remove(string user, bool? readyForImport)
    {
      try
      {
        Remove(_dbProcessor, user, readyForImport);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override void Remove(ProjectPart projectPart, int cacheRowId, string propName)
    {
      try
      {
        RemoveProperty(_dbProcessor, projectPart, cacheRowId, propName);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override void RemoveObject(ProjectPart projectPart, int cacheRowId)
    {
      try
      {
        RemoveObject(_dbProcessor, projectPart, cacheRowId);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// User and property name are embedded in single-quoted SQL literals, so apostrophes are
    /// escaped first. A null propName stays null, and string.Format turns it into an empty string,
    /// so the fragment matches PropertyName=''. When the object has a GUID and the table has a
    /// PnPGuid column, the row is matched by GUID. Otherwise it is matched by PnPID, for example
    /// (ProjectPart='X' AND PnPID=42 AND PropertyName='P' AND [User]='u1').
    /// </summary>
    public override void MarkForDeletion(ProjectPart projectPart, int objId, string propName, string user)
    {
      try
      {
        user = EscapeApostrophe(user);
        propName = propName == null ? null : EscapeApostrophe(propName);
        if (_hasPnPGuidColumn == null)
          _hasPnPGuidColumn = _dbProcessor.ContainsColumn(DB_TABLE_NAME, "PnPGuid");
        var guid = PlantProject.GetObjectGuid(objId);
        string command;
        if (string.IsNullOrEmpty(guid) || !_hasPnPGuidColumn.Value)
          command = string.Format("(ProjectPart='{0}' AND PnPID={1} AND PropertyName='{2}' AND [User]='{3}')",
            projectPart, objId, propName, user);
        else
          command = string.Format("(ProjectPart='{0}' AND {1}='{2}' AND PropertyName='{3}' AND [User]='{4}')",
            projectPart, "PnPGuid", guid, propName, user);

        _deletionConditions.Add(command);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Takes up to 500 fragments from the end of the list per statement and removes them as it
    /// goes. With 1200 queued, the first batch takes indices 1199 to 700, the second 699 to 200,
    /// and the third 199 to 0. In the last pass start is negative, so Math.Max clamps it to 0.
    /// </summary>
    public override void CommitDeletions()
    {
      try
      {
        if (_deletionConditions.Count == 0) return;
        while (_deletionConditions.Any())
        {
          var list = new List<string>();
          var start = _deletionConditions.Count - 500;
          for (int i = _deletionConditions.Count - 1; i >= Math.Max(start, 0); i--)
          {
            list.Add(_deletionConditions[i]);
            _deletionConditions.RemoveAt(i);
          }

          // Fragments are joined with OR, so each batch deletes every row that matches any queued
          // condition.
          var cmd = "DELETE FROM DataCache WHERE " + string.Join(" OR ", list);
          _dbProcessor.ExecuteNonQuery(cmd);
        }

        _deletionConditions.Clear();
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override string[] GetUsers()
    {
      try
      {
        return GetUsers(_dbProcessor);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override DataTable GetUserInfo(string username)
    {
      try
      {
        return GetUserInfo(_dbProcessor, username);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Unlike the other overrides, this one has no try/catch, so exceptions reach the caller
    /// without being logged here.
    /// </summary>
    public override void RemoveObsoleteRows(ProjectPart projectPart, Func<int, bool> existsInProjectDb, Func<int, string, bool> hasProperty, string[] excludedUsers)
    {
      RemoveObsoleteRows(_dbProcessor, projectPart, existsInProjectDb, hasProperty, excludedUsers);
    }

    public override string[] GetDrawingsReadyForImport(ProjectPart projectPart)
    {
      try
      {
        return GetDrawingsReadyForImport(_dbProcessor, projectPart);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override string[] GetDrawings(string username)
    {
      try
      {
        return GetDrawings(_dbProcessor, username);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override bool HasChanges(ProjectPart projectPart, bool readyForImport)
    {
      try
      {
        return HasChanges(_dbProcessor, projectPart, readyForImport);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override bool HasChanges(string user)
    {
      try
      {
        return HasChanges(_dbProcessor, user);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// For each user in the shared cache, loads only that user's data and saves it, with that
    /// user's ready-for-import flag, into a new file. For example, if DbDirectory ends in
    /// PlantDataManager/DataCache, user u1 gets PlantDataManager/PDMDataCache_u1.dcf. A SQLite
    /// processor creates the new file's processor itself; any other processor type is created by
    /// the createProcessor factory.
    /// </summary>
    public void Migrate(ICollaborationUtils collaborationUtils, IMiscUtils miscUtils, Func<string, IADBProcessor> createProcessor)
    {
      try
      {
        foreach (var user in GetUsers())
        {
          var dataCache = Load(user);
          IADBProcessor dbProcessor = null;

          var path = Path.Combine(Path.GetDirectoryName(DbDirectory), $"PDMDataCache_{user}.dcf");
          if (_dbProcessor.IsSQLite())
          {
            dbProcessor = _dbProcessor.Create(path);
          }
          else
          {
            dbProcessor = createProcessor(path);
          }
          Save(dbProcessor, dataCache, IsReadyForImport(user), user);
          // The new file is registered through miscUtils only for non-collaboration projects, and
          // only when miscUtils is supplied.
          if (!collaborationUtils.IsCollaborationProject() && miscUtils != null) miscUtils.AddFile(path);
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    public override bool IsReadyForImport(string username)
    {
      try
      {
        return IsReadyForImport(_dbProcessor, username);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }
  }

  public enum ChangeSource
  {
    User,
    AcquisitionRule,
    Tag,
    ToFrom,
    ExtensionLink,
  }

  public enum ChangeStatus
  {
    None,
    Green,
    Yellow,
    Red,
    Other,
    Several,
    CurrentAndOtherUsers,
    CurrentAndOtherUsersDifferentValues,
        Added,
        Deleted,
        Modified,
        BlockSwap,
        PcfUpdate,
        TagUpdate,
        RenumberUpdate,
        UserChanged,
    }

  public enum DataCacheRowType
  {
    Object,
    Drawing
  }

  /// <summary>
  /// CurrentVersion is an alias equal to Version4 (value 4), so adding a version means pointing it
  /// at the new member.
  /// </summary>
  public enum DataCacheVersion
  {
    Version1 = 1,
    Version2 = 2,
    Version3 = 3,
    Version4 = 4,
    CurrentVersion = Version4
  }
}
