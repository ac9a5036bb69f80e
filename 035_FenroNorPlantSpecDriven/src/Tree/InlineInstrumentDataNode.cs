/*
 * Inline instrument object node that adds nothing to InlineObjectDataNode except IsP3DObject being
 * false. Its node type defaults to InlineInstrument but can be overridden, and its catalog status
 * may be given up front or left to lazy lookup.
 */
using FenroNor.ElriTor;
using FenroNor.PlantSpecDrivenCommon;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class InlineInstrumentDataNode : InlineObjectDataNode
    {
        #region Constructor

        public InlineInstrumentDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId,
                CatalogDataStatus? catalogDataStatus, DataNodeType type = DataNodeType.InlineInstrument) :
            base(dataModel, parentNode, id, name, objId, catalogDataStatus, type)
        { }

        /// <summary>
        /// Passes a null catalog status, so the status is fetched from the model on first read.
        /// </summary>
        public InlineInstrumentDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId, DataNodeType type = DataNodeType.InlineInstrument) :
            this(dataModel, parentNode, id, name, objId, null, type)
        { }

        #endregion Constructor

        #region Public Properties and methods

        public override bool IsP3DObject => false;

        #endregion Public Properties and methods
    }
}
