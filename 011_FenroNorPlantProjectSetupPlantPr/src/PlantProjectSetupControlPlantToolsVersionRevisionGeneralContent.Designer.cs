using System;
using System.Collections.Generic;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent : global::FenroNor.PlantToolsCommon.XtraFormWithHelpButton
    {
        #region Private

        private void ValidateForOkAssignButton()
        {
            if (this._setVersionDefinitionInControlInProgress == false)
            {
                bool versionRevisionsHasChanges = false;
                bool hasErrors = false;

                _dataNode.ToolTip = null;
                _cbeConfigurationSelector.ErrorText = null;
                _revisions_Automatic_Prop_NumberingMode_LookUpEdit.ErrorText = null;
                _versions_Automatic_Prop_NumberingMode_LookUpEdit.ErrorText = null;
                _revisions_IsMaster_DefaultVersion.ErrorText = null;

                //projectsetup error tooltip

                Dictionary<PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions, List<string>> errorDict = new Dictionary<PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions, List<string>>();

                if (this.VersionsRevisionsSettings != null && this.VersionsRevisionsSettings.Configurations != null && this.VersionsRevisionsSettings.Configurations.Count > 0)
                {
                    versionRevisionsHasChanges = this.VersionsRevisionsSettings.HasChanges();
                    PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions currentVersionRevision = this.GetCurrentVersionRevision();

                    foreach (PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions singleVersionRevision in this.VersionsRevisionsSettings.Configurations)
                    {
                        bool isCurrentVersionRevision = singleVersionRevision == currentVersionRevision;

                        string singleVersionRevisionName         = singleVersionRevision.Name;
                                singleVersionRevision.NameErrorInfo = null;
                        if (string.IsNullOrEmpty(singleVersionRevisionName))
                        {
                            singleVersionRevision.NameErrorInfo = PlantToolResources.Resources.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoName;
                            this.AddError(_cbeConfigurationSelector, isCurrentVersionRevision, errorDict, singleVersionRevision, singleVersionRevision.NameErrorInfo);
                        }
                        else if (CheckForDuplicateVersionRevisionName(singleVersionRevision))
                        {
                            singleVersionRevision.NameErrorInfo = PlantToolResources.Resources.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoUniqueName;
                            this.AddError(_cbeConfigurationSelector, isCurrentVersionRevision, errorDict, singleVersionRevision, singleVersionRevision.NameErrorInfo);
                        }

                        PlantProjectConfig.Configs.RevDefinitionConfig.RevDefinition revisionDefinition = singleVersionRevision.RevisionDefinition;

                        PlantProjectConfig.Configs.RevDefinitionConfig.RevDeclaration revisionDef           = revisionDefinition.Revision;
                        PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType revisionNumbering      = revisionDef.NumberingMode;
                        bool                                           revisionNumberingError = false;
                        if (revisionDef.Numerical)
                        {
                            if (revisionNumbering == PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType.Alphabetical_Major_Minor ||
                                revisionNumbering == PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType.Alphabetical_Minor_Major ||
                                revisionNumbering == PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType.Numerical_Major_Minor     ||
                                revisionNumbering == PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType.Numerical_Minor_Major)
                            {
                                revisionNumberingError = true;
                            }

                        }
                        else if (revisionNumbering == PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType.Numerical ||
                                 revisionNumbering == PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType.Alphabetic)
                        {
                            revisionNumberingError = true;
                        }

                        if (revisionNumberingError)
                        {
                            this.AddError(_revisions_Automatic_Prop_NumberingMode_LookUpEdit, isCurrentVersionRevision, errorDict, singleVersionRevision, PlantToolResources.Resources.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_InvalidRevisionMode);
                        }

                        PlantProjectConfig.Configs.RevDefinitionConfig.RevDeclaration versionDef           = revisionDefinition.Version;
                        PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType versionNumbering      = versionDef.NumberingMode;
                        bool                                           versionNumberingError = false;
                        if (versionDef.Numerical)
                        {
                            if (versionNumbering    == PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType.Alphabetical_Major_Minor ||
                                versionNumbering    == PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType.Alphabetical_Minor_Major ||
                                versionNumbering == PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType.Numerical_Major_Minor     ||
                                versionNumbering == PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType.Numerical_Minor_Major)
                            {
                                versionNumberingError = true;
                            }

                        }
                        else if (versionNumbering == PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType.Numerical ||
                                 versionNumbering == PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType.Alphabetic)
                        {
                            versionNumberingError = true;
                        }

                        if (versionNumberingError)
                        {
                            this.AddError(_versions_Automatic_Prop_NumberingMode_LookUpEdit, isCurrentVersionRevision, errorDict, singleVersionRevision, PlantToolResources.Resources.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_InvalidVersionMode);
                        }

                        string masterVersionDefault = isCurrentVersionRevision ? this._revisions_IsMaster_DefaultVersion.Text : revisionDefinition.RevisionMasterVersionDefault;
                        if (revisionDefinition.RevisionIsVersionMaster)
                        {
                            if (string.IsNullOrWhiteSpace(masterVersionDefault) || string.IsNullOrWhiteSpace(revisionDefinition.RevisionMasterVersionDefault))
                            {
                                singleVersionRevision.NameErrorInfo = PlantToolResources.Resources.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_RevisionMasterVersionDefault;
                                this.AddError(_revisions_IsMaster_DefaultVersion, isCurrentVersionRevision, errorDict, singleVersionRevision, singleVersionRevision.NameErrorInfo);
                            }
                        }
                    }
                }
                else
                {
                    PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions tmpVersionRevisions = new PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions() { Name = null };

                    this.AddError(errorDict, tmpVersionRevisions, PlantToolResources.Resources.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoVersionRevision1);
                    this.AddError(errorDict, tmpVersionRevisions, PlantToolResources.Resources.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoVersionRevision2 + Environment.NewLine);

                    Dictionary<PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions, List<string>> linkStrings = new Dictionary<PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions, List<string>>();

                    this.AddError(linkStrings, tmpVersionRevisions, PlantToolResources.Resources.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoVersionRevision3 + ' ');
                    this.AddError(linkStrings, tmpVersionRevisions, "    <href=ResetToDefaultVersionRevisions>" + PlantToolResources.Resources.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoVersionRevision4 + "</href>");
                    this.AddError(linkStrings, tmpVersionRevisions, PlantToolResources.Resources.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoVersionRevision5);
                    this.AddError(linkStrings, tmpVersionRevisions, "    <href=newVersionRevision>" + PlantToolResources.Resources.PlantToolsResources.VersionRevisionGeneral_ErrorTooltip_NoVersionRevision6 + "</href>");
                }

                if (errorDict.Count > 0)
                {
                    hasErrors = GenerateErrorTooltipString(errorDict);
                }

                this.HasErrors = hasErrors;
                this.HasChanges = versionRevisionsHasChanges;
            }
        }

        private bool CheckForDuplicateVersionRevisionName(PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions versioRevision)
        {
            bool foundDuplicate = false;

            if (versioRevision != null)
            {
                string versioRevisionName = versioRevision.Name;
                foreach (PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions item in this.VersionsRevisionsSettings.Configurations)
                {
                    if (versioRevision != item && versioRevisionName.Equals(item.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        foundDuplicate = true;
                        break;
                    }
                }
            }

            return foundDuplicate;
        }

        private bool GenerateErrorTooltipString(Dictionary<PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions, List<string>> errorDict)
        {
            bool returnvalue = false;
            string error = string.Empty;

            if (errorDict != null)
            {
                foreach (KeyValuePair<PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions, List<string>> dataPair in errorDict)
                {
                    PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions singleVersionRevision = dataPair.Key;

                    string singleVersionRevisionName = !string.IsNullOrEmpty(singleVersionRevision.Name) ? singleVersionRevision.Name : $" {PlantToolResources.Resources.PlantToolsResources.SettingsEditor_ErrorTooltip_Global} ";

                    error += (string.IsNullOrEmpty(error) ? string.Empty : "<br>") + "<i><b>" + (string.IsNullOrEmpty(singleVersionRevisionName) ? $"<<{PlantToolResources.Resources.PlantToolsResources.SettingsEditor_ErrorTooltip_NotNamed}>>" : singleVersionRevisionName) + "</b></i><br>";

                    foreach (string e in dataPair.Value)
                        error += "    " + e + "<br>";
                }
            }

            returnvalue = !string.IsNullOrWhiteSpace(error);
            _dataNode.ToolTip = returnvalue ? error : null;

            return returnvalue;
        }

        private void AddError(DevExpress.XtraEditors.BaseEdit                          control,
                              bool                                                     isCurrentVersionRevision,
                              Dictionary<PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions, List<string>> errorDict,
                              PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions       singleVersionRevision,
                              string                                                   errDescription)
        {
            this.AddError(errorDict, singleVersionRevision, errDescription);
            if (isCurrentVersionRevision && control != null)
            {
                control.ErrorText = errDescription;
            }
        }

        private void AddError(Dictionary<PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions, List<string>> errorDict,
                              PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisions       versionRevision,
                              string                                                   errDescription)
        {
            if (errorDict != null)
            {
                if (errorDict.ContainsKey(versionRevision))
                {
                    if (!errorDict[versionRevision].Contains(errDescription))
                    {
                        errorDict[versionRevision].Add(errDescription);
                    }
                }
                else
                {
                    errorDict[versionRevision] = new List<string>() { errDescription };
                }
            }
        }

        #endregion

        #region Startup and cleanup

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
