/*
 * Object-level change records: a base class holds the object id and its class definition, and each
 * subclass fixes ChangeType through an override. AcquisitionManager dispatches on that ChangeType
 * and casts to the matching subclass, so each subclass must report its own distinct type.
 */
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManagerCommon
{
    /// <summary>
    /// Carries no data beyond the base; only the ChangeType marks it.
    /// </summary>
    public sealed class NPOTypeChangedInfo : PlantObjectChangeInfo
    {
        public NPOTypeChangedInfo(PlantObjectId plantObjectId, IClassDefinition objClsDef) :
            base(plantObjectId, objClsDef)
        {
        }

        public override ChangeType ChangeType => ChangeType.NPOTypeChanged;
    }

    /// <summary>
    /// AcquisitionManager answers this by computing the new object's acquisition properties and
    /// refreshing its related objects.
    /// </summary>
    public class PlantObjectAddedInfo : PlantObjectChangeInfo
    {
        public PlantObjectAddedInfo(PlantObjectId plantObjectId, IClassDefinition objClsDef) : 
            base(plantObjectId, objClsDef)
        {
        }


        public override ChangeType ChangeType => ChangeType.Added;
    }


    /*------------------------------------------------------------------
    abstract PlantObjectChangeInfo
    ------------------------------------------------------------------*/
    public abstract class PlantObjectChangeInfo
    {
        protected PlantObjectChangeInfo(PlantObjectId plantObjectId, IClassDefinition objClsDef)
        {
            PlantObjectId = plantObjectId;
            ObjClassDefinition = objClsDef;
        }

        public PlantObjectId PlantObjectId { get; }

        public IClassDefinition ObjClassDefinition { get; }

        public abstract ChangeType ChangeType { get; }
    }
}
