using System.Collections.Generic;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig.Configs;
using System.Windows.Forms;
using Autodesk.ProcessPower.DataObjects;
using DevExpress.XtraEditors;
using FenroNor.PlantProjectConfig.Configs.VersionRevision;
using Autodesk.AutoCAD.Colors;
using DevExpress.RichEdit.API.Native;
using log4net;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// Tree node for the revision fields page. Validation, apply and reset all go to the shared
    /// RevisionFields settings object, so the node itself holds only its change and enabled flags.
    /// </summary>
    public class DataNodeVersionRevisionSetupRevisionFields : DataNodeTree
    {
        /// <summary>
        /// Nothing in this class ever sets this to true or false; it changes only through
        /// SetIsChanged, so callers must raise and clear it themselves.
        /// </summary>
        private bool _isChanged;

        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();

        public override bool IsChanged()
        {
            // Reports the local flag only, not whether the shared RevisionFields settings differ
            // from what is saved.
            return GetIsChanged();
        }

        /// <summary>
        /// признак изменения
        /// </summary>
        /// <returns></returns>
        public bool GetIsChanged()
        {
            return _isChanged;
        }

        /// <summary>
        /// задать признак изменения
        /// </summary>
        /// <param name="isChanged"></param>
        public void SetIsChanged(bool isChanged)
        {
            _isChanged = isChanged;
        }

        /// <summary>
        /// Starts enabled; the parent revision node is the one that gets disabled when no project
        /// is loaded.
        /// </summary>
        private bool _isEnabled = true;

        /// <summary>
        /// проверка корректности установленных параметров
        /// </summary>
        /// <returns></returns>
        public override bool ContainsErrors()
        {
            // Errors come from the shared settings singleton, so every node of this type reports
            // the same result.
            return SettingsManager.Instance.RevisionFields.HasErrors();
        }

        /// <summary>
        /// применяет к проекту и параметрам ActiveDocument все изменения
        /// </summary>
        /// <param name="prj"></param>
        /// <param name="isLastPrj"></param>
        /// <param name="prjDbChanges"></param>
        /// <param name="valueSave"></param>
        /// <returns></returns>
        public override bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // Unlike the revision table node, the change flag is left as it was after applying.
            return SettingsManager.Instance.RevisionFields.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);
        }
        /// <summary>
        /// сбросить все изменения в текущие установки плагина
        /// </summary>
        public override void ResetChanges()
        {
            // The change flag is not cleared here, so IsChanged can stay true after a reset.
            SettingsManager.Instance.RevisionFields.Reset();
        }

        public override bool GetIsEnabled()
        {
            return _isEnabled;
        }

        public override void SetIsEnabled(bool value)
        {
            _isEnabled = value;
        }

    }
}
