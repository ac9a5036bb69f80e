/*
 * Holds an object id together with one property name as an unchangeable pair for property
 * matching; both values are set once in the constructor.
 */
namespace FenroNor.ElriTor
{
    /// <summary>
    /// Represents a pair-object used for property matching.
    /// </summary>
    public class ObjectPropertyPair
    {
        /// <summary>
        /// PlantObjectId is a struct, so the pair keeps its own copy of the id.
        /// </summary>
        private readonly PlantObjectId m_objId;
        private readonly string m_propertyName;
        
        /// <summary>
        /// constructor.
        /// </summary>
        public ObjectPropertyPair(PlantObjectId objId, string propertyName)
        {
            m_objId = objId;
            m_propertyName = propertyName;
        }

        public PlantObjectId ObjectId
        {
            get { return m_objId; }
        }

        public string PropertyName
        {
            get { return m_propertyName; }
        }
    }
}
