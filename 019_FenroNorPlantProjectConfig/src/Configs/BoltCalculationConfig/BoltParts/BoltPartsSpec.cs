/*
 * Models one spec in the bolt-parts configuration. It holds a name and comment, loads its flange
 * standards from the "FlangeStandards" table on first access, and keeps save copies so edits can
 * be reset. It copies itself and its children into other BoltParts containers, and writes its own
 * row to the parent's spec table. The FlangeStandards getter loads the rows once and snapshots
 * both the items and the list. Edits then pass through ApplyChanges, which applies each child,
 * then inserts, updates or deletes the spec row, then calls Reset(true). The column schema in
 * _specTable is static and shared by every instance.
 */
using FenroNor.PlantProjectConfig.DataHandler;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;


namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts
{
    public class BoltPartsSpec : BoltPartsBase
    {
        /// <summary>
        /// Checked in the SpecName setter, which clears Comment when the name changes away from
        /// this value, and in GetDisplayName, which shows a localized label instead.
        /// </summary>
        public static string DefaultSpecName = "Default";

        /// <summary>
        /// Static datatable for work with header data
        /// Attention: this datatable is static, only one instance exists during work
        /// </summary>
        private static DataTable _specTable = null;

        /// <summary>
        /// Datatable containing flange standards definitions
        /// </summary>
        private DataTable _flangeStandardDataTable = null;

        /// <summary>
        /// List of flange standards
        /// </summary>
        private List<BoltPartsFlangeStandard> _flangeStandardsList = null;

        /// <summary>
        /// Save list of flange standards
        /// Used for reset flange standard definitions
        /// </summary>
        private List<BoltPartsFlangeStandard> _flangeStandardListSave = null;

        /// <summary>
        /// Perent part group object
        /// </summary>
        private readonly BoltParts _parent = null;

        /// <summary>
        /// Backing flags for the Get/Set overrides below; ApplyChanges and Reset capture these
        /// three and restore them after touching the children.
        /// </summary>
        private bool _isDeleted;
        private bool _isFreshAdded;
        private bool _isNew;
        /// <summary>
        /// Snapshot made by Clone in MakeSaveCopy; IsChanged compares against it with the
        /// overloaded != operator, and ResetChanges copies fields back from it.
        /// </summary>
        private BoltPartsSpec _saveCopy;
        /// <summary>
        /// Set only through the Comment property, so the tooltip is rebuilt on every change.
        /// </summary>
        private string _comment;

        /// <summary>
        /// The spec error text
        /// </summary>
        private string _specErrorText = null;


        /// <summary>
        /// Loads lazily, but an empty cached table also triggers a new query, so a spec without
        /// flange standards queries again on every read. The filter compares the Parent column with
        /// this spec's Guid in upper-case braced form, such as '{0A1B...}'.
        /// </summary>
        public DataTable FlangeStandardDataTable
        {
            get
            {
                if (_flangeStandardDataTable == null || _flangeStandardDataTable.Rows.Count == 0)
                {
                    // flange standards definitions for actual spec
                    string filter = string.Format("{0} = '{1}'",
                        PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("Parent"),
                        Guid.ToString("B").ToUpper());
                    _flangeStandardDataTable = DataHandler.GetValues("FlangeStandards",
                        null, filter);
                }

                return _flangeStandardDataTable;
            }

            set { _flangeStandardDataTable = value; }
        }
        /// <summary>
        /// Builds the child list once, guarded by HasChildsLoaded. The flag is set before any rows
        /// are read, so a read during the load returns the list being built instead of loading
        /// again.
        /// </summary>
        public List<BoltPartsFlangeStandard> FlangeStandards
        {
            get
            {
                if (!HasChildsLoaded)
                {
                    if (FlangeStandardsList == null)
                        FlangeStandardsList = new List<BoltPartsFlangeStandard>();

                    HasChildsLoaded = true;

                    var dataTable = FlangeStandardDataTable;
                    if (dataTable != null)
                    {

                        foreach (DataRow row in dataTable.Rows)
                        {
                            // Each row needs the FlangeStandard, Guid and Comment columns; the
                            // (Guid) cast fails if the Guid cell holds no Guid.
                            var itemName = row["FlangeStandard"].ToString();
                            var itemguid = (Guid)row["Guid"];
                            var tableComment = row["Comment"].ToString();

                            // Each child inherits the spec's current IsDeleted, so children loaded
                            // under a deleted spec start out deleted.
                            BoltPartsFlangeStandard item = new BoltPartsFlangeStandard(this,
                                itemName, tableComment, itemguid, IsDeleted);

                            // Each item gets its own snapshot before it joins the list, so
                            // ResetChanges on the item later returns it to the database state.
                            item?.MakeSaveCopy();
                            FlangeStandardsList.Add(item);
                        }

                        // Snapshots list membership; CollectionSave does nothing if a snapshot
                        // already exists.
                        CollectionSave();
                    }

                    // The spec snapshot is taken only on first load; a snapshot made earlier is
                    // kept.
                    if (SaveCopy == null)
                        MakeSaveCopy();
                }

                return FlangeStandardsList;
            }

            // Assigning marks the children as loaded, so the lazy load in the getter will not
            // replace the assigned list.
            set
            {
                HasChildsLoaded = true;
                FlangeStandardsList = value;
            }
        }

        public List<BoltPartsFlangeStandard> FlangeStandardsList
        {
            get { return _flangeStandardsList; }
            set { _flangeStandardsList = value; }
        }

        /// <summary>
        /// Creates a child with a fresh Guid marked IsNew. Adding through FlangeStandards loads the
        /// database rows first, so the new item is appended after them.
        /// </summary>
        public BoltPartsFlangeStandard AddFlangeStandard(string flangeStandardName, string comment = null)
        {
            var newFlgStd = new BoltPartsFlangeStandard(this, flangeStandardName,  comment, Guid.NewGuid())
                                                                                        { IsNew = true };

            FlangeStandards.Add(newFlgStd);

            return newFlgStd;
        }


        /// <summary>
        /// Generates new flange standard definition.
        /// </summary>
        /// <param name="comment">The comment value</param>
        /// <returns>Default flange standard name for actual definition</returns>
        public string GenerateNewFlangeStandardDefinition(out string comment)
        {
            // Formats the resource template with 1, 2, 3 and so on until the result is not among
            // the current names. If the text for 1 is taken, 2 is tried next.
            string flangeStandarName = null;
            var stdsNames = FlangeStandardNamesList;
            int i = 1;

            do
            {
                flangeStandarName = string.Format(PlantToolResources.Resources.PlantToolsResources.BoltCalculationSetup_NewStandard, i);
                i++;

            } while (stdsNames.Contains(flangeStandarName));

            // Trimming happens after the uniqueness check, which compared the untrimmed text.
            flangeStandarName = flangeStandarName.Trim();

            comment = null;

            // When the generated name is also a catalog key, the catalog's description becomes the
            // out comment; otherwise comment stays null.
            if (Parent.CatalogFlangeStandardsList.ContainsKey(flangeStandarName))
            {
                var kvp = Parent.CatalogFlangeStandardsList.SingleOrDefault(p => p.Key == flangeStandarName);
                flangeStandarName = kvp.Key;
                comment = kvp.Value;
            }

            return flangeStandarName;
        }

        /// <summary>
        /// With language "en", the pattern keeps names ending in "[en]" in any case, such as "ASME
        /// B16.5 [EN]". A null or empty language returns the live FlangeStandards list itself, not
        /// a copy.
        /// </summary>
        public List<BoltPartsFlangeStandard> GetLocalizedFlangeStandards(string language)
        {
            var items = FlangeStandards;
            if (!string.IsNullOrEmpty(language))
            {
                string regStr = "\\A.*\\[" + language + "\\]\\z";
                items = FlangeStandards.Where(o => Regex.IsMatch(o.Name, regStr, RegexOptions.IgnoreCase)).ToList();
            }

            return items;
        }

        /// <summary>
        /// The name is regex-escaped and matched case-insensitively. Without a language it allows
        /// trailing whitespace; with "de", "DIN  [de]" matches "DIN". Returns the first match or
        /// null.
        /// </summary>
        public BoltPartsFlangeStandard this[string flangeStandardName, string language]
        {
            get
            {
                string flgStdPattern = Regex.Escape(flangeStandardName);
                string regStr = "\\A" + flgStdPattern + "\\s*\\z";

                if (!string.IsNullOrEmpty(language))
                {
                    regStr = $"\\A{flgStdPattern}\\s*\\[{language}\\]\\z";
                }

                return FlangeStandards.Find(o => Regex.IsMatch(o.Name, regStr, RegexOptions.IgnoreCase));
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on Name; null when no child has that name.
        /// </summary>
        public BoltPartsFlangeStandard this[string flangeStandardName]
        {
            get
            {
                return FlangeStandards.Find(o => o.Name == flangeStandardName);
            }
        }

        /// <summary>
        /// Lookup by identity; null when no loaded child has this Guid.
        /// </summary>
        public BoltPartsFlangeStandard this[Guid guid]
        {
            get
            {
                return FlangeStandards.Find(o => o.Guid == guid);
            }
        }

        /// <summary>
        /// Returns a new list on each call; the children are loaded first.
        /// </summary>
        public List<string> FlangeStandardNamesList
        {
            get
            {
                return FlangeStandards.Select(o => o.Name).ToList();
            }
        }

        /// <summary>
        /// Builds the FlangeStd/ShortDescription choice table. The names start from the catalog
        /// keys. With baseInit the spec's own names are added to them. Without it, names the spec
        /// already uses are removed, except currentEditStd. For example, catalog {A,B,C}, spec
        /// {A,B} and editing B gives {B,C}.
        /// </summary>
        public DataTable GetFlangeStandardsList(bool baseInit, string currentEditStd = null)
        {
            DataTable flgList = new DataTable();

            var flgStdCol = new DataColumn("FlangeStd", typeof(string));
            var flgStdComCol = new DataColumn("ShortDescription", typeof(string));
            flgList.Columns.Add(flgStdCol);
            flgList.Columns.Add(flgStdComCol);

            var flgStdNames = new List<string>(this.BoltParts.CatalogFlangeStandardsList.Keys.ToList());

            if (FlangeStandards != null)
            {
                foreach (var flgStd in FlangeStandards)
                {
                    if (baseInit)
                    {
                        if (!flgStdNames.Contains(flgStd.Name))
                        {
                            flgStdNames.Add(flgStd.Name);
                        }
                    }
                    else if ((flgStd.Name != currentEditStd) && flgStdNames.Contains(flgStd.Name))
                    {
                        flgStdNames.Remove(flgStd.Name);
                    }
                }
            }
            // One dictionary is passed to every NaturalCompare call of this sort.
            var _treeSortDict = new Dictionary<string, string[]>();
            // Ordering follows the parent's case, natural and descending settings. Non-null names
            // sort before null in ascending order and after it in descending order; two nulls
            // compare equal.
            flgStdNames.Sort((firstVal, secondVal) =>
            {
                if (firstVal != null && secondVal != null)
                {
                    string firstText = Parent.IsSortIgnoreCase ? firstVal.ToUpper() : firstVal;
                    string secondText = Parent.IsSortIgnoreCase ? secondVal.ToUpper() : secondVal;
                    int result = 0;
                    if (Parent.IsSortNatural)
                    {
                        result = PlantToolsCommon.StringUtils.NaturalCompare(firstText, secondText, _treeSortDict);
                    }
                    else
                    {
                        // string.CompareTo is culture-sensitive, not ordinal.
                        result = firstText.CompareTo(secondText);
                    }
                    if (Parent.IsSortDescending)
                    {
                        // Descending order is made by negating the ascending result.
                        return -result;
                    }
                    return result;
                }
                else if (firstVal != null)
                {
                    if (Parent.IsSortDescending)
                    {
                        return 1;
                    }

                    return -1;
                }
                else if (secondVal != null)
                {
                    if (Parent.IsSortDescending)
                    {
                        return -1;
                    }

                    return 1;
                }

                return 0;
            }
            );

            // A name found in the spec takes the spec item's comment. Any other name came from the
            // catalog keys, so the catalog indexer finds it.
            foreach (var flgStd in flgStdNames)
            {
                DataRow row = flgList.NewRow();
                row["FlangeStd"] = flgStd;

                var item = this[flgStd];
                if (item != null)
                {
                    row["ShortDescription"] = item.Comment;
                }
                else
                {
                    row["ShortDescription"] = this.BoltParts.CatalogFlangeStandardsList[flgStd];
                }

                flgList.Rows.Add(row);
            }

            return flgList;
        }

        #region Catalog of flangeStd definitions save/reset conf

        /// <summary>
        /// A shallow copy of list membership; it holds the same item objects as the live list at
        /// the time CollectionSave ran.
        /// </summary>
        public List<BoltPartsFlangeStandard> FlangeStandardsSave
        {
            get { return _flangeStandardListSave; }
            set { _flangeStandardListSave = value; }
        }

        /// <summary>
        /// Rebuilds the live list from the snapshot: items added since are dropped and removed ones
        /// return. Each item then undoes its own edits. A new list is made so later edits cannot
        /// alter the snapshot.
        /// </summary>
        public void CollectionReset()
        {
            if (FlangeStandardsSave != null)
            {
                FlangeStandardsList = new List<BoltPartsFlangeStandard>(FlangeStandardsSave);
                foreach (var flgStd in FlangeStandardsList)
                {
                    flgStd.ResetChanges();
                }
            }
        }

        /// <summary>
        /// Runs only while no snapshot exists. Each child saves its own state before the membership
        /// copy is taken, so repeated calls keep the first snapshot.
        /// </summary>
        public void CollectionSave()
        {
            if (FlangeStandardsSave == null && FlangeStandardsList != null)
            {
                foreach (var flgStd in FlangeStandardsList)
                {
                    flgStd.CollectionSave();
                }

                FlangeStandardsSave = new List<BoltPartsFlangeStandard>(FlangeStandardsList);
            }
        }

        public void CopyChildren(BoltPartsSpec parentBoltParts, bool checkDuplicates = false,
            bool replaceItem = false, bool extendChildren = false)
        {
            // HasChildren is true while the children are still unloaded, so the loop reads
            // FlangeStandards, which loads the list when needed.
            if (HasChildren)
            {
                // The target's current list is snapshotted and then replaced by an empty one, so
                // the copies replace its children rather than merging with them.
                parentBoltParts.CollectionSave();
                parentBoltParts.FlangeStandardsList = new List<BoltPartsFlangeStandard>();

                foreach (var flgStd in FlangeStandards)
                {
                    // Grandchildren are never extended here: extendChildren is passed as false
                    // whatever the caller gave. Only copies reported as updated join the target.
                    BoltPartsFlangeStandard newFlgStd = flgStd.Copy(out bool isFlgStdUpdated, parentBoltParts, checkDuplicates,
                        replaceItem, extendChildren: false);

                    if (isFlgStdUpdated)
                    {
                        parentBoltParts.FlangeStandardsList.Add(newFlgStd);
                    }
                }

                // Marks the target as loaded so its lazy getter will not overwrite the copied
                // children from the database.
                parentBoltParts.HasChildsLoaded = true;
            }
        }

        #endregion

        /// <summary>
        /// _parent must be set first because the ProjectSpecsList lookup below reads Parent. The
        /// deleted flag is stored directly, without the child cascade in SetIsDeleted. When the
        /// parent lists the name, the comment comes from ProjectSpecsList.
        /// </summary>
        public BoltPartsSpec(BoltParts parent, string name, Guid guid = new Guid(), bool isDeleted = false)
            : base(BoltPartsClassType.Spec, parent, name, guid)
        {
            _parent = parent;
            SpecName = new string(name.ToCharArray());
            _isDeleted = isDeleted;

            if (Parent.ProjectSpecsList.ContainsKey(SpecName))
            {
                Comment = Parent.ProjectSpecsList[SpecName];
            }
        }


        public BoltParts Parent
        {
            get { return _parent; }
        }

        public PlantProjectConfig.DataHandler.DataHandler DataHandler
        {
            get { return Parent.DataHandler; }
        }

        /// <summary>
        /// Alias for the base Name; every set rebuilds the tooltip.
        /// </summary>
        public string SpecName
        {
            get { return Name; }

            set
            {
                if (Name == DefaultSpecName)
                {
                    // first change from constructor, set to parameter spec name
                    Comment = null;
                }

                Name = value;
                SetTooltip();
            }
        }

        public string Comment
        {
            get { return _comment; }

            set
            {
                _comment = value;
                SetTooltip();
            }
        }

        /// <summary>
        /// With spec "CS150" and comment "Carbon steel" the tooltip is "&lt;label&gt;: CS150", a
        /// newline, then "Carbon steel". Without a comment only the first line is shown.
        /// </summary>
        private void SetTooltip()
        {
            if (!string.IsNullOrEmpty(_comment))
            {
                ToolTip = string.Format("{0}: {1}\n{2}", PlantToolResources.Resources.PlantToolsResources.BoltCalculationSetup_Spec_Property, SpecName, Comment);
            }
            else
            {
                ToolTip = string.Format("{0}: {1}", PlantToolResources.Resources.PlantToolsResources.BoltCalculationSetup_Spec_Property, SpecName);
            }
        }

        #region Override abstract methods from BoltPartsBase

        /// <summary>
        /// The default spec shows a localized name; every other spec shows its own name.
        /// </summary>
        public override string GetDisplayName()
        {
            if (SpecName == DefaultSpecName)
            {
                return PlantToolResources.Resources.PlantToolsResources.DefaultSpecDisplayName;
            }
            else
            {
                return SpecName;
            }
        }

        public override bool GetIsDeleted()
        {
            return _isDeleted;
        }

        /// <summary>
        /// The cascade reaches only children already loaded into FlangeStandardsList; it never
        /// triggers a load.
        /// </summary>
        public override void SetIsDeleted(bool isDeleted, bool forAllChildren = true)
        {
            _isDeleted = isDeleted;

            if (forAllChildren)
            {
                if (FlangeStandardsList != null)
                {
                    foreach (var flgSt in FlangeStandardsList) // no need for Expression which require select to new list
                    {
                        flgSt.SetIsDeleted(isDeleted, forAllChildren);
                    }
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
        /// A deleted spec reports true. Otherwise the result is true if any loaded child reports
        /// HasDeleted; with children not loaded it is false.
        /// </summary>
        public override bool GetHasDeleted()
        {
            if (!IsDeleted && FlangeStandardsList != null)
            {
                var list = FlangeStandardsList.Where(o => o.HasDeleted).ToList();
                return list.Count > 0;
            }
            else
            {
                return IsDeleted;
            }
        }

        #endregion

        /// <summary>
        /// The first test is an exclusive or: exactly one of IsNew and IsDeleted counts as changed.
        /// New-and-deleted or neither falls through to a field comparison with SaveCopy. For
        /// example, a new spec not deleted is changed even with no snapshot.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                bool result = (!IsNew || !IsDeleted) && (IsNew || IsDeleted);
                if (!result && SaveCopy != null)
                {
                    result = this != SaveCopy;
                }

                return result;
            }
        }

        /// <summary>
        /// True if the spec itself changed or any loaded child reports HasChanges.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                bool result = IsChanged;

                if (!result && FlangeStandardsList != null)
                {
                    var lst = FlangeStandardsList.Where(o => o.HasChanges).ToList();
                    return lst.Count > 0;
                }

                return result;
            }
        }

        public string SpecErrorText
        {
            get { return _specErrorText; }
            set { _specErrorText = value; }
        }

        public bool SpeceHasError
        {
            get { return !string.IsNullOrEmpty(SpecErrorText); }
        }

        /// <summary>
        /// Errors on children marked deleted are ignored, so deleting a faulty flange standard
        /// clears the spec's error state.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                bool result = SpeceHasError;

                if (!result && FlangeStandardsList != null)
                {
                    var lst = FlangeStandardsList.Where(o => o.HasErrors && !o.IsDeleted).ToList();
                    return lst.Count > 0;
                }

                return result;
            }
        }

        public bool IsValid()
        {
            return !HasErrors;
        }

        /// <summary>
        /// Reports true before loading even if the database holds no rows, so callers such as
        /// CopyChildren go on to load through FlangeStandards.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                if (!HasChildsLoaded)
                {
                    return true;
                }

                return FlangeStandardsList != null && FlangeStandardsList.Count > 0;
            }
        }

        /// <summary>
        /// Matches by FlangeStandardName and loads the children first; any definition that is not a
        /// BoltPartsFlangeStandard gives false.
        /// </summary>
        public override bool ContainsDefinition(BoltPartsBase definition)
        {
            var flgStd = definition as BoltPartsFlangeStandard;
            return (flgStd != null && FlangeStandards.Where(o => o.FlangeStandardName == flgStd.FlangeStandardName).ToList().Count > 0);
        }

        #region Spec save

        /// <summary>
        /// Resets the children's list first, then copies the snapshot fields back. Going through
        /// the SpecName setter rebuilds the tooltip. IsModified is cleared even when no snapshot
        /// exists.
        /// </summary>
        public void ResetChanges()
        {
            CollectionReset();

            if (SaveCopy != null)
            {
                Guid = SaveCopy.Guid;
                SpecName = SaveCopy.SpecName;
                IsRemovable = SaveCopy.IsRemovable;
                IsReadOnly = SaveCopy.IsReadOnly;
                IsHidden = SaveCopy.IsHidden;
                IsDeleted = SaveCopy.IsDeleted;
                IsNew = SaveCopy.IsNew;
            }

            IsModified = false;
        }

        /// <summary>
        /// The clone replaces any earlier spec snapshot, but CollectionSave keeps an existing list
        /// snapshot.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = this.Clone();
            CollectionSave();
        }

        public BoltPartsSpec SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Same parent and Guid. IsNew and IsDeleted are left false in the clone, and its Comment
        /// is read again from ProjectSpecsList by the constructor.
        /// </summary>
        public BoltPartsSpec Clone()
        {
            BoltPartsSpec clonedPart = new BoltPartsSpec(Parent, new string(SpecName.ToCharArray()),
                Guid)
            {
                IsRemovable = IsRemovable,
                IsReadOnly = IsReadOnly,
                IsHidden = IsHidden,
                HasChildsLoaded = HasChildsLoaded
            };

            return clonedPart;
        }

        /// <summary>
        /// With a same-named spec in the target and checkDuplicates set, nothing is created. With
        /// replaceItem also set, that spec is updated in place and receives the children, but null
        /// is returned. Otherwise a new spec with a fresh Guid and IsNew is returned.
        /// </summary>
        public BoltPartsSpec Copy(out bool isUpdated, BoltParts parent = null, bool checkDuplicates = false,
            bool replaceItem = false, bool extendChildren = false)
        {
            BoltPartsSpec clonedPart = null;

            if (parent == null)
            {
                parent = Parent;
            }

            // The target's spec list is snapshotted before any change so the target can be reset.
            parent.CollectionSave();
            bool newPartCreated = true;

            if (checkDuplicates)
            {
                var duplicatedProperty = parent.Specs.Where(o => o.SpecName == SpecName).ToList();
                if (duplicatedProperty.Count > 0)
                {
                    newPartCreated = false;

                    if (replaceItem)
                    {
                        clonedPart = duplicatedProperty[0];
                        clonedPart.SpecName = new string(SpecName.ToCharArray());
                        clonedPart.IsRemovable = IsRemovable;
                        clonedPart.IsReadOnly = IsReadOnly;
                        clonedPart.IsHidden = IsHidden;
                        clonedPart.IsDeleted = false;
                        clonedPart.IsNew = false;
                        clonedPart.IsModified = true;

                        // Both flags are cleared once the target spec is decided, so the children
                        // are copied without duplicate handling.
                        checkDuplicates = false;
                        replaceItem = false;
                    }
                }
            }

            if (newPartCreated)
            {
                clonedPart = new BoltPartsSpec(parent, new string(SpecName.ToCharArray()),
                    Guid.NewGuid())
                {
                    IsRemovable = IsRemovable,
                    IsReadOnly = IsReadOnly,
                    IsHidden = IsHidden,
                    IsNew = true,
                    HasChildsLoaded = HasChildsLoaded
                };

                checkDuplicates = false;
                replaceItem = false;
            }

            // True both for a new spec and for a replaced one, false only when a duplicate was
            // found and replaceItem was not set.
            isUpdated = clonedPart != null;

            if (isUpdated)
            {
                // this segment need only one iteration deep children navigation because parent containes children
                CopyChildren(clonedPart, checkDuplicates, replaceItem, extendChildren);
            }

            // The replaced spec is already in the target's Specs, so null keeps CopyTo from adding
            // it a second time.
            if (!newPartCreated)
            {
                return null;
            }

            return clonedPart;
        }

        /// <summary>
        /// Only a BoltParts target is accepted; any other parent returns null with isUpdated false.
        /// When a duplicate is replaced, isUpdated can be true while null is returned.
        /// </summary>
        public override BoltPartsBase CopyTo(BoltPartsBase parent, out bool isUpdated, bool checkDuplicates = false,
            bool replaceItem = false, bool extendChildren = false)
        {
            BoltPartsBase newObject = null;
            isUpdated = false;

            BoltParts boltParts = parent as BoltParts;
            if (boltParts != null)
            {
                isUpdated = false;
                BoltPartsSpec clonedPart = Copy(out isUpdated, boltParts, checkDuplicates, replaceItem, extendChildren);
                if (clonedPart != null)
                {
                    boltParts.Specs.Add(clonedPart);
                    newObject = clonedPart;
                }
            }

            return newObject;
        }

        /// <summary>
        /// Always creates a new IsNew spec under the given name with a fresh Guid, without a
        /// duplicate check, and adds it to parent.Specs.
        /// </summary>
        public BoltPartsSpec CopyAs(BoltParts parent, string specName, string comment = null)
        {
            BoltPartsSpec clonedPart = new BoltPartsSpec(parent, specName, Guid.NewGuid())
            {
                IsRemovable = IsRemovable,
                IsReadOnly = IsReadOnly,
                IsHidden = IsHidden,
                IsNew = true,
                HasChildsLoaded = HasChildsLoaded
            };

            CopyChildren(clonedPart);

            parent.Specs.Add(clonedPart);

            return clonedPart;
        }

        /// <summary>
        /// The schema is built on the first call and shared. The Spec column takes its name and
        /// type from that first source's parent SpecDataTable; later calls ignore source.
        /// </summary>
        public static DataTable GetWorkDataTable(BoltPartsSpec source)
        {
            if (_specTable == null)
            {
                _specTable = new DataTable();

                DataColumn colCType = new DataColumn("ClassType", typeof(BoltPartsClassType));
                _specTable.Columns.Add(colCType);

                DataColumn colGuid = new DataColumn("Guid", typeof(Guid));
                _specTable.Columns.Add(colGuid);

                DataColumn colSpec = source.Parent.SpecDataTable.Columns["Spec"];
                DataColumn clnSpec = new DataColumn(colSpec.ColumnName, colSpec.DataType)
                {
                    Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("Spec")
                };
                _specTable.Columns.Add(clnSpec);

                DataColumn colRO = new DataColumn("IsReadOnly", typeof(bool));
                _specTable.Columns.Add(colRO);

                DataColumn colNew = new DataColumn("IsNew", typeof(bool));
                _specTable.Columns.Add(colNew);

                DataColumn colDel = new DataColumn("IsDeleted", typeof(bool));
                _specTable.Columns.Add(colDel);

                DataColumn colFrsAdd = new DataColumn("IsFreshAdded", typeof(bool));
                _specTable.Columns.Add(colFrsAdd);
            }

            return _specTable;
        }

        /// <summary>
        /// NewRow makes a detached row, so the conversion never adds a row to the shared table.
        /// </summary>
        public static explicit operator DataRow(BoltPartsSpec source)
        {
            DataRow row = GetWorkDataTable(source).NewRow();

            row["ClassType"] = source.ClassType;

            row["Guid"] = source.Guid;
            row["Spec"] = source.SpecName;
            row["IsReadOnly"] = source.IsReadOnly;
            row["IsNew"] = source.IsNew;
            row["IsDeleted"] = source.IsDeleted;
            row["IsFreshAdded"] = source.IsFreshAdded;

            return row;
        }

        /// <summary>
        /// Runs only when the spec or a loaded child has changes. Returns whether there was
        /// anything to apply, not whether a database write succeeded.
        /// </summary>
        public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges,
            Dictionary<string, object> valueSave)
        {
            bool changed = HasChanges;
            bool hasChanges = false;
            DataTable specs = Parent.SpecDataTable;

            if (changed)
            {
                bool isNew = _isNew;
                bool isFreshAdded = _isFreshAdded;
                bool isDeleted = _isDeleted;

                // A deleted spec marks every child deleted before the children apply, loading them
                // if needed, so their rows go too.
                if (_isDeleted)
                {
                    foreach (var flgStd in FlangeStandards)
                    {
                        flgStd.IsDeleted = _isDeleted;
                    }
                }

                if (FlangeStandardsList != null)
                {
                    foreach (var flgStd in FlangeStandardsList)
                    {
                        // The child's ApplyChanges sits left of ||, so every child is applied even
                        // after an earlier one has reported a change.
                        flgStd.IsUpdated = hasChanges = flgStd.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave) || hasChanges;
                    }
                }

                // The spec's three flags are restored after the children run, so their values at
                // entry decide the row operation below.
                _isNew = isNew;
                _isFreshAdded = isFreshAdded;
                _isDeleted = isDeleted;

                if (IsChanged && specs != null)
                {
                    // Finds the spec row by Guid; SingleOrDefault throws if the table holds more
                    // than one row with that Guid.
                    DataRow specRow = (from r in specs.AsEnumerable() where r.Field<Guid>("Guid") == Guid select r).SingleOrDefault();

                    if (IsNew && !IsDeleted && specRow == null)
                    {
                        specRow = specs.NewRow();
                        specs.Rows.Add(specRow);
                    }

                    if (specRow != null)
                    {
                        if (IsChanged && !IsDeleted)
                        {
                            specRow["Spec"] = SpecName;
                            specRow["Guid"] = Guid;
                        }

                        // Deleted-and-not-new deletes the row, new-and-not-deleted inserts it, and
                        // anything else that changed updates it.
                        if (IsDeleted && !IsNew)
                        {
                            hasChanges = DataHandler.DeleteData("Specs", specRow, "Guid") || hasChanges;
                        }
                        else if (IsNew && !IsDeleted)
                        {
                            hasChanges = DataHandler.InsertData("Specs", specRow, "Guid") || hasChanges;
                        }
                        else if (IsChanged)
                        {
                            hasChanges = DataHandler.UpdateData("Specs", specRow, "Guid") || hasChanges;
                        }
                    }
                }

                // After at least one successful write, Reset(true) drops the applied deleted
                // children and snapshots the rest.
                if (hasChanges)
                {
                    Reset(hasChanges);
                }
            }

            // prjDbChanges is only ever raised here, never cleared, so it gathers results across
            // calls.
            prjDbChanges = prjDbChanges || hasChanges;

            return changed;
        }

        /// <summary>
        /// With afterApply, only children marked IsUpdated are touched: deleted ones are removed
        /// and the rest are snapshotted. Without it, every child is touched: new ones are removed
        /// and the rest undo their edits. Either way, each touched child has its flags cleared.
        /// </summary>
        public void Reset(bool afterApply = false)
        {
            bool isNew = _isNew;
            bool isFreshAdded = _isFreshAdded;
            bool isDeleted = _isDeleted;

            List<BoltPartsFlangeStandard> removed = new List<BoltPartsFlangeStandard>();
            if (FlangeStandardsList != null)
            {
                foreach (var flgStd in FlangeStandardsList)
                {
                    if ((afterApply && flgStd.IsUpdated) || !afterApply)
                    {
                        if ((afterApply && flgStd.IsDeleted) || (!afterApply && flgStd.IsNew))
                        {
                            removed.Add(flgStd);
                        }
                        else
                        {
                            if (afterApply)
                            {
                                flgStd?.MakeSaveCopy();
                            }
                            else
                            {
                                flgStd.ResetChanges();
                            }
                        }

                        flgStd.IsNew = false;
                        flgStd.IsFreshAdded = false;
                        flgStd.IsDeleted = false;
                        flgStd.IsUpdated = false;
                        flgStd.IsModified = false;
                    }
                }
            }

            // The spec's own New, FreshAdded and Deleted flags survive a Reset; only IsModified is
            // cleared.
            _isNew = isNew;
            _isFreshAdded = isFreshAdded;
            _isDeleted = isDeleted;

            this.IsModified = false;

            // Removal waits until after the loop because changing a List during foreach throws.
            foreach (var flgStd in removed)
            {
                FlangeStandardsList.Remove(flgStd);
            }
        }

        /// <summary>
        /// The cast to object keeps the null test from calling the overloaded == again. When this
        /// spec is both new and deleted, or neither, the flags are skipped; otherwise both must
        /// match. Comment and children are not compared.
        /// </summary>
        public bool Compare(BoltPartsSpec second)
        {
            if ((object)second == null)
            {
                return false;
            }

            bool deletedAndNewTest = (IsNew == IsDeleted) ||
                    ((IsDeleted == second.IsDeleted) && (IsNew == second.IsNew));

            return (Guid == second.Guid
                && SpecName == second.SpecName
                && IsRemovable == second.IsRemovable
                && IsReadOnly == second.IsReadOnly
                && IsHidden == second.IsHidden
                && deletedAndNewTest
                );
        }

        //Static convert methods, prepared for null object compares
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

            // Non-null arguments that are not BoltPartsSpec make the casts throw
            // InvalidCastException.
            return ((BoltPartsSpec)first).Compare((BoltPartsSpec)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is BoltPartsSpec && this.Compare((BoltPartsSpec)second);
        }

        public static bool operator ==(BoltPartsSpec first, BoltPartsSpec second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(BoltPartsSpec first, BoltPartsSpec second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Hashes the same fields Compare checks, apart from the flags, so equal specs hash alike.
        /// * binds tighter than ^, giving ((21 ^ g) * 3 ^ n) * 3 and so on. Null and empty names
        /// both add 0.
        /// </summary>
        public override int GetHashCode()
        {
            return (((((unchecked(7 * 3) ^
                    Guid.GetHashCode()) * 3 ^
                    (String.IsNullOrEmpty(SpecName) ? 0 : SpecName.GetHashCode())) * 3 ^
                    IsRemovable.GetHashCode()) * 3 ^
                    IsReadOnly.GetHashCode()) * 3 ^
                    IsHidden.GetHashCode()
                    );
        }

        /// <summary>
        /// Appends ": " and the spec name to the base text.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + ": " + SpecName;
        }

        #endregion

    }
}
