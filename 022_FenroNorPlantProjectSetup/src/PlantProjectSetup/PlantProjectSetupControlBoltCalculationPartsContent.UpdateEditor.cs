using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantToolsCommon;
using dxcr = DevExpress.XtraEditors.Controls;
using utils = FenroNor.PlantProjectConfig.Utilities;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
    {
        /// <summary>
        /// Brings the editor that a grid or the tree has just opened in line with the field it edits:
        /// the read-only state and the pick list that <see cref="GetRepositoryItemEditor(BoltPartsBase, string, bool, string)"/>
        /// gives the field of the selected data now (a nominal diameter offers only the diameters
        /// not used yet beside it).
        /// </summary>
        private void UpdateEditor(string fieldName, BoltPartsBase selectedData, BaseEdit activeEditor, string partType)
        {
            if (activeEditor == null || selectedData == null || string.IsNullOrEmpty(fieldName))
            {
                return;
            }
            RepositoryItem item = GetRepositoryItemEditor(selectedData, fieldName, true, partType);
            if (item == null)
            {
                return;
            }
            activeEditor.Properties.ReadOnly = item.ReadOnly;
            if (activeEditor is LookUpEditBase lookUpEdit && item is RepositoryItemLookUpEditBase lookUpItem)
            {
                lookUpEdit.Properties.DataSource = fieldName == "NominalDiameterKey"
                    ? GetNominalDiametersList(selectedData)
                    : lookUpItem.DataSource;
            }
        }

        /// <summary>
        /// A nominal diameter typed into the editor that the list doesn't hold: it is read as a
        /// diameter with its unit and added to the list of the bolt parts (which rebinds the editor).
        /// </summary>
        private void OnNominalDiameterEdit_NewValue(object sender, dxcr.ProcessNewValueEventArgs e)
        {
            string text = e.DisplayValue?.ToString().Trim();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            utils.NominalDiameterClass nominalDiameter = utils.PlantNominalDiameters.GetNominalDiameterClass(text);
            if (nominalDiameter != null)
            {
                SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.AddNominalDiameter(nominalDiameter, SelectedTreeData);
                e.DisplayValue = nominalDiameter.NominalDiameterKey;
                e.Handled = true;
            }
        }
    }
}
