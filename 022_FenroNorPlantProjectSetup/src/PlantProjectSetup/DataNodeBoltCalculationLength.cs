/*
 * Adapts the bolt length standards kept in the shared SettingsManager to the DataNodeTree node
 * contract. Change state, error state, apply and reset are all read from or passed to
 * BoltLengthStandards, so the node keeps no copy of that data. Its enabled state is worked out
 * again on each GetIsEnabled call from the bolt calculation settings, and that call also sets the
 * node's tooltip to say why it is disabled.
 */
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.ProjectManager;
using System.Collections.Generic;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <inheritdoc />
    /// <summary>
    /// Helper class for lenght configuration node handling
    /// </summary>
    public class DataNodeBoltCalculationLength : DataNodeTree
    {
        /// <inheritdoc />
        public override bool IsChanged()
        {
            return SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards.HasChanges;
        }
        
        /// <inheritdoc />
        public override bool ContainsErrors()
        {
            return SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards.HasErrors;
        }

        /// <inheritdoc />
        public override bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // The caller's prjDbChanges is passed on by reference, so a database-change flag
            // raised by the standards object reaches the caller directly.
            return SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);
        }

        /// <inheritdoc />
        public override void ResetChanges()
        {
            SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards.Reset();
        }

        /// <summary>
        /// Determines if node is enabled
        /// </summary>
        /// <returns></returns>
        public override bool GetIsEnabled()
        {
            // The global Enabled switch comes first. While it is off, the node is disabled and
            // shows the tooltip saying bolt calculation is disabled.
            _isEnabled = SettingsManager.Instance.BoltCalculationData.Settings.Enabled;

            var toolTip = PlantToolsResources.BoltCalculationSetup_DisabledNode_BoltCalcDisabled_Tooltip;

            if (_isEnabled)
            {
                // Once bolt calculation is on, the node is disabled as long as the setup settings
                // hold unapplied changes. The tooltip is swapped either way, because an enabled
                // node clears it below.
                _isEnabled = !SettingsManager.Instance.BoltCalculationData.Settings.HasChanges();

                toolTip = PlantToolsResources.BoltCalculationSetup_DisabledNode_AfterSetupChanges_Tooltip;
            }          

            // An enabled node shows no tooltip.
            ToolTip = _isEnabled ? null : toolTip;
            return _isEnabled;
        }

        /// <summary>
        /// Set if node is enabled
        /// </summary>
        /// <param name="value"></param>
        public override void SetIsEnabled(bool value)
        {
            // The value set here is overwritten by the next GetIsEnabled call, which always
            // recomputes the flag from the settings.
            _isEnabled = value;
        }

        private bool _isEnabled = true;
    }
}
