/*
 * Keeps one bolt length standard under a part type: its units and comment, and the list of size
 * and length entries that belong to it. Those entries are read lazily from the "StandardLengths"
 * table by this standard's Guid. Edits only set flags and fields in memory. A snapshot made by
 * MakeSaveCopy is the baseline that IsChanged compares against. ApplyChanges first pushes each
 * entry's changes, then inserts, updates or deletes this standard's own row in the parent's table,
 * and finally calls Reset so the next reads come from the database again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantProjectConfig.DataHandler;
using Resources = FenroNor.PlantToolResources.Resources.PlantToolsResources;

#pragma warning disable 1591


namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards
{
    /************************************************************************/
    /* Class BoltLengthStandardsStandard                                        */
    /************************************************************************/
    public class BoltLengthStandardsStandard : BoltLengthStandardsBase
    {
        /// <summary>
        /// Must be non-null, because the constructor and DataHandler dereference it. Undeleting
        /// this standard also undeletes the parent.
        /// </summary>
        readonly BoltLengthStandardsPartType _parent;
        /// <summary>
        /// Copied from the parent's name once, in the constructor, so later renames of the parent
        /// do not change it.
        /// </summary>
        readonly string _partType;
        /// <summary>
        /// These defaults are always replaced, because the constructor assigns both units from its
        /// arguments, even when an argument is null.
        /// </summary>
        string _lengtUnit = "mm";
        string _weightUnit = "kg";
        string _comment;

        bool _isDeleted;
        bool _isFreshAdded;
        /// <summary>
        /// Baseline snapshot taken by MakeSaveCopy. IsChanged compares against it through the
        /// overloaded != operator, and Reset clears it.
        /// </summary>
        BoltLengthStandardsStandard _saveCopy;

        DataTable _standardLengthsDataTable;

        string _standardErrorText;

        List<BoltLengthStandardsSize> _standardLengths;
        /// <summary>
        /// Set once the lazy load in StandardLengths has run. Reset clears it so the next read
        /// loads the list again.
        /// </summary>
        bool _standardLengthsAreInit;

        List<string> _expandedGroups;

        public BoltLengthStandardsStandard(
                BoltLengthStandardsPartType parent, 
                string name, 
                string lengtUnit,
                string weightUnit,
                string comment, 
                Guid guid = default)
            : base(BoltLengthStandardsClassType.Standard, parent.BoltLengthStandards, name, guid)
        {
            // Comment is assigned after base construction has set Name, so its setter can build
            // the tooltip as "Name\nComment".
            _parent = parent;
            _partType = parent.Name;
            LengtUnit = lengtUnit;
            WeightUnit = weightUnit;
            Comment = comment;
        }

        public BoltLengthStandardsPartType Parent => _parent;
        public DataHandler.DataHandler DataHandler => Parent.DataHandler;

        /**********************************************************************/
        // Display name
        /**********************************************************************/

        public override string GetDisplayName()
        {
            // For example, a standard named "ISO" with length unit "mm" is shown as "ISO (mm)".
            return string.Format("{0} ({1})", Name, _lengtUnit);
        }

        /**********************************************************************/
        // properties
        /**********************************************************************/

        public string PartType => _partType;

        public string LengtUnit
        {
            get { return _lengtUnit; }
            set { _lengtUnit = value; }
        }

        public string WeightUnit
        {
            get { return _weightUnit; }
            set { _weightUnit = value; }
        }


        public string Comment
        {
            get { return _comment; }
            set { 
                _comment = value;
                // The tooltip is rebuilt here and in the Standard setter, so it follows whichever
                // of the two values changed last.
                ToolTip = string.Format("{0}\n{1}", Name, _comment);
            }
        }

        public string Standard
        {
            get { return Name; }
            set 
            { 
                Name = value;
                ToolTip = string.Format("{0}\n{1}", Name, _comment);
            }
        }

        public DataTable StandardLengthsDataTable
        {
            get
            {
                // Both a null table and an empty one trigger a query, so a standard with no stored
                // lengths queries the database again on every read.
                if (_standardLengthsDataTable == null || _standardLengthsDataTable.Rows.Count == 0)
                {
                    // Selects the rows whose Parent column holds this standard's Guid. Format "B"
                    // writes the Guid with braces and hyphens, and ToUpper makes the hex digits
                    // upper case.
                    var filter = string.Format("{0} = '{1}'", FenroNor.PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("Parent"), Guid.ToString("B").ToUpper());
                    _standardLengthsDataTable = DataHandler.GetValues("StandardLengths", null, filter, false);
                }

                return _standardLengthsDataTable;
            }

            set { _standardLengthsDataTable = value; }
        }

        public List<BoltLengthStandardsSize> StandardLengths
        {
            get
            {
                if (!_standardLengthsAreInit)
                {
                    // The flag is set before loading, so the list is built only once until Reset
                    // clears the flag.
                    _standardLengthsAreInit = true;

                    if (_standardLengths == null)
                        _standardLengths = new List<BoltLengthStandardsSize>();

                    var dataTable = StandardLengthsDataTable;

                    if (dataTable != null)
                        foreach (DataRow dr in dataTable.Rows)
                        {
                            var sizeKey = dr["SizeKey"].ToString();
                            // These unboxing casts need the columns to hold double and Guid values
                            // exactly.
                            var standardLength = (double)dr["StandardLength"];
                            var weight = (double)dr["Weight"];
                            var guid = (Guid)dr["Guid"];

                            var newLength = new BoltLengthStandardsSize(this, sizeKey, standardLength, weight, guid);
                            newLength?.MakeSaveCopy();

                            _standardLengths.Add(newLength);
                        }
                    // Reading SaveCopy.StandardLengths makes the copy load its own list through
                    // the same Guid filter.
                    if (SaveCopy == null || SaveCopy.StandardLengths == null)
                        MakeSaveCopy();
                }

                return _standardLengths;
            }
        }

        public List<BoltLengthStandardsSize> this[string sizeKey]
        {
            get
            {
                var lengths = StandardLengths.Where(o => o.SizeKey == sizeKey).ToList();
                // Returns null rather than an empty list when no entry matches. AddLengthRange
                // relies on this in its null test. The match here is case-sensitive.
                return lengths.Count > 0 ? lengths : null;
            }
        }

        public BoltLengthStandardsSize this[string sizeKey, double standardLength]
        {
            get
            {
                // Both parts must match exactly, the size key by ordinal string equality and the
                // length by exact double equality. The first match wins.
                var StandardLengths = this.StandardLengths.Where(o => o.SizeKey == sizeKey && o.StandardLength == standardLength).ToList();
                return StandardLengths.Count > 0 ? StandardLengths.First() : null;
            }
        }

        public List<string> SizeKeys
        {
            get
            {
                return StandardLengths.Select(o => o.SizeKey).Distinct().ToList();
            }
        }

        public BoltLengthStandardsSize this[Guid guid]
        {
            get
            {
                var lengths = StandardLengths.Where(o => o.Guid == guid).ToList();
                return lengths.Count > 0 ? lengths.FirstOrDefault() : null;
            }
        }

        public bool IsBoltClass => Parent != null ? Parent.IsBoltClass : false;

        public List<string> ExpandedGroups
        {
            get 
            {
                if (_expandedGroups == null)
                    _expandedGroups = new List<string>();

                return _expandedGroups; 
            }

            set { _expandedGroups = value; }
        }

        /**********************************************************************/

        public bool ValidateSize(BoltLengthStandardsSize sizeDef)
        {
            // The result is true only when the size key has an error. A length error sets its text
            // but leaves the result unchanged.
            var retValue = false;

            sizeDef.SizeKeyErrorText = null;

            if (string.IsNullOrEmpty(sizeDef.SizeKey))
            {
                sizeDef.SizeKeyErrorText = Resources.BoltCalculationSetup_Error_EmptySizeKey;
                retValue = true;
            }
            else if (!IsBoltClass && StandardLengths.Where(o => string.Equals(o.SizeKey, sizeDef.SizeKey, StringComparison.CurrentCultureIgnoreCase)).ToList().Count > 1)
            {
                sizeDef.SizeKeyErrorText = Resources.BoltCalculationSetup_Error_DuplicateSizeKey;
                retValue = true;
            }

            sizeDef.StandardLengthErrorText = null;

            if (sizeDef.StandardLength <= 0.0)
            {
                sizeDef.StandardLengthErrorText = Resources.BoltCalculationSetup_Error_ZeroLength;
            }
            else if (IsBoltClass && StandardLengths.Where(o => string.Equals(o.SizeKey, sizeDef.SizeKey, StringComparison.CurrentCultureIgnoreCase) && o.StandardLength == sizeDef.StandardLength).ToList().Count > 1)
            {
                sizeDef.StandardLengthErrorText = string.Format(Resources.BoltCalculationSetup_Error_DuplicateLength, sizeDef.DisplayName);
            }

            return retValue;
        }

        /**********************************************************************/

        public void AddLengthRange(List<BoltLengthStandardsSize> standardLengths)
        {
            foreach (var lengthDef in standardLengths)
            {
                // In a bolt class an input entry matches an existing one when size key and length
                // are both equal. A deleted match is restored, and either way no new entry is
                // made.
                if (IsBoltClass)
                {
                    var existingLengths = StandardLengths.Where(o => o.SizeKey == lengthDef.SizeKey && o.StandardLength == lengthDef.StandardLength).ToList();
                    if (existingLengths.Count > 0)
                    {
                        var existingLength = existingLengths.First();
                        if (existingLength.IsDeleted)
                            existingLength.SetIsDeleted(false, false);                     
                        continue;
                    }
                }
                else if (this[lengthDef.SizeKey] != null)
                {
                    var existingLength = this[lengthDef.SizeKey].First();
                    if (existingLength.IsDeleted)
                    {
                        existingLength.SetIsDeleted(false, false);
                        existingLength.StandardLength = lengthDef.StandardLength;
                    }
                    continue;
                }

                // Any entry that has no match is added with a fresh Guid and IsNew set, then
                // validated so its error texts are filled in at once.
                var newLength = new BoltLengthStandardsSize(this, lengthDef.SizeKey, lengthDef.StandardLength, lengthDef.Weight, Guid.NewGuid()) { IsNew = true };

                StandardLengths.Add(newLength);
                ValidateSize(newLength);
            }
        }

        public void DeleteLengthRange(List<BoltLengthStandardsSize> standardLengths)
        {
            foreach (var length in standardLengths)
            {
                // Entries are only flagged here and stay in the list. Each entry's ApplyChanges
                // later decides what reaches the database.
                length.SetIsDeleted(true, true);
            }
        }

        /**********************************************************************/

        public override bool GetIsDeleted()
        {
            return _isDeleted;
        }

        public override void SetIsDeleted(bool isDeleted, bool forAllChildren = true)
        {
            _isDeleted = isDeleted;
            // Restoring a standard also restores its parent, with forAllChildren false so the
            // parent's other standards keep their state. Deleting never propagates upward.
            if (!_isDeleted)
                _parent.SetIsDeleted(isDeleted, false);

            if (forAllChildren)
                foreach (var o in StandardLengths)
                    o.IsDeleted = isDeleted;
        }

        /**********************************************************************/

        public override bool GetIsFreshAdded()
        {
            return _isFreshAdded;
        }

        public override void SetIsFreshAdded(bool isFreshAdded)
        {
            _isFreshAdded = isFreshAdded;
        }

        /**********************************************************************/

        public override bool GetHasDeleted()
        {
            // A deleted standard reports true at once. Otherwise the result is true when any of
            // its lengths reports HasDeleted.
            if (!IsDeleted && StandardLengths != null)
            {
                return StandardLengths.Where(o => o.HasDeleted).ToList().Count > 0;
            }

            return IsDeleted;
        }

        /**********************************************************************/

        public bool IsChanged
        {
            get
            {
                // Changed if it is either new or deleted, but not both
                var retValue = (!IsNew || !IsDeleted) && (IsNew || IsDeleted);

                // When the flags alone show no change, the snapshot is compared field by field
                // through the overloaded != operator, which goes to Compare.
                if (!retValue && SaveCopy != null)
                {
                    retValue = this != SaveCopy;
                }
                return retValue;
            }
        }

        public bool HasChanges
        {
            get
            {
                // Changed if the standard itself or one of its lengths changed
                var retValue = IsChanged;

                if (!retValue && StandardLengths != null)
                {
                    // This returns early, so a single changed length is enough to make the result
                    // true.
                    return StandardLengths.Where(o => o.HasChanges).ToList().Count > 0;
                }

                return retValue;
            }
        }

        /**********************************************************************/
        // Standard Errors       
        /**********************************************************************/
        public string StandardErrorText
        {
            get
            {
                return _standardErrorText;
            }
            set
            {
                _standardErrorText = value;
            }
        }

        public bool StandardHasError => !string.IsNullOrEmpty(StandardErrorText);

        public bool HasErrors
        {
            get
            {
                var retValue = StandardHasError;
                if (!retValue && StandardLengths != null)
                {
                    // Deleted lengths are skipped, so errors on entries that are about to be
                    // removed do not make the standard invalid.
                    return StandardLengths.Where(o => o.HasErrors && !o.IsDeleted).ToList().Count > 0;
                }
                return retValue;
            }
        }

        public bool IsValid()
        {
            return !HasErrors;
        }

        /**********************************************************************/

        public void MakeSaveCopy()
        {
            SaveCopy = Clone();
        }

        /**********************************************************************/

        public BoltLengthStandardsStandard SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        public BoltLengthStandardsStandard Clone()
        {
            // Only the fields that Compare checks are copied. The new and deleted flags and the
            // lengths list are not copied.
            return new BoltLengthStandardsStandard(Parent, Name, LengtUnit, WeightUnit, Comment, Guid) 
                { 
                    IsRemovable = IsRemovable, 
                    IsReadOnly = IsReadOnly, 
                    IsHidden = IsHidden
                };
        }
        
        /**********************************************************************/

        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // The result records whether there were pending changes before applying. It does not
            // say whether any database write succeeded.
            var retValue = HasChanges;

            var valueChanges = false;

            var dataTable = Parent.StandardDataTable;

            if (HasChanges)
            {
                foreach (var standardLength in StandardLengths)
                {
                    // The call is written before || valueChanges so that it runs for every length.
                    // Putting valueChanges first would skip the rest once one length reported a
                    // change.
                    valueChanges = standardLength.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave) || valueChanges;  
                }

                if (IsChanged && dataTable != null)
                {
                    // Update the data table and the database

                    var dataRow = dataTable.AsEnumerable().SingleOrDefault(r => r.Field<System.Guid>("Guid") == Guid);

                    // A row is created only for a new, undeleted standard that has no row yet. A
                    // standard that was added and then deleted never gets one.
                    if (IsNew && !IsDeleted && dataRow == null)
                    {
                        dataRow = dataTable.NewRow();
                        dataTable.Rows.Add(dataRow);
                    }

                    if (dataRow != null)
                    {
                        // Fields are written only for a live changed standard. A deleted
                        // standard's row keeps its old values for the delete call, which passes
                        // "Guid" as the key column.
                        if (IsChanged && !IsDeleted)
                        {
                            dataRow["Standard"] = Standard;
                            dataRow["LengthUnit"] = LengtUnit;
                            dataRow["WeightUnit"] = WeightUnit;
                            dataRow["Comment"] = Comment;
                            dataRow["Guid"] = Guid;
                            dataRow["Parent"] = Parent.Guid;
                        }

                        // The branches are checked in this order: a stored standard that is now
                        // deleted is removed, a new one is inserted, and any other change is
                        // written as an update.
                        if (IsDeleted && !IsNew)
                        {
                            valueChanges = Parent.DataHandler.DeleteData("Standards", dataRow, "Guid") || valueChanges;
                        }
                        else if (IsNew && !IsDeleted)
                        {
                            valueChanges = Parent.DataHandler.InsertData("Standards", dataRow, "Guid") || valueChanges;
                        }
                        else if (IsChanged)
                        {
                            valueChanges = Parent.DataHandler.UpdateData("Standards", dataRow, "Guid") || valueChanges;
                        }
                    }
                }

                if (valueChanges)
                {
                    // Reset clears the cached lengths, so the next reads reload the lengths from
                    // the database; the units and comment are kept as they were.
                    Reset();
                }
            }

            // Values are OR-ed together, so a true flag from an earlier standard or project is
            // never reset to false here.
            prjDbChanges = prjDbChanges || valueChanges;

            return retValue;
        }


        /**********************************************************************/

        public void Reset()
        {
            _isDeleted = false;

            _isFreshAdded = false;

            // With the snapshot cleared, the next StandardLengths load calls MakeSaveCopy again
            // and sets a fresh baseline.
            _saveCopy = null;

            _standardLengthsDataTable = null;

            _standardErrorText = null;

            _standardLengths = null;

            _standardLengthsAreInit = false;

            // Name, units and comment are not touched, so the standard keeps its identity and
            // display text after a reset.
            _expandedGroups = null;
        }

        /**********************************************************************/

        public bool Compare(BoltLengthStandardsStandard second)
        {
            if ((object)second == null)
            {
                return false;
            }

            // The final clause skips the new and deleted flags when they are equal on this object,
            // either both set or both clear. Otherwise both flags must match those of second. For
            // example, a new, undeleted standard equals second only if second is also new and
            // undeleted.
            return
                Guid == second.Guid &&
                Name == second.Name &&
                LengtUnit == second.LengtUnit &&
                WeightUnit == second.WeightUnit &&
                PartType == second.PartType &&
                Comment == second.Comment &&
                IsRemovable == second.IsRemovable &&
                IsReadOnly == second.IsReadOnly &&
                IsHidden == second.IsHidden &&
                ((IsNew == IsDeleted) || (IsDeleted == second.IsDeleted && IsNew == second.IsNew));
        }

        /// <summary>
        /// The == and != operators come here, so comparing against null is handled before Compare
        /// is reached.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            // If both are null, return true.
            if (first == null && second == null)
            {
                return true;
            }

            // Return false if only one of them is null
            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            // Both arguments are cast without a type check before Compare runs.
            return ((BoltLengthStandardsStandard)first).Compare((BoltLengthStandardsStandard)second);
        }

        public override bool Equals(object second)
        {
            // Return false if second is null
            if (second == null)
            {
                return false;
            }

            // The type test comes first, so an object of another type gives false instead of
            // failing the cast.
            return second is BoltLengthStandardsStandard && Compare((BoltLengthStandardsStandard)second);
        }

        public static bool operator ==(BoltLengthStandardsStandard first, BoltLengthStandardsStandard second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(BoltLengthStandardsStandard first, BoltLengthStandardsStandard second)
        {
            return !Equals(first, second);
        }

        /**********************************************************************/

        public override int GetHashCode()
        {
            // Operator precedence makes the first step (7 * 3) ^ the Guid's hash, which is 21 ^
            // that hash. Each later step multiplies by 3 and XORs in the next field.
            var retValue = unchecked(7 * 3 ^ Guid.GetHashCode());
            // A null or empty string adds 0, so both hash alike. Compare also treats both as equal
            // only through string equality.
            retValue = retValue * 3 ^ (string.IsNullOrEmpty(Name) ? 0 : Name.GetHashCode());
            retValue = retValue * 3 ^ (string.IsNullOrEmpty(LengtUnit) ? 0 : LengtUnit.GetHashCode());
            retValue = retValue * 3 ^ (string.IsNullOrEmpty(WeightUnit) ? 0 : WeightUnit.GetHashCode());
            retValue = retValue * 3 ^ (string.IsNullOrEmpty(PartType) ? 0 : PartType.GetHashCode());
            retValue = retValue * 3 ^ (string.IsNullOrEmpty(Comment) ? 0 : Comment.GetHashCode());
            retValue = retValue * 3 ^ IsRemovable.GetHashCode();
            retValue = retValue * 3 ^ IsReadOnly.GetHashCode();
            // The fields are those of Compare without the new and deleted flags, so two objects
            // that Compare as equal get the same hash. The hash changes whenever one of these
            // properties changes.
            retValue = retValue * 3 ^ IsHidden.GetHashCode();

            return retValue;
        }
    }
}
