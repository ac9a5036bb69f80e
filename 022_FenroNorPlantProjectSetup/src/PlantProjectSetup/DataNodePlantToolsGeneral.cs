using System.Collections.Generic;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// The Plant Tools general page (update check, proxy connection): its page edits a work copy of
    /// the settings, which ApplyChanges writes back and saves.
    /// </summary>
    public class DataNodePlantToolsGeneral : DataNodeTree
    {
        private bool _isEnabled = true;
        private bool _isChanged;
        private bool _hasError;

        /// <summary>The stored settings, as the settings manager holds them.</summary>
        public PlantToolsSettings PlantToolsSettings => SettingsManager.Instance.PlantToolsSettings;

        /// <summary>The copy the page edits; null until the page is first shown.</summary>
        public PlantToolsSettings PlantToolsSettingsWorkData { get; set; }

        public override bool IsChanged() => _isChanged;

        public void SetIsChanged(bool isChanged) => _isChanged = isChanged;

        public bool GetIsChanged() => _isChanged;

        public override bool ContainsErrors() => _hasError || base.ContainsErrors();

        public void SetHasError(bool hasError) => _hasError = hasError;

        public bool GetHasError() => _hasError;

        public override bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            PlantToolsSettings settings = PlantToolsSettings;
            if (!_isChanged || settings == null || PlantToolsSettingsWorkData == null)
            {
                return false;
            }

            // The stored settings take the edits only when they could be written.
            PlantToolsSettings stored = settings.Clone();
            settings.AssignFrom(PlantToolsSettingsWorkData);
            try
            {
                settings.Save();
            }
            catch
            {
                settings.AssignFrom(stored);
                throw;
            }
            _isChanged = false;
            return true;
        }

        public override void ResetChanges()
        {
            PlantToolsSettingsWorkData = null;
            _isChanged = false;
            _hasError = false;
        }

        public override bool GetIsEnabled() => _isEnabled;

        public override void SetIsEnabled(bool value) => _isEnabled = value;
    }
}
