/*
 * Represents one pressure class under a bolt joint and owns the nominal diameters beneath it,
 * loading them lazily from the DataHandler's NominalDiameters table the first time
 * NominalDiameters is read. Edits are tracked against two snapshots: SaveCopy holds this object's
 * own fields and NominalDiametersSave holds the diameter list. IsChanged and HasChanges compare
 * against these snapshots, and ResetChanges and CollectionReset roll back to them. Copy, CopyTo
 * and CopyAs duplicate a class with its diameters under a joint, with optional duplicate handling
 * by pressure text. When anything changed, ApplyChanges applies the loaded diameters, then
 * inserts, updates or deletes this class's row in the PressureClasses table, and Reset settles the
 * diameter flags afterward.
 */
using FenroNor.PlantToolResources.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FenroNor.PlantProjectConfig.Utilities;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts
{
    /// <summary>
    /// Equality, ==, != and GetHashCode are value-based over the Guid, names and display flags, not
    /// over the diameters.
    /// </summary>
    public class BoltPartsPressure : BoltPartsBase
    {
        /// <summary>
        /// Cached rows for this class's diameters; an empty table counts as not cached, so a class
        /// with no diameter rows queries the DataHandler again on every read.
        /// </summary>
        private DataTable _diametersDataTable;
        private List<BoltPartsDiameter> _nominalDiametersList;
        /// <summary>
        /// Snapshot list taken by CollectionSave; it holds the same diameter objects as the working
        /// list, not copies of them.
        /// </summary>
        private List<BoltPartsDiameter> _nominalDiametersSave;

        public DataTable DiametersDataTable
        {
            get
            {
                if (_diametersDataTable == null || _diametersDataTable.Rows.Count == 0)
                {
                    // Passes the table name, the Parent column and this object's Guid; the handler
                    // comes from the parent joint.
                    _diametersDataTable = DataHandler.GetValuesByParent("NominalDiameters", "Parent", Guid);
                }
                return _diametersDataTable;
            }

            set { _diametersDataTable = value; }
        }


        public List<BoltPartsDiameter> NominalDiameters
        {
            get
            {
                // The flag is set before loading, so any read of NominalDiameters during the load
                // returns the list being built instead of loading again.
                if (!HasChildsLoaded)
                {
                    HasChildsLoaded = true;

                    // Rows are appended, so diameters already in NominalDiametersList stay in
                    // front of the loaded ones.
                    if (NominalDiametersList == null)
                    {
                        NominalDiametersList = new List<BoltPartsDiameter>();
                    }

                    DataTable diametersTable = DiametersDataTable;
                    if (diametersTable != null)
                    {
                        foreach (DataRow rowDiameter in diametersTable.Rows)
                        {
                            double nominalDiameter = Convert.ToDouble(rowDiameter["NominalDiameter"]);
                            string nominalUnit = rowDiameter["NominalUnit"].ToString();
                            Guid guid = (Guid)rowDiameter["Guid"];
                            // Each diameter inherits this class's deleted state and takes its own
                            // save copy at once, so its later edits are measured against the
                            // loaded values.
                            BoltPartsDiameter newDiameter = new BoltPartsDiameter(this, nominalDiameter, nominalUnit, guid, IsDeleted);
                            newDiameter?.MakeSaveCopy();
                            NominalDiametersList.Add(newDiameter);
                        }

                        // Takes the list snapshot only if none exists yet.
                        CollectionSave();
                    }

                    // The snapshot is taken after loading, so the Clone carries HasChildsLoaded as
                    // true.
                    if (SaveCopy == null)
                    {
                        SaveCopy = Clone();
                    }
                }
                return NominalDiametersList;
            }

            set
            {
                // Marking the children loaded keeps the getter from appending database rows onto a
                // list assigned here, which CopyChildren relies on.
                HasChildsLoaded = true;
                NominalDiametersList = value;
            }
        }

        public List<BoltPartsDiameter> NominalDiametersList
        {
            get { return _nominalDiametersList; }
            set { _nominalDiametersList = value; }
        }

        /// <summary>
        /// Resolves the key to a nominal diameter class and returns every diameter with the same
        /// NominalDiameterKey, or null rather than an empty list when none match.
        /// </summary>
        public List<BoltPartsDiameter> this[string key]
        {
            get
            {
                NominalDiameterClass nominalClass = PlantNominalDiameters.GetNominalDiameterClass(key);

                var matchingDiameters = NominalDiameters
                    .Where(o => o.NominalDiameterKey == nominalClass.NominalDiameterKey).ToList();
                if (matchingDiameters.Count <= 0)
                {
                    return null;
                }

                return matchingDiameters;
            }
        }

        /// <summary>
        /// Returns the first diameter whose value and unit both match; the double is compared with
        /// ==, so 12.7 matches only a stored 12.7, not 12.70001.
        /// </summary>
        public BoltPartsDiameter this[double diameter, string unit]
        {
            get
            {
                return NominalDiameters.Find(o => o.NominalDiameter == diameter && o.NominalUnit == unit);
            }
        }

        /// <summary>
        /// Ignores the unit, so when one value exists in two units the first in list order is
        /// returned.
        /// </summary>
        public BoltPartsDiameter this[double diameter]
        {
            get
            {
                return NominalDiameters.Find(o => o.NominalDiameter == diameter);
            }
        }

        /// <summary>
        /// Like the other indexers, this loads the diameters on first use before searching.
        /// </summary>
        public BoltPartsDiameter this[Guid guid]
        {
            get
            {
                return NominalDiameters.Find(o => o.Guid == guid);
            }
        }

        public List<BoltPartsDiameter> NominalDiametersSave
        {
            get { return _nominalDiametersSave; }
            set { _nominalDiametersSave = value; }
        }

        /// <summary>
        /// Rebuilds the working list from the snapshot's items, so diameters added since drop out
        /// and removed ones return, then each item rolls back its own edits; without a snapshot
        /// nothing changes.
        /// </summary>
        public void CollectionReset()
        {
            if (NominalDiametersSave != null)
            {
                NominalDiametersList = new List<BoltPartsDiameter>(NominalDiametersSave);
                foreach (var item in NominalDiametersList)
                {
                    item.ResetChanges();
                }
            }
        }

        /// <summary>
        /// Records only while no snapshot exists and the list is not null; each diameter snapshots
        /// its own children before the list itself is copied.
        /// </summary>
        public void CollectionSave()
        {
            var _collection = NominalDiametersList;
            if (NominalDiametersSave == null && _collection != null)
            {
                foreach (var o in _collection)
                {
                    o.CollectionSave();
                }
                NominalDiametersSave = new List<BoltPartsDiameter>(_collection);
            }
        }

        /// <summary>
        /// Replaces the target's diameter list with copies of this class's diameters. HasChildren
        /// is true before loading, so an unloaded source is loaded here rather than skipped; a
        /// loaded but empty source leaves the target untouched.
        /// </summary>
        public void CopyChildren(BoltPartsPressure parentPressure, bool checkDuplicates = false,
            bool replaceItem = false, bool extendChildren = false)
        {
            if (HasChildren)
            {
                // The target's current list is snapshotted before it is replaced, so
                // CollectionReset on the target can bring it back.
                parentPressure.CollectionSave();
                parentPressure.NominalDiameters = new List<BoltPartsDiameter>();
                foreach (var oDiameter in NominalDiameters)
                {
                    bool isUpdated;
                    BoltPartsDiameter copyDiameter = oDiameter.Copy(out isUpdated, parentPressure, checkDuplicates,
                        replaceItem, extendChildren);
                    // Only copies whose Copy call reports an update are added.
                    if (isUpdated)
                    {
                        parentPressure.NominalDiameters.Add(copyDiameter);
                    }
                }
            }
        }

        #region Konstruktoren

        /// <summary>
        /// Neither argument may be null: parent.Name is read for JointName, and ToArray throws on a
        /// null pressure.
        /// </summary>
        public BoltPartsPressure(BoltPartsJoint parent, string pressure, Guid guid = default,
            bool isDeleted = false) : base(BoltPartsClassType.PressureClass, parent, pressure, guid)
        {
            _parent = parent;
            _jointName = parent.Name;
            // Assigning through Pressure writes Name and builds the tooltip from the resource
            // caption.
            Pressure = new string(pressure.ToArray());
            _isDeleted = isDeleted;
        }

        #endregion

        #region Inherited von Clonable

        private BoltPartsJoint _parent;

        public BoltPartsJoint Parent
        {
            get { return _parent; }
        }

        #endregion

        #region Inherited von BoltCalculationConfigBase

        /// <summary>
        /// Delegates to the parent joint, so every class under one joint works through that joint's
        /// handler.
        /// </summary>
        public DataHandler.DataHandler DataHandler
        {
            get { return Parent.DataHandler; }
        }

        public override string GetDisplayName()
        {
            return Pressure;
        }

        #endregion

        #region Implementation von IBoltCalculationConfigBase

        private string _jointName;
        private bool _isDeleted;
        private bool _isFreshAdded;
        private bool _isNew;

        public string JointName
        {
            get { return _jointName; }
            set { _jointName = value; }
        }

        public string Pressure
        {
            get { return Name; }
            set
            {
                Name = value;
                SetTooltip();
            }
        }

        private void SetTooltip()
        {
            ToolTip = $@"{PlantToolsResources.BoltCalculationSetup_PressureClass_Caption}: {Pressure}";
        }

        public override bool GetIsDeleted()
        {
            return _isDeleted;
        }

        /// <summary>
        /// Undeleting also undeletes the parent joint with forAllChildren false, so sibling
        /// pressure classes keep their state; deleting leaves the parent alone. Diameters are
        /// flagged only if the list is already loaded.
        /// </summary>
        public override void SetIsDeleted(bool isDeleted, bool forAllChildren = true)
        {
            _isDeleted = isDeleted;
            if (!_isDeleted)
            {
                _parent.SetIsDeleted(isDeleted, false);
            }

            if (forAllChildren && NominalDiametersList != null)
            {
                foreach (var item in NominalDiametersList)
                {
                    item.IsDeleted = isDeleted;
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
        /// A deleted class reports true at once; otherwise it reports whether any loaded diameter
        /// has a deletion.
        /// </summary>
        public override bool GetHasDeleted()
        {
            if (!IsDeleted && NominalDiametersList != null)
            {
                return NominalDiametersList.Where(o => o.HasDeleted).ToList().Count > 0;
            }
            return IsDeleted;
        }
        public bool IsChanged
        {
            get
            {
                // A class both new and deleted counts as unchanged here, while either flag alone
                // counts as a change. Example: new and not deleted gives true; both set gives
                // false, and only the snapshot comparison below can still make it true.
                bool result = !IsNew || !IsDeleted ? IsNew || IsDeleted : false;
                if (!result && SaveCopy != null)
                {
                    // The overloaded != goes through Compare on scalar fields; diameter edits are
                    // not seen here, only in HasChanges.
                    result = this != SaveCopy;
                }
                return result;
            }
        }
        public bool HasChanges
        {
            get
            {
                bool result = IsChanged;

                if (!result && NominalDiametersList != null)
                {
                    // Only loaded diameters are asked, so an unloaded class reports just its own
                    // change.
                    return NominalDiametersList.Where(o => o.HasChanges).ToList().Count > 0;
                }
                return result;
            }

        }

        #region Errors

        /// <summary>
        /// Set from outside; null or empty means this class has no error of its own.
        /// </summary>
        private string _pressureClassErrorText;

        public string PressureClassErrorText
        {
            get { return _pressureClassErrorText; }
            set { _pressureClassErrorText = value; }
        }

        public bool PressureClassHasError
        {
            get { return !string.IsNullOrEmpty(PressureClassErrorText); }
        }

        public bool HasErrors
        {
            get
            {
                bool result = PressureClassHasError;
                if (!result && NominalDiametersList != null)
                {
                    // Errors on diameters flagged deleted do not count.
                    return NominalDiametersList.Where(o => o.HasErrors && !o.IsDeleted).ToList().Count > 0;
                }
                return result;
            }
        }

        public bool IsValid()
        {
            return !HasErrors;
        }

        #endregion

        /// <summary>
        /// Only a BoltPartsDiameter can match, and it matches on value and unit rather than Guid,
        /// so a diameter from another class is found as contained. Reading NominalDiameters loads
        /// the children if needed.
        /// </summary>
        public override bool ContainsDefinition(BoltPartsBase definition)
        {
            BoltPartsDiameter diameter = definition as BoltPartsDiameter;
            return diameter != null && NominalDiameters.Where(o =>
                o.NominalDiameter == diameter.NominalDiameter && o.NominalUnit == diameter.NominalUnit).ToList().Count > 0;
        }

        public bool HasChildren
        {
            get
            {
                // Before loading the count is unknown, so true is returned; reading
                // NominalDiameters afterward loads the list and gives the real answer.
                if (!HasChildsLoaded)
                {
                    return true;
                }
                else
                {
                    return (NominalDiametersList != null && NominalDiameters.Count > 0);
                }
            }
        }

        #endregion

        #region Generic Methodes

        /// <summary>
        /// The diameter list is restored first, then the scalar fields from SaveCopy. Clone does
        /// not carry the new and deleted flags, so the snapshot holds their constructor defaults.
        /// </summary>
        public void ResetChanges()
        {
            CollectionReset();
            if (SaveCopy != null)
            {
                Guid = SaveCopy.Guid;
                Pressure = SaveCopy.Pressure;
                JointName = SaveCopy.JointName;
                IsRemovable = SaveCopy.IsRemovable;
                IsReadOnly = SaveCopy.IsReadOnly;
                IsHidden = SaveCopy.IsHidden;
                IsDeleted = SaveCopy.IsDeleted;
                IsNew = SaveCopy.IsNew;
            }
            IsModified = false;
        }

        /// <summary>
        /// Takes a fresh snapshot of this object's fields and drops the list snapshot, so the next
        /// CollectionSave records the current diameters.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone();
            NominalDiametersSave = null;
        }

        /// <summary>
        /// Snapshot of this object's fields only, with no diameters; null until the first load or
        /// MakeSaveCopy sets it.
        /// </summary>
        private BoltPartsPressure _saveCopy;

        public BoltPartsPressure SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Keeps the same Guid and parent and copies the display flags and HasChildsLoaded, but no
        /// diameters and not the new, deleted or fresh-added flags.
        /// </summary>
        public BoltPartsPressure Clone()
        {
            return new BoltPartsPressure(Parent, Pressure, Guid)
            {
                IsRemovable = IsRemovable,
                IsReadOnly = IsReadOnly,
                IsHidden = IsHidden,
                HasChildsLoaded = HasChildsLoaded
            };
        }

        /// <summary>
        /// Three outcomes. Without a duplicate check, or with no class of the same pressure text
        /// under the target joint, a new class with a fresh Guid is returned and isUpdated is true.
        /// If a duplicate exists and replaceItem is set, that class is overwritten and given these
        /// diameters; isUpdated is true, but null is returned so the caller does not add it twice.
        /// If a duplicate exists without replaceItem, nothing is copied, null is returned and
        /// isUpdated is false.
        /// </summary>
        public BoltPartsPressure Copy(out bool isUpdated, BoltPartsJoint parent = null,
            bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
        {
            BoltPartsPressure newPressure = null;
            if (parent == null)
            {
                parent = Parent;
            }

            // The target joint's CollectionSave runs before any class under it is changed or
            // added.
            parent.CollectionSave();
            var checkItem = true;
            if (checkDuplicates)
            {
                var exists = parent.PressureClasses
                    .Where(o => o.Pressure == Pressure).ToList();
                if (exists.Count > 0)
                {
                    checkItem = false;
                    if (replaceItem)
                    {
                        newPressure = exists[0];
                        newPressure.Pressure = Pressure;
                        newPressure.IsRemovable = IsRemovable;
                        newPressure.IsReadOnly = IsReadOnly;
                        newPressure.IsHidden = IsHidden;
                        newPressure.IsDeleted = false;
                        newPressure.IsNew = false;
                        newPressure.IsModified = true;
                        // Child duplicate checks are turned off; CopyChildren empties the reused
                        // class's list first, so nothing is left to collide with.
                        checkDuplicates = false;
                        replaceItem = false;
                    }
                }
            }

            if (checkItem)
            {
                newPressure = new BoltPartsPressure(parent, Pressure, Guid.NewGuid())
                {
                    IsRemovable = IsRemovable,
                    IsReadOnly = IsReadOnly,
                    IsHidden = IsHidden,
                    IsNew = true,
                    HasChildsLoaded = HasChildsLoaded
                };
                // A brand-new class has no diameters yet, so its children are copied without
                // duplicate checks.
                checkDuplicates = false;
                replaceItem = false;
            }

            isUpdated = newPressure != null;
            if (isUpdated)
            {
                CopyChildren(newPressure, checkDuplicates, replaceItem, extendChildren);
            }

            if (!checkItem)
            {
                return null;
            }

            return newPressure;
        }

        /// <summary>
        /// Only a BoltPartsJoint target is accepted; for any other parent null is returned with
        /// isUpdated false. Only a newly created class is added to the joint, since a replaced
        /// duplicate comes back from Copy as null.
        /// </summary>
        public override BoltPartsBase CopyTo(BoltPartsBase parent, out bool isUpdated,
            bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
        {
            isUpdated = false;
            BoltPartsPressure pressure = null;
            BoltPartsJoint joint = parent as BoltPartsJoint;

            if (joint != null)
            {
                pressure = Copy(out isUpdated, joint, checkDuplicates, replaceItem, extendChildren);
                if (pressure != null)
                {
                    joint.PressureClasses.Add(pressure);
                }
            }

            return pressure;
        }

        /// <summary>
        /// Copies this class under a new pressure name with a fresh Guid, without any duplicate
        /// check, and always adds it to the joint's list.
        /// </summary>
        public BoltPartsPressure CopyAs(BoltPartsJoint parent, string pressure)
        {
            BoltPartsPressure newPressure = new BoltPartsPressure(parent, pressure, Guid.NewGuid())
            {
                IsRemovable = IsRemovable,
                IsReadOnly = IsReadOnly,
                IsHidden = IsHidden,
                IsNew = true
            };
            CopyChildren(newPressure);
            parent.PressureClasses.Add(newPressure);

            return newPressure;
        }

        /// <summary>
        /// Shared by all instances and built once, from whichever source first asks for it.
        /// </summary>
        private static DataTable _pressureTable;


        /// <summary>
        /// Later calls reuse the first table and ignore their source. The PressureClass column
        /// takes its name and type from the parent joint's PressureClassesDataTable, and its
        /// caption comes from the bolt property display names.
        /// </summary>
        public static DataTable GetWorkDataTable(BoltPartsPressure source)
        {
            if (_pressureTable == null)
            {
                _pressureTable = new DataTable();

                DataColumn colType = new DataColumn("ClassType", typeof(BoltPartsClassType));
                _pressureTable.Columns.Add(colType);

                DataColumn colGuid = new DataColumn("Guid", typeof(Guid));
                _pressureTable.Columns.Add(colGuid);

                DataColumn refCol;

                refCol = source.Parent.PressureClassesDataTable.Columns["PressureClass"];
                DataColumn colPress = new DataColumn(refCol.ColumnName, refCol.DataType)
                {
                    Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("PressureClass")
                };
                _pressureTable.Columns.Add(colPress);

                DataColumn colRead = new DataColumn("IsReadOnly", typeof(bool));
                _pressureTable.Columns.Add(colRead);

                DataColumn colIsNew = new DataColumn("IsNew", typeof(bool));
                _pressureTable.Columns.Add(colIsNew);

                DataColumn colIsDeleted = new DataColumn("IsDeleted", typeof(bool));
                _pressureTable.Columns.Add(colIsDeleted);

                DataColumn colIsFreashAdded = new DataColumn("IsFreshAdded", typeof(bool));
                _pressureTable.Columns.Add(colIsFreashAdded);
            }

            return _pressureTable;
        }

        public static explicit operator DataRow(BoltPartsPressure source)
        {
            // NewRow gives a row with the work table's columns without adding it to the table, so
            // each conversion yields a detached row.
            DataRow row = GetWorkDataTable(source).NewRow();

            row["ClassType"] = source.ClassType;
            row["Guid"] = source.Guid;
            row["PressureClass"] = source.Pressure;
            row["IsReadOnly"] = source.IsReadOnly;
            row["IsNew"] = source.IsNew;
            row["IsDeleted"] = source.IsDeleted;
            row["IsFreshAdded"] = source.IsFreshAdded;

            return row;
        }

        /// <summary>
        /// Does nothing unless HasChanges is true. Diameters are applied before this class's own
        /// row. The return value is the initial HasChanges, while prjDbChanges is set when any
        /// DataHandler call reported a write.
        /// </summary>
        public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj,
            ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool isUpdated = HasChanges;
            var isUpdatePrj = false;
            DataTable pressuresDataTable = Parent.PressureClassesDataTable;

            if (isUpdated)
            {
                // The three flags are captured before the diameters are applied and written back
                // afterward, so nothing the child calls do to this object changes which row action
                // is chosen below.
                bool isNew = _isNew;
                bool isFreshAdded = _isFreshAdded;
                bool isDeleted = _isDeleted;
                if (_isDeleted)
                {
                    // A deleted class pushes deletion onto every diameter, loading them if needed,
                    // so their rows are handled as deletions too.
                    foreach (BoltPartsDiameter oDiameter in NominalDiameters)
                    {
                        oDiameter.IsDeleted = _isDeleted;
                    }
                }

                if (NominalDiametersList != null)
                {
                    foreach (BoltPartsDiameter oDiameter in NominalDiametersList)
                    {
                        // ApplyChanges comes first in the ||, so it runs for every diameter; each
                        // diameter's IsUpdated receives the running result, which Reset(true) then
                        // reads.
                        oDiameter.IsUpdated = isUpdatePrj =
                            oDiameter.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave) || isUpdatePrj;
                    }
                }

                _isNew = isNew;
                _isFreshAdded = isFreshAdded;
                _isDeleted = isDeleted;

                if (IsChanged && pressuresDataTable != null)
                {
                    // SingleOrDefault throws if two rows share this Guid.
                    DataRow row = pressuresDataTable.AsEnumerable()
                        .SingleOrDefault(r => r.Field<Guid>("Guid") == Guid);

                   // A row is created only for a class that is new, not deleted and has no row
                   // yet.
                   if (IsNew && !IsDeleted && row == null)
                   {
                       row = pressuresDataTable.NewRow();
                       pressuresDataTable.Rows.Add(row);
                   }

                   if (row != null)
                    {
                        if (IsChanged && !IsDeleted)
                        {
                            row["PressureClass"] = Pressure;
                            row["Guid"] = Guid;
                            row["Parent"] = Parent.Guid;
                        }

                        // Deleted and not new means delete, new and not deleted means insert, and
                        // anything else that changed means update; a class both new and deleted is
                        // never inserted.
                        if (IsDeleted && !IsNew)
                        {
                            isUpdatePrj = DataHandler.DeleteData("PressureClasses", row, "Guid")
                                          || isUpdatePrj;
                        }
                        else if (IsNew && !IsDeleted)
                        {
                            isUpdatePrj = DataHandler.InsertData("PressureClasses", row, "Guid")
                                          || isUpdatePrj;
                        }
                        else if (IsChanged)
                        {
                            isUpdatePrj = DataHandler.UpdateData("PressureClasses", row, "Guid")
                                          || isUpdatePrj;
                        }
                    }
                }

                if (isUpdatePrj)
                {
                    // After a database write the diameters are settled through Reset(true).
                    Reset(true);
                }
            }

            // prjDbChanges can only turn true here, never back to false.
            prjDbChanges = prjDbChanges || isUpdatePrj;
            return isUpdated;
        }

        /// <summary>
        /// With afterApply, only diameters marked IsUpdated are touched: deleted ones are removed
        /// and the rest take a new save copy. Without it, every diameter is touched: new ones are
        /// removed and the rest roll back. Each touched diameter has all its flags cleared, and
        /// this object's own flags are kept.
        /// </summary>
        public void Reset(bool afterApply = false)
        {
            var isNew = _isNew;
            var isFreshAdded = _isFreshAdded;
            var isDeleted = _isDeleted;
            List<BoltPartsDiameter> removeDiameters = new List<BoltPartsDiameter>();
            foreach (BoltPartsDiameter oDiameter in NominalDiametersList ?? new List<BoltPartsDiameter>())
            {
                // && binds tighter than ||, so this reads (afterApply && IsUpdated) ||
                // !afterApply; the next condition groups the same way.
                if (afterApply && oDiameter.IsUpdated || !afterApply)
                {
                    if (afterApply && oDiameter.IsDeleted || !afterApply && oDiameter.IsNew)
                    {
                        removeDiameters.Add(oDiameter);
                    }
                    else if (afterApply)
                    {
                        oDiameter?.MakeSaveCopy();
                    }
                    else
                    {
                        oDiameter.ResetChanges();
                    }

                    oDiameter.IsNew = false;
                    oDiameter.IsFreshAdded = false;
                    oDiameter.IsDeleted = false;
                    oDiameter.IsUpdated = false;
                    oDiameter.IsModified = false;
                }
            }

            _isNew = isNew;
            _isFreshAdded = isFreshAdded;
            _isDeleted = isDeleted;
            IsModified = false;
            // Removal waits until after the loop because removing from a list inside its own
            // foreach throws; removeDiameters has items only when the list exists.
            foreach (var oDiameter in removeDiameters)
            {
                NominalDiametersList.Remove(oDiameter);
            }
        }

        #endregion

        #region Equals

        /// <summary>
        /// The is-null pattern avoids recursing into the overloaded ==. Diameters are not compared.
        /// The last term ignores the new and deleted flags when this object has both or neither
        /// set; otherwise both must equal the other's. Example: this new and not deleted against a
        /// second that is not new gives false.
        /// </summary>
        public bool Compare(BoltPartsPressure second)
        {
            if (second is null)
            {
                return false;
            }

            return
                Guid == second.Guid &&
                Name == second.Name &&
                Pressure == second.Pressure &&
                JointName == second.JointName &&
                IsRemovable == second.IsRemovable &&
                IsReadOnly == second.IsReadOnly &&
                IsHidden == second.IsHidden &&
                (IsNew == IsDeleted ||
                 IsDeleted == second.IsDeleted && IsNew == second.IsNew);
        }

        /// <summary>
        /// Hides the inherited static object.Equals. The parameters are typed object, so the null
        /// tests use reference comparison and do not recurse into ==. Two nulls are equal; a
        /// non-null argument of another type makes the cast throw.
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

            return ((BoltPartsPressure)first).Compare((BoltPartsPressure)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is BoltPartsPressure && Compare((BoltPartsPressure)second);
        }

        /// <summary>
        /// Both operators go through the static Equals, so a null on either side yields a result
        /// instead of a call on null.
        /// </summary>
        public static bool operator ==(BoltPartsPressure first, BoltPartsPressure second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(BoltPartsPressure first, BoltPartsPressure second)
        {
            return !Equals(first, second);
        }

        #endregion

        /// <summary>
        /// Uses the fields Compare always checks and leaves out the new and deleted flags it checks
        /// only sometimes, so instances that compare equal get equal hashes. Each step is (hash *
        /// 3) XOR the next value, since * binds before ^; null and empty strings both add 0.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 7;
            hash = hash * 3 ^ Guid.GetHashCode();
            hash = hash * 3 ^ (string.IsNullOrEmpty(Name) ? 0 : Name.GetHashCode());
            hash = hash * 3 ^ (string.IsNullOrEmpty(Pressure) ? 0 : Pressure.GetHashCode());
            hash = hash * 3 ^ (string.IsNullOrEmpty(JointName) ? 0 : JointName.GetHashCode());
            hash = hash * 3 ^ IsRemovable.GetHashCode();
            hash = hash * 3 ^ IsReadOnly.GetHashCode();
            hash = hash * 3 ^ IsHidden.GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            return base.ToString() + ": " + Pressure;
        }
    }
}
