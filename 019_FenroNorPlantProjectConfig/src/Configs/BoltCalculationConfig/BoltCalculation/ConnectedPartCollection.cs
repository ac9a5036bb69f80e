/*
 * Holds the parts of one bolted connection as a list of ConnectedPartInformation, together with
 * the data the connection shares: ids, clamping and overall lengths, calculation method names,
 * nominal diameters with units, flange standard, pressure class, end types, spec names, bolt
 * counts and reference parts. Each value sits in its own field behind a plain getter and setter.
 * Most numeric fields start at -1 and most strings at null, so a reader can tell a value that was
 * never assigned from a real one. Errors are gathered through AddError, which creates the list on
 * first use and drops blank and duplicate messages, and HasErrors tells whether any were kept.
 * NominalDiameter converts the reference diameter and unit into the platform's nominal diameter
 * type each time it is read.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantProjectConfig.Utilities;
using DocumentFormat.OpenXml.Wordprocessing;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculation
{
    public class ConnectedPartCollection : List<ConnectedPartInformation>
    {
        /// <summary>
        /// Connection id; stays -1 unless set directly or through the int constructor.
        /// </summary>
        private int _id = -1;
        private int _secondId = -1;
        /// <summary>
        /// Clamping length; -1 means not yet assigned, as for the numbered clamping lengths below,
        /// which this class keeps apart from this one without deriving either from the other.
        /// </summary>
        private double _clampingLength = -1;
        private double _clampingLength1 = -1;
        private double _clampingLength2 = -1;
        private string _boltCalcMethod1 = null;
        private string _boltCalcMethod2 = null;
        private string _weightCalcMethod1 = null;
        private string _weightCalcMethod2 = null;
        private double _referenceNominalDiameter = -1;
        private string _referenceNominalUnit = null;
        private double _firstNominalDiameter = -1;
        private string _firstNominalUnit = null;
        private double _secondNominalDiameter = -1;
        private string _secondNominalUnit = null;
        private string _referenceFlangeStd = null;
        private string _localizedFlangeStd = null;
        private string _referenceFlangeStdOriginal = null;
        private string _referencePressureClass = null;
        private string _referenceLengthUnit = null;
        private string _firstEndType = null;
        private string _secondEndType = null;
        private string _projectLengthUnit = null;
        /// <summary>
        /// Unlike the other unit fields, which start null, the weight unit starts as "kg", so it
        /// has a value even when no caller sets it.
        /// </summary>
        private string _projectWeightUnit = "kg";
        private double _overallLength1 = -1;
        private double _overallLength2 = -1;
        private string _referenceJointName = null;
        private string _referenceJointNameOriginal = null;
        private bool _isLugSet = false;
        /// <summary>
        /// Both the order list and the keyed dictionary of bolt parts start null, and this class
        /// does not keep them in step with each other; whoever assigns them must do so.
        /// </summary>
        private List<string> _boltPartsForConnectionOrder = null;
        private Dictionary<string, List<BoltPartsPart>> _boltPartsForConnection = null;
        /// <summary>
        /// User lengths start at 0, while the explicit variants below start at -2, a value apart
        /// from both 0 and the -1 used elsewhere. The two percent fields start at 100.
        /// </summary>
        private double _userAddedLength = 0.0;
        private double _userDefinedLength = 0.0;
        private double _explicitUserAddedLength = -2.0;
        private double _explicitUserDefinedLength = -2.0;
        private int _userDefinedBoltsPercentLengthAdd = 100;
        private int _explicitUserDefinedBoltsPercentLengthAdd = 100;
        /// <summary>
        /// Stays null until the first accepted AddError call, so ErrorStrings can return null.
        /// </summary>
        private List<string> _errorStrings = null;
        /// <summary>
        /// ObjectId.Null until a connector object is assigned.
        /// </summary>
        private ObjectId _connectorObjectId = ObjectId.Null;
        private double _boltSymbolLength = -1;
        /// <summary>
        /// Bolt counts are held as doubles and start at 0, not at -1 like most other numbers here.
        /// </summary>
        private double _boltNumberInSet = 0.0;
        private double _boltNumberInSet1 = 0.0;
        private double _boltNumberInSet2 = 0.0;
        /// <summary>
        /// The three reference parts start null and are stored separately from the list, so they
        /// are not required to be entries of it.
        /// </summary>
        private ConnectedPartInformation _startReferencePart = null;
        private ConnectedPartInformation _endReferencePart = null;
        private ConnectedPartInformation _dataReferencePart = null;
        private string _specName = null;
        private string _firstSpecName = null;
        private string _secondSpecName = null;
        private bool _connectorNeedsReplace = false;

        /// <summary>
        /// Creates an empty list with every field at its initial value, including Id -1.
        /// </summary>
        public ConnectedPartCollection() : base()
        {
        }

        /// <summary>
        /// Sets only Id; every other field keeps its initial value.
        /// </summary>
        public ConnectedPartCollection(int id) : base()
        {
            this.Id = id;
        }

        /// <summary>
        /// List&lt;T&gt;(IEnumerable) copies the source's entries, which are references to the same
        /// ConnectedPartInformation objects. None of the fields are copied, so the new collection
        /// has Id -1, no errors and null reference parts.
        /// </summary>
        public ConnectedPartCollection(ConnectedPartCollection source) : base(source)
        {
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int SecondId
        {
            get { return _secondId; }
            set { _secondId = value; }
        }

        public double ClampingLength
        {
            get { return _clampingLength; }
            set { _clampingLength = value; }
        }

        public double ClampingLength1
        {
            get { return _clampingLength1; }
            set { _clampingLength1 = value; }
        }

        public double ClampingLength2
        {
            get { return _clampingLength2; }
            set { _clampingLength2 = value; }
        }

        public double OverallLength1
        {
            get { return this._overallLength1; }
            set { this._overallLength1 = value; }
        }

        public double OverallLength2
        {
            get { return this._overallLength2; }
            set { this._overallLength2 = value; }
        }

        public string BoltCalcMethod1
        {
            get { return this._boltCalcMethod1; }
            set { this._boltCalcMethod1 = value; }
        }

        public string BoltCalcMethod2
        {
            get { return this._boltCalcMethod2; }
            set { this._boltCalcMethod2 = value; }
        }

        public string WeightCalcMethod1
        {
            get { return this._weightCalcMethod1; }
            set { this._weightCalcMethod1 = value; }
        }

        public string WeightCalcMethod2
        {
            get { return this._weightCalcMethod2; }
            set { this._weightCalcMethod2 = value; }
        }

        public double ReferenceNominalDiameter
        {
            get { return this._referenceNominalDiameter; }
            set { this._referenceNominalDiameter = value; }
        }

        public string ReferenceNominalUnit
        {
            get { return this._referenceNominalUnit; }
            set { this._referenceNominalUnit = value; }
        }

        public double FirstNominalDiameter
        {
            get { return this._firstNominalDiameter; }
            set { this._firstNominalDiameter = value; }
        }

        public string FirstNominalUnit
        {
            get { return this._firstNominalUnit; }
            set { this._firstNominalUnit = value; }
        }

        public double SecondNominalDiameter
        {
            get { return this._secondNominalDiameter; }
            set { this._secondNominalDiameter = value; }
        }

        public string SecondNominalUnit
        {
            get { return this._secondNominalUnit; }
            set { this._secondNominalUnit = value; }
        }

        public string ReferenceFlangeStd
        {
            get { return this._referenceFlangeStd; }
            set { this._referenceFlangeStd = value; }
        }

        public string ReferenceFlangeStdOriginal
        {
            get { return this._referenceFlangeStdOriginal; }
            set { this._referenceFlangeStdOriginal = value; }
        }

        public string LocalizedFlangeStd
        {
            get { return this._localizedFlangeStd; }
            set { this._localizedFlangeStd = value; }
        }

        public string ReferencePressureClass
        {
            get { return this._referencePressureClass; }
            set { this._referencePressureClass = value; }
        }

        public string ReferenceLengthUnit
        {
            get { return this._referenceLengthUnit; }
            set { this._referenceLengthUnit = value; }
        }

        public string ProjectLengthUnit
        {
            get { return this._projectLengthUnit; }
            set { this._projectLengthUnit = value; }
        }

        public string ProjectWeightUnit
        {
            get { return this._projectWeightUnit; }
            set { this._projectWeightUnit = value; }
        }

        public string FirstEndType
        {
            get { return this._firstEndType; }
            set { this._firstEndType = value; }
        }

        public string SecondEndType
        {
            get { return this._secondEndType; }
            set { this._secondEndType = value; }
        }

        public string ReferenceJointName
        {
            get { return this._referenceJointName; }
            set { this._referenceJointName = value; }
        }

        public string ReferenceJointNameOriginal
        {
            get { return this._referenceJointNameOriginal; }
            set { this._referenceJointNameOriginal = value; }
        }

        public bool IsLugSet
        {
            get { return this._isLugSet; }
            set { this._isLugSet = value; }
        }

        public List<string> BoltPartsForConnectionOrder
        {
            get { return this._boltPartsForConnectionOrder; }
            set { this._boltPartsForConnectionOrder = value; }
        }

        public Dictionary<string, List<BoltPartsPart>> BoltPartsForConnection
        {
            get { return this._boltPartsForConnection; }
            set { this._boltPartsForConnection = value; }
        }

        /// <summary>
        /// Ignores null, empty and whitespace-only messages and creates the error list only when
        /// the first real message arrives. Duplicates are checked with List.Contains, which
        /// compares strings exactly and case-sensitively: adding "Missing flange" twice keeps one
        /// entry, but "missing flange" is stored as a second one.
        /// </summary>
        public void AddError(string errorStr)
        {
            if (!string.IsNullOrWhiteSpace(errorStr))
            {
                if (this._errorStrings == null)
                {
                    this._errorStrings = new List<string>();
                }

                if (!this._errorStrings.Contains(errorStr))
                {
                    this._errorStrings.Add(errorStr);
                }
            }
        }

        /// <summary>
        /// Returns the live list, or null before any error was accepted, so callers should check
        /// HasErrors or test for null before they enumerate it.
        /// </summary>
        public List<string> ErrorStrings
        {
            get { return this._errorStrings; }
        }

        /// <summary>
        /// True only when the list exists and holds at least one message; false both before the
        /// first AddError call and after only blank messages were passed.
        /// </summary>
        public bool HasErrors
        {
            get { return this.ErrorStrings != null && this.ErrorStrings.Count > 0; }
        }

        public double UserAddedLength
        {
            get { return this._userAddedLength; }
            set { this._userAddedLength = value; }
        }

        public double UserDefinedLength
        {
            get { return this._userDefinedLength; }
            set { this._userDefinedLength = value; }
        }

        public int UserDefinedBoltsPercentLengthAdd
        {
            get { return this._userDefinedBoltsPercentLengthAdd; }
            set { this._userDefinedBoltsPercentLengthAdd = value; }
        }

        public double ExplicitUserAddedLength
        {
            get { return this._explicitUserAddedLength; }
            set { this._explicitUserAddedLength = value; }
        }

        public double ExplicitUserDefinedLength
        {
            get { return this._explicitUserDefinedLength; }
            set { this._explicitUserDefinedLength = value; }
        }

        public int ExplicitUserDefinedBoltsPercentLengthAdd
        {
            get { return this._explicitUserDefinedBoltsPercentLengthAdd; }
            set { this._explicitUserDefinedBoltsPercentLengthAdd = value; }
        }

        public ObjectId ConnectorObjectId
        {
            get { return this._connectorObjectId; }
            set { this._connectorObjectId = value; }
        }

        public string SpecName
        {
            get { return this._specName; }
            set { this._specName = value; }
        }

        public string FirstSpecName
        {
            get { return this._firstSpecName; }
            set { this._firstSpecName = value; }
        }

        public string SecondSpecName
        {
            get { return this._secondSpecName; }
            set { this._secondSpecName = value; }
        }

        /// <summary>
        /// Computed on every read from ReferenceNominalDiameter and ReferenceNominalUnit through
        /// PlantNominalDiameters, with no caching, so a change to either reference value shows up
        /// on the next read.
        /// </summary>
        public Autodesk.ProcessPower.PartsRepository.NominalDiameter NominalDiameter
        {
            get { return PlantNominalDiameters.GetNominalDiameterClass(this.ReferenceNominalDiameter, this.ReferenceNominalUnit).PlantNominalDiameter; }
        }

        public double BoltNumberInSet
        {
            get { return this._boltNumberInSet; }
            set { this._boltNumberInSet = value; }
        }

        public double BoltNumberInSet1
        {
            get { return this._boltNumberInSet1; }
            set { this._boltNumberInSet1 = value; }
        }

        public double BoltNumberInSet2
        {
            get { return this._boltNumberInSet2; }
            set { this._boltNumberInSet2 = value; }
        }

        public double BoltSymbolLength
        {
            get { return _boltSymbolLength; }
            set { _boltSymbolLength = value; }
        }

        public ConnectedPartInformation StartReferencePart
        {
            get { return this._startReferencePart; }
            set { this._startReferencePart = value; }
        }

        public ConnectedPartInformation EndReferencePart
        {
            get { return this._endReferencePart; }
            set { this._endReferencePart = value; }
        }

        public ConnectedPartInformation DataReferencePart
        {
            get { return this._dataReferencePart; }
            set { this._dataReferencePart = value; }
        }

        public bool ConnectorNeedsReplace
        {
            get { return this._connectorNeedsReplace; }
            set { this._connectorNeedsReplace = value; }
        }
    }
}
