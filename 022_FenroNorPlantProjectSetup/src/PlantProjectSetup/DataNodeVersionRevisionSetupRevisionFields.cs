/*
 * A settings-tree node for the revision-fields page. It passes error checks, applying and
 * resetting on to the shared revision-fields settings in SettingsManager.Instance. It keeps its
 * own changed and enabled flags locally. The node holds no field data itself, so anything it
 * reports comes from the shared settings object or from its two flags.
 */
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.Collections.Generic;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
  public class DataNodeVersionRevisionSetupRevisionFields : DataNodeTree
  {
    /// <summary>
    /// Starts false and changes only through SetIsChanged; IsChanged returns this value.
    /// </summary>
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
      return SettingsManager.Instance.RevisionFields.HasErrors();
    }

    /// <summary>
    /// Returns whatever the shared revision-fields object reports. prjDbChanges is passed by
    /// reference so that object can raise it for the caller.
    /// </summary>
    public override bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
    {
      return SettingsManager.Instance.RevisionFields.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);
    }

    public override void ResetChanges()
    {
      SettingsManager.Instance.RevisionFields.Reset();
    }

    public override bool GetIsEnabled()
    {
      return this._isEnabled;
    }

    public override void SetIsEnabled(bool value)
    {
      this._isEnabled = value;
    }

    private bool _isEnabled = true;
  }
}
