/*
 * Declares the enums that describe where a plant object exists across P&ID and 3D and why a link
 * is inconsistent, plus the IBaseLink contract for querying and changing those links. Callers look
 * up a 3D object to get its one P&ID counterpart, or a P&ID object to get a list of 3D row ids.
 * Overloads add inconsistency details, and implementers must be disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantSpecDriven;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// InconsistencyReason sits in FenroNor.PlantSpecDriven, apart from the other types, and this
    /// file imports that namespace.
    /// </summary>
    public enum InconsistencyReason
    {
        PropertiesDiffer,
        TagsDiffer,
        PidObjectDeleted,
        MultipleLinked3DObject
    }
}

namespace FenroNor.PlantSpecDrivenCommon
{
    public enum ObjectLocation
    {
        ObjectInPID,
        ObjectInP3D,
        ObjectInPIDAndP3D,
        Inconsistent,
        None
    }

    public enum Status
    {
        NotInitialized,
        Success,
        Disabled,
        Fail
    }

    /// <summary>
    /// Manages everything related to a link config and its transforms. 
    ///  Receives updates from transforms and saves inconsistencies.
    /// </summary>
    public interface IBaseLink : IDisposable
    {
        #region Events

        event EventHandler<ObjectLocationEventArgs> ObjectLocationChanged;

        #endregion

        ConfigurationStatus LinkStatus { get; }

        bool IsBusy { get; }
        
        /// <summary>
        /// C# requires out parameters to be assigned before returning, even when the result is
        /// None.
        /// </summary>
        ObjectLocation GetP3DObjectLocation(PlantObjectId p3dObjId, out PlantObjectId pidObjId,
            out InconsistencyData inconsistencyData);

        ObjectLocation GetP3DObjectLocation(PlantObjectId p3dObjId, out PlantObjectId pidObjId);

        /// <summary>
        /// One P&amp;ID object can map to several 3D rows, so row ids and inconsistencies come back
        /// as lists.
        /// </summary>
        ObjectLocation GetPIDObjectLocation(PlantObjectId pidObjId, out List<int> p3dRowIds,
            out List<InconsistencyData> inconsistencies);

        ObjectLocation GetPIDObjectLocation(PlantObjectId pidObjId, out List<int> p3dRowIds);

        PlantObjectId GetCorrespondingPIDObject(PlantObjectId p3dObjId);

        /// <summary>
        /// Line objects are left out unless the caller passes true.
        /// </summary>
        List<int> GetCorrespondingP3DObjects(PlantObjectId pidObjId, bool includeLineObjects = false);

        void LinkPIDWithP3DObject(PlantObjectId pidPoi);

        void UnLinkPIDFromP3DObject(PlantObjectId pidPoi);

        void RemoveDeletedPnPIDFrom3DObject(PlantObjectId p3dObjId);
    }
}
