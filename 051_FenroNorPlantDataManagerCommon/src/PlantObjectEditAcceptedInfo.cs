/*
 * Records that an edit to one named property was accepted. AcquisitionManager's event handler has
 * no branch for this type, so batches of it cause no recomputation there.
 */
using FenroNor.PlantToolLogger;
using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;
using log4net;

namespace FenroNor.PlantDataManagerCommon
{
    public class PlantObjectEditAcceptedInfo : PlantObjectChangeInfo
    {
        public PlantObjectEditAcceptedInfo(PlantObjectId plantObjectId, IClassDefinition objClsDef, string propertyName ) :
          base(plantObjectId, objClsDef )
        {
            PropertyName = propertyName;
        }


        public override  ChangeType ChangeType => ChangeType.EditAccepted;

        public string PropertyName { get; }

        
        /*------------------------------------------------------------------
        static fields
        ------------------------------------------------------------------*/
        private static ILog Log => LogHelper.Log();
    }
}
