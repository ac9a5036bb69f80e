using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectSetup;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using log4net;
using Diag = System.Diagnostics.Debug;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;

namespace FenroNor.PlantSpecDrivenCommon
{
    /// <summary>
    /// Results of checking an object for catalog data, from none being available up to data being
    /// assigned.
    /// </summary>
    public enum CatalogDataStatus
    {
        /// <summary>
        /// Used when the status has not been worked out.
        /// </summary>
        Unknown,
        NoCatalogDataAvailable,
        NoCatalogDataAssigned,
        CatalogDataAssigned,
    }

    /// <summary>
    /// Manages communication between 3D and P&ID and everything related to LinkConfig.                    
    /// </summary>
    public interface ISpecLink : IBaseLink, IDisposable
    {
        /// <summary>
        /// The column in SZLIB table the link is using.
        /// </summary>
        string SpecColumnName { get;  }

        /// <summary>
        /// Generates pdms name used for storing port size.
        /// </summary>
        /// <param name="portName">Port name, P1, P2 etc. </param>
        /// <returns>Pdms attribute name used by aqasldu within the Dynamic Element</returns>
        string GeneratePortSizeName(PortName portName);

        /// <summary>
        /// Generates pdms name used for storing port end type.
        /// </summary>
        /// <param name="portName">Port name, P1, P2 etc. </param>
        /// <returns>Pdms attribute name used by aqasldu within the Dynamic Element</returns>
        string GeneratePortEndTypeName(PortName portName);

        /// <summary>
        /// Generates pdms name used for storing port property value.
        /// </summary>
        /// <param name="portName">Port name, P1, P2 etc. </param>
        /// <param name="propertyName">The name of the property we want.</param>
        /// <returns>Pdms attribute name used by aqasldu within the Dynamic Element</returns>
        string GeneratePortPropertyName(PortName portName, string propertyName);

        /// <summary>
        /// Gets the value of the requested property for the requested P&ID object.
        /// </summary>
        /// <param name="plantObjectId"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyDataType"></param>
        /// <returns></returns>
        object GetCatalogPropertyValue(PlantObjectId plantObjectId, string propertyName, out Type propertyDataType);

        /// <summary>
        /// Gets the requested catalog class for the P&ID equipment with it's TAG number in the OBJ_TAGNO port.
        /// </summary>
        /// <param name="poi">The required P&ID equipment.</param>
        /// <returns>The requested catalog class.</returns>
        string GetCatalogPartClassName(PlantObjectId poi);

        /// <summary>
        /// Names the class property that holds the size record id.
        /// </summary>
        string SizeRecordIdClassProperty { get; }

        CatalogDataStatus GetObjectCatalogStatus(PlantObjectId plantObjId);

        /// <summary>
        /// With isCtrlActivation the call was started with Ctrl held; isFlipped places the part
        /// reversed.
        /// </summary>
        void PlacePart(PlantObjectId plantObjId, bool isCtrlActivation = false, bool isFlipped = false);
        void PlacePipe(PlantObjectId plantObjId, bool isCtrlActivation = false);

        /// <summary>
        /// isNewObject and isUserInitiated separate a freshly placed object from one reassigned by
        /// the user; autopipe requests automatic piping.
        /// </summary>
        void AssignCatalogData(PlantObjectId plantObjId, bool isNewObject, bool isUserInitiated, bool autopipe);

        void ShowAttributeFlowTaskList();

        /// <summary>
        /// Collects all NPO (NonSpecDriven) class names in the database. We can not depend on our Team and Discipline objects.
        /// </summary>
        /// <returns>All the class names of NPOs in the database.</returns>
        List<string> GetNPOClassNames();

        /// <summary>
        /// Collects all objects of all classes we require Non Spec'd peopperties for from the P&ID.
        /// </summary>
        /// <returns>A list of PlantObjectIds that are orphan NPOs.</returns>
        List<PlantObjectId> CollectOrphanNPOs();

        /// <summary>
        /// Throws away cached catalog lookups so later calls read the data again.
        /// </summary>
        void ClearDataCache();
    }
}
