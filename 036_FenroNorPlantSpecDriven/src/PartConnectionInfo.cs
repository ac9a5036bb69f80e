namespace FenroNor.PlantSpecDriven
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.ProcessPower.DataObjects;
    using Autodesk.ProcessPower.PartsRepository;
    using log4net;

    using System;
    using System.Collections.Generic;

    using FenroNor.ElriTor;
    using FenroNor.PlantProjectConfig.Utilities;
    using FenroNor.PlantToolLogger;


    /// <summary>
    /// This class is used to store the connection information for a part and the next part connected to it.
    /// For example:
    /// Part A has a connection to Part B through port 1 of Part A and the corresponding port is port 4.
    /// Part B has connection to Port A through port 5 of Part B and the corresponding port is port 1.
    /// </summary>
    internal class PartConnectionInfo
    {
        private static ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// 3D Object Id of the base object.
        /// </summary>
        public ObjectId Base3dObjectId { get; internal set; } = ObjectId.Null;

        /// <summary>
        /// 3D Plant object id of the base object.
        /// </summary>
        public PlantObjectId Base3dPlantObjectId { get; internal set; } = PlantObjectId.Null;

        /// <summary>
        /// Number of connections for the base object.
        /// </summary>
        public int Connections { get; } = -1;


        /// <summary>
        /// Connections is fixed here and never changes afterwards; IsValid depends only on it, so
        /// passing zero or a negative count yields an instance that reports itself invalid.
        /// </summary>
        public PartConnectionInfo(ObjectId base3dObjectId, PlantObjectId base3dPlantObjectId, int connections)
        {
            Base3dObjectId = base3dObjectId;
            Base3dPlantObjectId = base3dPlantObjectId;
            Connections = connections;
        }

        #region Base3dConnectionPartInfo

        /// <summary>
        /// 3D Part connection information.
        /// The key is the Part connection number.
        /// The value is PortConnectionInfo.
        ///
        /// This property is initialized in the following method: 
        ///     AddConnectionPart(int connectionId, PortConnectionInfo portConnectionPortInfo = null)
        /// </summary>
        public Dictionary<int, PortConnectionInfo> Base3dConnectionPartInfo { get; private set; } = null;

        /// <summary>
        /// 3D Connector connection information.
        /// The key is the Connector connection number.
        /// The value is PortConnectionInfo.
        ///
        /// This property is initialized in the following method: 
        ///     AddConnectionConnector(int connectionId, PortConnectionInfo portConnectionPortInfo = null)
        /// </summary>
        public Dictionary<int, PortConnectionInfo> Base3dConnectionConnectorInfo { get; private set; } = null;

        /// <summary>
        /// 3D Port nominal diameters.
        /// The key is the port number.
        /// The value is port nominal diameter.
        /// </summary>
        public Dictionary<int, NominalDiameter> PortNominalDiameters { get; private set; } = null;

        /// <summary>
        /// Part at primary port information.
        /// The key is the port number.
        /// The value is PortConnectionInfo.
        ///
        /// This property is initialized in the following method: 
        ///     AddPart(int portNumber, PortConnectionInfo portConnectionPortInfo = null)
        /// </summary>
        public Dictionary<int, PortConnectionInfo> PartAtPortInfo { get; private set; } = null;

        /// <summary>
        /// Connector at primary port information.
        /// The key is the port number.
        /// The value is PortConnectionInfo.
        ///
        /// This property is initialized in the following method: 
        ///     AddConnector(int portNumber, PortConnectionInfo portConnectionPortInfo = null)
        /// </summary>
        public Dictionary<int, PortConnectionInfo> ConnectorAtPortInfo { get; private set; } = null;

        #endregion

        #region AddConnectionConnector

        /// <summary>
        /// Registers one PortConnectionInfo under two keys: the connection id in
        /// Base3dConnectionConnectorInfo and the port number in ConnectorAtPortInfo. Both
        /// dictionaries then hold the same instance, so a change made through one lookup shows
        /// through the other.
        /// </summary>
        public PortConnectionInfo AddConnectionConnector(int portNumber, int connectionId, 
            PortConnectionInfo portConnectionPortInfo = null)
        {
            // The connection-id entry is created first so that when the caller passes null, the
            // new instance it returns is the one stored by port number below. Reversing the calls
            // would still share the instance, but only because each returns what it stored.
            portConnectionPortInfo = AddConnectionConnector(connectionId, portConnectionPortInfo);
            portConnectionPortInfo = AddConnector(portNumber, portConnectionPortInfo);

            return portConnectionPortInfo;
        }

        /// <summary>
        /// Returns null both when no connector was ever added (the dictionary itself is still null)
        /// and when this id is absent; callers cannot tell the two cases apart.
        /// </summary>
        public PortConnectionInfo GetConnectionConnector(int connectorId)
        {
            PortConnectionInfo portConnectionPortInfo = null;
            Base3dConnectionConnectorInfo?.TryGetValue(connectorId, out portConnectionPortInfo);
            return portConnectionPortInfo;
        }

        /// <summary>
        /// The dictionary is created lazily, so it stays null until the first add. An existing
        /// entry for the same connection id is replaced, not merged.
        /// </summary>
        public PortConnectionInfo AddConnectionConnector(int connectionId, 
            PortConnectionInfo portConnectionPortInfo = null)
        {
            if (Base3dConnectionConnectorInfo == null)
            {
                Base3dConnectionConnectorInfo = new Dictionary<int, PortConnectionInfo>();
            }

            if (portConnectionPortInfo == null)
            {
                portConnectionPortInfo = new PortConnectionInfo();
            }

            Base3dConnectionConnectorInfo[connectionId] = portConnectionPortInfo;

            return portConnectionPortInfo;
        }

        #endregion

        #region AddConnectionPart

        /// <summary>
        /// Mirrors AddConnectionConnector for parts: the same instance is stored by connection id
        /// in Base3dConnectionPartInfo and by port number in PartAtPortInfo.
        /// </summary>
        public PortConnectionInfo AddConnectionPart(int portNumber, int connectionId, 
            PortConnectionInfo portConnectionPortInfo = null)
        {
            portConnectionPortInfo = AddConnectionPart(connectionId, portConnectionPortInfo);
            portConnectionPortInfo = AddPart(portNumber, portConnectionPortInfo);

            return portConnectionPortInfo;
        }

        /// <summary>
        /// Returns null when nothing was added or when the id is unknown.
        /// </summary>
        public PortConnectionInfo GetConnectionPart(int connectorId)
        {
            PortConnectionInfo portConnectionPortInfo = null;
            Base3dConnectionPartInfo?.TryGetValue(connectorId, out portConnectionPortInfo);
            return portConnectionPortInfo;
        }

        /// <summary>
        /// Overwrites any earlier entry for connectionId. When no info is passed, a new empty
        /// PortConnectionInfo is created and stored.
        /// </summary>
        public PortConnectionInfo AddConnectionPart(int connectionId, PortConnectionInfo portConnectionPortInfo = null)
        {
            if (Base3dConnectionPartInfo == null)
            {
                Base3dConnectionPartInfo = new Dictionary<int, PortConnectionInfo>();
            }

            if (portConnectionPortInfo == null)
            {
                portConnectionPortInfo = new PortConnectionInfo();
            }

            Base3dConnectionPartInfo[connectionId] = portConnectionPortInfo;

            return portConnectionPortInfo;
        }

        #endregion

        #region ConnectorAtPortInfo

        /// <summary>
        /// Returns null until AddConnector has run at least once, and also for ports that have no
        /// connector.
        /// </summary>
        public PortConnectionInfo GetConnector(int portNumber)
        {
            PortConnectionInfo portConnectionPortInfo = null;
            ConnectorAtPortInfo?.TryGetValue(portNumber, out portConnectionPortInfo);
            return portConnectionPortInfo;
        }

        /// <summary>
        /// Adds connector at primary port.
        /// </summary>
        public PortConnectionInfo AddConnector(int portNumber, 
            PortConnectionInfo portConnectionPortInfo = null)
        {
            // The dictionary is created lazily on the first add; before that, readers see null
            // instead of an empty dictionary.
            if (ConnectorAtPortInfo == null)
            {
                ConnectorAtPortInfo = new Dictionary<int, PortConnectionInfo>();
            }

            if (portConnectionPortInfo == null)
            {
                portConnectionPortInfo = new PortConnectionInfo();
            }

            // The indexer replaces an existing entry, so adding the same port number twice keeps
            // only the last info.
            ConnectorAtPortInfo[portNumber] = portConnectionPortInfo;
            return portConnectionPortInfo;
        }

        #endregion

        #region PartAtPortInfo

        /// <summary>
        /// Returns null when no part was recorded at this port or when no parts were added at all.
        /// </summary>
        public PortConnectionInfo GetPart(int portNumber)
        {
            PortConnectionInfo portConnectionPortInfo = null;
            PartAtPortInfo?.TryGetValue(portNumber, out portConnectionPortInfo);
            return portConnectionPortInfo;
        }

        /// <summary>
        /// Adds part at primary port.
        /// </summary>
        public PortConnectionInfo AddPart(int portNumber, 
            PortConnectionInfo portConnectionPortInfo = null)
        {
            if (PartAtPortInfo == null)
            {
                PartAtPortInfo = new Dictionary<int, PortConnectionInfo>();
            }

            if (portConnectionPortInfo == null)
            {
                portConnectionPortInfo = new PortConnectionInfo();
            }

            // Replaces any previous part recorded at this port number.
            PartAtPortInfo[portNumber] = portConnectionPortInfo;

            return portConnectionPortInfo;
        }

        #endregion

        /// <summary>
        /// Connections defaults to -1, so an instance whose count was never meaningfully supplied,
        /// or whose count is zero, is not valid.
        /// </summary>
        public bool IsValid => Connections > 0;

        public override string ToString()
        {
            return $"{base.ToString()}, {Base3dObjectId}, {Base3dPlantObjectId}, {Connections}";
        }

        public void DebugOutput()
        {
        }
    }
}
