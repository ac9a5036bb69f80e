/*
 * Models one bolt part of a bolt set, the leaf under a nominal diameter in a tree that runs spec,
 * flange standard, joint, pressure class, diameter, part. Its values sit in a list of property
 * objects, built from a table row or copied from another part, and the named accessors go through
 * the string indexer. When spec linking is on and a property is flagged as linked, that indexer
 * swaps in the value of the matching BoltSet spec part. Edits are measured against a cloned
 * SaveCopy and the new, deleted and fresh-added flags, and ApplyChanges writes them out before
 * Reset commits them.
 */
using Autodesk.ProcessPower.PnP3dObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Collections.Specialized;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts
{
    /// <summary>
    /// A part node of the bolt parts tree, created with class type Part and always owned by a
    /// BoltPartsDiameter.
    /// </summary>
    public class BoltPartsPart : BoltPartsBase
    {
        #region Fields
        /// <summary>
        /// Typed owner of this part; every lookup of the spec, flange standard, joint or pressure
        /// class walks upward from here.
        /// </summary>
        private BoltPartsDiameter _parent = null;

        /// <summary>
        /// Backing value for PartType; the setter also mirrors it into the "PartType" property
        /// object, so both stay equal while set through the property.
        /// </summary>
        private string _partType;
        /// <summary>
        /// Messages gathered by AddError, joined with newlines; any non-empty text makes the part
        /// report errors.
        /// </summary>
        private string _boltPartsPartErrorText = null;

        /// <summary>
        /// Snapshot made by Clone; IsChanged compares the live part against it with the overloaded
        /// inequality operator.
        /// </summary>
        private BoltPartsPart _saveCopy;

        /// <summary>
        /// A copy of the parent's diameter taken at construction; later changes to the parent only
        /// reach it through the setter.
        /// </summary>
        private double _nominalDiameter;
        /// <summary>
        /// Backing flags returned by the GetIs... overrides; ApplyChanges and Reset capture and put
        /// these back around work that touches the property objects.
        /// </summary>
        private bool _isDeleted;
        private bool _isFreshAdded;
        private bool _isNew;
        /// <summary>
        /// Filled on first read of BoltPartPropertyNames and kept for the life of this instance.
        /// </summary>
        private List<string> _boltPartPropertyNames = null;

        #region SpecLink
        /// <summary>
        /// Created on first read of BoltPartsPartSpecLnk; holds the per-property spec link flags.
        /// </summary>
        private BoltPartsPartSpecLink _boltPartsPartSpecLnk = null;
        /// <summary>
        /// Suffix for indexer keys that asks for the stored local property object, bypassing spec
        /// substitution; "Weight|NoSpecLnk" reads the stored "Weight" object.
        /// </summary>
        public const string NoSpecLinkMarker = "|NoSpecLnk";
        #endregion

        #region Properties
        /// <summary>
        /// The part's own property objects; the getter never returns null, it creates an empty list
        /// instead.
        /// </summary>
        private List<CategorizedPropertyObject> _propertiesList = null;
        /// <summary>
        /// Backing list for SingleBoltPartsPropertiesFromSpec, created empty on first read.
        /// </summary>
        private List<CategorizedPropertyObject> _propertiesListFromSpec = null;

        #region SpecLink
        /// <summary>
        /// Cached spec part for this part's place in the tree; only a successful lookup is kept.
        /// </summary>
        private BoltSpecPartValues _specPartValues = null;
        /// <summary>
        /// Generation the cache was fetched under; starting at -1 makes it differ from the initial
        /// shared generation of 0.
        /// </summary>
        private int _specPartValuesGeneration = -1;
        #endregion

        /// <summary>
        /// Shallow snapshot of the property list taken by CollectionSave and restored by
        /// CollectionReset; it holds the same objects, not copies.
        /// </summary>
        private List<CategorizedPropertyObject> _propertiesListSave = null;
        /// <summary>
        /// Synthetic PartFamilyId property, created once per instance by the indexer with a fresh
        /// random Guid.
        /// </summary>
        private CategorizedPropertyObject _partFamilyId = null;

        /// <summary>
        /// Pulls the value after "SKEY=" up to the next comma or whitespace, ignoring case; in
        /// "TYPE=T1, SKEY=K1" it yields "K1".
        /// </summary>
        private Regex _isoSKeyRegex = new Regex("SKEY=(?<SKey>[^,\\s]*)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Same pattern for "TYPE="; in "TYPE=T1, SKEY=K1" it yields "T1".
        /// </summary>
        private Regex _isoTypeRegex = new Regex("TYPE=(?<Type>[^,\\s]*)", RegexOptions.IgnoreCase);
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Builds a part from a ready property list, which it adopts as is; Clone and Copy use this
        /// path. The list must hold PartType, Guid and Parent objects, or the assignments below
        /// throw. The default guid argument is Guid.Empty.
        /// </summary>
        public BoltPartsPart(BoltPartsDiameter parent, string partType, List<CategorizedPropertyObject> properties, Guid guid = new Guid(), bool isDeleted = false, bool isNewAdd = false) :
            base(BoltPartsClassType.Part, parent, string.Empty, guid)
        {
            // Set first, because the name lookup, DataHandler and spec link checks below all reach
            // through Parent.
            _parent = parent;
            _nominalDiameter = parent.NominalDiameter;

            // Must come before PartType, whose setter writes into the "PartType" object found in
            // this list.
            SingleBoltPartsProperties = properties;
            PartType = partType;

            // The base was given an empty name; the display name can only be built once PartType
            // and the other set values exist.
            Name = GetDisplayName();

            // Stamps the node's own Guid and its parent's Guid into the property objects, so a
            // later row write carries them.
            this["Guid"].ValueObject = Guid;
            this["Parent"].ValueObject = Parent.Guid;

            // Refreshes the link flag on each property; unless isNewAdd is set, it also makes each
            // object's save copy, so the refreshed flags do not count as edits.
            UpdateIsLinkedWithSpec(isNewAdd);
        }

        /// <summary>
        /// Builds a part from a row shaped like the BoltPartDefinitions table. Each column either
        /// becomes a property object or, when its name ends in "_Link", sets the spec link flag of
        /// the property named before that suffix.
        /// </summary>
        public BoltPartsPart(BoltPartsDiameter parent, string partType, DataRow dataRow, Guid guid = new Guid(), bool isDeleted = false, bool isNew = false, bool makeSave = true) :
            base(BoltPartsClassType.Part, parent, string.Empty, guid)
        {
            _parent = parent;
            _nominalDiameter = parent.NominalDiameter;

            // Collected separately and only assigned at the end, so during the loop the part's own
            // list is still empty.
            List<CategorizedPropertyObject> singleBoltsPartsProperties = new List<CategorizedPropertyObject>();
            foreach (DataColumn column in dataRow.Table.Columns)
            {
                if (!column.ColumnName.EndsWith("_Link"))
                {
                    string property = column.ColumnName;
                    // The row's key columns are stored under the names the rest of the class uses:
                    // BoltPartDefinitionGuid becomes Guid and NominalDiameterGuid becomes Parent.
                    if (column.ColumnName == "BoltPartDefinitionGuid")
                    {
                        property = "Guid";
                    }
                    else if (column.ColumnName == "NominalDiameterGuid")
                    {
                        property = "Parent";
                    }
                    else if (!BoltPartPropertyNames.Contains(property))
                    {
                        // Columns that are neither key columns nor known part properties are
                        // dropped.
                        continue;
                    }

                    // Properties not listed in PropertyGroups, or mapped to an empty group, fall
                    // into "BoltGroup_Global".
                    string group = null;
                    if (PropertyGroups.ContainsKey(property))
                    {
                        group = PropertyGroups[property];
                    }
                    if (string.IsNullOrEmpty(group))
                    {
                        group = "BoltGroup_Global";
                    }

                    string groupDisplayName = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName(group);
                    // The trailing space appended here is trimmed again when the part is turned
                    // into a CategorizedProperty list.
                    string propertyDisplayName = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName(property) + " ";

                    string description = string.Empty;
                    // Taken as stored, so a database null arrives as DBNull.Value, which the
                    // numeric getters later treat as 0.
                    object value = dataRow[column.ColumnName];

                    // The full CLR type name, such as "System.String" for a text column.
                    string typeString = column.DataType.ToString();
                    string valueMap = null;
                    string editValueMap = null;
                    // The link flag is read now, so a property whose "_Link" column comes later in
                    // the row keeps the flag it had at this point.
                    CategorizedPropertyObject propertyObject = new CategorizedPropertyObject(group, groupDisplayName, property, propertyDisplayName, description, value, IsLinkedWithSpec(property), typeString, valueMap, editValueMap);

                    if (isNew && makeSave)
                    {
                        // Only new rows get a baseline here; a loaded row's property objects are
                        // left without one at this step.
                        propertyObject.SaveCopy = propertyObject?.Clone();
                    }

                    propertyObject.IsNew = isNew;

                    singleBoltsPartsProperties.Add(propertyObject);
                }
                else
                {
                    // "Weight_Link" names the property "Weight"; a link column for an unknown
                    // property is ignored.
                    string property = column.ColumnName.Replace("_Link", string.Empty);
                    if (BoltPartPropertyNames.Contains(property))
                    {
                        object linkValue = dataRow[column.ColumnName];
                        // A null or DBNull link value leaves the spec link object's current flag
                        // untouched.
                        if (linkValue != null && linkValue != DBNull.Value)
                        {
                            // Convert.ToBoolean accepts, for example, true, 1 or "True".
                            bool isLinkedWithSpec = Convert.ToBoolean(linkValue);
                            if (IsLinkedWithSpec(property) != isLinkedWithSpec)
                            {
                                // While the list is still empty, only the spec link object records
                                // the change; the lookups inside find no property objects yet.
                                SetIsLinkedWithSpec(property, isLinkedWithSpec);
                            }
                        }
                    }
                }
            }

            // Replaces the list wholesale; PartType below needs a "PartType" column in the row to
            // have produced its object.
            SingleBoltPartsProperties = singleBoltsPartsProperties;
            PartType = partType;

            Name = GetDisplayName();

            // Overwrites whatever the row held with this node's Guid and its parent's Guid.
            this["Guid"].ValueObject = Guid;
            this["Parent"].ValueObject = Parent.Guid;

            // After setting all values
            if (isNew && makeSave)
            {
                // Taken after all values are set, so the snapshot matches the loaded state.
                SaveCopy = this.Clone();
            }

            IsNew = isNew;
            // Set on the field directly, so unlike SetIsDeleted this does not reach the property
            // objects.
            _isDeleted = isDeleted;
        }
        #endregion

        #region Properties
        public BoltPartsDiameter Parent
        {
            get { return _parent; }
        }

        public DataHandler.DataHandler DataHandler
        {
            get { return Parent.DataHandler; }
        }

        /// <summary>
        /// Column names of the BoltPartDefinitions table plus the two renamed key properties "Guid"
        /// and "Parent"; the DataRow constructor filters columns against this list.
        /// </summary>
        public List<string> BoltPartPropertyNames
        {
            get
            {
                if (_boltPartPropertyNames == null)
                {
                    _boltPartPropertyNames = DataHandler.GetTableColumnNames("BoltPartDefinitions", true);
                    _boltPartPropertyNames.Add("Guid");
                    _boltPartPropertyNames.Add("Parent");
                }
                return _boltPartPropertyNames;
            }
        }

        /// <summary>
        /// Re-reads each property's link flag from the spec link object. Skipped entirely while the
        /// shared IsCopying flag is set, so copies are not touched mid-copy.
        /// </summary>
        public void UpdateIsLinkedWithSpec(bool isNewAdd = false)
        {
            if (BoltPartsBase.IsCopying)
            {
                return;
            }

            foreach (CategorizedPropertyObject o in SingleBoltPartsProperties)
            {
                o.IsLinkedWithSpec = IsLinkedWithSpec(o.PropertyName);
                if (!isNewAdd)
                {
                    // Baselines each object after the flag change, so the refresh itself does not
                    // show up as a pending edit.
                    o?.MakeSaveCopy();
                }
            }
        }
        /// <summary>
        /// With PartType "Stud", NumberInSet 4, ShortDescription "Stud bolt", BoltSize "M16" and
        /// standard "STD-A" this gives "Stud: 4x Stud bolt M16, STD-A". Values come through the
        /// indexer, so linked ones show the spec's value.
        /// </summary>
        public override string GetDisplayName()
        {
            return $"{PartType}: {NumberInSet}x {ShortDescription} {BoltSize}, {BoltStandard}";
        }

        public double NominalDiameter
        {
            get { return _nominalDiameter; }
            set { _nominalDiameter = value; }
        }
        /// <summary>
        /// The getter returns the field, not the indexer value, so PartType is never replaced by a
        /// spec value.
        /// </summary>
        public string PartType
        {
            get { return _partType; }
            set
            {
                _partType = value;
                this["PartType"].ValueObject = value;
            }
        }
        /// <summary>
        /// Looks up the length standard settings for this part type; SetValue allows the result to
        /// be null.
        /// </summary>
        private BoltLengthStandardsPartType BoltLengthStandardsPartType
        {
            get
            {
                return BoltParts.BoltCalculationSettings.BoltLengthStandards[PartType];
            }
        }

        /// <summary>
        /// Stored under "BoltCompatibleStd"; reads go through the indexer and so can return a
        /// spec-linked value.
        /// </summary>
        public string BoltStandard
        {
            get { return this["BoltCompatibleStd"].Value; }
            set { this["BoltCompatibleStd"].ValueObject = value; }
        }
        public string BoltSize
        {
            get { return this["BoltSize"].Value; }
            set { this["BoltSize"].ValueObject = value; }
        }
        /// <summary>
        /// Null or DBNull gives 0; a value such as "4" converts to 4, while non-numeric text
        /// throws.
        /// </summary>
        public int NumberInSet
        {
            get { return Convert.ToInt32(this["NumberInSet"].ValueObject != null && this["NumberInSet"].ValueObject != DBNull.Value ? this["NumberInSet"].ValueObject : 0); }
            set { this["NumberInSet"].ValueObject = value; }
        }
        public string ShortDescription
        {
            get { return this["ShortDescription"].Value; }
            set { this["ShortDescription"].ValueObject = value; }
        }
        public string PartFamilyLongDesc
        {
            get { return this["PartFamilyLongDesc"].Value; }
            set { this["PartFamilyLongDesc"].ValueObject = value; }
        }
        public string PartSizeLongDesc
        {
            get { return this["PartSizeLongDesc"].Value; }
            set { this["PartSizeLongDesc"].ValueObject = value; }
        }
        public double Length
        {
            get { return Convert.ToDouble(this["Length"].ValueObject != null && this["Length"].ValueObject != DBNull.Value ? this["Length"].ValueObject : 0); }
            set { this["Length"].ValueObject = value; }
        }
        /// <summary>
        /// When no unit is stored, the read itself writes the project unit into the property object
        /// and returns it.
        /// </summary>
        public string LengthUnit
        {
            get
            {
                string lengthUnit = ProjectUtils.ProjectUnit;
                if (this["LengthUnit"].ValueObject != null && this["LengthUnit"].ValueObject != DBNull.Value)
                {
                    lengthUnit = this["LengthUnit"].ValueObject.ToString();
                }
                else
                {
                    this["LengthUnit"].ValueObject = lengthUnit;
                }
                return lengthUnit;
            }
            set { this["LengthUnit"].ValueObject = value; }
        }
        public double Weight
        {
            get
            {
                return Convert.ToDouble(this["Weight"].ValueObject != null && this["Weight"].ValueObject != DBNull.Value ? this["Weight"].ValueObject : 0);
            }
            set { this["Weight"].ValueObject = value; }
        }
        /// <summary>
        /// Like LengthUnit, but the default written on read is "kg".
        /// </summary>
        public string WeightUnit
        {
            get
            {
                string weightUnit = "kg";
                if (this["WeightUnit"].ValueObject != null && this["WeightUnit"].ValueObject != DBNull.Value)
                {
                    weightUnit = this["WeightUnit"].ValueObject.ToString();
                }
                else
                {
                    this["WeightUnit"].ValueObject = weightUnit;
                }
                return weightUnit;
            }
            set { this["WeightUnit"].ValueObject = value; }
        }

        #region SpecLink
        /// <summary>
        /// The getter creates the link object through the setter, so the first read also refreshes
        /// every property's link flag.
        /// </summary>
        public BoltPartsPartSpecLink BoltPartsPartSpecLnk
        {
            get
            {
                if (_boltPartsPartSpecLnk == null)
                {
                    BoltPartsPartSpecLnk = new BoltPartsPartSpecLink(this, null, null, true);
                }
                return _boltPartsPartSpecLnk;
            }
            set
            {
                _boltPartsPartSpecLnk = value;

                // Flags are left alone while copying, matching UpdateIsLinkedWithSpec.
                if (!BoltPartsBase.IsCopying)
                {
                    foreach (CategorizedPropertyObject o in SingleBoltPartsProperties)
                    {
                        o.IsLinkedWithSpec = IsLinkedWithSpec(o.PropertyName);
                    }
                }
            }
        }
        /// <summary>
        /// Answers from the spec link object, creating it on first use.
        /// </summary>
        public bool IsLinkedWithSpec(string propertyName)
        {
            return BoltPartsPartSpecLnk[propertyName];
        }

        /// <summary>
        /// Keeps three places in step: the stored object (reached through the marker key, bypassing
        /// spec substitution), the object the normal indexer returns, and the spec link object.
        /// Missing properties are skipped by the null checks.
        /// </summary>
        public void SetIsLinkedWithSpec(string propertyName, bool isLinked)
        {
            if (this[propertyName + NoSpecLinkMarker] != null)
            {
                this[propertyName + NoSpecLinkMarker].IsLinkedWithSpec = isLinked;
            }
            if (this[propertyName] != null)
            {
                this[propertyName].IsLinkedWithSpec = isLinked;
            }
            BoltPartsPartSpecLnk[propertyName] = isLinked;
        }

        /// <summary>
        /// True only when the UseSpecLink setting is on and the owning spec, five levels up, has a
        /// name that is not blank, differs from the default spec name, and appears in the project's
        /// spec list.
        /// </summary>
        public bool UseLinkedWithSpec()
        {
            if (SettingsManager.Instance.BoltCalculationData.Settings.UseSpecLink)
            {
                // Parent chain: diameter, pressure class, joint, flange standard, spec.
                string specName = Parent.Parent.Parent.Parent.Parent.SpecName;
                if (!string.IsNullOrWhiteSpace(specName) && specName != BoltPartsSpec.DefaultSpecName)
                {
                    return BoltParts.ProjectSpecsList.ContainsKey(specName);
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// True maps to -1, which prints "L" for [Length]; false maps to 0, which prints "0".
        /// </summary>
        public string GetEvaluatedLongDescription(string expression, bool useDummyLength = false)
        {
            return GetEvaluatedLongDescription(expression, useDummyLength ? -1 : 0);
        }

        /// <summary>
        /// Replaces each [Property] of the expression with the part's value of that property;
        /// [Length] takes the given length, where a negative length gives the placeholder "L".
        /// Unknown properties are left as written.
        /// </summary>
        public string GetEvaluatedLongDescription(string expression, double length)
        {
            if (string.IsNullOrEmpty(expression))
            {
                return expression;
            }
            // With ShortDescription "Stud" and BoltSize "M16", the expression "[ShortDescription]
            // [BoltSize] x [Length]" at length 90 gives "Stud M16 x 90", and at -1 it gives "Stud
            // M16 x L".
            return Regex.Replace(expression, @"\[(?<name>[^\]]+)\]", match =>
            {
                string name = match.Groups["name"].Value;
                if (name.Equals("Length", StringComparison.OrdinalIgnoreCase))
                {
                    // Only "Length" is matched without regard to case; every other name must match
                    // its key exactly.
                    return length < 0 ? "L" : length.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                // The two-argument indexer also resolves tree values such as PressureClass or
                // Spec, besides the part's own properties.
                object value = this[name, true];
                // Formatted with the current culture, so 12.5 can print as "12,5"; a null or
                // DBNull value keeps the bracketed text.
                return value == null || value == DBNull.Value ? match.Value : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
            });
        }

        /// <summary>
        /// Routes an edit of one property. Unless dontUseUpdateIntelligence is set, NumberInSet and
        /// BoltSize get special handling and return early; every other property, and every property
        /// when the flag is set, is written straight through the indexer.
        /// </summary>
        public void SetValue(string boltCompatibleStdProperty, object value, bool dontUseUpdateIntelligence = false)
        {
            // Check, if UpdateNumbersInSet has to be invoked
            if (!dontUseUpdateIntelligence)
            {
                switch (boltCompatibleStdProperty)
                {
                    case "NumberInSet":
                        int numberInSet = NumberInSet;
                        // The new value must convert to an int, otherwise this throws before
                        // anything changes.
                        int newValue = Convert.ToInt32(value);
                        if (numberInSet != newValue)
                        {
                            var b = BoltLengthStandardsPartType;
                            if (b != null && b.IsBoltClass)
                            {
                                // Only be interested in a change of the quantity, when PartType is associated
                                // with a regular BoltClass/-Size definition
                                Parent.UpdateNumbersInSet(newValue, numberInSet);
                                // For a bolt-class part type the parent handles the change; a move
                                // from 4 to 8 calls UpdateNumbersInSet(8, 4), and this method sets
                                // nothing itself.
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                        // Reached when the part type has no length standard entry or is not a bolt
                        // class, so the count is set on this part only.
                        NumberInSet = newValue;
                        return;
                    case "BoltSize":
                        string oldBoltSize = BoltSize;
                        // The value must not be null, since ToString is called on it.
                        string newBoltSize = value.ToString();
                        if (oldBoltSize != newBoltSize)
                        {
                            // BoltSize has been changed, so it is applied
                            // to all parts of this diameter
                            foreach (var part in Parent.SingleBoltParts)
                            {
                                part.BoltSize = newBoltSize;
                            }
                        }
                        return;
                }
            }

            // Finally we come to the default setter
            this[boltCompatibleStdProperty].ValueObject = value;
        }
        #endregion

        #region Load, Save, Copy, ApplyChanges
        #region BoltPartsPart implement
        public override bool GetIsDeleted()
        {
            return _isDeleted;
        }
        /// <summary>
        /// Clearing the flag also clears it on the parent diameter, passing false as its second
        /// argument; setting it leaves the parent alone. With forAllChildren the flag is copied to
        /// each property object.
        /// </summary>
        public override void SetIsDeleted(bool isDeleted, bool forAllChildren = true)
        {
            _isDeleted = isDeleted;
            if (!_isDeleted)
            {
                _parent.SetIsDeleted(isDeleted, false);
            }

            if (forAllChildren)
            {
                if (SingleBoltPartsProperties != null)
                {
                    foreach (CategorizedPropertyObject o in SingleBoltPartsProperties)
                    {
                        o.IsDeleted = isDeleted;
                    }
                }
            }
        }
        /// <summary>
        /// True when the part counts as deleted or, if not, when any of its property objects is
        /// deleted.
        /// </summary>
        public override bool GetHasDeleted()
        {
            if (!IsDeleted)
            {
                if (SingleBoltPartsProperties != null)
                {
                    List<CategorizedPropertyObject> deleted = (from CategorizedPropertyObject o
                                                               in SingleBoltPartsProperties
                                                               where o.IsDeleted
                                                               select o).ToList();
                    return deleted.Count > 0;
                }
                return false;
            }
            return IsDeleted;
        }

        public override bool GetIsFreshAdded()
        {
            return _isFreshAdded;
        }
        /// <summary>
        /// Also copies the flag to every property object.
        /// </summary>
        public override void SetIsFreshAdded(bool isFreshAdded)
        {
            _isFreshAdded = isFreshAdded;

            if (SingleBoltPartsProperties != null)
            {
                foreach (CategorizedPropertyObject o in SingleBoltPartsProperties)
                {
                    o.IsFreshAdded = isFreshAdded;
                }
            }
        }

        public override bool GetIsNew()
        {
            return _isNew;
        }
        /// <summary>
        /// Also copies the flag to every property object.
        /// </summary>
        public override void SetIsNew(bool isNew)
        {
            _isNew = isNew;

            if (SingleBoltPartsProperties != null)
            {
                foreach (CategorizedPropertyObject o in SingleBoltPartsProperties)
                {
                    o.IsNew = isNew;
                }
            }
        }

        /// <summary>
        /// New alone or deleted alone counts as a change; new and deleted together, or neither,
        /// fall through to a comparison with SaveCopy. Without a SaveCopy the part then counts as
        /// unchanged.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                bool isChanged = ((!(IsNew && IsDeleted)) && (IsNew || IsDeleted));
                if (!isChanged)
                {
                    if (SaveCopy != null)
                    {
                        isChanged = this != SaveCopy;
                    }
                }
                return isChanged;
            }
        }

        /// <summary>
        /// Also true when only the spec link flags changed, which IsChanged does not see.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                return IsChanged || BoltPartsPartSpecLnk.HasChanges;
            }
        }

        /// <summary>
        /// "A" followed by "B" leaves the text "A", a newline, then "B".
        /// </summary>
        public void AddError(string message)
        {
            if (string.IsNullOrWhiteSpace(BoltPartsPartErrorText))
            {
                BoltPartsPartErrorText = message;
            }
            else
            {
                BoltPartsPartErrorText += Environment.NewLine + message;
            }
        }
        public string BoltPartsPartErrorText
        {
            get { return _boltPartsPartErrorText; }
            set { _boltPartsPartErrorText = value; }
        }
        public bool BoltPartsPartHasError
        {
            get
            {
                return !string.IsNullOrEmpty(BoltPartsPartErrorText);
            }
        }
        /// <summary>
        /// True on the part's own error text, otherwise when any property object that is not
        /// deleted has errors.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                var result = BoltPartsPartHasError;
                if (!result)
                {
                    if (SingleBoltPartsProperties != null)
                    {
                        List<CategorizedPropertyObject> errors = (from CategorizedPropertyObject o
                                                                  in SingleBoltPartsProperties
                                                                  where o.HasErrors && !o.IsDeleted
                                                                  select o).ToList();
                        return errors.Count > 0;
                    }
                }
                return result;
            }
        }
        public bool IsValid()
        {
            return !HasErrors;
        }

        /// <summary>
        /// Reports true while children are not loaded yet, so CopyChildren still copies; once
        /// loaded, an empty list reports false and CopyChildren returns null.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                if (!HasChildsLoaded)
                {
                    return true;
                }
                return SingleBoltPartsProperties != null && SingleBoltPartsProperties.Count > 0;
            }
        }

        /// <summary>
        /// A part has no child definitions, so nothing is ever contained.
        /// </summary>
        public override bool ContainsDefinition(BoltPartsBase definition)
        {
            return false;
        }

        /// <summary>
        /// CollectionReset first restores which objects are in the list, then the named values
        /// below are copied back one by one from SaveCopy into those objects. Order matters because
        /// the setters write into objects of the restored list.
        /// </summary>
        public void ResetChanges()
        {
            CollectionReset();

            if (SaveCopy != null)
            {
                Guid = SaveCopy.Guid;

                PartType = SaveCopy.PartType;
                BoltStandard = SaveCopy.BoltStandard;
                BoltSize = SaveCopy.BoltSize;
                NumberInSet = SaveCopy.NumberInSet;
                ShortDescription = SaveCopy.ShortDescription;
                PartFamilyLongDesc = SaveCopy.PartFamilyLongDesc;
                PartSizeLongDesc = SaveCopy.PartSizeLongDesc;

                IsRemovable = SaveCopy.IsRemovable;
                IsReadOnly = SaveCopy.IsReadOnly;
                IsHidden = SaveCopy.IsHidden;
                IsDeleted = SaveCopy.IsDeleted;
                IsNew = SaveCopy.IsNew;

                BoltPartsPartErrorText = SaveCopy.BoltPartsPartErrorText;
            }

            IsModified = false;
        }

        /// <summary>
        /// Takes a fresh snapshot and drops the list snapshot, so the next CollectionSave records
        /// the list as it is now.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone();
            SingleBoltPartsPropertiesSave = null;
        }

        public BoltPartsPart SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }
        /// <summary>
        /// Clone BoltPartsPart
        /// </summary>
        /// <returns>BoltPartsPart</returns>
        public BoltPartsPart Clone()
        {
            // The local shadows the property of the same name; it holds new copies of each
            // property object.
            List<CategorizedPropertyObject> SingleBoltPartsProperties = CopyChildren();

            // Keeps the same Guid and parent so Compare can match it against this part; the new
            // and deleted flags are not carried over.
            BoltPartsPart copy = new BoltPartsPart(Parent, PartType, SingleBoltPartsProperties, Guid, false)
            {
                IsRemovable = this.IsRemovable,
                IsReadOnly = this.IsReadOnly,
                IsHidden = this.IsHidden
            };
            return copy;
        }

        /// <summary>
        /// Makes a new part with a new Guid and IsNew set, under the given diameter or this part's
        /// own parent. The target diameter's property list is snapshotted first. isUpdated reports
        /// whether a copy was made.
        /// </summary>
        public BoltPartsPart Copy(out bool isUpdated, BoltPartsDiameter parent = null, bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
        {
            BoltPartsPart copy = null;
            if (parent == null)
            {
                parent = Parent;
            }
            parent.CollectionSave();
            bool keepGoing = true;
            if (keepGoing)
            {
                copy = new BoltPartsPart(parent, PartType, CopyChildren(), Guid.NewGuid(), false)
                {
                    IsRemovable = this.IsRemovable,
                    IsReadOnly = this.IsReadOnly,
                    IsHidden = this.IsHidden,
                    IsNew = true
                };
                checkDuplicates = false;
                replaceItem = false;
            }
            isUpdated = copy != null;
            if (isUpdated)
            {
                // Gives the copy another set of property copies and a copy of this part's spec
                // link object, after snapshotting the copy's current list.
                CopyChildren(copy, false, false, false);
            }
            return copy;
        }
        /// <summary>
        /// Only a BoltPartsDiameter can receive a part; for any other parent this returns null with
        /// isUpdated false. A made copy is appended to the diameter's parts.
        /// </summary>
        public override BoltPartsBase CopyTo(BoltPartsBase parent, out bool isUpdated, bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
        {
            isUpdated = false;
            BoltPartsPart copy = null;

            if (parent is BoltPartsDiameter d)
            {
                copy = Copy(out isUpdated, d, checkDuplicates, replaceItem, extendChildren);
                if (copy != null)
                {
                    d.SingleBoltParts.Add(copy);
                }
            }
            return copy;
        }

        #region Conversion
        /// <summary>
        /// Shared by all parts; its columns are built on the first call and then reused unchanged.
        /// </summary>
        static DataTable _partWorkDataTable = null;
        /// <summary>
        /// Shared by all parts; built from the first part converted and then returned as is.
        /// </summary>
        private static List<CategorizedProperty> _categorizedPropertiesList = null;

        /// <summary>
        /// Columns, in order: ClassType, Guid, seven columns whose names and types are copied from
        /// the parent's parts table with display-name captions, then IsReadOnly, IsNew, IsDeleted
        /// and IsFreshAdded.
        /// </summary>
        public static DataTable GetWorkDataTable(BoltPartsPart source)
        {
            if (_partWorkDataTable == null)
            {
                _partWorkDataTable = new DataTable();
                DataColumn column = new DataColumn("ClassType", typeof(BoltPartsClassType));
                _partWorkDataTable.Columns.Add(column);
                column = new DataColumn("Guid", typeof(Guid));
                _partWorkDataTable.Columns.Add(column);
                var column2 = source.Parent.BoltPartsPartsDataTable.Columns["PartType"];
                column = new DataColumn(column2.ColumnName, column2.DataType) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("PartType") };
                _partWorkDataTable.Columns.Add(column);
                column2 = source.Parent.BoltPartsPartsDataTable.Columns["BoltCompatibleStd"];
                column = new DataColumn(column2.ColumnName, column2.DataType) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("BoltCompatibleStd") };
                _partWorkDataTable.Columns.Add(column);
                column2 = source.Parent.BoltPartsPartsDataTable.Columns["BoltSize"];
                column = new DataColumn(column2.ColumnName, column2.DataType) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("BoltSize") };
                _partWorkDataTable.Columns.Add(column);
                column2 = source.Parent.BoltPartsPartsDataTable.Columns["NumberInSet"];
                column = new DataColumn(column2.ColumnName, column2.DataType) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("NumberInSet") };
                _partWorkDataTable.Columns.Add(column);
                column2 = source.Parent.BoltPartsPartsDataTable.Columns["ShortDescription"];
                column = new DataColumn(column2.ColumnName, column2.DataType) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("ShortDescription") };
                _partWorkDataTable.Columns.Add(column);
                column2 = source.Parent.BoltPartsPartsDataTable.Columns["PartFamilyLongDesc"];
                column = new DataColumn(column2.ColumnName, column2.DataType) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("PartFamilyLongDesc") };
                _partWorkDataTable.Columns.Add(column);
                column2 = source.Parent.BoltPartsPartsDataTable.Columns["PartSizeLongDesc"];
                column = new DataColumn(column2.ColumnName, column2.DataType) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("PartSizeLongDesc") };
                _partWorkDataTable.Columns.Add(column);

                column = new DataColumn("IsReadOnly", typeof(bool));
                _partWorkDataTable.Columns.Add(column);
                column = new DataColumn("IsNew", typeof(bool));
                _partWorkDataTable.Columns.Add(column);
                column = new DataColumn("IsDeleted", typeof(bool));
                _partWorkDataTable.Columns.Add(column);
                column = new DataColumn("IsFreshAdded", typeof(bool));
                _partWorkDataTable.Columns.Add(column);
            }
            return _partWorkDataTable;
        }

        public static explicit operator DataRow(BoltPartsPart source)
        {
            // NewRow gives a detached row; it is not added to the shared table.
            DataRow row = BoltPartsPart.GetWorkDataTable(source).NewRow();

            row["ClassType"] = source.ClassType;
            row["Guid"] = source.Guid;
            row["PartType"] = source.PartType;
            // Values come from the accessors, so spec-linked properties contribute their spec
            // value.
            row["BoltCompatibleStd"] = source.BoltStandard;
            row["BoltSize"] = source.BoltSize;
            row["NumberInSet"] = source.NumberInSet;
            row["ShortDescription"] = source.ShortDescription;
            row["PartFamilyLongDesc"] = source.PartFamilyLongDesc;
            row["PartSizeLongDesc"] = source.PartSizeLongDesc;
            row["IsReadOnly"] = source.IsReadOnly;
            row["IsNew"] = source.IsNew;
            row["IsDeleted"] = source.IsDeleted;
            row["IsFreshAdded"] = source.IsFreshAdded;

            return row;
        }

        /// <summary>
        /// Builds, once, the property descriptions used for this part type: every property of the
        /// source except the diameter's ignored names and the six listed here, then ten fixed
        /// entries for derived and tree values, all sorted by display name.
        /// </summary>
        public static explicit operator List<CategorizedProperty>(BoltPartsPart source)
        {
            if (_categorizedPropertiesList == null)
            {
                List<string> specOnlyProperties = new List<string>()
                {
                    "PartType",
                    "GasketStd",
                    "FlangeThickness",
                    "WallThickness",
                    "EngagementLength",
                    "Parent",
                };

                List<string> ignoredProperties = BoltPartsDiameter.IgnoreProperties.Concat(specOnlyProperties).ToList();

                _categorizedPropertiesList = new List<CategorizedProperty>();

                foreach (CategorizedPropertyObject o in source.SingleBoltPartsProperties)
                {
                    if (!ignoredProperties.Contains(o.ColumnName))
                    {
                        // Trimming removes the trailing space the DataRow constructor adds to
                        // display names.
                        _categorizedPropertiesList.Add(new CategorizedProperty(o.ColumnName, o.PropertyDisplayName.Trim(), null, null, false, o.Type));
                    }
                }
                _categorizedPropertiesList.Add(
                     new CategorizedProperty(
                        "LengthAsDecimal",
                         SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("LengthAsDecimal"),
                         null,
                         null,
                         false,
                         typeof(string))
                );
                _categorizedPropertiesList.Add(
                     new CategorizedProperty(
                        "LengthAsInch",
                         SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("LengthAsInch"),
                         null,
                         null,
                         false,
                         typeof(string))
                );
                _categorizedPropertiesList.Add(
                     new CategorizedProperty(
                        "LengthAsArchitectural",
                         SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("LengthAsArchitectural"),
                         null,
                         null,
                         false,
                         typeof(string))
                );
                _categorizedPropertiesList.Add(
                     new CategorizedProperty(
                        "FlangeStandard",
                         SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("FlangeStandard"),
                         null,
                         null,
                         false,
                         typeof(string))
                );
                _categorizedPropertiesList.Add(
                     new CategorizedProperty(
                        "IsBolt",
                         SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("IsBolt"),
                         null,
                         null,
                         false,
                         typeof(bool))
                );
                _categorizedPropertiesList.Add(
                     new CategorizedProperty(
                        "IsLugSet",
                         SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("IsLugSet"),
                         null,
                         null,
                         false,
                         typeof(bool))
                );
                _categorizedPropertiesList.Add(
                     new CategorizedProperty(
                        "NominalDiameter",
                         SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("NominalDiameter"),
                         null,
                         null,
                         false,
                         typeof(double))
                );
                _categorizedPropertiesList.Add(
                     new CategorizedProperty(
                        "NominalUnit",
                         SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("NominalUnit"),
                         null,
                         null,
                         false,
                         typeof(string))
                );
                _categorizedPropertiesList.Add(
                     new CategorizedProperty(
                        "NominalDiameterDisplay",
                         SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("NominalDiameterDisplay"),
                         null,
                         null,
                         false,
                         typeof(string))
                );
                _categorizedPropertiesList.Add(
                     new CategorizedProperty(
                        "PressureClass",
                         SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("PressureClass"),
                         null,
                         null,
                         false,
                         typeof(string))
                );

                Dictionary<string, string[]> sortDict = new Dictionary<string, string[]>();
                // Natural order on upper-cased names, so "Item2" sorts before "Item10" and case
                // does not matter.
                _categorizedPropertiesList.Sort(
                    delegate (CategorizedProperty x, CategorizedProperty y)
                    {
                        return StringUtils.NaturalCompare(x.DisplayName.ToUpper(), y.DisplayName.ToUpper(), sortDict);
                    }
                );
            }
            return _categorizedPropertiesList;
        }
        #endregion
        #region ApplyChanges
        /// <summary>
        /// Writes this part's pending changes, spec link first, then its row in the parent's parts
        /// table and the BoltPartDefinitions store. Both change checks are taken before anything is
        /// applied. The return value is HasChanges, even when nothing reached the store.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool hasChanges = HasChanges;
            bool isChanged = IsChanged;

            bool dbChanges = false;

            DataTable table = Parent.BoltPartsPartsDataTable;

            if (hasChanges)
            {
                bool bIsNew = _isNew;
                bool bIsFreshAdded = _isFreshAdded;
                bool bIsDeleted = _isDeleted;

                // A deleted part marks its spec link deleted too, so that link's own apply handles
                // its removal.
                if (_isDeleted)
                {
                    BoltPartsPartSpecLnk.IsDeleted = _isDeleted;
                }
                // The link's apply result is kept as its IsUpdated flag and also counted as a
                // store change.
                dbChanges |= BoltPartsPartSpecLnk.IsUpdated = BoltPartsPartSpecLnk.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);

                // Puts back the flags captured above, so the row write below works on the state
                // from before the link's apply.
                _isNew = bIsNew;
                _isFreshAdded = bIsFreshAdded;
                _isDeleted = bIsDeleted;

                if (isChanged && (table != null))
                {
                    // Rows need unique, non-null Guids here; SingleOrDefault throws on two matches
                    // and Field<Guid> throws on DBNull.
                    DataRow row = table.AsEnumerable().SingleOrDefault(r => r.Field<Guid>("Guid") == Guid);

                    // A new part without a row gets one; a deleted part never gets a new row.
                    if (IsNew && !IsDeleted && (row == null))
                    {
                        row = table.NewRow();
                        table.Rows.Add(row);
                    }

                    bool toProceed = true;
                    if (row != null)
                    {
                        if (isChanged && !IsDeleted)
                        {
                            if (this.SingleBoltPartsProperties != null)
                            {
                                // Each property object is written to the column named by its
                                // PropertyName, so the table needs a column for each; null becomes
                                // DBNull. Marking IsUpdated tells Reset(true) which objects to
                                // commit.
                                foreach (CategorizedPropertyObject o in this.SingleBoltPartsProperties)
                                {
                                    row[o.PropertyName] = (o.ValueObject == null ? DBNull.Value : o.ValueObject);
                                    o.IsUpdated = true;
                                }

                                row["Guid"] = Guid;
                                row["Parent"] = Parent.Guid;
                            }
                            else
                            {
                                toProceed = false;
                            }
                        }
                        // Precedence: delete a stored part that is now deleted, insert a new part
                        // that is not deleted, otherwise update a changed one. Every store call is
                        // keyed on the "Guid" column.
                        if (IsDeleted && !IsNew && toProceed)
                        {
                            dbChanges |= DataHandler.DeleteData("BoltPartDefinitions", row, "Guid");
                        }
                        else if (IsNew && !IsDeleted && toProceed)
                        {
                            dbChanges |= DataHandler.InsertData("BoltPartDefinitions", row, "Guid");
                        }
                        else if (isChanged && toProceed)
                        {
                            dbChanges |= DataHandler.UpdateData("BoltPartDefinitions", row, "Guid");
                        }
                    }
                }

                if (dbChanges)
                {
                    // Only a real store change commits the in-memory state.
                    Reset(true);
                }
            }
            // Accumulates across calls, so one change in any part of the project marks the project
            // as changed.
            prjDbChanges = prjDbChanges || dbChanges;
            return hasChanges;
        }
        /// <summary>
        /// Commits or discards property edits. After an apply, only objects marked IsUpdated are
        /// handled: deleted ones are removed and the rest get new save copies. Without an apply,
        /// every object is handled: new ones are removed and the rest roll back with ResetChanges.
        /// </summary>
        public void Reset(bool afterApply = false)
        {
            bool bIsNew = _isNew;
            bool bIsFreshAdded = _isFreshAdded;
            bool bIsDeleted = _isDeleted;

            List<CategorizedPropertyObject> deleted = new List<CategorizedPropertyObject>();
            foreach (CategorizedPropertyObject propertyObject in SingleBoltPartsProperties)
            {
                if ((afterApply && propertyObject.IsUpdated) || !afterApply)
                {
                    if ((afterApply && propertyObject.IsDeleted) || (!afterApply && propertyObject.IsNew))
                    {
                        deleted.Add(propertyObject);
                    }
                    else
                    {
                        if (afterApply)
                        {
                            propertyObject?.MakeSaveCopy();
                        }
                        else
                        {
                            propertyObject.ResetChanges();
                        }
                    }

                    // Every handled object leaves with all five status flags cleared.
                    propertyObject.IsNew = false;
                    propertyObject.IsFreshAdded = false;
                    propertyObject.IsDeleted = false;
                    propertyObject.IsUpdated = false;
                    propertyObject.IsModified = false;
                }
            }
            // The part's own three flags end as they were at the start of the call.
            _isNew = bIsNew;
            _isFreshAdded = bIsFreshAdded;
            _isDeleted = bIsDeleted;
            IsModified = false;

            // Removal waits until after the loop, because changing the list inside the foreach
            // would throw.
            foreach (CategorizedPropertyObject deletedObject in deleted)
            {
                SingleBoltPartsProperties.Remove(deletedObject);
            }
        }
        #endregion
        #endregion
        #endregion

        #region Compare
        /// <summary>
        /// Compare two BoltPartsPart instances
        /// </summary>
        /// <param name="second"></param>
        /// <returns>true if both are equal, false if not</returns>
        public bool Compare(BoltPartsPart second)
        {
            if (second == null)
            {
                return false;
            }

            // The final term reads as: this part's IsNew equals its own IsDeleted, or both flags
            // match the other part's. So a part that is neither new nor deleted passes it whatever
            // the other part's flags are.
            bool result = Guid == second.Guid &&

                PartType == second.PartType &&
                BoltStandard == second.BoltStandard &&
                BoltSize == second.BoltSize &&
                NumberInSet == second.NumberInSet &&
                ShortDescription == second.ShortDescription &&
                PartFamilyLongDesc == second.PartFamilyLongDesc &&
                PartSizeLongDesc == second.PartSizeLongDesc &&

                IsRemovable == second.IsRemovable &&
                IsReadOnly == second.IsReadOnly &&
                IsHidden == second.IsHidden &&
                (IsNew == IsDeleted || IsDeleted == second.IsDeleted && IsNew == second.IsNew);

            if (result)
            {
                // Every property name of this part must also exist on the other, with equal string
                // values read through the indexer; names only the other part has are not checked.
                // The loop stops at the first mismatch.
                foreach (string name in SingleBoltPartsPropertyNames)
                {
                    if (second.SingleBoltPartsPropertyNames.Contains(name))
                    {
                        string v1 = (string)this[name].Value;
                        string v2 = (string)second[name].Value;

                        // A null value equals only another null.
                        result = v1 == null ? v1 == v2 : v1.Equals(v2);
                        if (result)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Compares two objects if they are equal
        /// </summary>
        /// <param name="first">first object</param>
        /// <param name="second">second object</param>
        /// <returns>if they are equal</returns>
        public new static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            return ((BoltPartsPart)first).Compare((BoltPartsPart)second);
        }
        /// <summary>
        /// Compares with an other object
        /// </summary>
        /// <param name="second">other object</param>
        /// <returns>if equal</returns>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            // If parameter cannot be cast to BoltPartsPart return false:
            if (!(second is BoltPartsPart secondPart))
            {
                return false;
            }

            // Return true if the fields match:
            return Compare(secondPart);
        }

        /// <summary>
        /// Goes through the static Equals, so comparing with null returns before Compare is
        /// reached; IsChanged relies on this through the inequality operator.
        /// </summary>
        public static bool operator ==(BoltPartsPart first, BoltPartsPart second)
        {
            // Null-aware comparison of the values
            return Equals(first, second);
        }
        public static bool operator !=(BoltPartsPart first, BoltPartsPart second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Mixes the same core fields Compare checks, leaving out the flags and the property list.
        /// Each step multiplies by 3 and XORs, starting with 7 * 3 = 21; overflow wraps. Null and
        /// empty strings both add 0. Editing these values changes the hash, so a part kept in a
        /// hash-based collection must not be edited.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = (hash * 3) ^ this.Guid.GetHashCode();
            hash = (hash * 3) ^ (string.IsNullOrEmpty(PartType) ? 0 : PartType.GetHashCode());
            hash = (hash * 3) ^ (string.IsNullOrEmpty(BoltStandard) ? 0 : BoltStandard.GetHashCode());
            hash = (hash * 3) ^ (string.IsNullOrEmpty(BoltSize) ? 0 : BoltSize.GetHashCode());
            hash = (hash * 3) ^ this.NumberInSet.GetHashCode();
            hash = (hash * 3) ^ (string.IsNullOrEmpty(ShortDescription) ? 0 : ShortDescription.GetHashCode());
            hash = (hash * 3) ^ (string.IsNullOrEmpty(PartFamilyLongDesc) ? 0 : PartFamilyLongDesc.GetHashCode());
            hash = (hash * 3) ^ (string.IsNullOrEmpty(PartSizeLongDesc) ? 0 : PartSizeLongDesc.GetHashCode());
            hash = (hash * 3) ^ this.IsRemovable.GetHashCode();
            hash = (hash * 3) ^ this.IsReadOnly.GetHashCode();
            hash = (hash * 3) ^ this.IsHidden.GetHashCode();

            return hash;
        }

        /// <summary>
        /// Returns the ToString()-Value of base-class and the PartType
        /// of this object
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            return base.ToString() + ": " + PartType;
        }
        #endregion

        #region Custom Properties
        private static ILog Log
        {
            // Fetched from LogHelper on each access, not stored.
            get { return LogHelper.Log(); }
        }
        #endregion

        #region Properties
        public List<CategorizedPropertyObject> SingleBoltPartsProperties
        {
            get
            {
                // Never returns null; after the list is set to null, the next read puts a new
                // empty list in its place.
                if (_propertiesList == null)
                {
                    _propertiesList = new List<CategorizedPropertyObject>();
                }
                return _propertiesList;
            }
            set
            {
                _propertiesList = value;
            }
        }
        public List<CategorizedPropertyObject> SingleBoltPartsPropertiesFromSpec
        {
            get
            {
                if (_propertiesListFromSpec == null)
                {
                    _propertiesListFromSpec = new List<CategorizedPropertyObject>();
                }
                return _propertiesListFromSpec;
            }
            set
            {
                _propertiesListFromSpec = value;
            }
        }
        /// <summary>
        /// A new list of names on every call, in property order.
        /// </summary>
        public List<string> SingleBoltPartsPropertyNames
        {
            get
            {
                return (from CategorizedPropertyObject o in SingleBoltPartsProperties select o.PropertyName).ToList();
            }
        }
        /// <summary>
        /// Shared, mutable map from property name to group key, read by the DataRow constructor;
        /// names not found here go to "BoltGroup_Global".
        /// </summary>
        public static Dictionary<string, string> PropertyGroups = new Dictionary<string, string> {
            { "EndConditions1", "BoltGroup_EndCondition" },
            { "EndConditions2", "BoltGroup_EndCondition" },
            { "IsLugSet", "BoltGroup_EndCondition" },

            { "NominalDiameter", "BoltGroup_Size" },
            { "NominalUnit", "BoltGroup_Size" },

            { "BoltCompatibleStd", "BoltGroup_Set" },
            { "BoltSize", "BoltGroup_Set" },
            { "NumberInSet", "BoltGroup_Set" },
            { "ShortDescription", "BoltGroup_Set" },
            { "PartFamilyLongDesc", "BoltGroup_Set" },
            { "PartSizeLongDesc", "BoltGroup_Set" },
            { "StudTypeDescription", "BoltGroup_Set" },
            { "StudDescription", "BoltGroup_Set" },

            { "Length", "BoltGroup_Component" },
            { "CompatibleStandard", "BoltGroup_Component" },
            { "Manufacturer", "BoltGroup_Component" },
            { "Material", "BoltGroup_Component" },
            { "MaterialCode", "BoltGroup_Component" },
            { "ItemCode", "BoltGroup_Component" },
            { "DesignStd", "BoltGroup_Component" },
            { "DesignPressureFactor", "BoltGroup_Component" },
            { "Weight", "BoltGroup_Component" },
            { "WeightUnit", "BoltGroup_Component" },
            { "GasketStd", "BoltGroup_Component" },
            { "Facing", "BoltGroup_Component" },
            { "FlangeThickness", "BoltGroup_Component" },
            { "Schedule", "BoltGroup_Component" },
            { "WallThickness", "BoltGroup_Component" },
            { "EngagementLength", "BoltGroup_Component" },

            { "ContentIsoSymbolTypeDefinition", "BoltGroup_Iso" },
            { "ContentIsoSymbolSKeyDefinition", "BoltGroup_Iso" }
        };
        /// <summary>
        /// Returns the property object for a name, or null when the part has none, in which case
        /// the named accessors throw. The marker suffix forces the stored object; PartFamilyId is
        /// served from a per-instance object outside the list.
        /// </summary>
        public CategorizedPropertyObject this[string property]
        {
            // Try to find the attribute in the list of metadata attributes of the current instance
            get
            {
                bool forceLocalValue = false;
                if (property.EndsWith(NoSpecLinkMarker))
                {
                    forceLocalValue = true;
                    // Takes the text before the first "|", so "Weight|NoSpecLnk" looks up
                    // "Weight".
                    property = property.Split("|".ToCharArray())[0];
                }

                if (property == "PartFamilyId")
                {
                    if (_partFamilyId == null)
                    {
                        _partFamilyId = new CategorizedPropertyObject(null, null, "PartFamilyId", "PartFamilyId", null, Guid.NewGuid(), false, "PnPStringType");
                    }
                    return _partFamilyId;
                }
                // .. all other properties
                else
                {
                    // First object whose ColumnName matches; while copying, substitution is
                    // skipped so the stored objects are what gets copied.
                    CategorizedPropertyObject result = SingleBoltPartsProperties.Find(x => x.ColumnName == property);
                    if (!forceLocalValue && !BoltPartsBase.IsCopying)
                    {
                        result = GetPropertyDataFromSpec(result);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Either returns the stored object, only updating its SpecDefinitionIsValid flag, or
        /// returns a clone holding the spec's value. A clone is made only when spec linking applies
        /// to the property and a spec part was found.
        /// </summary>
        public CategorizedPropertyObject GetPropertyDataFromSpec(CategorizedPropertyObject categorizedPropertyObject)
        {
            bool SpecDefinitionIsValid = true;

            if (categorizedPropertyObject == null)
            {
                return null;
            }
            string property = categorizedPropertyObject.PropertyName;

            // Check if it is "wanted" to load the SpecLink-data...
            // to do so, the SettingsManager setting UseSpecLink must be true
            // AND the property (field/attribute) has to be checked for SpecLink!
            if (UseLinkedWithSpec() && IsLinkedWithSpec(property))
            {
                // Stays false if no spec part is found, so the stored object is then flagged as
                // having no valid spec definition.
                SpecDefinitionIsValid = false;
                // Now load valid spec-part values
                BoltSpecPartValues spec = SpecPartValues;
                if (spec != null)
                {
                    // if the spec part doesn't provide the property, take the local value
                    CategorizedPropertyObject result = categorizedPropertyObject?.Clone();
                    object value = result.ValueObject;
                    if (spec.ContainsProperty(property))
                    {
                        value = spec.PropValue(property);
                        SpecDefinitionIsValid = true;
                    }
                    else if (property == "ContentIsoSymbolTypeDefinition" || property == "ContentIsoSymbolSKeyDefinition")
                    {
                        // The two iso properties are taken from one combined definition string;
                        // with "TYPE=T1, SKEY=K1" the type is "T1" and the SKey is "K1". If the
                        // pattern does not match, the local value stays, yet the definition still
                        // counts as valid.
                        if (spec.ContainsProperty("ContentIsoSymbolDefinition"))
                        {
                            var sIsoSymbolDef = spec.PropValue("ContentIsoSymbolDefinition");
                            if (sIsoSymbolDef != null)
                            {
                                var sIsoSymbolDefStr = sIsoSymbolDef.ToString();
                                if ((property == "ContentIsoSymbolTypeDefinition") && _isoTypeRegex.IsMatch(sIsoSymbolDefStr))
                                {
                                    value = _isoTypeRegex.Match(sIsoSymbolDef.ToString()).Groups["Type"].Value;
                                }
                                else if ((property == "ContentIsoSymbolSKeyDefinition") && _isoSKeyRegex.IsMatch(sIsoSymbolDefStr))
                                {
                                    value = _isoSKeyRegex.Match(sIsoSymbolDef.ToString()).Groups["SKey"].Value;
                                }
                                SpecDefinitionIsValid = true;
                            }
                        }
                    }
                    else if (spec.ContainsPortProperty(property))
                    {
                        value = spec.PortPropValue(property);
                        SpecDefinitionIsValid = true;
                    }
                    else
                    {
                        // Some small error handling
                        EditorHelper.WriteMessage($"Spec class (BoltSet) doesn't contain property '{property}'");
                    }
                    // Only the clone gets the spec value; the stored object keeps its own value.
                    result.ValueObject = value;
                    result.SpecDefinitionIsValid = SpecDefinitionIsValid;
                    return result;
                }
            }
            categorizedPropertyObject.SpecDefinitionIsValid = SpecDefinitionIsValid;
            return categorizedPropertyObject;
        }

        #region SpecLink
        /// <summary>
        /// Shared by all parts; each part compares its own stored generation against this one to
        /// decide whether its cache is stale.
        /// </summary>
        static int _specPartValuesCacheGeneration = 0;
        /// <summary>
        /// Invalidates cached BoltSpecPartValues objects for all BoltPartsParts
        /// by incrementing the cache generation counter.
        /// </summary>
        public static void InvalidateSpecPartValues()
        {
            // Cheap invalidation: nothing is cleared here, each part refetches on its next read of
            // SpecPartValues.
            _specPartValuesCacheGeneration++;
        }
        public BoltSpecPartValues SpecPartValues
        {
            get
            {
                // A miss leaves the cache null, so the lookup repeats on every read until a spec
                // part is found.
                if (_specPartValues == null || _specPartValuesGeneration != _specPartValuesCacheGeneration)
                {
                    _specPartValues = null;

                    BoltPartsDiameter diameter = Parent;
                    BoltPartsPressure pressure = diameter.Parent;
                    BoltPartsJoint joint = pressure.Parent;
                    BoltPartsFlangeStandard flangeStandard = joint.Parent;
                    BoltPartsSpec spec = flangeStandard.Parent;

                    // The flange standard's own name is tried first, then its base name; the first
                    // one that finds a spec part wins.
                    List<string> flangeStandardList = new List<string>();
                    flangeStandardList.Add(flangeStandard.FlangeStandardName);
                    flangeStandardList.Add(flangeStandard.FlangeStandardBaseName);

                    foreach (string flangeStandardName in flangeStandardList)
                    {
                        BoltSpecPartValues result = GetSpecPart(spec.SpecName, flangeStandardName, pressure.Pressure, diameter.NominalDiameter, diameter.NominalUnit, joint.IsLugSet, PartType);

                        if (result != null)
                        {
                            _specPartValues = result;
                            break;
                        }
                    }

                    _specPartValuesGeneration = _specPartValuesCacheGeneration;
                }
                return _specPartValues;
            }
        }

        /// <summary>
        /// Queries the spec's BoltSet class with the part's flange standard, pressure class, part
        /// type, diameter and unit. The first part whose IsLugSet matches is used. The result is
        /// null when the spec has no BoltSet class, nothing matches, or the lookup fails.
        /// </summary>
        internal BoltSpecPartValues GetSpecPart(string specName, string flangeStandard, string pressureClass, double nominalDiameter, string nominalUnit, bool isLugSet, string partType)
        {
            SpecManager sm = SpecManager.GetSpecManager();
            string specClass = "BoltSet";

            StringCollection col1 = new StringCollection();
            StringCollection col2 = new StringCollection();

            BoltSpecPartValues result = null;
            if (sm.HasType(specName, specClass))
            {
                try
                {
                    // Generate criteria-string
                    string criteria = null;
                    // Single quotes are doubled inside string literals, so O'Hara becomes
                    // 'O''Hara'; a null value ends up as an empty literal ''.
                    criteria = SettingsManager.Instance.BoltCalculationData.Settings.FlangeStandardProperty + "='" + flangeStandard?.Replace("'", "''") + "' and ";
                    criteria += "PressureClass='" + pressureClass?.Replace("'", "''") + "' and ";
                    criteria += SettingsManager.Instance.BoltCalculationData.Settings.SpecLinkCategoryProperty + "='" + partType?.Replace("'", "''") + "' and ";
                    // The diameter is written with the invariant number format, so a value of 12.5
                    // always comes out as "12.5".
                    criteria += "NominalDiameter=" + nominalDiameter.ToString(CultureInfo.InvariantCulture) + " and ";
                    criteria += "NominalUnit='" + nominalUnit?.Replace("'", "''") + "'";

                    using (SpecPartReader spReader = sm.SelectParts(specName, specClass, criteria))
                    {
                        while (spReader.Next())
                        {
                            SpecPart sp = spReader.Current;

                            // A null IsLugSet value converts to false, so such spec parts match
                            // only non-lug joints.
                            if (Convert.ToBoolean(sp.PropValue("IsLugSet")) == isLugSet)
                            {
                                result = new BoltSpecPartValues(sp);
                                break;
                            }
                        }
                    }
                }
                catch (InvalidSpecPartException)
                {
                }
                catch (Exception x)
                {
                    // Any other failure is logged with the lookup inputs and gives null.
                    Log.Error($"BoltPartsPart.GetSpecPart <{specName}>, <{flangeStandard}>, <{pressureClass}>, <{nominalDiameter}>, <{partType}>", x);
                    result = null;
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Resolves tree-level names by walking up from the parent, then falls back to the part's
        /// own properties through the spec-aware indexer. The second argument only selects this
        /// indexer; its value is not read.
        /// </summary>
        public object this[string property, bool asObject]
        {
            get
            {
                BoltPartsDiameter diameter = Parent;
                BoltPartsPressure pressure = diameter.Parent;
                BoltPartsJoint joint = pressure.Parent;
                BoltPartsFlangeStandard flangeStandard = joint.Parent;
                BoltPartsSpec spec = flangeStandard.Parent;
                switch (property)
                {
                    case "Spec":
                        return spec.SpecName;
                    case "FlangeStandard":
                        return flangeStandard.FlangeStandardName;
                    case "Comment":
                        return flangeStandard.Comment;
                    case "JointName":
                        return joint.JointName;
                    case "EndConditions1":
                        return joint.EndCondition1;
                    case "EndConditions2":
                        return joint.EndCondition2;
                    case "IsLugSet":
                        return joint.IsLugSet;
                    case "PressureClass":
                        return pressure.Pressure;
                    case "NominalDiameter":
                        return diameter.NominalDiameter;
                    case "NominalUnit":
                        return diameter.NominalUnit;

                    case "SpecGuid":
                        return spec.Guid;
                    case "FlangeStandardGuid":
                        return flangeStandard.Guid;
                    case "JointGuid":
                        return joint.Guid;
                    case "PressureClassGuid":
                        return pressure.Guid;
                    case "NominalDiameterGuid":
                        return diameter.Guid;
                    case "BoltPartDefinitionGuid":
                        return Guid;
                    default:
                        CategorizedPropertyObject result = this[property];
                        if (result != null)
                        {
                            return result.ValueObject;
                        }
                        break;
                }
                // Unknown names, and known properties with no object, give null.
                return null;
            }
        }
        #endregion

        #region Collection
        #region Properties
        public List<CategorizedPropertyObject> SingleBoltPartsPropertiesSave
        {
            get { return _propertiesListSave; }
            set { _propertiesListSave = value; }
        }
        #endregion

        /// <summary>
        /// Does nothing without a snapshot; it builds a new list from the snapshot, so the snapshot
        /// stays usable for a later reset.
        /// </summary>
        public void CollectionReset()
        {
            if (SingleBoltPartsPropertiesSave != null)
            {
                SingleBoltPartsProperties = new List<CategorizedPropertyObject>(SingleBoltPartsPropertiesSave);
            }
        }
        /// <summary>
        /// Only the first call records a snapshot; later calls keep it until MakeSaveCopy clears
        /// it.
        /// </summary>
        public void CollectionSave()
        {
            List<CategorizedPropertyObject> propertiesList = SingleBoltPartsProperties;
            if (SingleBoltPartsPropertiesSave == null)
            {
                if (propertiesList != null)
                {
                    SingleBoltPartsPropertiesSave = new List<CategorizedPropertyObject>(propertiesList);
                }
            }
        }
        /// <summary>
        /// Moves copies of this part's children to the target: the target's current list is
        /// snapshotted first, then replaced with fresh property copies, and the target gets a copy
        /// of this part's spec link object. CopyTo must return a BoltPartsPartSpecLink for the
        /// cast.
        /// </summary>
        public void CopyChildren(BoltPartsPart parentBoltsPartsPart, bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
        {
            parentBoltsPartsPart.CollectionSave();
            parentBoltsPartsPart.SingleBoltPartsProperties = CopyChildren();
            parentBoltsPartsPart.BoltPartsPartSpecLnk = (BoltPartsPartSpecLink)BoltPartsPartSpecLnk.CopyTo(parentBoltsPartsPart, out bool isUpdated, false, false, false);
        }
        /// <summary>
        /// One Copy per property object in list order, or null when HasChildren reports none.
        /// </summary>
        public List<CategorizedPropertyObject> CopyChildren()
        {
            if (HasChildren)
            {
                List<CategorizedPropertyObject> result = new List<CategorizedPropertyObject>();
                foreach (CategorizedPropertyObject o in SingleBoltPartsProperties)
                {
                    result.Add(o.Copy());
                }
                return result;
            }
            return null;
        }
        #endregion
    }
}
