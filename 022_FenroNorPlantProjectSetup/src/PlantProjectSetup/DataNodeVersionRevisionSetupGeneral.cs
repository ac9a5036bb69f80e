/*
 * Connects the general version and revision setup node to the shared VersionsRevisionsSettings.
 * Apply and reset are forwarded to those settings. Change and error state come only from local
 * flags that outside code sets through SetIsChanged and SetHasError, plus the error state of child
 * nodes. Apply failures are logged and then passed on to the caller.
 */
using System;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.Collections.Generic;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <inheritdoc />
    /// <summary>
    /// Helper class for version revision setup general configuration node handling
    /// </summary>
    public class DataNodeVersionRevisionSetupGeneral : DataNodeTree
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Current version revision config
        /// </summary>
        public VersionsRevisionsSettings VersionsRevisionsSettings
        {
            // Read from SettingsManager on each access, so it follows whatever instance the
            // manager currently holds.
            get { return SettingsManager.Instance.VersionsRevisionsSettings; }
        }

        /// <summary>
        /// Workdata version revision config
        /// </summary>
        internal VersionsRevisionsSettings VersionsRevisionsSettingsWorkData { get; set; }

        /// <inheritdoc />
        public override bool IsChanged()
        {
            // Reflects only the flag set through SetIsChanged. Pending changes inside
            // VersionsRevisionsSettings are not consulted here, and ApplyChanges does not clear
            // this flag.
            return _isChanged;
        }

        public void SetIsChanged(bool isChanged)
        {
            _isChanged = isChanged;
        }

        public bool GetIsChanged()
        {
            return _isChanged;
        }

        /// <inheritdoc />
        public override bool ContainsErrors()
        {
            // Own error flag first; without it, the first direct child reporting HasErrors makes
            // the node report errors.
            if (!_hasError)
            {
                if (HasChildren)
                {
                    foreach (DataNodeTree child in Children)
                    {
                        if (child.HasErrors)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            return _hasError;
        }

        public void SetHasError(bool hasError)
        {
            _hasError = hasError;
        }

        public bool GetHasError()
        {
            return _hasError;
        }

        /// <inheritdoc />
        public override bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            try
            {
                // Missing settings make the node report no changes. Otherwise the settings object
                // receives prjDbChanges by reference and can raise the caller's flag itself.
                return SettingsManager.Instance.VersionsRevisionsSettings?.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave) ?? false;
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown with a bare throw, keeping the original
                // stack trace for the caller.
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        
        /// <inheritdoc />
        public override void ResetChanges()
        {
            // Resetting quietly does nothing when either the manager or its version revision
            // settings are missing.
            if (SettingsManager.Instance == null)
            {
                return;
            }
            SettingsManager.Instance.VersionsRevisionsSettings?.Reset();
        }
        
        /// <summary>
        /// Determines if node is enabled
        /// </summary>
        /// <returns></returns>
        public override bool GetIsEnabled()
        {
            return _isEnabled;
        }

        /// <summary>
        /// Set if node is enabled
        /// </summary>
        /// <param name="value"></param>
        public override void SetIsEnabled(bool value)
        {
            _isEnabled = value;
        }

        private bool _isEnabled = true;
        private bool _isChanged = false;
        private bool _hasError = false;
    }
}
