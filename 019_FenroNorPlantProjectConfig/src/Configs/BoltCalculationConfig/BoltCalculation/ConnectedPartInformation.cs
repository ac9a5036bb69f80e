/*
 * Describes one part of a connection: its id, class name, description, spec, length, outside
 * diameter, port count and bolt flag, all fixed at construction, along with per-port data held in
 * a dictionary of ConnectedPortInformation keyed by port name. A default port name picks the port
 * that represents the part. When none was given, the first entry of PortNames is used and stored
 * on first read. DefaultPortEndType, GetPortEndType and ConnectedPort look ports up in that
 * dictionary, and GetNominalDiameter converts the default port's diameter and unit into the
 * platform's nominal diameter type. ParentId, SubIdx and the prioritize flag can still be changed
 * after construction.
 */
using Autodesk.ProcessPower.P3dPartsManager;
using Autodesk.ProcessPower.PartsRepository;
using System.Collections.Generic;
using FenroNor.PlantProjectConfig.Utilities;
using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.DataObjects;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculation
{
    public class ConnectedPartInformation : P3dPartProperties
    {
        private readonly int _id = -1;
        private readonly string _className;
        private readonly string _description;
        private readonly string _spec;
        private readonly double _length = -1;
        private readonly int _connectionPortCount = -1;
        /// <summary>
        /// Parent id and sub-index start at -1 and are the only ids here that can be set after
        /// construction.
        /// </summary>
        private int _parentId = -1;
        private int _subIdx = -1;
        private readonly double _outSideDiameter = -1;
        private readonly bool _isBoltType = false;
        private bool _isPrioritizeDefinitionPart = false;
        
        /// <summary>
        /// The empty-list initializers are overwritten by the constructor, so these fields hold
        /// whatever lists the caller passed, null included, and share them with the caller.
        /// </summary>
        private readonly List<string> _portNames = new List<string>();
        private readonly List<string> _endTypes = new List<string>();
        private readonly Dictionary<string, ConnectedPortInformation> _portInformation;
        private string _defaultPortName;

        /// <summary>
        /// Stores each argument as given; lists and the port dictionary are kept by reference, not
        /// copied.
        /// </summary>
        public ConnectedPartInformation(int id, string className, string longDescription, string spec, bool isBoltType, double length, int connectionPortCount,
            Dictionary<string, ConnectedPortInformation> portInformation, List<string> portNames, List<string> endTypes, string defaultPortName, double outSideDiameter, 
            bool isPrioritizeDefinitionPart)
        {
            this._id = id;
            this._className = className;
            this._description = longDescription;
            this._spec = spec;
            this._connectionPortCount = connectionPortCount;
            this._length = length;
            this._defaultPortName = defaultPortName;
            this._portNames = portNames;

            this._portInformation = portInformation;
            this._endTypes = endTypes;

            this._isBoltType = isBoltType;
            this._outSideDiameter = outSideDiameter;
            this._isPrioritizeDefinitionPart = isPrioritizeDefinitionPart;
        }

        public int Id
        {
            get { return this._id; }
        }

        public string ClassName
        {
            get { return this._className; }
        }

        public string Description
        {
            get { return this._description; }
        }

        public string Spec
        {
            get { return this._spec; }
        }

        public double Length
        {
            get { return this._length; }
        }

        public double OutSideDiameter
        {
            get { return this._outSideDiameter; }
        }

        public int ConnectionPortCount
        {
            get { return this._connectionPortCount; }
        }

        public List<string> PortNames
        {
            get { return this._portNames; }
        }

        public List<string> EndTypes
        {
            get { return this._endTypes; }
        }

        public Dictionary<string, ConnectedPortInformation> PortInformation
        {
            get { return this._portInformation;}
        }

        public string DefaultPortName
        {
            get 
            {
                // Fills the default port name on first read when it is null or empty. For example,
                // with PortNames ["S1", "S2"] and no default given, the value becomes "S1" and
                // stays so until it is set again.
                if (string.IsNullOrEmpty(this._defaultPortName) 
                    && this.PortNames != null && this.PortNames.Count > 0)
                {
                    this._defaultPortName = this.PortNames[0];
                }
                return this._defaultPortName;
            }
            set { this._defaultPortName = value; }
        }

        public string DefaultPortEndType
        {
            get 
            {
                // Returns null when there is no default port name, no dictionary, or no entry for
                // that name, rather than throwing.
                if(!string.IsNullOrEmpty(this.DefaultPortName) && this.PortInformation != null && this.PortInformation.ContainsKey(this.DefaultPortName))
                {
                    return this.PortInformation[this.DefaultPortName].EndCondition;
                }

                return null;
            }
        }

        /// <summary>
        /// Looks up the end condition of a named port. A null or empty name, a missing dictionary
        /// or an unknown port all give null.
        /// </summary>
        public string GetPortEndType(string portName)
        {
            if (!string.IsNullOrEmpty(portName) && this.PortInformation != null && this.PortInformation.ContainsKey(portName))
            {
                return this.PortInformation[portName].EndCondition;
            }

            return null;
        }

        public int ParentId
        {
            get { return this._parentId; }
            set { this._parentId = value; }
        }

        public int SubIdx
        {
            get { return this._subIdx; }
            set { this._subIdx = value; }
        }

        public bool IsBoltType
        {
            get { return this._isBoltType; }
        }

        public bool IsPrioritizeDefinitionPart
        {
            get { return this._isPrioritizeDefinitionPart; }
            set { this._isPrioritizeDefinitionPart = value; }
        }

        /// <summary>
        /// Unlike DefaultPortEndType, this does not check ContainsKey: the default port name must
        /// be a key of PortInformation, otherwise the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public ConnectedPortInformation ConnectedPort
        {
            get 
            {
                if (this.PortInformation != null && !string.IsNullOrWhiteSpace(this.DefaultPortName))
                {
                    return this.PortInformation[this.DefaultPortName];
                }

                return null;
            }
        }

        /// <summary>
        /// Uses the default port's diameter and unit. When there is no dictionary or no default
        /// port name, it returns the type's default value instead of calling PlantNominalDiameters.
        /// </summary>
        public override NominalDiameter GetNominalDiameter()
        {
            if (this.ConnectedPort != null)
            {
                return PlantNominalDiameters.GetNominalDiameterClass(this.ConnectedPort.NominalDiameter, this.ConnectedPort.NominalUnit).PlantNominalDiameter;
            }

            return default(NominalDiameter);
        }

        /// <summary>
        /// Shows null or empty class names and descriptions as empty text. For example, id 5, class
        /// "Flange" and a null description give the base text followed by ": 5 &lt;Flange&gt;
        /// &lt;&gt;".
        /// </summary>
        public override string ToString()
        {
            string s = "{0}: {1} <{2}> <{3}>";
            return string.Format(s, base.ToString(), this.Id, string.IsNullOrEmpty(this.ClassName) ? string.Empty : this.ClassName, string.IsNullOrEmpty(this.Description) ? string.Empty : this.Description);
        }
    }
}
