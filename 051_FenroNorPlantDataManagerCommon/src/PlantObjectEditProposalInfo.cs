/*
 * Records a proposed new value for one named property. AcquisitionManager reads PropertyName to
 * find Update triggers whose rule uses it as a source column; NewValue is not read there.
 */
using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;

namespace FenroNor.PlantDataManagerCommon
{
    public class PlantObjectEditProposalInfo : PlantObjectChangeInfo
    {
        public PlantObjectEditProposalInfo(PlantObjectId plantObjectId, IClassDefinition objClsDef, string propertyName, object newValue) : 
          base(plantObjectId, objClsDef)
        {
            _propertyName = propertyName;
            _newValue = newValue;
        }


        public override ChangeType ChangeType => ChangeType.EditProposal;

        public string PropertyName => _propertyName;

        public object NewValue => _newValue;


        private readonly string _propertyName;
        private readonly object _newValue;
    }
}
