/*
 * Connects the properties palette to the changes manager of one project part, for reading and
 * writing property values and acquisition modes. Most methods cast the incoming IObjectId to
 * PropertiesPaletteObjectId to get the plant object id they pass on. Each constructor call
 * replaces a shared static instance, so the static Instance() returns the accessor built most
 * recently. It builds one on the current project's active part only when none exists yet.
 * Acquisition modes for several objects are written one at a time without raising DataChanged,
 * while value writes go out as one batch.
 */
using FenroNor.ElriTor;
using log4net;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using System;
using System.Collections.Generic;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolLogger;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantDataManager.PropertiesPalette
{
    class ObjectPropertyAccessor : IObjectPropertyAccessor
    {
        /// <summary>
        /// The project part whose ChangesManager handles every read and write of this accessor; it
        /// is set once in the constructor.
        /// </summary>
        private readonly ProjectPartManager _projectPartManager;

        /// <summary>
        /// Overwritten by each constructor call, so it always holds the accessor constructed last.
        /// </summary>
        private static ObjectPropertyAccessor _instance;
        private static ILog Log => LogHelper.Log();

        public ObjectPropertyAccessor(ProjectPartManager projectPartManager)
        {
            // A fresh GUID per instance, which ToString appends so that separate accessors can be
            // told apart.
            ObjectPropertyAccessorId = Guid.NewGuid();
            _projectPartManager = projectPartManager;
            // Registering here is what lets Instance() find this object; constructing another
            // accessor later replaces it.
            _instance = this;
        }

        public event EventHandler DataChanged;

        /// <summary>
        /// The unique ID of the object.
        /// </summary>
        public Guid ObjectPropertyAccessorId
        {
            get;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return $"{base.ToString()}, <{ObjectPropertyAccessorId}>";
        }
        public static ObjectPropertyAccessor Instance()
        {
            if (_instance == null)
            {
                // The result of new is not kept, because the constructor itself stores the object
                // in _instance.
                new ObjectPropertyAccessor(Manager.Instance.CurrentProject.ActivePart);
            }
            return _instance;
        }

        public object GetProperty(IObjectId objId, string propertyName)
        {
            return _projectPartManager.ChangesManager.GetObjectProperty(((PropertiesPaletteObjectId)objId).Id, propertyName);
        }

        public void SetProperty(List<IObjectId> ids, string propertyName, object value, bool editInPropertiesPaletteInProgress = false)
        {
            // Builds one change record per id, each with the same property name and value, and
            // sends them all in a single SetNewDataBatch call; no DataChanged event is raised
            // here.
            var dataChangeData = new List<ObjectPropertyChangeData>();
            foreach (var id in ids)
            {
                var data = new ObjectPropertyChangeData(((PropertiesPaletteObjectId)id).Id, propertyName, value);

                dataChangeData.Add(data);
            }

            _projectPartManager.ChangesManager.SetNewDataBatch(dataChangeData, PlantObjectId.Null);
        }

        public AcquisitionMode GetAcquisitionMode(IObjectId objId, string propertyName)
        {
            return _projectPartManager.ChangesManager.GetAcquisitionMode((objId).Id, propertyName);
        }
        public void SetAcquisitionMode(List<IObjectId> ids, string propertyName, AcquisitionMode acqMode)
        {
            // Each object is passed with raiseDataChanged false, so listeners are not notified
            // once per item.
            foreach (IObjectId item in ids)
            {
                SetAcquisitionMode(item, propertyName, acqMode, false);
            }
        }

        public void SetAcquisitionMode(Dictionary<IObjectId, AcquisitionMode> acquisitionModeIdCollection, string propertyName)
        {
            // A null dictionary or a blank property name makes this call do nothing.
            if (acquisitionModeIdCollection != null && !string.IsNullOrWhiteSpace(propertyName))
            {
                foreach (KeyValuePair<IObjectId, AcquisitionMode> item in acquisitionModeIdCollection)
                {
                    SetAcquisitionMode(item.Key, propertyName, item.Value, false);
                }
            }
        }

        /// <summary>
        ///  Sets the acquisition mode of a specific property for an object in the properties palette.
        /// </summary>
        public void SetAcquisitionMode(IObjectId item, string propertyName, AcquisitionMode acqMode, bool raiseDataChanged = true)
        {
            // Unknown is ignored: nothing is written and no event is raised.
            if (acqMode == AcquisitionMode.Unknown)
            {
                return;
            }
            _projectPartManager.ChangesManager.SetAcquisitionMode(((PropertiesPaletteObjectId)item).Id, propertyName, acqMode);
            if (raiseDataChanged)
            {
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public static void RaiseDataChangedEvent()
        {
            // Instance() may first construct an accessor; the event is raised on the registered
            // instance and its subscribers, with that instance as sender.
            Instance()?.DataChanged?.Invoke(Instance(), EventArgs.Empty);
        }

        public void RaiseChangedEvent()
        {
            // Goes through the static registered instance, which is not this object if another
            // accessor was constructed later.
            RaiseDataChangedEvent();
        }
    }
}
