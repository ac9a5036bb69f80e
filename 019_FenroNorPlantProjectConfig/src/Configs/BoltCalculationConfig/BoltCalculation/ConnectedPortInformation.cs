/*
 * Holds the data of one port on a connected part: id and index within the connection, port name,
 * nominal diameter and unit, end condition, flange standard and thickness, pressure class, flange
 * offset, length unit and user length settings. Id, port index, name and flange thickness have
 * setters; every other value is fixed once the constructor has run. When the caller leaves out the
 * user lengths they are stored as -1, and the percent is stored as 100.
 */
using Autodesk.ProcessPower.P3dPartsManager;
using Autodesk.ProcessPower.PartsRepository;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculation
{
    public class ConnectedPortInformation
    {
        /// <summary>
        /// Id and port index start at -1, but the constructor always overwrites them with its
        /// arguments.
        /// </summary>
        private int _id = -1;
        private int _connectedPortIndex = -1;
        private string _portName;
        private readonly double _nominalDiameter = -1;
        private readonly string _nominalUnit;
        private readonly string _endCondition;
        private readonly string _flangeStd;
        private double _flangeThickness = -1;
        private readonly string _pressureClass;
        private readonly double _flangeOffset = -1;
        private readonly string _lengthUnit;
        /// <summary>
        /// These have no initializer because the constructor always assigns them; their -1 fallback
        /// comes from the optional parameters, unlike the 0 start used for user lengths in
        /// ConnectedPartCollection.
        /// </summary>
        private readonly double _userAddedLength;
        private readonly double _userDefinedLength;
        /// <summary>
        /// The initializer of 100 is always replaced by the constructor argument, whose own default
        /// is also 100.
        /// </summary>
        private readonly int _userDefinedBoltsPercentLengthAdd = 100;

        /// <summary>
        /// Stores every argument as given, with no range checks, so negative or -1 values pass
        /// through unchanged.
        /// </summary>
        public ConnectedPortInformation(int id, int connectedPortIndex, string portName, 
            double nominalDiameter, string nominalUnit, string endType, string flangeStd, double flangeThickness, string pressureClass, double flangeOffset, 
            string lengthUnit, double userAddedLength = -1, double userDefinedLength = -1, int userDefinedBoltsPercentLengthAdd = 100)
        {
            this._id = id;
            this._connectedPortIndex = connectedPortIndex;

            this._portName = portName;
            this._nominalDiameter = nominalDiameter;
            this._nominalUnit = nominalUnit;
            // The endType argument is stored as EndCondition, which ConnectedPartInformation
            // returns as a port's end type.
            this._endCondition = endType;
            this._flangeStd = flangeStd;
            this._flangeThickness = flangeThickness;
            this._pressureClass = pressureClass;
            this._flangeOffset = flangeOffset;
            this._lengthUnit = lengthUnit;

            this._userAddedLength = userAddedLength;
            this._userDefinedLength = userDefinedLength;
            this._userDefinedBoltsPercentLengthAdd = userDefinedBoltsPercentLengthAdd;
        }

        public int Id 
        { 
            get { return this._id; }
            set { this._id = value; }
        }

        public int ConnectedPortIndex 
        { 
            get { return this._connectedPortIndex; } 
            set { this._connectedPortIndex = value; } 
        }

        public string PortName
        {
            get { return this._portName; }
            set { this._portName = value; }
        }

        public double NominalDiameter 
        { 
            get { return this._nominalDiameter; }
        }

        public string NominalUnit 
        { 
            get { return this._nominalUnit; }
        }

        public string EndCondition 
        { 
            get { return this._endCondition; }
        }

        public string FlangeStd 
        { 
            get { return this._flangeStd; }
        }

        /// <summary>
        /// The only physical measure with a setter, so flange thickness can be corrected after the
        /// port is built while diameter and offset cannot.
        /// </summary>
        public double FlangeThickness 
        { 
            get { return this._flangeThickness; }
            set { this._flangeThickness = value; } 
        }

        public string PressureClass 
        { 
            get { return this._pressureClass; }
        }

        public double FlangeOffset 
        { 
            get { return this._flangeOffset; } 
        }

        public string LengthUnit 
        { 
            get { return this._lengthUnit; } 
        }

        public double UserAddedLength 
        {
            get { return this._userAddedLength; } 
        }

        public double UserDefinedLength 
        {
            get { return this._userDefinedLength; } 
        }

        public int UserDefinedBoltsPercentLengthAdd 
        {
            get { return this._userDefinedBoltsPercentLengthAdd; } 
        }
    }
}
