/*
 * Connects the setup tree to the shared revision table settings in
 * SettingsManager.Instance.RevisionTables. Error checks, applying and resetting are all passed
 * through to that shared object, and the node itself keeps only a change flag and an enabled flag.
 * The change flag is raised from outside through SetIsChanged and is cleared here after
 * ApplyChanges or ResetChanges. IsChanged therefore reports only edits made since the last apply
 * or reset.
 */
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
    public class DataNodeVersionRevisionSetupRevisionTable : DataNodeTree
    {
        /// <summary>
        /// Starts false, and SetIsChanged is the only member here that can raise it.
        /// </summary>
        private bool _isChanged;
        
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();

        public override bool IsChanged()
        {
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
        /// Starts true, so a new node counts as enabled until SetIsEnabled(false) is called.
        /// </summary>
        private bool _isEnabled = true;
        
        /// <summary>
        /// проверка корректности установленных параметров
        /// </summary>
        /// <returns></returns>
        public override bool ContainsErrors( )
        {
             // The error state comes entirely from the shared RevisionTables settings, so this
             // node holds none of its own.
             return SettingsManager.Instance.RevisionTables.HasErrors();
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
            // prjDbChanges is passed by reference, so the settings object can report database
            // changes straight back to the caller.
            bool retVal = SettingsManager.Instance.RevisionTables.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);
            // Cleared whatever retVal is, so IsChanged returns false after an apply even when the
            // settings reported failure.
            _isChanged = false;
            return retVal;
        }
        /// <summary>
        /// сбросить все изменения в текущие установки плагина
        /// </summary>
        public override void ResetChanges()
        {
            // Pending edits in the shared settings are discarded first, then the flag is cleared
            // so the node stops reporting changes.
            SettingsManager.Instance.RevisionTables.Reset();
            _isChanged = false;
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
