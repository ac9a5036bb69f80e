/*
 * Makes sure the project returned by ProjectUtils.GetCurrentProjectPnIdPart has the properties and
 * columns named in OPCSettings. These are a project category holding a GUID property, string
 * columns on the Connectors table for flow direction and link status, and an object GUID column on
 * four item and group tables. Each name falls back to a constant when its setting is blank.
 * CreateProperties first checks whether everything already exists and does nothing if so.
 * Otherwise it checks out a collaboration project, runs create steps that each skip what is
 * already there, and checks the project back in.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.AcPlant.Project;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.OffPageConnectorConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.XtraSplashScreen;

#endregion

namespace FenroNor.PlantExpressTools.OPC
{
    public sealed class OPCPropertyService
    {
        #region Private Properties

        /// <summary>
        /// Resolved through LogHelper on each access rather than cached in a field.
        /// </summary>
        private static log4net.ILog Log => LogHelper.Log();
        #endregion

        #region Methods

        public static void CreateProperties()
        {
            OPCSettings opcSettings = SettingsManager.Instance.OPCSettings;
            string pCategoryName = string.IsNullOrWhiteSpace(opcSettings.ProjectCategory)
                                       ? OPCSettingsConstants.ProjectCategory
                                       : opcSettings.ProjectCategory;

            string pPropertyName = string.IsNullOrWhiteSpace(opcSettings.ProjectGUID)
                                       ? OPCSettingsConstants.ProjectGUID
                                       : opcSettings.ProjectGUID;

            Project pProject = ProjectUtils.GetCurrentProjectPnIdPart();

            // These existence checks need no checkout, so a project that is already set up is
            // neither checked out nor saved here.
            if (ExistsProjectCategory(pProject, pCategoryName) && ExistsProjectProperty(pProject, pCategoryName, pPropertyName)
                && ExistAllConnectorClassProperties(opcSettings, pProject))
            {
                return;
            }

            // A false result means another user holds the project or the checkout failed; nothing
            // is created and no check-in follows.
            if (!CheckOutProject())
            {
                return;
            }

            try
            {
                // Both steps skip existing items, so a partial earlier run is completed rather
                // than duplicated.
                CreateProjectProperties(pProject, pCategoryName, pPropertyName);
                CreateConnectorClassProperties(opcSettings, pProject);
            }
            finally
            {
                // Check-in also runs when either create step throws, so the project is not left
                // checked out.
                CheckInProject();
            }
        }

        /// <summary>
        /// The category is created before the property placed in it, and the project is saved once
        /// both exist.
        /// </summary>
        private static void CreateProjectProperties(Project project, string categoryName, string propertyName)
        {
            CreateProjectCategory(project, categoryName);
            CreateProjectProperty(project, categoryName, propertyName);
            project.Save();
        }

        private static void CreateProjectProperty(Project project, string categoryName, string propertyName)
        {
            // Returning early keeps a repeated run from adding a second definition of the same
            // property.
            ProjectProperty cProjectPropertyMetadata = project.GetProjectPropertyMetadata(categoryName, propertyName);

            if (cProjectPropertyMetadata != null)
            {
                return;
            }

            cProjectPropertyMetadata = new ProjectProperty(categoryName, propertyName, propertyName, string.Empty);
            project.AddProjectProperty(cProjectPropertyMetadata);
        }

        private static bool ExistsProjectProperty(Project project, string categoryName, string propertyName)
        {
            return project.GetProjectPropertyMetadata(categoryName, propertyName) != null;
        }

        private static bool ExistsProjectCategory(Project project, string categoryName)
        {
            // Matches category names with exact, case-sensitive string equality.
            return project.GetProjectCategoryMetadata().Find(o => o.Name == categoryName) != null;
        }

        private static void CreateProjectCategory(Project project, string categoryName)
        {
            ProjectCategory cAtegory = project.GetProjectCategoryMetadata().Find(o => o.Name == categoryName);

            if (cAtegory != null)
            {
                return;
            }

            cAtegory = new ProjectCategory(categoryName, categoryName);
            project.AddProjectCategory(cAtegory);
        }

        /// <summary>
        /// Returns false at the first missing column. It checks the two Connectors columns first,
        /// then the object GUID column on EngineeringItems, NonEngineeringItems, PipeLineGroup and
        /// SignalLineGroup, in that order. A name that is still blank after its fallback counts as
        /// present.
        /// </summary>
        private static bool ExistAllConnectorClassProperties(OPCSettings opcSettings, Project project)
        {
            // Tables are looked up by fixed names in the project's PnP database.
            PnPDatabase pPnPDatabase = project.DataLinksManager.GetPnPDatabase();
            PnPTable pPnPTableConnectors = pPnPDatabase.Tables["Connectors"];

            // Keys are the configured names, values the fallbacks. The pairs are kept in an array,
            // so blank (null) or repeated names are allowed.
            KeyValuePair<string, string>[] columnDictionary = new[]
                                                              {
                                                                  new KeyValuePair<string, string>(
                                                                      opcSettings.OPCFLowDirection,
                                                                      OPCSettingsConstants.OPCFLowDirection),
                                                                  new KeyValuePair<string, string>(
                                                                      opcSettings.OPCLinkStatus,
                                                                      OPCSettingsConstants.OPCLinkStatus)
                                                              };

            foreach (KeyValuePair<string, string> kvp in columnDictionary)
            {
                // For example, a blank OPCLinkStatus setting resolves to
                // OPCSettingsConstants.OPCLinkStatus.
                string name = string.IsNullOrWhiteSpace(kvp.Key) ? kvp.Value : kvp.Key;

                if (!ExistsColumn(pPnPTableConnectors, name))
                {
                    return false;
                }
            }

            string objectGUID = string.IsNullOrWhiteSpace(opcSettings.ObjectGUID)
                                    ? OPCSettingsConstants.ObjectGUID
                                    : opcSettings.ObjectGUID;

            if (!ExistsColumn(pPnPDatabase.Tables["EngineeringItems"], objectGUID))
            {
                return false;
            }

            if (!ExistsColumn(pPnPDatabase.Tables["NonEngineeringItems"], objectGUID))
            {
                return false;
            }

            if (!ExistsColumn(pPnPDatabase.Tables["PipeLineGroup"], objectGUID))
            {
                return false;
            }

            if (!ExistsColumn(pPnPDatabase.Tables["SignalLineGroup"], objectGUID))
            {
                return false;
            }

            return true;
        }

        private static bool ExistsColumn(PnPTable table, string propertyName)
        {
            // Treating a blank name as present matches CreateStringColumn, which creates nothing
            // for it, so the pre-check and the create step agree.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return true;
            }

            return table.AllColumns.Contains(propertyName);
        }

        /// <summary>
        /// Creates exactly the names and tables that ExistAllConnectorClassProperties checks,
        /// resolved the same way, then saves the project.
        /// </summary>
        private static void CreateConnectorClassProperties(OPCSettings opcSettings, Project project)
        {
            PnPDatabase pPnPDatabase = project.DataLinksManager.GetPnPDatabase();
            PnPTable pPnPTableConnectors = pPnPDatabase.Tables["Connectors"];
            KeyValuePair<string, string>[] columnDictionary = new[]
                                                              {
                                                                  new KeyValuePair<string, string>(
                                                                      opcSettings.OPCFLowDirection,
                                                                      OPCSettingsConstants.OPCFLowDirection),
                                                                  new KeyValuePair<string, string>(
                                                                      opcSettings.OPCLinkStatus,
                                                                      OPCSettingsConstants.OPCLinkStatus)
                                                              };

            foreach (KeyValuePair<string, string> kvp in columnDictionary)
            {
                string name = string.IsNullOrWhiteSpace(kvp.Key) ? kvp.Value : kvp.Key;
                CreateStringColumn(pPnPTableConnectors, name);

                // Runs for new and existing connector columns alike and overrides the hidden flag
                // that CreateStringColumn sets. These two columns therefore end up visible, while
                // the object GUID columns stay hidden; false.ToString().ToUpper() gives "FALSE".
                SetColumnAttribute(
                    pPnPTableConnectors,
                    name,
                    "ISHIDDEN",
                    false.ToString().ToUpper()
                );
            }

            // Resolved like the connector names; one name is shared by all four tables.
            string objectGUID = string.IsNullOrWhiteSpace(opcSettings.ObjectGUID)
                                    ? OPCSettingsConstants.ObjectGUID
                                    : opcSettings.ObjectGUID;

            CreateStringColumn(pPnPDatabase.Tables["EngineeringItems"], objectGUID);
            CreateStringColumn(pPnPDatabase.Tables["NonEngineeringItems"], objectGUID);
            CreateStringColumn(pPnPDatabase.Tables["PipeLineGroup"], objectGUID);
            CreateStringColumn(pPnPDatabase.Tables["SignalLineGroup"], objectGUID);

            project.Save();
        }

        /// <summary>
        /// Adds a string column of the database's default string length and gives it an empty
        /// default value, the PnPStringType type, its own name as display name, and read-only and
        /// hidden flags of "TRUE". A blank name or an existing column leaves the table untouched,
        /// so attributes already set on an existing column are not reset.
        /// </summary>
        private static void CreateStringColumn(PnPTable table, string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return;
            }

            if (table.AllColumns.Contains(propertyName))
            {
                return;
            }

            PnPColumn newColumn = new PnPColumn(propertyName, typeof(string), PnPDatabase.DefaultStringValueLength);
            table.Columns.Add(newColumn);
            // These two attributes are set directly, skipping the helper's placeholder handling
            // and its unchanged-value check.
            table.SetColumnAttribute(propertyName, "value", string.Empty);
            table.SetColumnAttribute(propertyName, "type", "PnPStringType");
            SetColumnAttribute(table, propertyName, PnPDatabase.DisplayNameAttribute, propertyName);
            SetColumnAttribute(
                table,
                propertyName,
                "ISREADONLY",
                true.ToString().ToUpper()
            );
            SetColumnAttribute(
                table,
                propertyName,
                "ISHIDDEN",
                true.ToString().ToUpper()
            );
        }

        private static bool IsPropertyDefinedInDerivedTables(PnPDatabase pnpDb, PnPTable table, string propertyName)
        {
            if (table.AllColumns.Contains(propertyName))
            {
                return true;
            }

            foreach (string pDerivedTableName in table.DerivedTables)
            {
                PnPTable pPnPDerivedTable = pnpDb.Tables[pDerivedTableName];

                if (IsPropertyDefinedInDerivedTables(pnpDb, pPnPDerivedTable, propertyName))
                {
                    return true;
                }
            }

            return false;
        }

        private static void SetColumnAttribute(PnPTable table, string columnName, string attributeName, string value)
        {
            // Because && binds before ||, the test reads as (non-null and starting with "*") or
            // equal to "[Empty]" ignoring case. Either case stores null, so "*none" and "[EMPTY]"
            // both become null.
            if (value != null && value.StartsWith("*") || string.Equals(
                    "[Empty]",
                    value,
                    StringComparison.OrdinalIgnoreCase
                ))
            {
                value = null;
            }

            // Skips the write when the stored attribute already equals the new value, using
            // ordinal string equality under which two nulls match.
            if (table.GetColumnAttribute(columnName, attributeName) == value)
            {
                return;
            }

            table.SetColumnAttribute(columnName, attributeName, value);
        }

        private static bool CheckOutProject()
        {
            // Outside a collaboration project, and when there is no document service or this user
            // already holds the checkout, there is nothing to check out and the caller may go on.
            if (!SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
            {
                return true;
            }

            PlantProject plantProject = PlantApplication.CurrentProject;
            DocumentServer documentServer = plantProject?.DocumentService;

            if (documentServer == null)
            {
                return true;
            }

            if (documentServer.ProjectCheckedOutByMe(plantProject))
            {
                return true;
            }

            DocProject docProject = documentServer.GetDocProject(plantProject);

            // Another user holds the project: a warning dialog names that user and a formatted
            // time from the DocProject, and returning false stops the creation.
            if (docProject != null && docProject.CheckedOut)
            {
                string formattedDateTime = StringUtils.FormatDateTimeByCurrentCulture(docProject.CheckedInTime, true, true);
                ShowProjectSetupAlreadyCheckedOutDialog(docProject.CheckedOutBy, formattedDateTime);
                return false;
            }

            bool checkedOut = false;

            try
            {
                SplashScreenManager splashManager = SplashScreenManager.Default;

                // Reuses a wait form that is already showing, and otherwise opens one; the form is
                // closed in finally whether or not this method opened it.
                if (splashManager == null || !splashManager.IsSplashFormVisible)
                {
                    SplashScreenManager.ShowForm(typeof(WaitFormDlg), true, true);
                    splashManager = SplashScreenManager.Default;
                }

                splashManager?.SetWaitFormLocation();
                splashManager?.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                splashManager?.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingOut);
                documentServer.CheckOutProject(plantProject);
                // Set only after CheckOutProject returns, so any exception, which is logged and
                // not rethrown, yields false.
                checkedOut = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                SplashScreenManager.CloseForm();
            }

            return checkedOut;
        }

        /// <summary>
        /// Unlike CheckOutProject, this method catches nothing, so a failing check-in propagates to
        /// the caller of CreateProperties.
        /// </summary>
        private static void CheckInProject()
        {
            if (!SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
            {
                return;
            }

            try
            {
                SplashScreenManager splashManager = SplashScreenManager.Default;

                if (splashManager == null || !splashManager.IsSplashFormVisible)
                {
                    SplashScreenManager.ShowForm(typeof(WaitFormDlg), true, true);
                    splashManager = SplashScreenManager.Default;
                }

                splashManager?.SetWaitFormLocation();
                splashManager?.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                splashManager?.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingIn);
                PlantProject plantProject = PlantApplication.CurrentProject;
                DocumentServer documentServer = plantProject?.DocumentService;

                // The early return still runs the finally block, so the wait form opened above is
                // closed.
                if (documentServer == null)
                {
                    return;
                }

                documentServer.CheckInProject(plantProject, string.Empty, null);
            }
            finally
            {
                SplashScreenManager.CloseForm();
            }
        }

        /// <summary>
        /// Builds the content line, a blank line, and then the note that the properties were not
        /// created. It joins this with the explanation using a "|" separator and passes the result
        /// to GenericDialog.ShowWarning.
        /// </summary>
        private static void ShowProjectSetupAlreadyCheckedOutDialog(string user, string dateTime)
        {
            string title = PlantToolsResources.ProjectSetupCheckedOutDialog_Main;
            string content = string.Format(PlantToolsResources.ProjectSetupCheckedOutDialog_Content, user, dateTime);
            string placeholder = Environment.NewLine + PlantToolsResources.ProjectSetupCheckedOutDialog_OPCPropsNotCreated;
            string message = string.Join(Environment.NewLine, new List<string> {content, placeholder});
            string explain = PlantToolsResources.ProjectSetupCheckedOutDialog_OPCPropsNotCreatedExp;
            string dialogMessage = string.Join("|", new List<string> {message, explain});
            GenericDialog.ShowWarning(1252, null, title, dialogMessage);
        }
        #endregion
    }
}
