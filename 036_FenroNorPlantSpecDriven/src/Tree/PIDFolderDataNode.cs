/*
 * Fixed folder node whose identifier is "PIDFolder", taken from its Id constant, and whose display
 * name is "P&ID".
 */
namespace FenroNor.PlantSpecDriven.Tree
{
   internal class PIDFolderDataNode : DataNode
   {
      #region Public Constructors

      public const string Id = "PIDFolder";
      public PIDFolderDataNode(TreeDataModel dataModel, DataNode parentNode) : base(dataModel, parentNode, DataNodeType.PIDFolder, Id, "P&ID")
      {
      }

      #endregion Public Constructors
   }
}
