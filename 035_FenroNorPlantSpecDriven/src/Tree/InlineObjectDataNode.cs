/*
 * Object node for inline items that also carries a catalog data status. The status may be given at
 * construction or left null; if it is null, it is fetched from the model the first time it is read
 * and then cached.
 */
using FenroNor.ElriTor;
using FenroNor.PlantSpecDrivenCommon;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class InlineObjectDataNode : ObjectDataNode
    {
        #region Private Fields

        /// <summary>
        /// Null means not yet known; once a value is set, whether by the constructor, the setter or
        /// a lookup, it is never fetched again.
        /// </summary>
        private CatalogDataStatus? _catalogDataStatus;

        #endregion

        #region Constructor

        public InlineObjectDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId,
                CatalogDataStatus? catalogDataStatus, DataNodeType type) :
            base(dataModel, parentNode, type, id, name, objId)
        {
            _catalogDataStatus = catalogDataStatus;
        }

        #endregion Constructor

        #region Public Properties and methods

        public CatalogDataStatus CatalogDataStatus
        {
            get
            {
                // Calls GetInlineObjectCatalogStatus only while the field is null and keeps the
                // result, so repeated reads cost a single model call.
                if (_catalogDataStatus == null)
                    _catalogDataStatus = _dataModel.GetInlineObjectCatalogStatus(this);

                return (CatalogDataStatus)_catalogDataStatus;
            }
            set => _catalogDataStatus = value;
        }

        public override bool IsP3DObject => false;

        #endregion Public Properties and methods
    }
}
