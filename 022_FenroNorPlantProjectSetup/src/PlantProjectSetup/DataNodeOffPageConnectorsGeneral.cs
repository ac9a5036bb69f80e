/*
 * Handles the general off-page connector node through local change and error flags that are set
 * from outside. Applying changes clears the change flag and raises Saved. When the OPC manager is
 * enabled and the project being applied is the current P&ID project part, it then creates the OPC
 * properties. No settings are written back here, and apply always reports no changes.
 */
using System;
using FenroNor.AcPlant.Project;
using FenroNor.PlantExpressTools.OPC;
using Autodesk.ProcessPower.ProjectManager;
using System.Collections.Generic;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <inheritdoc />
    /// <summary>
    /// Helper class for general configuration node handling
    /// </summary>
    public class DataNodeOffPageConnectorsGeneral : DataNodeTree
    {
        /// <summary>
        /// Inform its changes to any subscriber.
        /// </summary>
        public event EventHandler Saved;

        /// <inheritdoc />
        public override bool IsChanged()
        {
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
            // A set error flag on the node returns at once. Otherwise the result depends only on
            // whether any direct child reports HasErrors, and a node with no children has no
            // errors.
            if (_hasError)
            {
                return _hasError;
            }

            if (!HasChildren)
            {
                return false;
            }

            foreach (DataNodeTree child in Children)
            {
                if (child.HasErrors)
                {
                    return true;
                }
            }

            return false;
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
            // Both local results stay false, so the change flag is cleared, prjDbChanges is left
            // as it was, and the method returns false on every path.
            bool hasChanges = false;
            bool dbChanges = false;
            _isChanged = hasChanges;
            prjDbChanges |= dbChanges;
            // Saved is raised before the OPC step, so subscribers run even when no properties are
            // created.
            OnSaved();

            // OPC properties are created only when the OPC manager is enabled in the PET settings.
            if (PlantProjectConfig.SettingsManager.Instance.PETSettings.OPCManagerSettings.Enabled)
            {
                var currentProject = AcPlant.Project.ProjectUtils.GetCurrentProjectPnIdPart();
                // ReferenceEquals compares object identity, so only the exact instance returned as
                // the current project's PnId part triggers property creation. An equal but
                // separate Project object does not.
                if (ReferenceEquals(prj, currentProject))
                {
                    OPCPropertyService.CreateProperties();
                }
            }

            return hasChanges;
        }

        /// <inheritdoc />
        public override void ResetChanges()
        {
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

        protected virtual void OnSaved()
        {
            Saved?.Invoke(this, EventArgs.Empty);
        }

        private bool _isEnabled = true;
        private bool _isChanged = false;
        private bool _hasError = false;
    }
}
