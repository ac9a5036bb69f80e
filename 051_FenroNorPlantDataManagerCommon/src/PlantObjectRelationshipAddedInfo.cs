/*
 * Two records for a link added or removed between PlantObjectId and RelatedObjectId. For both,
 * AcquisitionManager refreshes the main object's acquisition properties and the related object's
 * when RelatedObjectId.IsValid.
 */
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManagerCommon
{
    public class PlantObjectRelationshipAddedInfo : PlantObjectChangeInfo
    {
        public PlantObjectRelationshipAddedInfo(PlantObjectId plantObjectId, 
                                                IClassDefinition objClsDef,
                                                PlantObjectId relatedObjectId) :
            base(plantObjectId, objClsDef)
        {
            m_relatedObjectId = relatedObjectId;
        }


        public override ChangeType ChangeType => ChangeType.RelationshipAdded;


        public PlantObjectId  RelatedObjectId => m_relatedObjectId;


        private readonly PlantObjectId m_relatedObjectId;
    }

    public class PlantObjectRelationshipDeletedInfo : PlantObjectChangeInfo
    {
        public PlantObjectRelationshipDeletedInfo(PlantObjectId plantObjectId, IClassDefinition objClsDef,
                                                  PlantObjectId relatedObjectId) :
            base(plantObjectId, objClsDef)
        {
            m_relatedObjectId = relatedObjectId;
        }


        public override ChangeType ChangeType => ChangeType.RelationshipDeleted;

        public PlantObjectId RelatedObjectId => m_relatedObjectId;


        private readonly PlantObjectId m_relatedObjectId;
    }
}
