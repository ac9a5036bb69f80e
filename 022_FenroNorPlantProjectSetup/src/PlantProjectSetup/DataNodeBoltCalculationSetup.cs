/*
 * Binds the top-level bolt calculation setup node to the Settings object itself rather than to one
 * of its parts, so change, error, apply and reset cover the setup as a whole. Its enabled state is
 * a plain stored flag, unlike the length and parts nodes, which disable themselves while this
 * settings object reports changes.
 */
using System.Collections.Generic;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <inheritdoc />
    /// <summary>
    /// Helper class for setup configuration node handling
    /// </summary>
    public class DataNodeBoltCalculationSetup : DataNodeTree
    {
        /// <inheritdoc />
        public override bool IsChanged()
        {
            // A true result here also makes the length and parts nodes report themselves disabled
            // on their next GetIsEnabled call.
            return SettingsManager.Instance.BoltCalculationData.Settings.HasChanges();
        }
        
        /// <inheritdoc />
        public override bool ContainsErrors()
        {
            return SettingsManager.Instance.BoltCalculationData.Settings.HasErrors();
        }

        /// <inheritdoc />
        public override bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // The ref flag goes straight to Settings.ApplyChanges, which can set it.
            return SettingsManager.Instance.BoltCalculationData.Settings.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);
        }

        /// <inheritdoc />
        public override void ResetChanges()
        {
            SettingsManager.Instance.BoltCalculationData.Settings.Reset();
        }

        /// <summary>
        /// Determines if node is enabled
        /// </summary>
        /// <returns></returns>
        public override bool GetIsEnabled()
        {
            // Returns the last value passed to SetIsEnabled, true by default.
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
    }
}
