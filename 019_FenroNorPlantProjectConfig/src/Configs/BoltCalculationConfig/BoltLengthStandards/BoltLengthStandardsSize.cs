/*
 * A size entry sits under a standard and holds a size key (its Name), a standard length and a
 * weight. An indexer returns these, along with parent and grandparent values, by column name. New,
 * deleted and edited state are tracked against a snapshot clone, as for part types. ApplyChanges
 * writes the entry's own "StandardLengths" row through DataHandler. A size has no children, so its
 * change and error state come from itself alone, and it never resets its own state after writing.
 */
using FenroNor.PlantProjectConfig.DataHandler;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Data;
using System.Linq;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards
{
    public class BoltLengthStandardsSize : BoltLengthStandardsBase
    {
        private readonly BoltLengthStandardsStandard _parent;

        private double _standardLength;
        private double _weight;
        private string _standardLengthErrorText;
        private string _sizeKeyErrorText;
        private BoltLengthStandardsSize _saveCopy = null;
        private string _standard;
        private string _partType;

        private bool _isDeleted;
        private bool _isFreshAdded;
        private Guid _freshAddedGroupGuid = Guid.Empty;

        /// <summary>
        /// The parent must not be null, because its BoltLengthStandards is read before the body
        /// runs. The parent's Name and PartType are copied once here, so later changes on the
        /// parent do not reach these fields.
        /// </summary>
        public BoltLengthStandardsSize(BoltLengthStandardsStandard parent, string name, double standardLength, double weight, Guid guid = default(Guid)) : base(BoltLengthStandardsClassType.Standard, parent.BoltLengthStandards, name, guid)
        {
            _parent = parent;
            _standardLength = standardLength;
            _weight = weight;
            _standard = parent.Name;
            _partType = parent.PartType;
        }

        public BoltLengthStandardsStandard Parent => _parent;
        public DataHandler.DataHandler DataHandler => Parent.DataHandler;
        public double StandardLength { get => _standardLength; set => _standardLength = value; }
        public double Weight { get => _weight; set => _weight = value; }
        public string SizeKey { get => Name; set => Name = value; }
        public override string GetDisplayName() { return Name; }
        public string Standard { get => _standard; set => _standard = value; }
        public string PartType { get => _partType; set => _partType = value; }
        /// <summary>
        /// Read from the parent each time, and false when there is no parent.
        /// </summary>
        public bool IsBoltClass => Parent != null ? Parent.IsBoltClass : false;

        /// <summary>
        /// Maps column names to values. "Standard" reads the parent live, whereas "PartType"
        /// returns the copy made at construction. "PartTypesGuid" goes two levels up, and any
        /// unknown name returns null.
        /// </summary>
        public object this[string property] {
            get
            {
                switch (property)
                {
                    case "PartType":
                        return PartType;
                    case "Standard":
                        return Parent.Standard;
                    case "BoltSize":
                        return SizeKey;
                    case "StandardLength":
                        return StandardLength;
                    case "LengthUnit":
                        return Parent.LengtUnit;
                    case "Weight":
                        return Weight;
                    case "WeightUnit":
                        return Parent.WeightUnit;
                    case "Comment":
                        return Parent.Comment;
                    case "LengthsGuid":
                        return Guid;
                    case "StandardsGuid":
                        return Parent.Guid;
                    case "PartTypesGuid":
                        return Parent.Parent.Guid;
                    default:
                        return null;
                }
            }
        }

        public override bool GetIsDeleted() { return _isDeleted; }
        /// <summary>
        /// Un-deleting a size also un-deletes its parent standard with forAllChildren false, so the
        /// standard's other sizes stay as they are. Deleting does not propagate, and forAllChildren
        /// is not used.
        /// </summary>
        public override void SetIsDeleted(bool isDeleted, bool forAllChildren = true)
        {
            _isDeleted = isDeleted;
            if (!_isDeleted)
                _parent.SetIsDeleted(isDeleted, false);
        }

        public override bool GetIsFreshAdded() { return _isFreshAdded; }
        public override void SetIsFreshAdded(bool isFreshAdded) { _isFreshAdded = isFreshAdded; }

        public Guid FreshAddedGroupGuid { get => _freshAddedGroupGuid; set => _freshAddedGroupGuid = value; }
        public override bool GetHasDeleted() { return IsDeleted; }

        public bool IsChanged
        {
            get
            {
                // This is the same XOR as in the part type: exactly one of IsNew and IsDeleted set
                // counts as a change. Otherwise the node is compared with the snapshot through the
                // overloaded !=.
                bool changed = (!IsNew || !IsDeleted) && (IsNew || IsDeleted);
                if (changed == false && SaveCopy != null)
                    changed = this != SaveCopy;
                return changed;
            }
        }

        /// <summary>
        /// A size has no children, so HasChanges is the same as IsChanged.
        /// </summary>
        public bool HasChanges { get => IsChanged; }

        public string StandardLengthErrorText { get => _standardLengthErrorText; set => _standardLengthErrorText = value; }
        public bool StandardLengthHasError => !string.IsNullOrEmpty(StandardLengthErrorText);
        public string SizeKeyErrorText { get => _sizeKeyErrorText; set => _sizeKeyErrorText = value; }
        public bool SizeKeyHasError => !string.IsNullOrEmpty(SizeKeyErrorText);



        /// <summary>
        /// A size is in error when either its size key or its standard length carries error text.
        /// </summary>
        public bool HasErrors => SizeKeyHasError || StandardLengthHasError;

        public bool IsValid()
        {
            return !HasErrors;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone();
        }

        public BoltLengthStandardsSize SaveCopy { get => _saveCopy; set => _saveCopy = value; }

        /// <summary>
        /// The clone gets the same parent and Guid. New, deleted, fresh-added and error state are
        /// not copied.
        /// </summary>
        public BoltLengthStandardsSize Clone()
        {
            return new BoltLengthStandardsSize(Parent, Name, StandardLength, Weight, Guid)
            {
                IsRemovable = IsRemovable,
                IsReadOnly = IsReadOnly,
                IsHidden = IsHidden,
            };
        }

        /// <summary>
        /// Unlike the part type, this does not call Reset, so a stale snapshot remains after the
        /// write. The method returns the change state from before the write and OR-s any database
        /// change into prjDbChanges.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, System.Collections.Generic.Dictionary<string, object> valueSave)
        {
            bool changesExists = HasChanges;
            bool dbChanges = false;

            DataTable dataTable = Parent.StandardLengthsDataTable;

            if (IsChanged && dataTable != null)
            {
                // SingleOrDefault throws if more than one row carries this Guid.
                DataRow tableRow = dataTable.AsEnumerable().SingleOrDefault(r => r.Field<Guid>("Guid") == Guid);

                if (IsNew && !IsDeleted && tableRow == null)
                {
                    tableRow = dataTable.NewRow();
                    dataTable.Rows.Add(tableRow);
                }
                if (tableRow != null)
                {
                    if (IsChanged && !IsDeleted)
                    {
                        tableRow["SizeKey"] = SizeKey;
                        tableRow["StandardLength"] = StandardLength;
                        tableRow["Weight"] = Weight;
                        tableRow["Guid"] = Guid;
                        // The Parent column links the row to its standard's Guid, the same key the
                        // part type uses when filtering standards.
                        tableRow["Parent"] = Parent.Guid;
                    }


                    // A deleted stored size is deleted, a new one is inserted and an edited stored
                    // one is updated. A size that is both new and deleted gets no row and is not
                    // written.
                    if (IsDeleted && !IsNew)
                        dbChanges = DataHandler.DeleteData("StandardLengths", tableRow, "Guid") || dbChanges;
                    else if (IsNew && !IsDeleted)
                        dbChanges = DataHandler.InsertData("StandardLengths", tableRow, "Guid") || dbChanges;
                    else if (IsChanged)
                        dbChanges = DataHandler.UpdateData("StandardLengths", tableRow, "Guid") || dbChanges;

                }
            }

            prjDbChanges = prjDbChanges || dbChanges;
            return changesExists;
        }

        /// <summary>
        /// Lengths and weights are compared with exact double equality, so a NaN value never
        /// compares equal, even to itself. As in the part type, new and deleted flags are compared
        /// only when this node's two flags differ.
        /// </summary>
        public bool Compare(BoltLengthStandardsSize second)
        {
            if (second is null)
                return false;

            return Guid == second.Guid &&
            Name == second.Name &&
            StandardLength == second.StandardLength &&
            Weight == second.Weight &&
            IsRemovable == second.IsRemovable &&
            IsReadOnly == second.IsReadOnly &&
            IsHidden == second.IsHidden &&
            (IsNew == IsDeleted || (IsDeleted == second.IsDeleted && IsNew == second.IsNew));

        }

        /// <summary>
        /// Both == and != use this. The casts throw InvalidCastException for any type other than a
        /// size.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first is null && second is null)
                return true;

            if (first is null)
                return false;

            if (second is null)
                return false;

            return ((BoltLengthStandardsSize)first).Compare((BoltLengthStandardsSize)second);
        }

        public override bool Equals(object second) => second is null ? false : second is BoltLengthStandardsSize && Compare((BoltLengthStandardsSize)second);

        public static bool operator ==(BoltLengthStandardsSize first, BoltLengthStandardsSize second) => Equals(first, second);

        public static bool operator !=(BoltLengthStandardsSize first, BoltLengthStandardsSize second) => !Equals(first, second);

        /// <summary>
        /// The hash covers the same fields that Compare requires to match, excluding IsNew and
        /// IsDeleted, so equal sizes hash alike. Each step computes (hash * 3) ^ value, starting
        /// from 21.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                int hash = 7;
                hash = hash * 3 ^ (Guid.GetHashCode());
                hash = hash * 3 ^ (string.IsNullOrEmpty(Name) ? 0 : Name.GetHashCode());
                hash = hash * 3 ^ (StandardLength.GetHashCode());
                hash = hash * 3 ^ (Weight.GetHashCode());
                hash = hash * 3 ^ (IsRemovable.GetHashCode());
                hash = hash * 3 ^ (IsReadOnly.GetHashCode());
                hash = hash * 3 ^ (IsHidden.GetHashCode());

                return hash;
            }
        }
    }
}
