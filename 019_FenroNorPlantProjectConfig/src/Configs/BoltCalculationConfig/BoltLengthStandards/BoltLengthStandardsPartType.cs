/*
 * A part type node owns a lazily loaded list of standards, read from the "Standards" table by this
 * node's Guid. It tracks new, deleted and edited state against a snapshot clone (SaveCopy) taken
 * after the first load. ApplyChanges writes its standards first and then its own "PartTypes" row
 * through DataHandler. After a database change it calls Reset, so the next access reloads
 * everything. Equality and hashing compare name, Guid and flags, never the child list.
 */
using FenroNor.PlantProjectConfig.DataHandler;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards
{
    public class BoltLengthStandardsPartType : BoltLengthStandardsBase
    {
        private readonly BoltLengthStandards _parent;

        private bool _isDeleted;
        private bool _isFreshAdded;

        /// <summary>
        /// Snapshot compared by IsChanged. It is created on the first load of Standards and dropped
        /// by Reset.
        /// </summary>
        private BoltLengthStandardsPartType _saveCopy = null;

        private DataTable _standardsDataTable;
        private bool _isBoltClass;
        private string _partTypeErrorText;
        private List<BoltLengthStandardsStandard> _standards = new List<BoltLengthStandardsStandard>();
        /// <summary>
        /// Guards the one-time load in Standards. Reset clears it so the next read queries the
        /// table again.
        /// </summary>
        private bool _standardsAreInit = false;

        public BoltLengthStandardsPartType(BoltLengthStandards parent, string name, bool isBoltClass = false, Guid guid = default(Guid)) : base(BoltLengthStandardsClassType.PartType, parent, name, guid)
        {
            _parent = parent;
            _isBoltClass = isBoltClass;
        }

        public BoltLengthStandards Parent => _parent;
        public DataHandler.DataHandler DataHandler => Parent.DataHandler;
        public bool IsBoltClass
        {
            get => _isBoltClass;
            // Each assignment, even one to the same value, makes the parent re-sort its part type
            // names.
            set
            {
                _isBoltClass = value;
                Parent.SortPartTypeNames();
            }
        }

        public override string GetDisplayName()
        {
            return Name;
        }

        public DataTable StandardDataTable
        {
            get
            {
                // Both a null table and an empty one trigger a query, so a part type with no
                // standards queries the table on every access.
                if (_standardsDataTable == null || _standardsDataTable.Rows.Count == 0)
                {
                    // The key is the Guid in "B" format, upper-cased. For example, parent
                    // {0f8fad5b-d9cb-469f-a165-70867728950e} gives the filter Parent =
                    // '{0F8FAD5B-D9CB-469F-A165-70867728950E}'.
                    string filter = $"{PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("Parent")} = '{Guid.ToString("B").ToUpper()}'";

                    _standardsDataTable = Parent.DataHandler.GetValues("Standards", null, filter, false);
                }
                return _standardsDataTable;
            }
            set => _standardsDataTable = value;
        }

        public List<BoltLengthStandardsStandard> Standards
        {
            get
            {
                // The flag is set before loading, so nested reads during the load return the list
                // as it is built.
                if (!_standardsAreInit)
                {
                    _standardsAreInit = true;
                    // After Reset the list is null, so it is rebuilt here instead of being
                    // appended to.
                    _standards = _standards ?? new List<BoltLengthStandardsStandard>();
                    DataTable standardDataTable = StandardDataTable;
                    if (standardDataTable != null)
                    {
                        foreach (DataRow row in standardDataTable.Rows)
                        {
                            string standard = row["Standard"].ToString();
                            string lengthUnit = row["LengthUnit"].ToString();
                            string weightUnit = row["WeightUnit"].ToString();
                            string comment = row["Comment"].ToString();
                            // The direct cast requires the column to hold a Guid. A DBNull value
                            // throws InvalidCastException.
                            Guid guid = (Guid)row["Guid"];

                            _standards.Add(new BoltLengthStandardsStandard(this, standard, lengthUnit, weightUnit, comment, guid));
                        }
                    }
                    // The snapshot is taken after the rows are loaded, so it reflects the state
                    // stored in the database.
                    if (SaveCopy == null || SaveCopy.Standards == null)
                        MakeSaveCopy();
                }
                return _standards;
            }
            set => _standards = value;
        }

        /// <summary>
        /// Both indexers return the first match, or null when none matches.
        /// </summary>
        public BoltLengthStandardsStandard this[string standard] { get => Standards.Find(o => o.Standard == standard); }
        public BoltLengthStandardsStandard this[Guid guid] { get => Standards.Find(o => o.Guid == guid); }

        public List<string> StandardNamesList { get => Standards.Select(o => o.Standard).ToList(); }

        public override bool GetIsDeleted() { return _isDeleted; }
        /// <summary>
        /// Cascades the flag to every standard only when forAllChildren is true. The size class
        /// calls its parent with false so that only one level is changed.
        /// </summary>
        public override void SetIsDeleted(bool isDeleted, bool forAllChildren = true)
        {
            _isDeleted = isDeleted;
            if (forAllChildren)
                foreach (var standard in Standards)
                    standard.SetIsDeleted(isDeleted, forAllChildren);
        }

        public override bool GetIsFreshAdded() { return _isFreshAdded; }
        public override void SetIsFreshAdded(bool isFreshAdded) { _isFreshAdded = isFreshAdded; }

        public override bool GetHasDeleted()
        {
            // True when this node is deleted or when any of its standards reports HasDeleted.
            return IsDeleted ? true : Standards != null ? Standards.Where(o => o.HasDeleted).ToList().Count > 0 : IsDeleted;
        }

        public bool IsChanged
        {
            get
            {
                // This is an XOR of IsNew and IsDeleted. New-only or deleted-only counts as
                // changed, while added-then-deleted counts as unchanged. Otherwise the overloaded
                // != compares against the snapshot field by field.
                bool changed = (!IsNew || !IsDeleted) && (IsNew || IsDeleted);
                if (changed == false && SaveCopy != null)
                    changed = this != SaveCopy;
                return changed;
            }
        }

        public bool HasChanges
        {
            get
            {
                bool changes = IsChanged;
                // Own change or any standard's change. Standards are read here, so this can
                // trigger the lazy load.
                return changes ? true : Standards != null ? Standards.Where(o => o.HasChanges).ToList().Count > 0 : changes;
            }
        }

        public string PartTypeErrorText { get => _partTypeErrorText; set => _partTypeErrorText = value; }
        public bool PartTypeHasError => !string.IsNullOrEmpty(PartTypeErrorText);

        public bool HasErrors {
            get
            {
                var hasErrors = PartTypeHasError;
                // Errors on standards that are marked deleted are ignored.
                return hasErrors ? true : Standards != null ? Standards.Where(o => o.HasErrors && !o.IsDeleted).ToList().Count > 0 : hasErrors;
            }
        }

        public bool IsValid()
        {
            return !HasErrors;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone();
        }

        public BoltLengthStandardsPartType SaveCopy { get => _saveCopy; set => _saveCopy = value; }

        /// <summary>
        /// Copies Guid, name, bolt-class and the removable, read-only and hidden flags. New,
        /// deleted, fresh-added, errors and standards are not copied, so the clone starts with all
        /// of those unset.
        /// </summary>
        public BoltLengthStandardsPartType Clone()
        {
            return new BoltLengthStandardsPartType(Parent, Name, IsBoltClass, Guid)
            {
                IsRemovable = IsRemovable,
                IsReadOnly = IsReadOnly,
                IsHidden = IsHidden,
            };
        }

        /// <summary>
        /// Returns whether changes existed before applying, not whether the database changed.
        /// Database changes are OR-ed into prjDbChanges. The prj, isLastPrj and valueSave arguments
        /// are only handed on to the standards.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool changesExists = HasChanges;
            bool dbChanges = false;

            DataTable dataTable = Parent.PartTypesDataTable;

            if (changesExists)
            {
                foreach (var standard in Standards)
                    dbChanges = standard.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave) || dbChanges;

                if (IsChanged && dataTable != null)
                {
                    // SingleOrDefault throws if two rows share this Guid.
                    DataRow tableRow = dataTable.AsEnumerable().SingleOrDefault(r => r.Field<Guid>("Guid") == Guid);

                    // A new row is added to the table only for a new, non-deleted part type with
                    // no existing row.
                    if (IsNew && !IsDeleted && tableRow == null)
                    {
                        tableRow = dataTable.NewRow();
                        dataTable.Rows.Add(tableRow);
                    }
                    if (tableRow != null)
                    {
                        if (IsChanged && !IsDeleted)
                        {
                            tableRow["PartType"] = Name;
                            tableRow["IsBolt"] = IsBoltClass;
                            // Writing the Guid gives a freshly added row its key column before the
                            // insert.
                            tableRow["Guid"] = Guid;
                        }


                        // A deleted stored item is deleted, a new item is inserted and an edited
                        // stored item is updated. An item that is both new and deleted gets no row
                        // here, so nothing is written for it.
                        if (IsDeleted && !IsNew)
                            dbChanges = DataHandler.DeleteData("PartTypes", tableRow, "Guid") || dbChanges;
                        else if (IsNew && !IsDeleted)
                            dbChanges = DataHandler.InsertData("PartTypes", tableRow, "Guid") || dbChanges;
                        else if (IsChanged)
                            dbChanges = DataHandler.UpdateData("PartTypes", tableRow, "Guid") || dbChanges;

                    }
                }

                // Reset runs only when the database actually changed, so the next read of
                // Standards reloads from the table.
                if (dbChanges)
                {
                    Reset();
                }
            }
            prjDbChanges = prjDbChanges || dbChanges;
            return changesExists;

        }

        /// <summary>
        /// Clears the loaded state and the deleted, fresh-added and error state. IsNew, Name, Guid
        /// and the base flags are left unchanged.
        /// </summary>
        public void Reset() {
            _isDeleted = false;
            _isFreshAdded = false;
            _saveCopy = null;
            _standardsDataTable = null;
            _partTypeErrorText = null;
            _standards = null;
            _standardsAreInit = false;
        }

        /// <summary>
        /// The last clause skips the new/deleted check when this node's two flags are equal. For
        /// example, this node new and not deleted against a snapshot with both false compares
        /// unequal, but neither set against anything compares only the listed fields.
        /// </summary>
        public bool Compare(BoltLengthStandardsPartType second)
        {
            if (second is null)
                return false;

            return Guid == second.Guid &&
                Name == second.Name &&
                IsBoltClass == second.IsBoltClass &&
                IsRemovable == second.IsRemovable &&
                IsReadOnly == second.IsReadOnly &&
                IsHidden == second.IsHidden &&
                (IsNew == IsDeleted || (IsDeleted == second.IsDeleted && IsNew == second.IsNew));


        }

        /// <summary>
        /// Both == and != use this. Two nulls are equal and one null is unequal. The casts throw
        /// InvalidCastException for any other type.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first is null && second is null)
                return true;

            if (first is null)
                return false;

            if (second is null)
                return false;

            return ((BoltLengthStandardsPartType)first).Compare((BoltLengthStandardsPartType)second);
        }

        public override bool Equals(object second) => second is null ? false : second is BoltLengthStandardsPartType && Compare((BoltLengthStandardsPartType)second);

        public static bool operator ==(BoltLengthStandardsPartType first, BoltLengthStandardsPartType second) => Equals(first, second);

        public static bool operator !=(BoltLengthStandardsPartType first, BoltLengthStandardsPartType second) => !Equals(first, second);

        /// <summary>
        /// The hash uses exactly the fields Compare requires to match, excluding IsNew and
        /// IsDeleted, so equal objects hash alike. * binds tighter than ^, so each step is (hash *
        /// 3) ^ value, starting from 7 * 3 = 21.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                int hash = 7;
                hash = hash * 3 ^ (Guid.GetHashCode());
                hash = hash * 3 ^ (string.IsNullOrEmpty(Name) ? 0 : Name.GetHashCode());
                hash = hash * 3 ^ (IsBoltClass.GetHashCode());
                hash = hash * 3 ^ (IsRemovable.GetHashCode());
                hash = hash * 3 ^ (IsReadOnly.GetHashCode());
                hash = hash * 3 ^ (IsHidden.GetHashCode());

                return hash;
            }
        }

    }
}
