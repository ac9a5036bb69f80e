using System;
using System.Collections.Generic;
using FenroNor.ElriTor;
using FenroNor.PlantSpecDriven;

namespace FenroNor.PlantSpecDrivenCommon
{
    /// <summary>
    /// Location of object
    /// </summary>
    public enum ObjectLocation
    {
        /// <summary>
        /// Object in P&amp;ID schema
        /// </summary>
        ObjectInPID = 0,

        /// <summary>
        /// Object in 3D document
        /// </summary>
        ObjectInP3D = 1,

        /// <summary>
        /// Object is in P&amp;ID schema and in 3D document
        /// </summary>
        ObjectInPIDAndP3D = 2,

        /// <summary>
        /// Object has inconsistent links
        /// </summary>
        Inconsistent = 3,

        /// <summary>
        /// Object is not in 3D and P&amp;ID
        /// </summary>
        None = 4
    }

    /// <summary>
    /// Contract shared by all link kinds for looking up and changing the pairing between P&amp;ID
    /// objects and 3D objects. One P&amp;ID object can map to several 3D row ids, while a 3D object
    /// maps back to at most one P&amp;ID object. The overloads without inconsistency output give
    /// the same location without the detail. Callers should check IsBusy and LinkStatus before
    /// starting an operation, because a disabled or uninitialized link may not answer.
    /// </summary>
    public interface IBaseLink : IDisposable
    {
        /// <summary>
        /// Event raised whenever the location of an object changes
        /// </summary>
        event EventHandler<ObjectLocationEventArgs> ObjectLocationChanged;

        /// <summary>
        ///  Gets link configuration status wether it is disabled or not initialized.
        /// </summary>
        ConfigurationStatus LinkStatus { get; }

        /// <summary>
        /// Indicates wether any link operation is running.
        /// </summary>
        bool IsBusy { get; }

        #region Check Model

        /// <summary>
        /// Gets the object location for the given P3D object
        /// </summary>
        /// <param name="p3dObjId">P3D object identifier</param>
        /// <param name="pidObjId">Returned PID object identifier</param>
        /// <param name="inconsistencyData">Returned inconsistency data</param>
        /// <returns>ObjectLocation</returns>
        ObjectLocation GetP3DObjectLocation(PlantObjectId p3dObjId, out PlantObjectId pidObjId, out InconsistencyData inconsistencyData);

        /// <summary>
        /// Gets the object location for the given P3D object
        /// </summary>
        /// <param name="p3dObjId">P3D object identifier</param>
        /// <param name="pidObjId">Returned PID object identifier</param>
        /// <returns>ObjectLocation</returns>
        ObjectLocation GetP3DObjectLocation(PlantObjectId p3dObjId, out PlantObjectId pidObjId);

        /// <summary>
        /// Gets the object location for the given P&amp;ID object
        /// </summary>
        /// <param name="pidObjId">P&amp;ID object identifier</param>
        /// <param name="p3dRowIds">Returned list of row IDs</param>
        /// <param name="inconsistencies">Returned list of inconsistency data</param>
        /// <returns>ObjectLocation</returns>
        ObjectLocation GetPIDObjectLocation(PlantObjectId pidObjId, out List<int> p3dRowIds, out List<InconsistencyData> inconsistencies);

        /// <summary>
        /// Gets the object location for the given P&amp;ID object
        /// </summary>
        /// <param name="pidObjId">P&amp;ID object identifier</param>
        /// <param name="p3dRowIds">Returned list of row IDs</param>
        /// <returns>ObjectLocation</returns>
        ObjectLocation GetPIDObjectLocation(PlantObjectId pidObjId, out List<int> p3dRowIds);

        /// <summary>
        /// Gets the corresponding P&amp;ID object
        /// </summary>
        /// <param name="p3dObjId">P3D object identifier</param>
        /// <returns>Corresponding PID object</returns>
        PlantObjectId GetCorrespondingPIDObject(PlantObjectId p3dObjId);

        /// <summary>
        /// Gets the corresponding P3D objects
        /// </summary>
        /// <param name="pidObjId">PID object identifier</param>
        /// <param name="includeLineObjects">If true returns line corresponding line objects too</param>
        /// <returns>Corresponding P3D objects</returns>
        List<int> GetCorrespondingP3DObjects(PlantObjectId pidObjId, bool includeLineObjects = false);

        #endregion

        #region In P&ID schema

        /// <summary>
        /// Links a PID object with the selected P3D object
        /// </summary>
        /// <param name="pidPoi">P&amp;ID object identifier</param>
        void LinkPIDWithP3DObject(PlantObjectId pidPoi);

        #endregion

        #region In 3D model

        /// <summary>
        /// Unlinks a P3D object from the given PID object
        /// </summary>
        /// <param name="pidPoi">P&amp;ID object identifier</param>
        void UnLinkPIDFromP3DObject(PlantObjectId pidPoi);

        /// <summary>
        /// Removes the deleted P&amp;ID object from the selected P3D object
        /// </summary>
        /// <param name="p3dObjId">P3D object identifier</param>
        void RemoveDeletedPnPIDFrom3DObject(PlantObjectId p3dObjId);

        #endregion
    }
}
