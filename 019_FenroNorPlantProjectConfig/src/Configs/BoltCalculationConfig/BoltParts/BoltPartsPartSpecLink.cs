/*
 * Holds the on/off flags that link one bolt part to the columns of the BoltPartDefinitionsLink
 * table, and writes them back to the project database. The flags load lazily from the first table
 * row whose Parent matches the parent part's Guid. On that first load the object also stores a
 * cloned snapshot in SaveCopy. Edits are judged against that snapshot: IsChanged uses the
 * overloaded operators, which end in Compare. ApplyChanges inserts, updates or deletes the row
 * through DataHandler. Reset either keeps the current state as the new snapshot or rolls back to
 * the old one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantProjectConfig.DataHandler;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts
{
    public class BoltPartsPartSpecLink : BoltPartsBase
    {
        private readonly BoltPartsPart _parent;

        #region constructor and private fields
        /// <summary>
        /// Cached link rows for the parent; the getter below queries the database again whenever
        /// this is null or empty.
        /// </summary>
        private DataTable _boltPartDefinitionsLinkDataTable;
        /// <summary>
        /// Lazy-load flag for the flag dictionary: it is set before loading so that re-entrant
        /// reads (through MakeSaveCopy and Clone) return the dictionary instead of loading again.
        /// </summary>
        internal bool _boltPartDefinitionsLinkIsInit;
        private Dictionary<string, bool> _boltPartDefinitionsLinkDict;
        /// <summary>
        /// Snapshot used for change detection and rollback; it is null until the first load or a
        /// MakeSaveCopy call.
        /// </summary>
        private BoltPartsPartSpecLink _saveCopy = null;

        private string _boltPartsPartLinkErrorText;

        private bool _isDeleted;
        private bool _isFreshAdded;
        private bool _isNew;

        /// <summary>
        /// With no dictionary, nothing loads until PropertiesLinkDict is first read; with a
        /// dictionary, the flags are taken from it and the database row is not read.
        /// </summary>
        public BoltPartsPartSpecLink(BoltPartsPart parent,
            Dictionary<string, bool> propertiesLinkDict = null, DataTable dataTable = null,
            bool generateDataTable = true)
            : base(BoltPartsClassType.Part, parent, string.Empty, default(Guid))
        {
            _parent = parent;

            if (propertiesLinkDict != null)
            {
                if (generateDataTable)
                {
                    // Reading the property forces the query for the parent's link rows, so the new
                    // object has a table to write into.
                    var tempdata = BoltPartDefinitionsLinkDataTable;
                }
                else
                {
                    // Clone passes the source table here, so the copy skips the query; a null
                    // table stays null and is queried on first use.
                    _boltPartDefinitionsLinkDataTable = dataTable?.Copy();
                }

                // The setter marks the object initialised, so the lazy load never overwrites these
                // flags and never takes its own snapshot; this is what lets Clone build a snapshot
                // without recursing.
                PropertiesLinkDict = propertiesLinkDict.ToDictionary(o => o.Key, o => o.Value ? true : false);
            }
        }
        #endregion

        // Eltern
        public BoltPartsPart Parent
        {
            get { return _parent; }
        }


        public DataHandler.DataHandler DataHandler
        {
            get { return Parent.DataHandler; }
        }


        #region data tables
        public DataTable BoltPartDefinitionsLinkDataTable
        {
            get
            {
                // An empty result counts as "not loaded", so a part with no link row queries again
                // on every access.
                if (_boltPartDefinitionsLinkDataTable == null ||
                    _boltPartDefinitionsLinkDataTable.Rows.Count == 0)
                {
                    // Guid "B" format upper-cased, e.g. Parent = '{1A2B…-…}' in braces, decorated
                    // by DataHandler for the SQL dialect.
                    var whereClause = string.Format("{0} = '{1}'",
                        PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("Parent"),
                        Parent.Guid.ToString("B").ToUpper());
                    _boltPartDefinitionsLinkDataTable =
                        DataHandler.GetValues("BoltPartDefinitionsLink", null, whereClause, false);
                }
                return _boltPartDefinitionsLinkDataTable;
            }
            set { _boltPartDefinitionsLinkDataTable = value; }
        }
        #endregion data tables

        #region properties

        public Dictionary<string, bool> PropertiesLinkDict
        {
            get
            {
                if (_boltPartDefinitionsLinkIsInit == false)
                {
                    _boltPartDefinitionsLinkIsInit = true;
                    if (_boltPartDefinitionsLinkDict == null)
                    {
                        _boltPartDefinitionsLinkDict = new Dictionary<string, bool>();
                    }
                    if (BoltPartDefinitionsLinkDataTable != null)
                    {
                        DataColumnCollection boltPartLinkColumns = BoltPartDefinitionsLinkDataTable.Columns;
                        var hasRows = BoltPartDefinitionsLinkDataTable.Rows.Count > 0;
                        // Only the first matching row is read; any further rows for the same
                        // parent are ignored here.
                        var boltPartLinkRow = hasRows ? BoltPartDefinitionsLinkDataTable.Rows[0] : null;
                        foreach (DataColumn boltPartLinkColumn in boltPartLinkColumns)
                        {
                            switch (boltPartLinkColumn.ColumnName)
                            {
                                case "Guid":       // sonderfalle guid und parent erstmal nicht im dictionary setzen
                                    // Without a row, the link gets a fresh Guid, which
                                    // ApplyChanges later uses as the key of the inserted row.
                                    Guid = hasRows ? (Guid)boltPartLinkRow["Guid"] : Guid.NewGuid();
                                    break;
                                case "Parent":
                                    break;
                                default:
                                    var linkEnabled = false;
                                    if (hasRows)
                                    {
                                        linkEnabled = Convert.ToBoolean(boltPartLinkRow[boltPartLinkColumn]);
                                    }
                                    // Every column other than Guid and Parent becomes a flag: its
                                    // row value is converted to bool, and without a row it is
                                    // false.
                                    _boltPartDefinitionsLinkDict[boltPartLinkColumn.ColumnName] = linkEnabled;
                                    break;
                            }
                        }
                    }


                    // The snapshot is taken right after the first load, so a later IsChanged
                    // compares edits against the database state.
                    if (SaveCopy == null)
                    {
                        MakeSaveCopy();
                    }
                }
                return _boltPartDefinitionsLinkDict;
            }
            set
            {
                _boltPartDefinitionsLinkDict = value;
                // Assigning null clears the init flag, so the next read reloads the flags from the
                // table.
                _boltPartDefinitionsLinkIsInit = _boltPartDefinitionsLinkDict != null;
            }
        }

        public bool this[string property]
        {
            get
            {
                // Unknown property names read as false instead of throwing.
                return PropertiesLinkDict.ContainsKey(property) && PropertiesLinkDict[property];
            }
            set
            {
                // Setting an unknown name adds a new key; at save time ApplyChanges writes it to a
                // row column of that name.
                PropertiesLinkDict[property] = value;
            }
        }
        #endregion

        #region standard methods and properties
        public override string GetDisplayName()
        {
            return string.Empty;
        }

        public override bool GetIsDeleted()
        {
            return _isDeleted;
        }
        public override void SetIsDeleted(bool isDeleted, bool forAllChildren = true)
        {
            _isDeleted = isDeleted;
        }
        public override bool GetHasDeleted()
        {
            return IsDeleted; // child object would be in GetHasDeleted()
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
        public bool IsChanged
        {
            get
            {
                // Exactly one of IsNew and IsDeleted set counts as a change on its own; when both
                // or neither are set, the flags and Guid are compared with the snapshot.
                bool isChanged = IsNew && !IsDeleted || !IsNew && IsDeleted;
                if (!isChanged && SaveCopy != null)
                {
                    // Uses the overloaded operator, so this compares Guid and flag contents with
                    // the snapshot, not references.
                    isChanged = this != SaveCopy;
                }
                return isChanged;
            }
        }
        public bool HasChanges
        {
            get { return IsChanged; }
        }

        public void AddError(string message)
        {
            if (string.IsNullOrWhiteSpace(BoltPartsPartLinkErrorText))
            {
                BoltPartsPartLinkErrorText = message;
            }
            else
            {
                // Messages accumulate one per line; HasErrors and IsValid only test whether any
                // text exists.
                BoltPartsPartLinkErrorText = BoltPartsPartLinkErrorText + Environment.NewLine + message;
            }
        }

        public string BoltPartsPartLinkErrorText
        {
            get { return _boltPartsPartLinkErrorText; }
            set { _boltPartsPartLinkErrorText = value; }
        }

        public bool BoltPartsPartLinkHasError
        {
            get { return !string.IsNullOrEmpty(BoltPartsPartLinkErrorText); }
        }

        public bool HasErrors
        {
            get { return BoltPartsPartLinkHasError; }
        }

        public bool IsValid()
        {
            return !HasErrors;
        }

        public bool HasChildren
        {
            get { return false; }
        }

        public override bool ContainsDefinition(BoltPartsBase definition)
        {
            return false;
        }

        public void ResetChanges()
        {
            if (SaveCopy != null)
            {
                Guid = SaveCopy.Guid;
                IsRemovable = SaveCopy.IsRemovable;
                IsReadOnly = SaveCopy.IsReadOnly;
                IsHidden = SaveCopy.IsHidden;
                IsDeleted = SaveCopy.IsDeleted;
                IsNew = SaveCopy.IsNew;
                // The dictionary is copied so that later edits do not change the snapshot's own
                // dictionary.
                PropertiesLinkDict = SaveCopy.PropertiesLinkDict.ToDictionary(o => o.Key, o => o.Value ? true : false);
            }
            // Runs even without a snapshot, so the item is marked unmodified in either case.
            IsModified = false;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone();
        }

        public BoltPartsPartSpecLink SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        public BoltPartsPartSpecLink Clone()
        {
            // Keeps the same Guid and the cached table, and runs no query; Clone serves as the
            // snapshot copy.
            var item = new BoltPartsPartSpecLink(Parent,
                PropertiesLinkDict,
                _boltPartDefinitionsLinkDataTable, false)
            {
                IsRemovable = IsRemovable,
                IsReadOnly = IsReadOnly,
                IsHidden = IsHidden,
                Guid = Guid
            };
            return item;
        }

        public BoltPartsPartSpecLink Copy()
        {
            // Gets a new Guid, and because generateDataTable defaults to true, the parent's link
            // table is queried for the copy.
            var item = new BoltPartsPartSpecLink(Parent,
                PropertiesLinkDict)
            {
                IsRemovable = IsRemovable,
                IsReadOnly = IsReadOnly,
                IsHidden = IsHidden,
                Guid = System.Guid.NewGuid()
            };
            return item;
        }

        public BoltPartsPartSpecLink Copy(out bool isUpdated,
            BoltPartsPart parent = null,
            bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
        {
            BoltPartsPartSpecLink item = null;
            if (parent == null)
            {
                parent = Parent;
            }
            // The target parent's CollectionSave runs before the copy is created.
            parent.CollectionSave();

            // Group item 'BoltPartsPartSpecLink' all Item's inside can not be individual set to Ready only !!!
            {
                item = new BoltPartsPartSpecLink(parent,
                    PropertiesLinkDict)
                {
                    IsRemovable = IsRemovable,
                    IsReadOnly = IsReadOnly,
                    IsHidden = IsHidden,
                    Guid = System.Guid.NewGuid(),
                    IsNew = true
                };
                checkDuplicates = false;
                replaceItem = false;
            }
            // Item is always constructed above, so isUpdated is always true here.
            isUpdated = item != null;
            return item;
        }

        public override BoltPartsBase CopyTo(BoltPartsBase parent, out bool isUpdated,
            bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
        {
            isUpdated = false;
            BoltPartsPartSpecLink item = null;
            // Only a BoltPartsPart can take a spec link; any other parent returns null with
            // isUpdated false.
            var typedParent = parent as BoltPartsPart;
            if (typedParent != null)
            {
                item = Copy(out isUpdated, typedParent, checkDuplicates, replaceItem, extendChildren);
                if (item != null)
                {
                    // The copy replaces whatever spec link the target part held.
                    typedParent.BoltPartsPartSpecLnk = item;
                }
            }
            return item;
        }

        public bool ApplyChanges(Project prj, bool isLastPrj,
            ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool changed = IsChanged;
            bool prjMissing = false;
            DataTable boltPartBoltPartLinkDataTable = BoltPartDefinitionsLinkDataTable;
            if (changed && boltPartBoltPartLinkDataTable != null)
            {
                // The row is found by this link's Guid; SingleOrDefault throws if the table holds
                // that Guid twice.
                var linkRow = boltPartBoltPartLinkDataTable.AsEnumerable().SingleOrDefault(r => r.Field<Guid>("Guid") == Guid);
                if (!IsDeleted && linkRow == null)
                {
                    // A new row is made only when at least one flag is true; e.g. {A:true,
                    // B:false} adds a row, flags it new and later inserts it, while all-false
                    // flags add nothing.
                    if (PropertiesLinkDict.Values.Contains(true))
                    {
                        linkRow = boltPartBoltPartLinkDataTable.NewRow();
                        IsNew = true;
                        boltPartBoltPartLinkDataTable.Rows.Add(linkRow);
                    }
                    else
                    {
                        // No row and no true flag marks prjMissing, which triggers Reset(true)
                        // below so the all-false state becomes the new snapshot.
                        prjMissing = true;
                    }
                }
                var hasData = true;
                if (linkRow != null)
                {
                    // Every flag is written as a column of the same name, so each key must exist
                    // as a column of the table.
                    if (changed && IsDeleted == false)
                    {
                        if (PropertiesLinkDict != null)
                        {
                            foreach (var item in PropertiesLinkDict)
                            {
                                linkRow[item.Key] = item.Value;
                            }
                            linkRow["Guid"] = Guid;
                            linkRow["Parent"] = Parent.Guid;
                        }
                        else
                        {
                            hasData = false;
                        }
                    }
                    // Delete takes priority: a deleted item that was never stored (IsNew) is not
                    // deleted from the database.
                    if ((IsDeleted && !IsNew) && hasData)
                    {
                        prjMissing = DataHandler.DeleteData("BoltPartDefinitionsLink", linkRow, "Guid") || prjMissing;
                    }
                    else if ((IsNew && !IsDeleted) && hasData) // script must insert rows
                    {
                        prjMissing = DataHandler.InsertData("BoltPartDefinitionsLink", linkRow, "Guid") || prjMissing;
                    }
                    else if ((changed) && hasData)
                    {
                        prjMissing = DataHandler.UpdateData("BoltPartDefinitionsLink", linkRow, "Guid") || prjMissing;
                    }
                }
            }

            // Reset(true) accepts the current state as the new snapshot and clears the New,
            // Deleted, Updated and Modified flags.
            if (prjMissing)
            {
                Reset(true);
            }
            // The caller's flag is only ever raised here, never cleared, so it gathers results
            // across several calls.
            prjDbChanges = prjDbChanges || prjMissing;
            return changed;
        }

        /// <summary>
        /// afterApply true keeps the current values as the new snapshot; false rolls back to the
        /// old snapshot; both paths then clear the status flags.
        /// </summary>
        public void Reset(bool afterApply = false)
        {
            if (afterApply)
            {
                MakeSaveCopy();
            }
            else
            {
                ResetChanges();
            }

            IsNew = false;
            IsFreshAdded = false;
            IsDeleted = false;
            IsUpdated = false;
            IsModified = false;
        }

        public bool Compare(BoltPartsPartSpecLink second)
        {
            if ((object)second == null)
            {
                return false;
            }
            // If this item's IsNew and IsDeleted match each other, the other item's status flags
            // are not checked; otherwise both flags must match.
            var equal = Guid == second.Guid && (IsNew == IsDeleted ||
                (IsDeleted == second.IsDeleted &&
                IsNew == second.IsNew));
            if (equal)
            {
                if (PropertiesLinkDict.Count != second.PropertiesLinkDict.Count)
                {
                    return false;
                }
                // Counts plus both Except checks make the key sets identical, so the indexed
                // lookup in the loop cannot miss.
                if (PropertiesLinkDict.Keys.Except(second.PropertiesLinkDict.Keys).Any())
                {
                    return false;
                }
                if (second.PropertiesLinkDict.Keys.Except(PropertiesLinkDict.Keys).Any())
                {
                    return false;
                }
                foreach (var item in PropertiesLinkDict)
                {
                    if (item.Value != second.PropertiesLinkDict[item.Key])
                    {
                        return false;
                    }
                }
            }
            return equal;
        }

        /// <summary>
        /// Nulls are compared as object references, so this does not re-enter the overloaded ==
        /// operator.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            else if (first == null)
            {
                return false;
            }
            else if (second == null)
            {
                return false;
            }
            // Two non-null arguments are cast without a type check, so a different type throws
            // InvalidCastException.
            return ((BoltPartsPartSpecLink)first).Compare((BoltPartsPartSpecLink)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            return second is BoltPartsPartSpecLink ? Compare((BoltPartsPartSpecLink)second) : false;
        }

        public static bool operator ==(BoltPartsPartSpecLink first, BoltPartsPartSpecLink second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(BoltPartsPartSpecLink first, BoltPartsPartSpecLink second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Mixes the Guid hash with the hash of the dictionary instance, not of its entries.
            return (((7 * 3) ^ Guid.GetHashCode()) * 3) ^ PropertiesLinkDict.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString() + ": " + Parent.PartType + " Spec Link";
        }
        #endregion
    }
}
