/*
 * Models one nominal diameter, a value plus a unit, under a pressure-class node of the bolt-parts
 * settings, and owns the bolt part definitions stored beneath it. The parts load lazily from the
 * BoltPartDefinitions table, keyed by this node's Guid. Edits are tracked in three places: the
 * IsNew and IsDeleted flags, a cloned SaveCopy and a SingleBoltPartsSave snapshot of the list,
 * which lets ResetChanges roll back and IsChanged compare. ApplyChanges writes the parts first,
 * then inserts, updates or deletes this node's own NominalDiameters row through the DataHandler,
 * and Reset then makes the saved state the new baseline. Copy, CopyTo and CopyAs duplicate a
 * diameter with its parts, and AddNewPartType builds a new part from database views with a search
 * that widens step by step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using Autodesk.ProcessPower.ProjectManager;

using System.Xml.Serialization;

using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;

using FenroNor.PlantToolResources.Resources;
using System.Globalization;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts
{
    /// <summary>
    /// Node of the bolt-parts tree for one diameter of a pressure class; its children are
    /// BoltPartsPart entries held in SingleBoltParts.
    /// </summary>
    public class BoltPartsDiameter : BoltPartsBase
    {
        private readonly BoltPartsPressure _parent;
        /// <summary>
        /// -1 marks "not set yet"; the NominalUnit setter only refreshes Name and ToolTip once the
        /// diameter is above this value.
        /// </summary>
        private double _nominalDiameter = -1;
        private string _nominalUnit;
        /// <summary>
        /// Taken from the parent's Name at construction and never updated afterwards;
        /// AddNewPartType uses it as a search key.
        /// </summary>
        private readonly string _pressureClass;

        private bool _isDeleted;
        private bool _isFreshAdded;
        private bool _isNew;
        /// <summary>
        /// Baseline clone used by IsChanged and ResetChanges; it is filled by MakeSaveCopy or on
        /// the first load of SingleBoltParts.
        /// </summary>
        private BoltPartsDiameter _saveCopy;

        private string _nominalDiameterErrorText;

        /// <summary>
        /// The base name starts as unit plus diameter in invariant culture, for example "mm" and 50
        /// give "mm50", and is replaced by the display text once both properties are set. A null
        /// nominalUnit fails on ToCharArray.
        /// </summary>
        public BoltPartsDiameter(BoltPartsPressure parent, double nominalDiameter, string nominalUnit, Guid guid = new Guid(), bool isDeleted = false)
            : base(BoltPartsClassType.NominalDiameter, parent, (nominalUnit + nominalDiameter.ToString(CultureInfo.InvariantCulture)), guid)
        {
            _parent = parent;
            _pressureClass = parent.Name;

            // The unit must be assigned before the diameter. At this point _nominalDiameter is
            // still -1, so this setter skips the name update, and the diameter setter below then
            // finds a unit and sets Name and ToolTip once.
            NominalUnit = new string(nominalUnit.ToCharArray());
            NominalDiameter = 0 + nominalDiameter;

            // Each construction, clones and copies included, registers this diameter's class with
            // the global bolt settings.
            SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.AddNominalDiameter(NominalDiameterClass, null);
            // Assigned to the field directly, so no cascade to parent or children runs during
            // construction.
            _isDeleted = isDeleted;
        }

        public BoltPartsPressure Parent
        {
            get { return _parent; }
        }

        public DataHandler.DataHandler DataHandler
        {
            get { return Parent.DataHandler; }
        }

        public override string GetDisplayName()
        {
            return NominalDiameterDisplay;
        }

        public string PressureClass
        {
            get { return _pressureClass; }
        }   

        public double NominalDiameter
        {
            get { return _nominalDiameter; }
            // Name and ToolTip follow the diameter only once a unit exists, because the display
            // text is looked up from both values.
            set 
            {
                _nominalDiameter = value;
                if (!string.IsNullOrEmpty(NominalUnit))
                {
                    Name = NominalDiameterDisplay;
                    SetTooltip();
                }
            }
        }

        public string NominalUnit
        {
            get { return _nominalUnit; }
            // Works with the NominalDiameter setter so that whichever value is set second triggers
            // the first name refresh.
            set 
            { 
                _nominalUnit = value;
                if (NominalDiameter > -1)
                {
                    Name = NominalDiameterDisplay;
                    SetTooltip();
                }
            }
        }

        public NominalDiameterClass NominalDiameterClass
        {
            // Resolved freshly on every read from the current diameter and unit, so the display
            // text and key always match the latest values.
            get { return PlantNominalDiameters.GetNominalDiameterClass(NominalDiameter, NominalUnit); }
        }

        public string NominalDiameterDisplay
        {
            get { return NominalDiameterClass.NominalDiameterDisplay; }
        }

        public string NominalDiameterKey
        {
            get { return NominalDiameterClass.NominalDiameterKey; }
        }

        private void SetTooltip()
        {
            ToolTip = string.Format("{0}: {1} ({2})", PlantToolsResources.BoltCalculationSetup_NominalDiameter_Property,  NominalDiameterDisplay, NominalUnit);
        }

        /// <summary>
        /// A diameter is in error when GetUnUsedPartTypes reports no usable bolt part, for example
        /// when it has no parts at all; the old error text is cleared first so a fixed entry
        /// validates clean.
        /// </summary>
        public void Validate()
        {
            bool boltAvailable;
            string boltPartType;

            GetUnUsedPartTypes(out boltAvailable, out boltPartType);

            NominalDiameterErrorText = null;
            if (!boltAvailable)
            {
                NominalDiameterErrorText = PlantToolsResources.BoltCalculationSetup_Error_PartsWithoutBolt;
            }
        }

        #region BoltParts

        public override bool GetIsDeleted()
        {
            return _isDeleted;
        }

        /// <summary>
        /// Deleting does not travel upward, but restoring does: an undeleted diameter also restores
        /// its pressure class, passing forAllChildren false. Children always take the same flag as
        /// this diameter.
        /// </summary>
        public override void SetIsDeleted(bool isDeleted, bool forAllChildren = true)
        {
            _isDeleted = isDeleted;

            if (!_isDeleted)
            {
                _parent.SetIsDeleted(isDeleted, false);
            }

            if (forAllChildren && SingleBoltParts != null)
            {
                foreach (BoltPartsPart onePart in SingleBoltParts)
                {
                    onePart.SetIsDeleted(isDeleted);
                }
            }
        }

        public override bool GetIsFreshAdded()
        {
            return _isFreshAdded;
        }

        public override void SetIsFreshAdded(bool isFreshAdded)
        {
            _isFreshAdded = isFreshAdded;
        }

        public override bool GetIsNew()
        {
            return _isNew;
        }

        public override void SetIsNew(bool isNew)
        {
            _isNew = isNew;
        }

        /// <summary>
        /// For a live diameter the result is true when any part reports a deletion; for a deleted
        /// one it is simply true. With no part list it is false.
        /// </summary>
        public override bool GetHasDeleted()
        {
            if (!IsDeleted && SingleBoltParts != null)
            {
                List<BoltPartsPart> partsDeleted = SingleBoltParts.Where(o => o.HasDeleted).ToList();
                return partsDeleted.Count > 0;
            }

            return IsDeleted;
        }

        #endregion

        public bool IsChanged
        {
            get
            {
                // True when exactly one of IsNew and IsDeleted is set. An entry that is both new
                // and deleted was added and removed before saving, so it counts as unchanged.
                bool changes = (!IsNew || !IsDeleted) && (IsNew || IsDeleted);

                // When neither flag decides, the result comes from comparing field by field with
                // the baseline through the overloaded != operator, which ends in Compare.
                if (!changes && SaveCopy != null)
                {
                    changes = (this != SaveCopy);
                }

                return changes;
            }
        }

        public bool HasChanges
        {
            get
            {
                bool changes = IsChanged;

                // The node counts as changed when any part has changes, even if its own values
                // match the baseline.
                if (!changes && SingleBoltParts != null)
                {
                    List<BoltPartsPart> partsWithChanges = SingleBoltParts.Where(o => o.HasChanges).ToList();
                    return partsWithChanges.Count > 0;
                }

                return changes;
            }
        }

        #region Validate

        public string NominalDiameterErrorText
        {
            get
            {
                return _nominalDiameterErrorText;
            }
            set
            {
                _nominalDiameterErrorText = value;
            }
        }

        public bool NominalDiameterHasError
        {
            get
            {
                return !string.IsNullOrEmpty(NominalDiameterErrorText);
            }
        }

        public bool HasErrors
        {
            get
            {
                bool errors = NominalDiameterHasError;

                // Errors on deleted parts are ignored, since those parts will not be saved.
                if (!errors && SingleBoltParts != null)
                {
                    List<BoltPartsPart> partsWithErrors = SingleBoltParts.Where(o => o.HasErrors && !o.IsDeleted).ToList();
                    return partsWithErrors.Count > 0;
                }

                return errors;
            }
        }

        public bool IsValid()
        {
            return !HasErrors;
        }

        #endregion Validate

        /// <summary>
        /// Reports true while the parts are not loaded yet, so a tree can show the node as
        /// expandable without reading the database.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                if (!HasChildsLoaded)
                {
                    return true;
                }

                return SingleBoltParts != null && SingleBoltParts.Count > 0;
            }
        }

        /// <summary>
        /// Only BoltPartsPart definitions can match, and only by PartType, so two parts with the
        /// same type but different values count as contained.
        /// </summary>
        public override bool ContainsDefinition(BoltPartsBase definition)
        {
            BoltPartsPart diameter = definition as BoltPartsPart;
            return diameter != null && SingleBoltParts.Where(o => o.PartType == diameter.PartType).ToList().Count > 0;
        }

        #region Changes

        /// <summary>
        /// The children are restored first from the list snapshot, then this node's own values are
        /// restored from SaveCopy. Setting NominalDiameter and NominalUnit again also rebuilds Name
        /// and ToolTip.
        /// </summary>
        public void ResetChanges()
        {
            CollectionReset();

            if (SaveCopy != null)
            {
                Guid = SaveCopy.Guid;
                NominalDiameter = SaveCopy.NominalDiameter;
                NominalUnit = SaveCopy.NominalUnit;
                IsRemovable = SaveCopy.IsRemovable;
                IsReadOnly = SaveCopy.IsReadOnly;
                IsHidden = SaveCopy.IsHidden;
                IsDeleted = SaveCopy.IsDeleted;
                IsNew = SaveCopy.IsNew;
            }

            IsModified = false;
        }

        /// <summary>
        /// Clearing SingleBoltPartsSave lets the next CollectionSave take a fresh snapshot, because
        /// CollectionSave only snapshots when none exists.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone();
            SingleBoltPartsSave = null;
        }

        public BoltPartsDiameter SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Keeps the same Guid and copies the values, the visibility flags and HasChildsLoaded. The
        /// part list and the IsNew and IsDeleted flags are not copied; the new and deleted flags
        /// stay at their constructor defaults.
        /// </summary>
        public BoltPartsDiameter Clone()
        {
            BoltPartsDiameter output = new BoltPartsDiameter(Parent, NominalDiameter, NominalUnit, Guid);
            {
                output.IsRemovable = IsRemovable;
                output.IsReadOnly = IsReadOnly;
                output.IsHidden = IsHidden;
                output.HasChildsLoaded = HasChildsLoaded;
            }

            return output;
        }


        /// <summary>
        /// Returns a new IsNew copy with a fresh Guid, or null when checkDuplicates finds the same
        /// diameter and unit in the target. With replaceItem, that existing entry is overwritten in
        /// place, marked modified and given the parts; isUpdated is then true although null is
        /// returned, so callers must not add it again.
        /// </summary>
        public BoltPartsDiameter Copy(out bool isUpdated, BoltPartsPressure parent = null, bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
        {
            BoltPartsDiameter output = null;

            if (parent == null)
            {
                parent = Parent;
            }

            // Snapshots the target's diameter list before anything changes, so a later
            // CollectionReset on the target can undo the copy.
            parent.CollectionSave();
            bool allowCopy = true;

            if (checkDuplicates)
            {
                // A duplicate means an exact match on both the double value and the unit string.
                List<BoltPartsDiameter> oldValues = parent.NominalDiameters.Where(o => o.NominalDiameter == NominalDiameter && o.NominalUnit == NominalUnit).ToList();

                if (oldValues.Count > 0)
                {
                    allowCopy = false;

                    if (replaceItem)
                    {
                        output = oldValues[0];
                        output.NominalDiameter = NominalDiameter;
                        output.NominalUnit = NominalUnit;
                        output.IsRemovable = IsRemovable;
                        output.IsReadOnly = IsReadOnly;
                        output.IsHidden = IsHidden;
                        output.IsDeleted = false;
                        output.IsNew = false;
                        output.IsModified = true;
                        // Both branches clear checkDuplicates and replaceItem, so the parts are
                        // always copied into the target plainly; only extendChildren is passed on
                        // as given.
                        checkDuplicates = false;
                        replaceItem = false;
                    }
                }
            }

            if (allowCopy)
            {
                output = new BoltPartsDiameter(parent, NominalDiameter, NominalUnit, Guid.NewGuid())
                {
                    IsRemovable = IsRemovable,
                    IsReadOnly = IsReadOnly,
                    IsHidden = IsHidden,
                    IsNew = true
                };

                checkDuplicates = false;
                replaceItem = false;
            }

            // True for both a fresh copy and an in-place replacement. It is false only when a
            // duplicate was found without replaceItem, and in that case no parts are copied.
            isUpdated = output != null;

            if (isUpdated)
            {
                CopyChildren(output, checkDuplicates, replaceItem, extendChildren);
            }

            if (!allowCopy)
            {
                return null;
            }

            return output;
        }

        /// <summary>
        /// Works only when the target is a BoltPartsPressure; for any other node it returns null
        /// with isUpdated false. Only a fresh copy is appended, because Copy returns null after an
        /// in-place replacement.
        /// </summary>
        public override BoltPartsBase CopyTo(BoltPartsBase parent, out bool isUpdated, bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
        {
            isUpdated = false;
            BoltPartsDiameter output = null;

            BoltPartsPressure parentPressure = parent as BoltPartsPressure;
            if (parentPressure != null)
            {
                output = Copy(out isUpdated, parentPressure, checkDuplicates, replaceItem, extendChildren);
                if (output != null)
                {
                    parentPressure.NominalDiameters.Add(output);
                }
            }

            return output;
        }

        /// <summary>
        /// Copies this diameter's parts under a different diameter and unit, without any duplicate
        /// check, and adds the result to the parent's list.
        /// </summary>
        public BoltPartsDiameter CopyAs(BoltPartsPressure parent, double nominalDiameter, string nominalUnit)
        {
            BoltPartsDiameter output = new BoltPartsDiameter(parent, nominalDiameter, nominalUnit, Guid.NewGuid())
            {
                IsRemovable = IsRemovable,
                IsReadOnly = IsReadOnly,
                IsHidden = IsHidden,
                IsNew = true
            };

            CopyChildren(output);

            parent.NominalDiameters.Add(output);

            return output;
        }
        #endregion Changes

        /// <summary>
        /// Built once and shared by every instance. The column types of NominalDiameter and
        /// NominalUnit, and all captions, come from the first source passed in.
        /// </summary>
        private static DataTable _diameterTable = null;
        public static DataTable GetWorkDataTable(BoltPartsDiameter source)
        {
            if (_diameterTable == null)
            {
                _diameterTable = new DataTable();
                DataColumn Column;
                Column = new DataColumn("ClassType", typeof(BoltPartsClassType));
                _diameterTable.Columns.Add(Column);
                Column = new DataColumn("Guid", typeof(System.Guid));
                _diameterTable.Columns.Add(Column);
                // Reuses the name and data type of the parent's stored column but makes a new
                // DataColumn, because one DataColumn cannot belong to two tables.
                Column = source.Parent.DiametersDataTable.Columns["NominalDiameter"];
                Column = new DataColumn(Column.ColumnName, Column.DataType);
                Column.Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("NominalDiameter");
                _diameterTable.Columns.Add(Column);
                Column = source.Parent.DiametersDataTable.Columns["NominalUnit"];
                Column = new DataColumn(Column.ColumnName, Column.DataType);
                Column.Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("NominalUnit");
                _diameterTable.Columns.Add(Column);
                Column = new DataColumn("NominalDiameterKey", typeof(System.String));
                Column.Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("NominalDiameterKey");
                _diameterTable.Columns.Add(Column);
                Column = new DataColumn("IsReadOnly", typeof(System.Boolean));
                _diameterTable.Columns.Add(Column);
                Column = new DataColumn("IsNew", typeof(System.Boolean));
                _diameterTable.Columns.Add(Column);
                Column = new DataColumn("IsDeleted", typeof(System.Boolean));
                _diameterTable.Columns.Add(Column);
                Column = new DataColumn("IsFreshAdded", typeof(System.Boolean));
                _diameterTable.Columns.Add(Column);
            }

            return _diameterTable;
        }

        /// <summary>
        /// Method to transfer data from BoltPartsDiameter to dataRow
        /// </summary>
        public static explicit operator DataRow(BoltPartsDiameter source)
        {
            // NewRow only creates a row with the work table's schema; the row is not added to the
            // table's Rows.
            DataRow v = BoltPartsDiameter.GetWorkDataTable(source).NewRow();

            // Populate the value.
            v["ClassType"] = source.ClassType;
            v["Guid"] = source.Guid;
            v["NominalDiameter"] = source.NominalDiameter;
            v["NominalUnit"] = source.NominalUnit;
            v["NominalDiameterKey"] = source.NominalDiameterKey;
            v["IsReadOnly"] = source.IsReadOnly;
            v["IsNew"] = source.IsNew;
            v["IsDeleted"] = source.IsDeleted;
            v["IsFreshAdded"] = source.IsFreshAdded;

            return v;
        }

        #region ApplyChanges

        /// <summary>
        /// Saves changes into given project.
        /// </summary>
        /// <param name="prj">Project to save changes to</param>
        /// <param name="prjDbChanges">True if last save did effect any changes.</param>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // Computed before anything is written, and it is also the return value, so the result
            // says whether work was pending, not whether the database changed.
            bool hasChanges = HasChanges;
            bool dietryDbChanges = false; 

            DataTable diameterTable = Parent.DiametersDataTable;

            if (hasChanges)
            {
                // Save NominalDiameter
                bool nominalDiameterIsNew = _isNew;
                bool nominalDiameterIsFreshAdded = _isFreshAdded;
                bool nominalDiameterIsDeleted = _isDeleted;

                // A deleted diameter marks every part deleted first, so the parts' own
                // ApplyChanges removes their rows along with the diameter row.
                if (_isDeleted)
                {
                    foreach (BoltPartsPart onePart in SingleBoltParts)
                    {
                        onePart.IsDeleted = _isDeleted;
                    }
                }

                foreach (BoltPartsPart onePart in SingleBoltParts)
                {
                    // The part call stands left of ||, so every part is applied even after an
                    // earlier one reported a database change. IsUpdated records each part's own
                    // result for Reset.
                    onePart.IsUpdated = dietryDbChanges = onePart.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave) || dietryDbChanges;
                }

                _isNew = nominalDiameterIsNew;
                _isFreshAdded = nominalDiameterIsFreshAdded;
                _isDeleted = nominalDiameterIsDeleted;

                // An entry that is new and deleted has IsChanged false and is skipped, so nothing
                // is written for it. SingleOrDefault throws when the Guid matches more than one
                // row.
                if (IsChanged && diameterTable != null)
                {
                    DataRow row =
                        diameterTable.AsEnumerable().SingleOrDefault(r =>
                            r.Field<System.Guid>("Guid") == Guid);

                    // Only a new, live entry without a row gets one; a deleted or changed entry
                    // with no row writes nothing.
                    if (IsNew && !IsDeleted && row == null)
                    {
                        row = diameterTable.NewRow();
                        diameterTable.Rows.Add(row);
                    }

                    if (row != null)
                    {
                        if (IsChanged && !IsDeleted)
                        {
                            row["NominalDiameter"] = NominalDiameter;
                            row["NominalUnit"] = NominalUnit;
                            row["Guid"] = Guid;
                            // The Parent column links the row to the pressure class by Guid.
                            row["Parent"] = Parent.Guid;
                        }

                        // Delete comes before insert: a stored entry marked deleted is removed, a
                        // new one is inserted, and any other change becomes an update, each keyed
                        // on the Guid column.
                        if (IsDeleted && !IsNew)
                        {
                            dietryDbChanges = DataHandler.DeleteData("NominalDiameters", row, "Guid") || dietryDbChanges;
                        }
                        else if (IsNew && !IsDeleted)
                        {
                            dietryDbChanges = DataHandler.InsertData("NominalDiameters", row, "Guid") || dietryDbChanges;
                        }
                        else if (IsChanged)
                        {
                            dietryDbChanges = DataHandler.UpdateData("NominalDiameters", row, "Guid") || dietryDbChanges;
                        }
                    }
                }

                // After a real database change, the successfully saved parts become the new
                // baseline and deleted parts leave the list.
                if (dietryDbChanges)
                {
                    Reset(true);
                }
            }

            prjDbChanges = prjDbChanges || dietryDbChanges;
            return hasChanges;

        }

        /// <summary>
        /// Reset IsNew and IsDeleted for apply changes.
        /// </summary>
        public void Reset(bool afterApply = false)
        {
            // Reset only clears the flags of the parts; this diameter's own IsNew, IsFreshAdded
            // and IsDeleted are put back to their values on entry.
            bool nominalDiameterIsNew = _isNew;
            bool nominalDiameterIsFreshAdded = _isFreshAdded;
            bool nominalDiameterIsDeleted = _isDeleted;

            List<BoltPartsPart> listForDelete = new List<BoltPartsPart>();

            foreach (BoltPartsPart one in SingleBoltParts)
            {
                // After an apply, only parts whose save reported a change are touched. A plain
                // reset, used to discard edits, touches every part.
                if ((afterApply && one.IsUpdated) || !afterApply)
                {
                    // After an apply, deleted parts leave the list; on a discard, parts that were
                    // never saved leave it instead.
                    if ((afterApply && one.IsDeleted) || (!afterApply && one.IsNew))
                    {
                        listForDelete.Add(one);
                    }
                    else
                    {
                        // After an apply, a kept part takes its current values as its new
                        // baseline; on a discard it rolls back to its old one.
                        if (afterApply)
                        {
                            one?.MakeSaveCopy();
                        }
                        else
                        {
                            one.ResetChanges();
                        }
                    }

                    // reset Apply changes flags
                    one.IsNew = false;
                    one.IsFreshAdded = false;
                    one.IsDeleted = false;
                    one.IsUpdated = false;
                    one.IsModified = false;
                }
            }

            _isNew = nominalDiameterIsNew;
            _isFreshAdded = nominalDiameterIsFreshAdded;
            _isDeleted = nominalDiameterIsDeleted;
            IsModified = false;

            // Removal runs after the loop because removing from a List during foreach would throw.
            foreach (BoltPartsPart removePressure in listForDelete)
            {
                SingleBoltParts.Remove(removePressure);
            }
        }

        #endregion ApplyChanges

        #region Compare

        /// <summary>
        /// Field-by-field equality used by Equals and the operators. When this entry's IsNew and
        /// IsDeleted are equal, the flags are not compared. For example, a new, live entry against
        /// a stored one is unequal even with equal values.
        /// </summary>
        public bool Compare(BoltPartsDiameter second)
        {
            // The cast to object checks for null by reference; using == here would call the
            // overloaded operator and recurse.
            if ((object)second == null)
            {
                return false;
            }

            return Guid == second.Guid &&
                   NominalDiameter == second.NominalDiameter &&
                   NominalUnit == second.NominalUnit &&
                   IsRemovable == second.IsRemovable &&
                   IsReadOnly == second.IsReadOnly &&
                   IsHidden == second.IsHidden &&
                   (
                       IsNew == IsDeleted ||
                       (IsDeleted == second.IsDeleted &&
                        IsNew == second.IsNew)
                    );
        }

        /// <summary>
        /// Hides the static object.Equals for this type and backs both operators: two nulls are
        /// equal, one null is not. Any non-null argument that is not a BoltPartsDiameter fails the
        /// cast with an exception.
        /// </summary>
        public static bool Equals(object first, object second)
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

            return ((BoltPartsDiameter) first).Compare((BoltPartsDiameter) second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return (second is BoltPartsDiameter && Compare((BoltPartsDiameter) second));
        }

        public static bool operator ==(BoltPartsDiameter first, BoltPartsDiameter second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(BoltPartsDiameter first, BoltPartsDiameter second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Combines the same fields that Compare always checks; the IsNew and IsDeleted flags stay
        /// out, so entries equal under Compare hash alike. Because * binds tighter than ^, each
        /// step is (previous ^ hash) * 3 before the next ^, and a null or empty unit adds 0.
        /// </summary>
        public override int GetHashCode()
        {
            return ((((((7*3 ^ Guid.GetHashCode())*3 ^ NominalDiameter.GetHashCode())*3 ^ (string.IsNullOrEmpty(NominalUnit) ? 0 : NominalUnit.GetHashCode()))*3 ^ IsRemovable.GetHashCode())) * 3 ^ IsReadOnly.GetHashCode()) * 3 ^ IsHidden.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString() + ": " + string.Format( "{0} ({1})", NominalDiameterDisplay, NominalUnit);
        }

        #endregion Compare
        
        /// <summary>
        /// Names of the bookkeeping columns of the work table: the identity and state flags,
        /// without the diameter values.
        /// </summary>
        public static List<string> IgnoreProperties = new List<string>()
        {
            "Guid",
            "ClassType",
            "IsReadOnly",
            "IsNew",
            "IsDeleted",
            "IsFreshAdded",
        };

        #region Subitems
        // *** BoltPartsPart
        private DataTable _boltPartsPartsDataTable;
        /// <summary>
        /// Fetched on first read as the BoltPartDefinitions rows whose Parent is this Guid. Setting
        /// it to null makes the next read query again.
        /// </summary>
        public DataTable BoltPartsPartsDataTable
        {
            get
            {
                if (_boltPartsPartsDataTable == null)
                {
                    _boltPartsPartsDataTable = DataHandler.GetValuesByParent("BoltPartDefinitions", "Parent", Guid);
                }
                return _boltPartsPartsDataTable;
            }
            set { _boltPartsPartsDataTable = value; }
        }
        
        private List<BoltPartsPart> _boltPartsList;
        // workaround for eventually multiple call of BoltPartParts
        private bool _boltPartsListIsInit;
        /// <summary>
        /// Loads once. A replaced list is returned as set and never reloaded, and if no data table
        /// comes back the list stays empty.
        /// </summary>
        public List<BoltPartsPart> SingleBoltParts
        {
            get
            {
                if (!_boltPartsListIsInit)
                {
                    // The flag is set before loading because CollectionSave and Clone below read
                    // SingleBoltParts again and would otherwise start the load anew.
                    _boltPartsListIsInit = true; // to break recursion
                    if (_boltPartsList == null)
                    {
                        _boltPartsList = new List<BoltPartsPart>();
                    }

                    if (BoltPartsPartsDataTable != null)
                    {
                        DataColumnCollection columns = BoltPartsPartsDataTable.Columns;
                        foreach (DataRow row in BoltPartsPartsDataTable.Rows)
                        {
                            // IsDeleted fills the isDeleted parameter, so parts of a deleted
                            // diameter keep their stored Guids and their rows can be deleted.
                            BoltPartsPart boltPartsPart = SetBoltPart(row, columns, false, IsDeleted);
                            if (boltPartsPart != null)
                            {
                                // Each loaded part gets its own baseline at once, so later edits
                                // to it show up as changes.
                                boltPartsPart.MakeSaveCopy();
                            }
                            _boltPartsList.Add(boltPartsPart);
                        }

                        // The freshly loaded list becomes the snapshot that CollectionReset
                        // restores.
                        CollectionSave();
                    }

                    // A diameter that was never saved gets its baseline here, on the first load of
                    // its parts.
                    if (SaveCopy == null)
                    {
                        SaveCopy = Clone();
                    }
                }

                return _boltPartsList;
            }
            set { _boltPartsList = value; }
        }

        /// <summary>
        /// Builds a detached BoltPartsPart, one property per column of the given row, without
        /// adding it to SingleBoltParts. With isNewAdd the part gets a new Guid and its properties
        /// get no save copy; otherwise the stored Guid is kept and each property is baselined.
        /// </summary>
        public BoltPartsPart SetBoltPart(DataRow dataRow, DataColumnCollection columns, bool isNewAdd = false, bool isDeleted = false)
        {
            string partType = dataRow["PartType"].ToString();
            Guid guid = isNewAdd ? Guid.NewGuid() : (Guid)dataRow["Guid"];

            List<CategorizedPropertyObject> configValues = new List<CategorizedPropertyObject>();

            foreach (DataColumn item in columns)
            {
                // PropertyGroups
                string propertyGroup = null;
                // Columns without a group in BoltPartsPart.PropertyGroups, or with an empty one,
                // fall into "BoltGroup_Global".
                if (BoltPartsPart.PropertyGroups.ContainsKey(item.ColumnName))
                {
                    propertyGroup = BoltPartsPart.PropertyGroups[item.ColumnName];
                }
                if (string.IsNullOrEmpty(propertyGroup))
                {
                    propertyGroup = "BoltGroup_Global";
                }
                string propertyGroupDisplayName = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName(propertyGroup);

                string propertyKey = item.ColumnName;
                string propertyDisplayName = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName(item.ColumnName) + " ";
                string propertyDescription = string.Empty;
                object value = dataRow[item.ColumnName];
                string valueType = item.DataType.ToString();
                string valueRange = null;
                string valueInvalidValue = null;
                bool valueIsRangeCaseSensitive = false;
                CategorizedPropertyObject boltPartsDefinition = new CategorizedPropertyObject(propertyGroup, propertyGroupDisplayName, propertyKey, propertyDisplayName, propertyDescription, value, valueIsRangeCaseSensitive, valueType, valueRange, valueInvalidValue, null);

                if (!isNewAdd)
                {
                    boltPartsDefinition?.MakeSaveCopy();
                }
                configValues.Add(boltPartsDefinition);
            }

            return new BoltPartsPart(this, partType, configValues, guid, isDeleted, isNewAdd);
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal, for example a'b becomes a''b;
        /// null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Adds a new PartType.
        /// Values from existing BoltSize or Default are tried to get out of DB
        /// </summary>
        /// <param name="partTypeName">New PartType, for which a new part should be created</param>
        /// <param name="boltPartType">PartType, from which NumberInSet and BoltSize should be taken</param>
        /// <returns>New part</returns>
        public BoltPartsPart AddNewPartType(string partTypeName, string boltPartType = null)
        {
            BoltPartsPart returnValue = null;

            // Z.B. PartType='Bolt' gibt es eigentlich im PartType_VIEW nicht, BoltSet wurd via 4x Bolt mit BoltSet gesetzt == 'Bolt' hier via BoltCompatible InRow suchen
            // PartType='BoltSet'  gibt es nicht im PartType_VIEW, wie Bolt wurde es auf 4x Bolt gesetzt == 'Bold' hier via BoltCompatible InRow suchen
            string partType = partTypeName == "BoltSet" ? "Bolt" : partTypeName;
            List<string> partTypeQueryKeys = new List<string>()
            {
                "PartType",
                "IsLugSet",
                "NominalUnit",
                "FlangeStandard",
                "PressureClass",
                "NominalDiameter",
            };

            // Every column of the part table except Guid columns is requested from the view, plus
            // the view's BoltPartDefinitionGuid.
            List<string> partTypeQueryColumns = new List<string>();
            foreach (System.Data.DataColumn column in BoltPartsPartsDataTable.Columns)
            {
                if (column.DataType != typeof(System.Guid))
                    partTypeQueryColumns.Add(column.ColumnName); 
            }
            List<string> partTypeQueryColumnsWithGuid = new List<string>(partTypeQueryColumns);

            // aus View BoltPartDefinitions_VIEW in eine aktuelle PartType suchen
            partTypeQueryColumnsWithGuid.Add("BoltPartDefinitionGuid");
 
            DataRow partRow = null;
            do
            {
                string where = string.Empty;
                bool firstKey = true;
                foreach (string key in partTypeQueryKeys)
                {
                    string value = null;
                    switch (key)
                    {
                        case "PartType":
                            // The view is matched on partType, so a BoltSet is looked up as "Bolt".
                            value = string.Format("'{0}'", EscapeSqlValue(partType));
                            break;
                        case "IsLugSet":
                            // IsLugSet is compared as 1 or 0 without quotes, and NominalDiameter
                            // is written in invariant culture so a decimal point never becomes a
                            // comma.
                            value = string.Format("{0}", Parent.Parent.IsLugSet ? 1 : 0);
                            break;
                        case "NominalUnit":
                            value = string.Format("'{0}'", EscapeSqlValue(NominalUnit));
                            break;
                        case "FlangeStandard":
                            value = string.Format("'{0}'", EscapeSqlValue(Parent.Parent.Parent.FlangeStandardName));
                            break;
                        case "PressureClass":
                            value = string.Format("'{0}'", EscapeSqlValue(PressureClass));
                            break;
                        case "NominalDiameter":
                            value = string.Format("{0}", NominalDiameter.ToString(CultureInfo.InvariantCulture));
                            break;
                    }

                    where += string.Format("{0}{1} = {2}", firstKey ? string.Empty : " AND ", FenroNor.PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery(key), value);
                    firstKey = false;
                }

                // Letzten Schluessel entfernen, um die Suche beim naechsten Durchlauf zu erweitern
                partTypeQueryKeys.RemoveAt(partTypeQueryKeys.Count -1);
                DataTable partsWithGuidTable = DataHandler.GetValues( "BoltPartDefinitions_VIEW", partTypeQueryColumnsWithGuid, where, true); // and with guid
                if (partsWithGuidTable != null && partsWithGuidTable.Rows != null && partsWithGuidTable.Rows.Count > 0)
                {
                    // aktuell unbedeckter Wert im View gefunden => hole dazugehörigen Wert aus PartTypes
                    Guid g = (Guid)partsWithGuidTable.Rows[0][FenroNor.PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQueryDataTableGet("BoltPartDefinitionGuid", partsWithGuidTable)];

                    where = string.Format("{0} = '{1}'", FenroNor.PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("Guid"), g.ToString("B").ToUpper());
                    partRow = DataHandler.GetValues("BoltPartDefinitions", null, where).Rows[0];
                }
            }
            while (partRow == null && partTypeQueryKeys.Count > 0);

            string partBoltSize = null;
            int partNumberInSet = 0;

            // wieder auf richtigen PartType stellen da diese Einstellung verwendet wird
            partType = partTypeName;

            string partStandard = null;
            double partLength = 0;
            string partComment = null;

            // With no stored definition at all, a new part row is filled from the bolt length
            // standards.
            if (partRow == null)
            {
                partRow = BoltPartsPartsDataTable.NewRow();

                // if already values where process for the same set we can take this Values
                if (SingleBoltParts != null && SingleBoltParts.Count > 0)
                {
                    BoltPartsPart existingPart = SingleBoltParts[0];
                    partBoltSize = existingPart.BoltSize;
                    partNumberInSet = existingPart.NumberInSet;
                }

                // Wert wurde noch nie verwendet, wir schauen nach, ob die PartType mit der angegebenen BoltSize bekannt ist
                DataTable bt = null;
                string where = null;
                // The length-standard lookup also widens in steps: type, unit and bolt size; then
                // type and unit; then type alone.
                if (!string.IsNullOrEmpty(partBoltSize))
                {
                    where = string.Format("{0} = '{1}' AND {2} = '{3}' AND {4} = '{5}'",
                        FenroNor.PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("PartType"), EscapeSqlValue(partType),
                        FenroNor.PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("LengthUnit"), EscapeSqlValue(NominalUnit),
                        FenroNor.PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("BoltSize"), EscapeSqlValue(partBoltSize));

                    bt = DataHandler.GetValues("BoltLengthStandards_VIEW", null, where);
                }

                if (bt == null || bt.Rows == null || bt.Rows.Count == 0)
                {
                    where = string.Format("{0} = '{1}' AND {2} = '{3}'", 
                        FenroNor.PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("PartType"), EscapeSqlValue(partType), 
                        FenroNor.PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("LengthUnit"), EscapeSqlValue(NominalUnit));

                    bt = DataHandler.GetValues("BoltLengthStandards_VIEW", null, where);
                }

                if (bt == null || bt.Rows == null || bt.Rows.Count == 0)
                {
                    // PartTypen koennen derzeit fuer alle LengthUnits verwendet werden, wenn wir keine andere Laengeneinheit haben, nehmen wird den beliebigsten
                    where = string.Format("{0} = '{1}'", FenroNor.PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("PartType"), EscapeSqlValue(partType));
                    bt = DataHandler.GetValues("BoltLengthStandards_VIEW", null, where);
                }

                if (bt != null && bt.Rows != null && bt.Rows.Count > 0)
                {
                    // Wert wurde bereits einmal verwendet wird die hinterlegte, selbe BoltSize genommen
                    DataRow boltLengthRow = bt.Rows[0];

                    // Standard nehmen wird diese, da fuer den PartType 2 Werte da sein sollten (BoltSize und Standard)
                    // partBoltSize und partStandard sind immer verfuegbar
                    partStandard = boltLengthRow["Standard"].ToString();
                    partBoltSize = boltLengthRow["BoltSize"].ToString();


                    // The first matching row gives the standard, the bolt size, the length and the
                    // comment; any bolt size taken from an existing part is replaced here.
                    partLength = Convert.ToDouble(boltLengthRow["StandardLength"]);
                    partComment = boltLengthRow["Comment"].ToString();
                }

                // A BoltSet, which the length standards do not know, is checked first; any other
                // partTypeName must be known there. Only bolt classes, or a BoltSet, get the length
                // in the size description.
                bool isBolt = partTypeName == "BoltSet" || BoltParts.BoltCalculationSettings.BoltLengthStandards[partTypeName].IsBoltClass;

                // These are expression templates with column names in brackets, not finished text.
                // For a bolt in mm the size text is "[ShortDescription]+' ' +[BoltSize] + 'x'
                // +[LengthAsDecimal]+', '+[BoltCompatibleStd]"; any other unit uses LengthAsInch,
                // and non-bolt parts leave out the length.
                var partFamilyLongDesc = "[ShortDescription]+' ' +[BoltSize]";
                var length = NominalUnit == "mm" ? "LengthAsDecimal" : "LengthAsInch";
                var lengthpart = isBolt ? $" + 'x' +[{length}]" : "";
                var partSizeLongDesc = $"[ShortDescription]+' ' +[BoltSize]{lengthpart}+', '+[BoltCompatibleStd]";

                partRow["PartType"] = partTypeName;
                partRow["BoltCompatibleStd"] = partStandard;
                partRow["BoltSize"] = partBoltSize;
                // Without a count from an existing part, a set defaults to 4 pieces.
                partRow["NumberInSet"] = partNumberInSet > 0 ? partNumberInSet : 4;
                partRow["ShortDescription"] = string.IsNullOrEmpty(partComment) ? partTypeName : partComment;
                partRow["PartFamilyLongDesc"] = partFamilyLongDesc;
                partRow["PartSizeLongDesc"] = partSizeLongDesc;
                partRow["Length"] = partLength;
            }

            if (partRow != null)
            {
                // When a source part type is named, its count and bolt size replace whatever was
                // found above.
                if (boltPartType != null)
                {
                    BoltPartsPart partToUse = this[boltPartType];
                    partNumberInSet = partToUse.NumberInSet;
                    partBoltSize = partToUse["BoltSize"].ValueObject.ToString();

                }

                returnValue = SetBoltPart( partRow, BoltPartsPartsDataTable.Columns, true);
                returnValue.IsNew = true;
                returnValue.IsFreshAdded = true;

                // These values are applied after SetBoltPart because the row may come from a
                // stored definition whose own values would otherwise stand.
                if (partNumberInSet > 0)
                {
                    returnValue.NumberInSet = partNumberInSet;
                }

                if (!string.IsNullOrEmpty(partBoltSize))
                {
                    returnValue["BoltSize"].ValueObject = partBoltSize;
                }

                SingleBoltParts.Add(returnValue);
            }

            // wird noch nicht abgefragt, daher muss vorab ein Wert gesetzt werden
            if (string.IsNullOrEmpty(returnValue["ContentIsoSymbolTypeDefinition"].Value))
            {
                returnValue["ContentIsoSymbolTypeDefinition"].ValueObject = "BOLT";
            }

            return returnValue;
        }

        /// <summary>
        /// Return a list of all available parts
        /// </summary>
        public List<string> BoltPartNames
        {
            get
            {
                return SingleBoltParts.Select(o => o.PartType).ToList();
            }
        }

        /// <summary>
        /// Returns the first part of that type or null. Every lookup also calls
        /// UpdateIsLinkedWithSpec(false) on the part found.
        /// </summary>
        public BoltPartsPart this[string partType]
        {
            get
            {
                BoltPartsPart output = SingleBoltParts.Find(o => o.PartType == partType);

                if (output != null)
                {
                    output.UpdateIsLinkedWithSpec(false);
                }

                return output;
            }
        }

        public BoltPartsPart this[Guid guid]
        {
            get
            {
                BoltPartsPart output = SingleBoltParts.Find(o => o.Guid == guid);

                if (output != null)
                {
                    output.UpdateIsLinkedWithSpec(false);
                }

                return output;
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when there is no BoltSet part.
        /// </summary>
        public List<BoltPartsPart> BoltSet
        {
            get
            {
                List<BoltPartsPart> output = SingleBoltParts.Where(o => o.PartType == "BoltSet").ToList();
                return output.Count > 0 ? output : null;
            }
        }

        /// <summary>
        /// All parts other than BoltSet, or null when there are none.
        /// </summary>
        public List<BoltPartsPart> BoltPartsGroup
        {
            get
            {
                List<BoltPartsPart> output = SingleBoltParts.Where(o => o.PartType != "BoltSet").ToList();
                return output.Count > 0 ? output : null;
            }
        }

        /// <summary>
        /// Returns all available PartTypes which are not used yet
        /// </summary>
        public List<string> GetUnUsedPartTypes(out bool hasBolt, out string boltPartType, string partType = null)
        {
            List<string> returnValue = null;

            hasBolt = false;
            boltPartType = null;
            // While a BoltSet entry is being edited, only BoltSet is offered, and hasBolt stays
            // false.
            if (partType !=null && partType == "BoltSet")
            {
                return new List<string>() { "BoltSet" };
            }

            List<string> partTypeKeys = BoltPartNames;

            BoltLengthStandards.BoltLengthStandards bols = BoltParts.BoltCalculationSettings.BoltLengthStandards;
            if (bols != null && bols.PartTypeNamesList != null)
            {
                // With no parts yet, every standard type plus BoltSet is offered and hasBolt stays
                // false, so Validate flags an empty diameter.
                if (partTypeKeys == null || partTypeKeys.Count == 0)
                {
                    // nothing set till now: all available are returned
                    returnValue = bols.PartTypeNamesList;
                    returnValue.Add("BoltSet");
                }
                else
                {
                    // go through all available parts in BoltPartsSetup
                    foreach (string partTypeName in bols.PartTypeNamesList)
                    {
                        bool isAvailable = true;
                        if (partTypeKeys.Contains(partTypeName))
                        {
                            // PartTypename is already in used
                            isAvailable = false;

                            // Among the used types, a bolt class counts as present if that part is
                            // not deleted, or if the whole diameter is deleted. Each used bolt
                            // class overwrites the result, so the last one in the standards' order
                            // decides.
                            if (bols[partTypeName].IsBoltClass)
                            {
                                hasBolt = !this[partTypeName].IsDeleted || IsDeleted; // can be deleted itself, but if the whole diameter is already deleted the bold isn't necessary
                                boltPartType = partTypeName;
                            }

                            // The type of the part being edited stays in the list, so its current
                            // choice remains selectable.
                            if (!string.IsNullOrEmpty(partType) && partType == partTypeName)
                            {
                                isAvailable = true;
                            }
                        }

                        if (isAvailable)
                        {
                            if (returnValue == null)
                            {
                                returnValue = new List<string>();
                            }

                            if (!returnValue.Contains(partTypeName))
                            {
                                returnValue.Add(partTypeName);
                            }
                        }
                    }

                    // When nothing is free, or no standard type is in use at all (for example only
                    // a BoltSet part exists), a bolt counts as present.
                    if (returnValue == null || bols.PartTypeNamesList.Count == returnValue.Count)
                    {
                        hasBolt = true;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Bolt-class parts keep their own size; every other part, including types the standards
        /// don't know, takes the new size.
        /// </summary>
        public void UpdateBoltSize(string size)
        {
            BoltLengthStandards.BoltLengthStandards bols = BoltParts.BoltCalculationSettings.BoltLengthStandards;
            foreach (BoltPartsPart onePart in SingleBoltParts)
            {
                BoltLengthStandardsPartType oneType = bols[onePart.PartType];

                if (oneType == null || !oneType.IsBoltClass)
                {
                    onePart.BoltSize = size;
                }
            }
        }

        /// <summary>
        /// Non-bolt parts are scaled by their share of the old set. For example, old set 4, part 8,
        /// new set 6 gives factor 2 and 12; old set 3, part 2, new set 4 gives 2.67, which the int
        /// cast truncates to 2. A factor of 0 or less counts as 1.
        /// </summary>
        public void UpdateNumbersInSet(int numberInSet, double oldNumberInSet)
        {
            BoltLengthStandards.BoltLengthStandards bols = BoltParts.BoltCalculationSettings.BoltLengthStandards;

            foreach (BoltPartsPart onePart in SingleBoltParts)
            {
                BoltLengthStandardsPartType oneType = bols[onePart.PartType];

                if (oneType == null || !oneType.IsBoltClass)
                {
                    double oldNumberInPart = onePart.NumberInSet;
                    double factorInSet = oldNumberInPart / oldNumberInSet;
                    onePart.NumberInSet = (int)(numberInSet * (factorInSet <= 0 ? 1 : factorInSet));
                }
            }
        }

        /// <summary>
        /// Updates a PartType with the provided values.
        /// All old values will be overwritten.
        /// </summary>
        /// <param name="partTypeName">PartType Name to be linked</param>
        /// <param name="prevPartTypeName">Prev PartType Name to be unlinked</param>
        public BoltPartsPart UpdatePartType(string partTypeName, string prevPartTypeName)
        {
            // The replacement is created first, so the new part is already in the list when the
            // old one is looked up. The old part is removed from the list rather than marked
            // deleted, and its IsFreshAdded flag carries over.
            BoltPartsPart returnValue = AddNewPartType(partTypeName);
            BoltPartsPart boltPartToOverwrite = this[prevPartTypeName];
            returnValue.IsFreshAdded = boltPartToOverwrite.IsFreshAdded;
            SingleBoltParts.Remove(boltPartToOverwrite);

            return returnValue;
        }

        /// <summary>
        /// instantiate defaults for BoltSet
        /// </summary>
        public void AddDefaultParts()
        {
            AddNewPartType("BoltSet");
        }

        public List<BoltPartsPart> SingleBoltPartsSave { get; set; }

        /// <summary>
        /// Restores the list from the snapshot as a new list and rolls each of those parts back;
        /// parts added since the snapshot drop out.
        /// </summary>
        public void CollectionReset()
        {
            if (SingleBoltPartsSave != null)
            {
                SingleBoltParts = new List<BoltPartsPart>(SingleBoltPartsSave);
                
                foreach (BoltPartsPart oldInstance in SingleBoltParts)
                {
                    oldInstance.ResetChanges();
                }
            }
        }

        /// <summary>
        /// Takes a snapshot only when none exists, so the first state after a load or MakeSaveCopy
        /// is kept. The snapshot is a shallow copy of the list, and each part also snapshots its
        /// own children.
        /// </summary>
        public void CollectionSave()
        {
            List<BoltPartsPart> singleNominalDiametersInstance = SingleBoltParts;
            if (SingleBoltPartsSave == null && singleNominalDiametersInstance != null)
            {
                foreach (BoltPartsPart instance in singleNominalDiametersInstance)
                {
                    instance.CollectionSave();
                }
                SingleBoltPartsSave = new List<BoltPartsPart>(singleNominalDiametersInstance);
            }
        }

        /// <summary>
        /// Replaces the target's parts with copies of this diameter's parts. HasChildren is also
        /// true while the parts are not loaded, and reading SingleBoltParts then loads them.
        /// </summary>
        public void CopyChildren(BoltPartsDiameter parentNominalDiameter, bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
        {
            // copy children
            if (HasChildren)
            {
                parentNominalDiameter.CollectionSave();

                // create new over copy; the target's stored parts stay, marked deleted, so a
                // replaced diameter's rows are removed
                parentNominalDiameter.SingleBoltParts = parentNominalDiameter.SingleBoltParts.Where(o => !o.IsNew).ToList();
                parentNominalDiameter.SingleBoltParts.ForEach(o => o.IsDeleted = true);
                foreach (BoltPartsPart instance in SingleBoltParts)
                {
                    bool isUpdated;
                    BoltPartsPart newInstance = instance.Copy(out isUpdated, parentNominalDiameter, checkDuplicates, replaceItem, extendChildren);
                    // Only copies that Copy reports as updated are added.
                    if (isUpdated)
                    {
                        parentNominalDiameter.SingleBoltParts.Add(newInstance);
                    }
                }
            }
        }

        #endregion Subitems
    }
}
