using System;
using FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltExImport;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.Queries
{
    public class QueriesSetup
    {
        #region Properties

        private static log4net.ILog Log => LogHelper.Log();

        #endregion

        #region Setup methods
        /// <summary>
        /// Setup all settings related to the user queries.
        /// </summary>
        /// <param name="plantProjectSetup">The main form</param>
        /// <param name="parentNode">Parent node</param>
        public static void GetQueriesSetupSettingsTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                // A new Guid is made on every call, so building the tree twice gives the queries
                // node a different id each time.
                DataNodeQueriesSetup subNode = new DataNodeQueriesSetup
                {
                    TypeOfNode = DataNodeTree.NodeType.Queries,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "Queries",
                    DisplayName = PlantToolResources.Resources.PlantToolsResources.Node_PlantToolsSettings_Queries,
                    HelpSource = "Node_PlantToolsSettings_Queries",
                };
                /*
                 * User queries will only be enabled when a project has been loaded. Can NOT set user queries up when project is not loaded.
                 */
                bool isProjectLoaded = FenroNor.PlantProjectConfig.SettingsManager.Instance.IsProjectLoaded;
                // The enabled state is read once, when the node is built; loading or closing a
                // project later does not change it.
                subNode.SetIsEnabled(isProjectLoaded);
                // The node is added only after it is fully set up, so a failure while building it
                // adds nothing to the tree.
                plantProjectSetup.ClassTreeNodes.Add(subNode);
            }
            catch (Exception e)
            {
                // A failure is reported and logged but not rethrown, so the rest of the settings
                // tree still gets built.
                GenericDialog.ShowError(ErrorMessageIds.ERR_ID_1430, plantProjectSetup, plantProjectSetup.Text +
                    " (" + nameof(GetQueriesSetupSettingsTreeNode) + ")", e.Message, e);

                Log.Error(e.Message, e);
            }
        }
        #endregion Setup methods
    }
}
