/*
 * Records a deleted object together with the ids of objects related to it, captured at deletion
 * time. AcquisitionManager refreshes those that are still valid; the list may be null.
 */
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManagerCommon
{
    public class PlantObjectDeletedInfo : PlantObjectChangeInfo
    {
        public PlantObjectDeletedInfo(PlantObjectId plantObjectId, IClassDefinition objClsDef, 
                                      PlantObjectIdList relatedObjectIds) :
            base(plantObjectId, objClsDef)
        {
            _relatedObjectIds = relatedObjectIds;
        }


        public override ChangeType ChangeType => ChangeType.Deleted;

        public PlantObjectIdList RelatedObjectIds => _relatedObjectIds;


        private readonly PlantObjectIdList _relatedObjectIds;
    }
}
