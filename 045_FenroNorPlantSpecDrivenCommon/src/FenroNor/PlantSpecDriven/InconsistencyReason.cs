namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Reason of a link inconsistency
    /// </summary>
    public enum InconsistencyReason
    {
        /// <summary>
        /// The linked objects have different properties
        /// </summary>
        PropertiesDiffer = 0,

        /// <summary>
        /// The linked objects have different tags
        /// </summary>
        TagsDiffer = 1,

        /// <summary>
        /// The P&amp;ID object has been deleted
        /// </summary>
        PidObjectDeleted = 2,

        /// <summary>
        /// More than one 3D object is linked
        /// </summary>
        MultipleLinked3DObject = 3
    }
}
