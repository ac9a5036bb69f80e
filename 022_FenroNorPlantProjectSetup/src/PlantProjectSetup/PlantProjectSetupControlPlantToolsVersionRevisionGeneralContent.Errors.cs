using System;
using System.Collections.Generic;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// Contains the general editor content for version numbers and revisions
    /// </summary>
    public partial class PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent : XtraFormWithHelpButton
    {
        #region error handling

        /// <summary>
        /// Constructs a tooltip (string) with all error references upon a structure with error descriptions for each VersionRevisionConfig
        /// that is a settings group is
        /// </summary>
        /// <param name="errorDict"></param>
        /// <returns></returns>
        bool GenerateErrorTooltipString(Dictionary<VersionsRevisions, List<string>> errorDict)
        {
            bool haveErrors = false;
            string tooltipText = string.Empty;
            if (errorDict != null)
            {
                foreach (KeyValuePair<VersionsRevisions, List<string>> keyValuePair in errorDict)
                {
                    VersionsRevisions key = keyValuePair.Key;
                    // An unnamed group gets the global label, padded with spaces, so
                    // currentConfigGroup is never empty here and the not-named branch below is not
                    // reached.
                    string currentConfigGroup = !string.IsNullOrEmpty(key.Name) ? key.Name : " " + PlantToolsResources.SettingsEditor_ErrorTooltip_Global + " ";
                    // The tooltip uses HTML-style tags; every group after the first starts on a
                    // new line, and its heading is bold and italic.
                    tooltipText += (string.IsNullOrEmpty(tooltipText) ? string.Empty : "<br>") + "<i><b>" +
                                   (string.IsNullOrEmpty(currentConfigGroup)
                                       ? "<<" + PlantToolsResources.SettingsEditor_ErrorTooltip_NotNamed + ">>"
                                       : currentConfigGroup) + "</b></i><br>";
                    foreach (string errDisc in keyValuePair.Value)
                    {
                        // Each description is indented four spaces under its group heading.
                        tooltipText += "    " + errDisc + "<br>";
                    }
                }
            }
            // Whitespace-only text also counts as no errors, so a dictionary whose lists are all
            // empty still yields a heading and therefore a tooltip.
            haveErrors = !string.IsNullOrWhiteSpace(tooltipText);
            // A null tooltip clears any summary left on the tree node from an earlier validation
            // pass.
            _dataNode.ToolTip = haveErrors ? tooltipText : null;
            return haveErrors;
        }

        /// <summary>
        /// Errors for every settings group are collected, but only the group being edited can mark
        /// a field, because the other groups' fields are not on screen.
        /// </summary>
        void AddError(DevExpress.XtraEditors.BaseEdit control,
            bool isCurrentVersionRevision,
            Dictionary<VersionsRevisions, List<string>> errorDict,
            VersionsRevisions singleVersionRevision,
            string errDescription)
        {
            // always add error to error dict
            AddError(errorDict, singleVersionRevision, errDescription);
            // update control only if the config is the current config
            if (isCurrentVersionRevision && control != null)
            {
                // The field shows only the most recent description for it; the dictionary keeps
                // all of them.
                control.ErrorText = errDescription;
            }
        }

        /// <summary>
        /// Adds a single error description to a dictonaries element with a config key
        /// </summary>
        /// <param name="errorDict"></param>
        /// <param name="versionRevision"></param>
        /// <param name="errDescription"></param>
        void AddError(Dictionary<VersionsRevisions, List<string>> errorDict, VersionsRevisions versionRevision, string errDescription)
        {
            // A null dictionary means errors are not being collected, and the call does nothing.
            if (errorDict != null)
            {
                if (errorDict.ContainsKey(versionRevision))
                {
                    // A description already listed for this group is skipped, so re-running a
                    // check does not repeat it in the tooltip.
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

        #region base

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
