/*
 * Holds what is known about one port of a connected part: the part's AutoCAD and Plant object ids
 * and, once SetPortData has been called with the port's data row, its nominal diameter class, end
 * type and port name. The computed properties read from that stored state and fall back when it is
 * absent: a default NominalDiameter when no class is set, and a PortRowId of -1 when no row is
 * set.
 */
namespace FenroNor.PlantSpecDriven
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.ProcessPower.DataObjects;
    using Autodesk.ProcessPower.PartsRepository;
    using log4net;

    using System;

    using FenroNor.ElriTor;
    using FenroNor.PlantProjectConfig.Utilities;
    using FenroNor.PlantToolLogger;


    /// <summary>
    /// This class holds port connection information.
    /// </summary>
    internal class PortConnectionInfo
    {
        private static ILog Log { get { return LogHelper.Log(); } }

        public PortConnectionInfo() { }

        public PortConnectionInfo(ObjectId partObjectId, PlantObjectId partPlantObjectId)
        {
            PartObjectId = partObjectId;
            PartPlantObjectId = partPlantObjectId;
        }

        /// <summary>
        /// Part's object id.
        /// </summary>
        public ObjectId PartObjectId { get; internal set; }

        /// <summary>
        /// Part's plant object id.
        /// </summary>
        public PlantObjectId PartPlantObjectId { get; internal set; }

        /// <summary>
        /// Part's row id.
        /// </summary>
        public int PartRowId => (int) PartPlantObjectId.RowId;

        /// <summary>
        /// Keeps the row even when it is null, so PortRowId and PortClass always reflect the last
        /// call. Each field is copied only when its column holds a real value. When a column is
        /// missing or DBNull, the value from an earlier call is left in place rather than cleared.
        /// </summary>
        public void SetPortData(PnPRow dataRow)
        {
            PortPnPRow = dataRow;
            if (dataRow != null)
            {
                // The four column lookups use fixed names, so the row must come from a table that
                // defines these columns.
                var ndVal = dataRow["NominalDiameter"];
                var ndUnit = dataRow["NominalUnit"];
                var endType = dataRow["EndType"];
                var portName = dataRow["PortName"];
                // Both the value and the unit are needed to resolve a class. A row with a diameter
                // but a DBNull unit therefore leaves NominalDiameterClass unchanged.
                if (ndVal != null && ndUnit != null &&
                    ndVal != System.DBNull.Value && ndUnit != System.DBNull.Value)
                {
                    double nominalDiameter = System.Convert.ToDouble(ndVal);
                    string nominalUnit = ndUnit.ToString();
                    NominalDiameterClass =
                        PlantNominalDiameters.GetNominalDiameterClass(nominalDiameter, nominalUnit);
                }

                if (endType != null && endType != System.DBNull.Value)
                {
                    EndType = endType.ToString();
                }

                if (portName != null && portName != System.DBNull.Value)
                {
                    PortName = portName.ToString();
                }
            }
        }

        /// <summary>
        /// Set only through SetPortData, which is also where the derived EndType, PortName and
        /// diameter class get their values.
        /// </summary>
        public PnPRow PortPnPRow { get; private set; }

        /// <summary>
        /// Publicly settable, so it can be assigned without a data row. NominalDiameter and
        /// NominalDiameterDisplay follow whatever is stored here.
        /// </summary>
        public NominalDiameterClass NominalDiameterClass { get; set; } = null;

        /// <summary>
        /// When no class has been resolved, this returns default(NominalDiameter) rather than null.
        /// </summary>
        public NominalDiameter NominalDiameter => 
            NominalDiameterClass == null ? default(NominalDiameter) : NominalDiameterClass.PlantNominalDiameter;

        /// <summary>
        /// Null when no diameter class has been resolved.
        /// </summary>
        public string NominalDiameterDisplay => NominalDiameterClass?.NominalDiameterDisplay;


        /// <summary>
        /// EndType
        /// </summary>
        public string EndType { get; private set; } = null;

        /// <summary>
        /// PortName
        /// </summary>
        public string PortName { get; private set; } = null;

        /// <summary>
        /// RowId of data record.
        /// </summary>
        public int PortRowId => PortPnPRow?.RowId ?? -1;

        /// <summary>
        /// Class name of the port's data record.
        /// </summary>
        public string PortClass => PortPnPRow?.ClassName;


        public override string ToString()
        {
            return $"{base.ToString()}, {PartObjectId}, {PartPlantObjectId}, {PortName}, {NominalDiameterClass}, " +
                $"{EndType}";
        }

        public void DebugOutput()
        {
        }
    }
}
