/*
 * Binds one object id to an IObjectDataAccessor so the object's properties can be read by name
 * through the indexer.
 */
namespace FenroNor.ElriTor
{
    public class ObjectPropertyAccessor : IPropertyAccessor
    {
        private readonly IObjectDataAccessor _objDataAccessor;
        private readonly PlantObjectId _objId;

        public bool NullConvert { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        public ObjectPropertyAccessor(IObjectDataAccessor objDataAccessor, PlantObjectId objId)
        {
            _objDataAccessor = objDataAccessor;
            _objId = objId;
        }

        #region IPropertyAccessor Members

        public object this[string propertyName]
        {
            get
            {
                // Each read goes back to the data accessor with the stored id; no value is cached
                // here.
                return _objDataAccessor.GetObjectProperty(_objId, propertyName);
            }
        }

        #endregion
    }
}
