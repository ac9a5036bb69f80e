/*
 * Exposes the bolt parts list from the shared SettingsManager as a setup tree node. Change state,
 * error state, apply and reset are all forwarded to BoltParts. The node is enabled only while bolt
 * calculation is switched on and the setup settings have no unapplied changes, and it sets its own
 * tooltip when disabled.
 */
using System.Collections.Generic;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <inheritdoc />
    /// <summary>
    /// Helper class for parts configuration node handling
    /// </summary>
    public class DataNodeBoltCalculationParts : DataNodeTree
    {
        /// <inheritdoc />
        public override bool IsChanged()
        {
            return SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.HasChanges;
        }
        
        /// <inheritdoc />
        public override bool ContainsErrors()
        {
            return SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.HasErrors;
        }

        /// <inheritdoc />
        public override bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // prjDbChanges is passed through by reference, so BoltParts can raise the caller's
            // database-change flag itself.
            return SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);
        }

        /// <inheritdoc />
        public override void ResetChanges()
        {
            // Reset is called with false here, unlike the parameterless Reset used by the length
            // standards node.
            SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.Reset(false);
        }

        /// <summary>
        /// Determines if node is enabled
        /// </summary>
        /// <returns></returns>
        public override bool GetIsEnabled()
        {
            // When the global switch is off, the node stays disabled with the
            // bolt-calculation-disabled tooltip, and the second check is skipped.
            _isEnabled = SettingsManager.Instance.BoltCalculationData.Settings.Enabled;

            var toolTip = PlantToolsResources.BoltCalculationSetup_DisabledNode_BoltCalcDisabled_Tooltip;

            if (_isEnabled)
            {
                // Pending changes on the setup settings disable this node until they are applied
                // or reset.
                _isEnabled = !SettingsManager.Instance.BoltCalculationData.Settings.HasChanges();

                toolTip = PlantToolsResources.BoltCalculationSetup_DisabledNode_AfterSetupChanges_Tooltip;
            }

            // The tooltip is shown only while disabled.
            ToolTip = _isEnabled ? null : toolTip;
            return _isEnabled;
        }

        /// <summary>
        /// Set if node is enabled
        /// </summary>
        /// <param name="value"></param>
        public override void SetIsEnabled(bool value)
        {
            // The next GetIsEnabled call replaces this value.
            _isEnabled = value;
        }

        private bool _isEnabled = true;
    }
}
