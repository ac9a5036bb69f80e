// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Specialized;
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>
    /// A part of a spec: its property values are the columns of its row. The stand-in's parts
    /// have one port, whose properties are the part's.
    /// </summary>
    public class SpecPart
    {
        private readonly PnPRow _row;

        internal SpecPart(PnPRow row)
        {
            _row = row;
        }

        public StringCollection PropNames
        {
            get
            {
                var names = new StringCollection();
                foreach (PnPColumn column in _row.Table.AllColumns)
                {
                    names.Add(column.Name);
                }
                return names;
            }
        }

        public object PropValue(string name) => _row[name];

        /// <summary>The nominal diameter of the part (its NominalDiameter and NominalUnit columns).</summary>
        public Autodesk.ProcessPower.PartsRepository.NominalDiameter NominalDiameter
        {
            get
            {
                StringCollection names = PropNames;
                object unit = names.Contains("NominalUnit") ? _row["NominalUnit"] : null;
                object value = names.Contains("NominalDiameter") ? _row["NominalDiameter"] : null;
                return new Autodesk.ProcessPower.PartsRepository.NominalDiameter(
                    unit == null || unit == System.DBNull.Value ? "mm" : System.Convert.ToString(unit),
                    value == null || value == System.DBNull.Value ? 0 : System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>The part's size properties (all its columns).</summary>
        public Autodesk.ProcessPower.PartsRepository.PartSizeProperties PartSizeProperties
        {
            get
            {
                var properties = new Autodesk.ProcessPower.PartsRepository.PartSizeProperties();
                foreach (string name in PropNames)
                {
                    properties.SetPropValue(name, PropValue(name));
                }
                properties.PartGuid = PropNames.Contains("PnPGuid") ? System.Convert.ToString(PropValue("PnPGuid")) : null;
                properties.Type = Type;
                properties.NominalDiameter = NominalDiameter;
                return properties;
            }
        }

        public static implicit operator Autodesk.ProcessPower.PartsRepository.PartSizeProperties(SpecPart specPart) => specPart?.PartSizeProperties;

        /// <summary>The part's class (its table).</summary>
        public string Type => _row.Table.Name;

        /// <summary>The properties of the port of that name: its end condition (column EndType of the port, e.g. S1_EndType, else EndType).</summary>
        public PortProperties Port(string portName)
        {
            StringCollection names = PropNames;
            string column = names.Contains(portName + "_EndType") ? portName + "_EndType" : names.Contains("EndType") ? "EndType" : null;
            return new PortProperties { EndCondition = column == null ? null : System.Convert.ToString(_row[column]) };
        }

        /// <summary>The part's guid (its PnPGuid column).</summary>
        public string PartGuid => PropNames.Contains("PnPGuid") ? System.Convert.ToString(_row["PnPGuid"]) : null;

        public SpecPart PrincipalPort => this;
    }
}
