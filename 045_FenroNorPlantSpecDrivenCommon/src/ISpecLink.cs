namespace FenroNor.PlantSpecDrivenCommon
{
    using FenroNor.ElriTor;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Catalog statuses
    /// </summary>
    public enum CatalogDataStatus
    {
        /// <summary>
        /// Unknown status (Catalog data does not exist in some DataTables or some objects are not in the P&ID)
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// No data available
        /// </summary>
        NoCatalogDataAvailable = 1,

        /// <summary>
        /// No data assigned
        /// </summary>
        NoCatalogDataAssigned = 2,

        /// <summary>
        /// Data is already assigned
        /// </summary>
        CatalogDataAssigned = 3
    }

    /// <summary>
    /// ISpecLink interface. Manages links between 3D models and P&ID schemas. 
    /// Moreover it automates assignation of both table data and Picking Rules.
    /// </summary>
    public interface ISpecLink : IBaseLink, IDisposable
    {
        /// <summary>
        /// Constant for SPEC column name
        /// </summary>
        string SpecColumnName { get; }

        /// <summary>
        /// Gets the PID property name for the corresponding 3D port size property
        /// </summary>
        /// <param name="portName">The port name</param>
        /// <returns>The PID property name</returns>
        string GeneratePortSizeName(PortName portName);

        /// <summary>
        /// Gets the PID property name for the corresponding 3D port end type property
        /// </summary>
        /// <param name="portName">The port name</param>
        /// <returns>The PID property name</returns>
        string GeneratePortEndTypeName(PortName portName);

        /// <summary>
        /// Generates a port property name to be used on the catalog and for injecting on the P&ID
        /// </summary>
        /// <param name="portName">The port name</param>
        /// <param name="propertyName">The class port property name</param>
        /// <returns>The generated PID property name</returns>
        string GeneratePortPropertyName(PortName portName, string propertyName);

        /// <summary>
        /// Gets the specified catalog entry from the current catalog API (using the selected spec name and cache time out).
        /// The first property name that matches with the catalog API entry id is used to retrieve the catalog PCDMS entry.
        /// </summary>
        /// <param name="plantObjectId">The plant object identifier</param>
        /// <param name="propertyName">The catalog entry property name</param>
        /// <param name="propertyDataType">The catalog entry property data type</param>
        /// <returns>The catalog entry property value or null</returns>
        object GetCatalogPropertyValue(PlantObjectId plantObjectId, string propertyName, out Type propertyDataType);

        /// <summary>
        /// Gets the catalog part class name from the corresponding P&ID object
        /// </summary>
        /// <param name="poi">The plant component identifier</param>
        /// <returns>The catalog part class name</returns>
        string GetCatalogPartClassName(PlantObjectId poi);

        /// <summary>
        /// Gets the size record id P&ID object property name
        /// </summary>
        string SizeRecordIdClassProperty { get; }

        /// <summary>
        /// Gets object catalog status.
        /// </summary>
        /// <param name="plantObjId">Plant object identifier</param>
        /// <returns>Catalog status</returns>
        CatalogDataStatus GetObjectCatalogStatus(PlantObjectId plantObjId);

        /// <summary>
        /// Places a 3D part for indicated plant object identifier.
        /// </summary>
        /// <param name="plantObjId">Plant object identifier</param>
        /// <param name="isCtrlActivation">Flag indicating if function activated by CTRL + Insert</param>
        /// <param name="isFlipped">Flag indicating if part should be flipped</param>
        void PlacePart(PlantObjectId plantObjId, bool isCtrlActivation = false, bool isFlipped = false);

        /// <summary>
        /// Places a 3D pipe for indicated plant pipe identifier.
        /// </summary>
        /// <param name="plantObjId">Plant pipe object identifier</param>
        /// <param name="isCtrlActivation">Flag indicating if function activated by CTRL + Insert</param>
        void PlacePipe(PlantObjectId plantObjId, bool isCtrlActivation = false);

        /// <summary>
        /// Assigns catalog data for indicated plant object identifier.
        /// </summary>
        /// <param name="plantObjId">Plant object identifier</param>
        /// <param name="isNewObject">Flag indicating if plant object is new (has no previously assigned catalog data).</param>
        /// <param name="isUserInitiated">Flag indicating if assigned catalog data is user initiated action.</param>
        /// <param name="autopipe">Flag indicating if plant object is autopiped.</param>
        void AssignCatalogData(PlantObjectId plantObjId, bool isNewObject, bool isUserInitiated, bool autopipe);

        /// <summary>
        /// Shows attribute flow task list from link history.
        /// </summary>
        void ShowAttributeFlowTaskList();

        /// <summary>
        /// Gets the NPO class names from project config file.
        /// </summary>
        /// <returns>The NPO class names list</returns>
        List<string> GetNPOClassNames();

        /// <summary>
        /// Collects the orphan NPO plant object identifiers.
        /// Orphan NPO: has no relationship in 3D to 
        /// 1. Physical P3D Object, 
        /// 2. Catalog P3D Object, 
        /// 3. Special NPO P3D Object
        /// 4. Parametric NPO P3D Object 
        /// and has no relationship in P&ID to
        /// 5. Physical PID POI, 
        /// 6. Catalog PID POI, 
        /// 7. Special NPO PID POI
        /// 8. Parametric NPO PID POI
        /// </summary>
        List<PlantObjectId> CollectOrphanNPOs();

        /// <summary>
        /// Clear volatile data cache used during link, place part and assign schema operations
        /// </summary>
        void ClearDataCache();
    }
}
