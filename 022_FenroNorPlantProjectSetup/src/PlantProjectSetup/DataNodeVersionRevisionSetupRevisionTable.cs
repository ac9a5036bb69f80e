/*
 * A settings-tree node for the revision-table page. Error checks, apply and reset go to
 * SettingsManager.Instance.RevisionTables, while a local flag tracks whether the node has unsaved
 * edits. Applying or resetting clears that flag, so IsChanged reports false until
 * SetIsChanged(true) is called again.
 */
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.Collections.Generic;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
  public class DataNodeVersionRevisionSetupRevisionTable : DataNodeTree
  {
    private bool _isChanged;

    private static ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }

    public override bool IsChanged()
    {
      return this.GetIsChanged();
    }

    public bool GetIsChanged()
    {
      return this._isChanged;
    }

    public void SetIsChanged(bool isChanged)
    {
      this._isChanged = isChanged;
    }

    public override bool ContainsErrors()
    {
      return SettingsManager.Instance.RevisionTables.HasErrors();
    }

    public override bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
    {
      bool applied = SettingsManager.Instance.RevisionTables.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);
      // Cleared after the apply returns, whatever its result, so the node stops reporting changes
      // even when applied is false.
      this._isChanged = false;
      return applied;
    }

    public override void ResetChanges()
    {
      SettingsManager.Instance.RevisionTables.Reset();
      this._isChanged = false;
    }

    public override bool GetIsEnabled()
    {
      return this._isEnabled;
    }

    public override void SetIsEnabled(bool value)
    {
      this._isEnabled = value;
    }

    /// <summary>
    /// Nodes start enabled; a tree builder can switch this off through SetIsEnabled.
    /// </summary>
    private bool _isEnabled = true;
  }
}
