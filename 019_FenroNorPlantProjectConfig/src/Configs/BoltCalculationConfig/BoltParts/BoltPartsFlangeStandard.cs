/*
 * Represents one flange standard under a bolt-parts spec, and the joint definitions that belong to
 * it. The display name can carry a language tag such as "Std [de]"; it is split into a base name
 * and a language key, which are resolved to a culture and shown in the tooltip. Joints load lazily
 * from the stored Joints table the first time Joints is read. Edits are tracked with new, deleted
 * and fresh-added flags, a SaveCopy snapshot of the scalar values and a JointsSave snapshot of the
 * joint list; ResetChanges uses these to roll back. ApplyChanges first writes each joint, then
 * inserts, updates or deletes this standard's own FlangeStandards row through DataHandler, and
 * finally calls Reset(true) to make the applied state the new baseline.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.ProcessPower.P3dConnectionManager;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using System.Text.RegularExpressions;
using System.Globalization;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts
{
    public class BoltPartsFlangeStandard : BoltPartsBase
    {
        #region fields
        /// <summary>
        /// Owning spec; it supplies the DataHandler, the FlangeStandardDataTable used by
        /// ApplyChanges, and the target list for copies.
        /// </summary>
        private readonly BoltPartsSpec _parent;
        private bool _isDeleted;
        private bool _isFreshAdded;  
        private bool _isNew;
        /// <summary>
        /// Snapshot of the scalar values, made by MakeSaveCopy, Clone or the first joint load.
        /// IsChanged compares against it and ResetChanges restores from it.
        /// </summary>
        private BoltPartsFlangeStandard _saveCopy;

        private string _comment;
        private string _flangeStandardErrorText;
        private string _languageKey;
        private string _baseName;
        /// <summary>
        /// The name must end in a bracketed tag. The basename group is greedy, so "A [x] [y]" gives
        /// basename "A [x] " and language "y". A name without a tag, such as "Std", does not match
        /// at all.
        /// </summary>
        private Regex _getLanguage = new Regex(@"\A(?<basename>.*\s*)\[(?<language>.*)\]\z", RegexOptions.IgnoreCase);

        private DataTable _jointsDataTable;
        private List<BoltPartsJoint> _jointsList;
        /// <summary>
        /// Cache of joint-choice tables, keyed by the current joint name or by one of the two
        /// sentinel keys below.
        /// </summary>
        private Dictionary < string, DataTable> _jointNamesDataTable;
        /// <summary>
        /// Cache of joint-choice lists, using the same keys. AddJoint, ResetChanges, MakeSaveCopy
        /// and the first joint load set it to null, which also invalidates the table cache.
        /// </summary>
        private Dictionary<string, List<List<object>>> _jointNamesList;
        /// <summary>
        /// Shallow snapshot of the joint list, taken by CollectionSave and put back by
        /// CollectionReset.
        /// </summary>
        private List<BoltPartsJoint> _jointsSave;
        

        /// <summary>
        /// Positions in each entry built by AddToJointDefList. They also fix the column order that
        /// GetJointNamesDataTable uses when it adds rows from those entries.
        /// </summary>
        public const int Idx_EndCondition_JointName = 0;
        public const int Idx_EndCondition_Description = 1;
        public const int Idx_EndCondition_EndCondition1 = 2;
        public const int Idx_EndCondition_EndCondition2 = 3;
        public const int Idx_EndCondition_IsLug = 4;
        public const int Idx_EndCondition_Guid = 5;

        /// <summary>
        /// Cache key for a full list built with baseInit; it is not a real joint name.
        /// </summary>
        private readonly string JointNameBase = @"__base__";
        /// <summary>
        /// Cache key for a list requested without a current joint name.
        /// </summary>
        private readonly string JointNameNull = @"__null__";
        /// <summary>
        /// Joins the end-condition arrays into one string in AddToJointDefList.
        /// </summary>
        public static string JointsEndConditionSeperator = BoltPartsJoint.JointListDivider.ToString();

        
        #endregion

        /// <summary>
        /// The name must not be null, because ToCharArray is called on it. The name is set before
        /// Comment, so that the tooltip built by the Comment setter already includes the name.
        /// </summary>
        public BoltPartsFlangeStandard(BoltPartsSpec parent, string name, string comment = null,
            Guid guid = new Guid(), bool isDeleted = false) :
            base(BoltPartsClassType.FlangeStandard, parent, name, guid)
        {
            _parent = parent;
            FlangeStandardName = new string(name.ToCharArray());
            // An empty comment is passed through unchanged. A non-empty comment is copied into a
            // new string.
            Comment = !string.IsNullOrEmpty(comment) ? new string(comment.ToCharArray()) : comment;
            _isDeleted = isDeleted;
        }

        #region definitions
        public BoltPartsSpec Parent
        {
            get { return _parent; }
        }

        public DataHandler.DataHandler DataHandler
        {
            get { return Parent.DataHandler; }
        }

        public string FlangeStandardName
        {
            get { return Name; }
            set
            {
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
        /// Builds the tooltip as "label: base name", then a language line when the name has a tag,
        /// then the comment after a blank line. "???" stands in when the tag does not resolve to a
        /// culture.
        /// </summary>
        private void SetTooltip()
        {
            var lngDesc = PlantToolsResources.BoltCalculationSetup_FlangeStandard_Property + ": " +
                  FlangeStandardBaseName;
            if (!string.IsNullOrEmpty(FlangeStandardLanguageKey))
            {
                var lng = "???";
                if (FlangeStandardCultureInfo != null)
                    lng = FlangeStandardCultureInfo.NativeName;
                lngDesc += $"\n{PlantToolsResources.BoltCalculationSetup_BoltLanguage_Supertip_ToolTipTitleItem_Text}: {lng}";
            }
            if (!string.IsNullOrEmpty(_comment))
                lngDesc += "\n\n" + Comment;
            ToolTip = lngDesc;
        }

        public override string GetDisplayName()
        {
            return FlangeStandardName;
        }

        /// <summary>
        /// The base name is stripped from the full name only when the bracketed tag resolves to a
        /// culture. For "Std [xx]" with no matching culture, the base stays "Std [xx]". When the
        /// name has no tag, the base is the whole name.
        /// </summary>
        public string FlangeStandardBaseName
        {
            get
            {
                try
                {
                    if (_getLanguage.IsMatch(FlangeStandardName))
                    {
                        _baseName = FlangeStandardName;
                        // Example: for "Std [de]", when the key resolves to a culture, this gives
                        // "Std" after Trim.
                        if (FlangeStandardCultureInfo != null)
                            _baseName = _getLanguage.Match(FlangeStandardName).Groups["basename"].Value.Trim();
                    }
                    else
                        _baseName = FlangeStandardName;
                }
                catch (ArgumentException)
                {
                }
                // When the match gives an empty base, such as "[de]", the whole name is used
                // instead.
                if (string.IsNullOrEmpty(_baseName))
                    _baseName = FlangeStandardName;
                return _baseName;
            }
            set
            {
                _baseName = value;
                UpdateFlangeStandardName();
            }
        }
        public string FlangeStandardLanguageKey
        {
            // Reads the language key from the current name on every get and caches it in
            // _languageKey. A missing tag or a whitespace-only tag gives null.
            get
            {
                try
                {
                    string lngStr = _getLanguage.Match(FlangeStandardName).Groups["language"].Value;
                    _languageKey = string.IsNullOrWhiteSpace(lngStr) ? null : lngStr;
                    
                }
                catch (ArgumentException)
                {
                }
                return _languageKey;
            }
            set
            {
                _languageKey = value;
                UpdateFlangeStandardName();
            }
        }

        /// <summary>
        /// Rebuilds the name from the cached parts; for example, base "Std" and key "de" give "Std
        /// [de]". With an empty key the name is the bare base. Assigning FlangeStandardName also
        /// refreshes the tooltip.
        /// </summary>
        private void UpdateFlangeStandardName()
        {
            // When no base has been cached yet, reading the property fills _baseName from the
            // current name before the name is rebuilt.
            if (string.IsNullOrEmpty(_baseName))
                _ = FlangeStandardBaseName;
            if (string.IsNullOrEmpty(_languageKey))
                FlangeStandardName = _baseName ?? "";
            else
                FlangeStandardName = _baseName + " [" + _languageKey + "]";
        }
        /// <summary>
        /// Returns whatever BoltLanguageClass resolves for the cached key. This may be null, and
        /// every caller checks for null.
        /// </summary>
        private CultureInfo FlangeStandardCultureInfo
        {
            get
            {
                return BoltLanguageClass.GetCulture(_languageKey);
            }
        }

        /// <summary>
        /// Gives the culture's Name rather than the raw tag. The Language column of a work row is
        /// filled from this.
        /// </summary>
        public string FlangeStandardCultureInfoKey
        {
            get
            {
                if (FlangeStandardCultureInfo != null)
                    return FlangeStandardCultureInfo.Name;
                return null;
            }
        }
        public override bool GetIsDeleted()
        {
            return _isDeleted;
        }

        /// <summary>
        /// The cascade reaches only joints that are already loaded; it does not trigger a load.
        /// </summary>
        public override void SetIsDeleted(bool isDeleted, bool forAllChildren = true)
        {
            _isDeleted = isDeleted;
            if (forAllChildren)
            {
                if (JointsList != null)
                {
                    foreach (var childDefaults in JointsList)
                    {
                        childDefaults.SetIsDeleted(isDeleted, forAllChildren);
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
        /// True when this standard is deleted itself, or when any loaded joint reports HasDeleted.
        /// </summary>
        public override bool GetHasDeleted()
        {
            if (!IsDeleted && JointsList != null)
            {
                return (from o in JointsList where o.HasDeleted select o).ToList().Count > 0;
            }
            else if (IsDeleted)
                return true;
            return false;
        }
        public bool IsChanged
        {
            get
            {
                // Being new or being deleted, but not both, counts as a change. An item that was
                // added and then deleted in the same session nets out to false.
                var isChanged = (!IsNew && IsDeleted) || (IsNew && !IsDeleted);
                if (isChanged == false && SaveCopy != null)
                    isChanged = this != SaveCopy;
                return isChanged;
            }
        }
        public bool HasChanges
        {
            get
            {
                var hasChanges = IsChanged;
                // Only loaded joints are checked; an unloaded list never reports changes.
                if (hasChanges == false && JointsList != null)
                {
                    return (from o in JointsList where o.HasChanges select o).ToList().Count > 0;
                }
                return hasChanges;
            }
        }

        public string FlangeStandardErrorText
        {
            get { return _flangeStandardErrorText; }
            set { _flangeStandardErrorText = value; }
        }
        public bool FlangeStandardeHasError
        {
            get { return !string.IsNullOrEmpty(FlangeStandardErrorText); }
        }
        public bool HasErrors
        {
            get
            {
                var hasErrors = FlangeStandardeHasError;
                if (hasErrors == false && JointsList != null)
                {
                    // Errors on deleted joints are ignored, because those joints will not be
                    // written.
                    return (from o in JointsList where o.HasErrors && !o.IsDeleted select o).ToList().Count > 0;
                }
                return hasErrors;
            }
        }
        public bool IsValid()
        {
            return !HasErrors;
        }

        public bool HasChildren
        {
            get
            {
                // Returns true until the joints have been loaded, so this check never queries the
                // Joints table.
                if (!HasChildsLoaded)
                    return true;
                return JointsList != null && JointsList.Count > 0;
            }
        }

        /// <summary>
        /// Matches on joint name, both end conditions and the lug flag; Guid is not compared.
        /// Reading Joints loads the children if needed.
        /// </summary>
        public override bool ContainsDefinition(BoltPartsBase definition)
        {
            var joint = definition as BoltPartsJoint;
            return joint != null &&
                   (from o in Joints
                    where (o.JointName == joint.JointName &&
                           o.EndCondition1 == joint.EndCondition1 &&
                           o.EndCondition2 == joint.EndCondition2 &&
                           o.IsLugSet == joint.IsLugSet)
                    select o).ToList().Count > 0;
        }
        /// <summary>
        /// Puts the joint list back first, then copies every scalar, including the flags, from
        /// SaveCopy. Without a snapshot, only the joint list and the modified state are reset.
        /// Clearing the cache forces the choice lists to be rebuilt.
        /// </summary>
        public void ResetChanges()
        {
            CollectionReset();
            if (SaveCopy != null)
            {
                Guid = SaveCopy.Guid;
                FlangeStandardName = SaveCopy.FlangeStandardName;
                Comment = SaveCopy.Comment;
                IsRemovable = SaveCopy.IsRemovable;
                IsReadOnly = SaveCopy.IsReadOnly;
                IsHidden = SaveCopy.IsHidden;
                IsDeleted = SaveCopy.IsDeleted;
                IsNew = SaveCopy.IsNew;
            }
            IsModified = false;
            _jointNamesList = null;
        }

        /// <summary>
        /// Clearing JointsSave lets the next CollectionSave capture the current joint list as the
        /// new baseline.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone();
            JointsSave = null;
            _jointNamesList = null;
        }

        public BoltPartsFlangeStandard SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Keeps the same Guid, so Compare against the original can succeed. New and deleted are
        /// left at the constructor defaults, and joints are not copied.
        /// </summary>
        public BoltPartsFlangeStandard Clone()
        {
            return new BoltPartsFlangeStandard(Parent, FlangeStandardName, Comment, Guid)
            {
                IsRemovable = IsRemovable,
                IsReadOnly = IsReadOnly,
                IsHidden = IsHidden,
                HasChildsLoaded = HasChildsLoaded
            };
        }

        /// <summary>
        /// Copies this standard into parent, or into its own parent when none is given. With
        /// checkDuplicates, an item with the same name either blocks the copy or, with replaceItem,
        /// is overwritten in place and null is returned while isUpdated stays true. Otherwise a new
        /// item with a fresh Guid and IsNew set is returned; it is not added to the list. Joints
        /// are copied in both the replaced case and the new case.
        /// </summary>
        public BoltPartsFlangeStandard Copy(out bool isUpdated, BoltPartsSpec parent = null, bool checkDuplicates = false,
            bool replaceItem = false, bool extendChildren = false)
        {
            BoltPartsFlangeStandard item = null;
            if (parent == null)
                parent = Parent;
            // Snapshots the target's joint list before anything in it changes, so the target can
            // still be reset.
            parent.CollectionSave();
            bool copy = true;
            if (checkDuplicates)
            {
                var contained = (from o in parent.FlangeStandards where o.FlangeStandardName == FlangeStandardName select o).ToList();
                if (contained.Count > 0)
                {
                    copy = false;
                    if (replaceItem)
                    {
                        item = contained[0];
                        item.FlangeStandardName = FlangeStandardName;
                        item.Comment = Comment;
                        item.IsRemovable = IsRemovable;
                        item.IsReadOnly = IsReadOnly;
                        item.IsHidden = IsHidden;
                        item.IsDeleted = false;
                        item.IsNew = false;
                        item.IsModified = true;
                        // Joints are copied into the replaced item without duplicate checks;
                        // CopyChildren rebuilds its joint list from scratch.
                        checkDuplicates = false ;
                        replaceItem = false;
                    }
                }
            }
            if (copy)
            {
                item = new BoltPartsFlangeStandard(parent, FlangeStandardName, Comment, Guid.NewGuid())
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
            isUpdated = item != null;
            if (isUpdated)
            {
                CopyChildren(item, checkDuplicates, replaceItem, extendChildren);
            }
            // An item updated in place is already in the parent's list, so null tells CopyTo not
            // to add it again.
            if (!copy)
                return null;
            return item;
        }

        /// <summary>
        /// Only a BoltPartsSpec parent is handled. Any other parent gives null with isUpdated
        /// false.
        /// </summary>
        public override BoltPartsBase CopyTo(BoltPartsBase parent, out bool isUpdated, 
            bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
        {
            isUpdated = false;
            BoltPartsFlangeStandard item = null;
            switch (parent)
            {
                case BoltPartsSpec parentClassType:
                    isUpdated = false;
                    item = Copy(out isUpdated, parentClassType, checkDuplicates, replaceItem, extendChildren);
                    if (item != null)
                        parentClassType.FlangeStandards.Add(item);
                    break;
            }
            return item;
        }

        /// <summary>
        /// Copies under a caller-chosen name without any duplicate check, and always adds the copy
        /// to the parent's list.
        /// </summary>
        public BoltPartsFlangeStandard CopyAs(BoltPartsSpec parent, string flangeStandardName, string comment = null)
        {
            var item = new BoltPartsFlangeStandard(parent, flangeStandardName, comment, Guid.NewGuid())
            {
                IsRemovable = IsRemovable,
                IsReadOnly = IsReadOnly,
                IsHidden = IsHidden,
                IsNew = true,
                HasChildsLoaded = HasChildsLoaded
            };
            CopyChildren(item, false, false, false);
            parent.FlangeStandards.Add(item);
            return item;
        }

        /// <summary>
        /// One schema shared by all instances. It is built on the first call from that source's
        /// parent columns, and later calls ignore their source.
        /// </summary>
        private static DataTable _flangeStandardTable = null;
        /// <summary>
        /// The table never holds rows. It serves only as a row factory for the explicit DataRow
        /// conversion.
        /// </summary>
        public static DataTable GetWorkDataTable(BoltPartsFlangeStandard source)
        {
            if (_flangeStandardTable == null)
            {
                _flangeStandardTable = new DataTable();
                var columnClassType = new DataColumn("ClassType", typeof (BoltPartsClassType));
                _flangeStandardTable.Columns.Add(columnClassType);
                var columnGuid = new DataColumn("Guid", typeof(Guid));
                _flangeStandardTable.Columns.Add(columnGuid);
                var columnSourceFlange = source.Parent.FlangeStandardDataTable.Columns["FlangeStandard"];
                var columnFlange = new DataColumn(columnSourceFlange.ColumnName, columnSourceFlange.DataType) { Caption = PlantToolsResources.BoltCalculationSetup_FlangeStandard_Kay_Property };
                _flangeStandardTable.Columns.Add(columnFlange);
                var columnBaseFlange = new DataColumn("FlangeStandardBaseName", typeof(string)) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("FlangeStandard") };
                _flangeStandardTable.Columns.Add(columnBaseFlange);
                var columnLanguage = new DataColumn("Language", typeof(string)) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("Language") };
                _flangeStandardTable.Columns.Add(columnLanguage);

                var columnSourceComment = source.Parent.FlangeStandardDataTable.Columns["Comment"];
                var columnComment = new DataColumn(columnSourceComment.ColumnName, columnSourceComment.DataType){Caption=SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("Comment")};
                _flangeStandardTable.Columns.Add(columnComment);

                var columnIsReadOnly = new DataColumn("IsReadOnly", typeof(bool));
                _flangeStandardTable.Columns.Add(columnIsReadOnly);
                var columnIsNew = new DataColumn("IsNew", typeof(bool));
                _flangeStandardTable.Columns.Add(columnIsNew);
                var columnIsDeleted = new DataColumn("IsDeleted", typeof(bool));
                _flangeStandardTable.Columns.Add(columnIsDeleted);
                var columnIsFreshAdded = new DataColumn("IsFreshAdded", typeof(bool));
                _flangeStandardTable.Columns.Add(columnIsFreshAdded);
            }
            return _flangeStandardTable;
        }

        /// <summary>
        /// Produces a detached row; NewRow does not add it to the table. Language holds the
        /// resolved culture name, not the raw tag.
        /// </summary>
        public static explicit operator DataRow(BoltPartsFlangeStandard source)
        {
            var row = GetWorkDataTable(source).NewRow();
            row["ClassType"] = source.ClassType;
            row["Guid"] = source.Guid;
            row["FlangeStandard"] = source.FlangeStandardName;
            row["FlangeStandardBaseName"] = source.FlangeStandardBaseName;
            row["Language"] = source.FlangeStandardCultureInfoKey;
            row["Comment"] = source.Comment;
            row["IsReadOnly"] = source.IsReadOnly;
            row["IsNew"] = source.IsNew;
            row["IsDeleted"] = source.IsDeleted;
            row["IsFreshAdded"] = source.IsFreshAdded;
            return row;
        }
        public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj,
               bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var hasChanges = HasChanges;
            bool isUpdated = false;
            var flangeStandardTable = Parent.FlangeStandardDataTable;
            if (hasChanges)
            {
                // This standard's own flags are saved and restored around the joint pass. The
                // values that existed before the pass are what pick the row operation below.
                var isNewSave = _isNew;
                var isFreshAddedSave = _isFreshAdded;
                var isDeletedSave = _isDeleted;
                // Reading Joints loads any unloaded children, so every stored joint is marked
                // deleted along with its parent.
                if (_isDeleted)
                {
                    foreach (var joint in Joints)
                    {
                        joint.IsDeleted = _isDeleted;
                    }
                }
                if (JointsList != null)
                {
                    foreach (var joint in JointsList)
                    {
                        // The call sits on the left of the OR, so every joint's ApplyChanges runs
                        // even after an earlier joint has already reported an update.
                        joint.IsUpdated = isUpdated = joint.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave) || isUpdated;
                    }
                }
                _isNew = isNewSave;
                _isFreshAdded = isFreshAddedSave;
                _isDeleted = isDeletedSave;

                // A standard that is both new and deleted has IsChanged false, so it writes
                // nothing.
                if (IsChanged && flangeStandardTable != null)
                {
                    // Expects at most one row per Guid; SingleOrDefault throws when there are
                    // more.
                    var row = flangeStandardTable.AsEnumerable().SingleOrDefault(r => r.Field<Guid>("Guid") == Guid);
                    // A row is added only for a new, live item that has no row yet. A changed item
                    // that is not new and has no row gets no store call.
                    if (IsNew && !IsDeleted && row == null)
                    {
                        row = flangeStandardTable.NewRow();
                        flangeStandardTable.Rows.Add(row);
                    }
                    if (row != null)
                    {
                        // Row fields are filled before an insert or an update; a deleted row keeps
                        // its old values for the delete call.
                        if (IsChanged && !IsDeleted)
                        {
                            row["FlangeStandard"] = FlangeStandardName;
                            row["Comment"] = Comment;
                            row["Guid"] = Guid;
                            row["Parent"] = Parent.Guid;
                        }
                        // Exactly one operation is chosen: delete when deleted and not new, insert
                        // when new and not deleted, otherwise update. The Guid column is used as
                        // the key.
                        if (IsDeleted && !IsNew)
                        {
                            isUpdated = DataHandler.DeleteData("FlangeStandards", row, "Guid") || isUpdated;
                        }
                        else if (IsNew && !IsDeleted)
                        {
                            isUpdated = DataHandler.InsertData("FlangeStandards", row, "Guid") || isUpdated;
                        }
                        else if (IsChanged)
                        {
                            isUpdated = DataHandler.UpdateData("FlangeStandards", row, "Guid") || isUpdated;
                        }
                    }
                }
                // After any write, the applied state becomes the new baseline for the joints.
                if (isUpdated)
                {
                    Reset(true);
                }
            }
            prjDbChanges = prjDbChanges || isUpdated;
            // Returns whether there were pending changes; whether anything was written is reported
            // through prjDbChanges.
            return hasChanges;
        }

        /// <summary>
        /// With afterApply, only joints flagged IsUpdated are processed: deleted ones are dropped
        /// and the rest are snapshotted. Without it, every joint is processed: new ones are dropped
        /// and the rest are rolled back. In both modes, each processed joint ends with all of its
        /// flags cleared.
        /// </summary>
        public void Reset(bool afterApply = false)
        {
            var isNewSave = _isNew;
            var isFreshAddedSave = _isFreshAdded;
            var isDeletedSave = _isDeleted;
            List<BoltPartsJoint> defaultsClean = new List<BoltPartsJoint>();
            if (JointsList != null)
            {
                foreach (var child in JointsList)
                {
                    if ((afterApply && child.IsUpdated)|| !afterApply)
                    {
                        if ((afterApply && child.IsDeleted) ||(!afterApply && child.IsNew))
                        {
                            defaultsClean.Add(child);
                        }
                        else if (afterApply)
                        {
                            child?.MakeSaveCopy();
                        }
                        else
                        {
                            child.ResetChanges();
                        }
                        child.IsNew = false;
                        child.IsFreshAdded = false;
                        child.IsDeleted = false;
                        child.IsUpdated = false;
                        child.IsModified = false;
                    }
                }
            }

            _isNew = isNewSave;
            _isFreshAdded = isFreshAddedSave;
            _isDeleted = isDeletedSave;
            IsModified = false;

            // Joints are removed after the loop, because removing items from a List while
            // enumerating it throws.
            foreach (var child in defaultsClean)
            {
                JointsList.Remove(child);
            }
        }

        /// <summary>
        /// When this item's IsNew and IsDeleted are equal, as in the unchanged case, the flags of
        /// second are not compared; otherwise both flags must match.
        /// </summary>
        public bool Compare(BoltPartsFlangeStandard second)
        {
            return  second != null &&
                    Guid == second.Guid &&
                    FlangeStandardName == second.FlangeStandardName &&
                    Comment == second.Comment &&
                    IsRemovable == second.IsRemovable &&
                    IsReadOnly == second.IsReadOnly &&
                    IsHidden == second.IsHidden &&
                    (IsNew == IsDeleted || (IsDeleted == second.IsDeleted && IsNew == second.IsNew));
        }

        /// <summary>
        /// Both arguments must be BoltPartsFlangeStandard instances, or the cast throws. The == and
        /// != operators go through this method, so they handle null safely.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (ReferenceEquals(first, null) && ReferenceEquals(second, null))
                return true;
            if (ReferenceEquals(first, null))
                return false;
            if (ReferenceEquals(second, null))
                return false;
            return ((BoltPartsFlangeStandard)first).Compare((BoltPartsFlangeStandard)second);
        }

        public override bool Equals(object second)
        {
            return second != null && (second is BoltPartsFlangeStandard && Compare((BoltPartsFlangeStandard)second));
        }

        public static bool operator ==(BoltPartsFlangeStandard first, BoltPartsFlangeStandard second) => Equals(first, second);
        public static bool operator !=(BoltPartsFlangeStandard first, BoltPartsFlangeStandard second) => !Equals(first, second);

        /// <summary>
        /// Folds the fields that Compare always checks, multiplying by 3 and XOR-ing at each step.
        /// The flags are left out, so any two items that Compare treats as equal get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return
                (((((7*3 ^ Guid.GetHashCode())*3 ^
                (string.IsNullOrEmpty(FlangeStandardName) ? 0 : FlangeStandardName.GetHashCode()))*3 ^
                (string.IsNullOrEmpty(Comment) ? 0 : Comment.GetHashCode()))*3 ^
                IsRemovable.GetHashCode())*3 ^ IsReadOnly.GetHashCode())*3 ^ IsHidden.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString() + @": " + FlangeStandardName;
        }

        #endregion

        #region joints

        /// <summary>
        /// Fetches rows whose Parent column equals this Guid in braced, upper-case form, such as
        /// "{1A2B...}". An empty result is fetched again on the next read.
        /// </summary>
        public DataTable JointsDataTable
        {
            get
            {
                if (_jointsDataTable == null || _jointsDataTable.Rows.Count == 0)
                {
                    var filter = string.Format(@"{0} = '{1}'", FenroNor.PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("Parent"), Guid.ToString("B").ToUpper());
                    _jointsDataTable = Parent.DataHandler.GetValues("Joints", null, filter);
                }
                return _jointsDataTable;
            }
            set { _jointsDataTable = value; }
        }
        public List<BoltPartsJoint> Joints
        {
            get
            {
                // HasChildsLoaded is set before rows are added, because AddJoint adds through this
                // getter and would otherwise start the load again.
                if (!HasChildsLoaded)
                {
                    if (JointsList == null)
                        JointsList = new List<BoltPartsJoint>();
                    HasChildsLoaded = true;
                    var jointsDataTable = JointsDataTable;
                    if (jointsDataTable != null)
                    {
                        foreach (DataRow row in jointsDataTable.Rows)
                        {
                            var jointName = row["JointName"].ToString();
                            var endConditions1 = row["EndConditions1"].ToString();
                            var endConditions2 = row["EndConditions2"].ToString();
                            var isLugSet = Convert.ToBoolean(row["IsLugSet"]);
                            var guid = (Guid)row["Guid"];
                            // Each loaded joint takes this standard's deleted state and gets a
                            // snapshot, so freshly loaded joints report no changes.
                            var jointDefinition = AddJoint(jointName, endConditions1, endConditions2, isLugSet, guid, IsDeleted);
                            jointDefinition?.MakeSaveCopy();
                        }
                        // Records the loaded list as the joint baseline for CollectionReset.
                        CollectionSave();
                    }
                    if (SaveCopy == null)
                    {
                        SaveCopy = Clone();
                        _jointNamesList = null;
                    }
                }
                return JointsList;
            }
            // Assigning a list marks the children as loaded, so no later read pulls from the
            // store.
            set
            {
                HasChildsLoaded = true;
                JointsList = value;
            }
        }

        public List<BoltPartsJoint> JointsList
        {
            get { return _jointsList; }
            set { _jointsList = value; }
        }

        /// <summary>
        /// The list must follow the Idx layout. isDeleted keeps its default of false.
        /// </summary>
        public BoltPartsJoint AddJoint(List<object> defList)
        {
            return AddJoint(defList[Idx_EndCondition_JointName],
                defList[Idx_EndCondition_EndCondition1],
                defList[Idx_EndCondition_EndCondition2],
                defList[Idx_EndCondition_IsLug],
                defList[Idx_EndCondition_Guid]);
        }

        /// <summary>
        /// guid must be a boxed Guid, or the cast throws. The choice caches are cleared because a
        /// new name changes which configured joints are still free.
        /// </summary>
        public BoltPartsJoint AddJoint(object jointName, object endConditions1, object endConditions2, object isLugSet, 
            object guid, bool isDeleted = false)
        {
            var joint = new BoltPartsJoint(this, jointName.ToString(), endConditions1.ToString(), endConditions2.ToString(), 
                Convert.ToBoolean(isLugSet), (Guid) guid, isDeleted);
            Joints.Add(joint); 
            _jointNamesList = null;
            _jointNamesDataTable = null;
            return joint;
        }

        /// <summary>
        /// Returns the first joint with that JointName, or null when none has it.
        /// </summary>
        public BoltPartsJoint this[string jointName]
        {
            get
            {
                return Joints.Find(o => o.JointName == jointName);
            }
        }

        /// <summary>
        /// Returns the first joint whose end-condition values contain both arguments, or null when
        /// no joint does.
        /// </summary>
        public BoltPartsJoint this[string endCondition1, string endCondition2]
        {
            get
            {
                BoltPartsJoint item = null;
                foreach (var defs in Joints)
                {
                    if (defs.EndConditions1.Contains(endCondition1) &&
                        defs.EndConditions2.Contains(endCondition2))
                    {
                        item = defs;
                        break;
                    }
                }
                return item;
            }
        }
        public BoltPartsJoint this[Guid guid]
        {
            get
            {
                return Joints.Find(o => o.Guid == guid);
            }
        }

        /// <summary>
        /// Includes deleted joints and uses Name, not JointName.
        /// </summary>
        public List<string> JointNamesList
        {
            get
            {
                return (from o in Joints select o.Name).ToList();
            }
        }

        /// <summary>
        /// Lists the configured joints that can still be chosen, in the Idx layout. With baseInit,
        /// every configured joint is listed. Otherwise names used by live joints are skipped,
        /// except currentJointName. Example: configured A, B and C, live joints A and B, current
        /// "B" gives [B, C].
        /// </summary>
        public List<List<object>> GetJointNamesList(bool baseInit, string currentJointName = null)
        {
            List<List<object>> jointDataTable = null;

            if (baseInit)
                currentJointName = JointNameBase;
            else if (string.IsNullOrEmpty(currentJointName))
                currentJointName = JointNameNull;

            if (_jointNamesList == null)
                _jointNamesList = new Dictionary<string, List<List<object>>>();
            // A cached list is returned as is, so its Guids stay fixed until the cache is cleared.
            if (_jointNamesList.ContainsKey(currentJointName))
                jointDataTable = _jointNamesList[currentJointName];
            else
            {
                jointDataTable = new List<List<object>>();

                // After the key substitution above the name is never empty, so this equals
                // !baseInit.
                var keepOwnName = !string.IsNullOrEmpty(currentJointName) && baseInit == false;
                var jointConfig = PlantJointConfigurations.FlangedJoints;
                // Falls back to all configured joints when no flanged joints are configured.
                if (jointConfig == null || jointConfig.Count == 0)
                    jointConfig = PlantJointConfigurations.Joints;
                var jointNamesInDataTable = new List<string>();
                if (keepOwnName)
                    jointNamesInDataTable = JointNamesList;
                var definitionJointNamesDataTable = new List<string>();
                foreach (var joint in jointConfig)
                {
                    if (!baseInit && jointNamesInDataTable.Contains(joint.Name) && currentJointName != joint.Name)
                    {
                        var jointDefinition = this[joint.Name];
                        // A joint whose name is taken but which is deleted stays selectable.
                        if (jointDefinition != null && !jointDefinition.IsDeleted)
                        {
                            definitionJointNamesDataTable.Add(joint.Name);
                            continue;
                        }
                    }
                    // Each entry gets a new Guid. It counts as a lug joint when either
                    // end-condition set contains a lug.
                    AddToJointDefList(jointDataTable, definitionJointNamesDataTable, joint.Name, joint.Description,
                        joint.EndConditions1.ToArray(),
                        joint.EndConditions2.ToArray(),
                        PlantJointConfigurations.JointContainsLug(joint.EndConditions2) ||
                        PlantJointConfigurations.JointContainsLug(joint.EndConditions1), Guid.NewGuid());
                }
                if (_jointNamesList == null)
                    _jointNamesList = new Dictionary<string, List<List<object>>>();
                _jointNamesList[currentJointName] = jointDataTable;
            }

            return jointDataTable;
        }
        /// <summary>
        /// Takes the first free configured joint for a new definition. An empty list makes the
        /// index throw.
        /// </summary>
        public List<object> GenerateNewJointDefinition()
        {
            var definitions = GetJointNamesList(false);
            return definitions[0];
        }
        /// <summary>
        /// Adds one entry in the Idx order. Each end-condition array is joined with the separator,
        /// so ["A","B"] becomes "A", then the separator, then "B".
        /// </summary>
        internal void AddToJointDefList(List<List<object>> jointsDataTable, 
            List<string> jointNamesInDataTable, string jointName, string jointDescription, 
            object[] endConditions1, object[] endConditions2, bool isLug, Guid guid)
        {
            var endCondition = new List<object>
            {
                jointName,
                jointDescription,
                string.Join(JointsEndConditionSeperator, endConditions1),
                string.Join(JointsEndConditionSeperator, endConditions2),
                isLug,
                guid
            };
            jointsDataTable.Add(endCondition);
            jointNamesInDataTable.Add(jointName);
        }

        /// <summary>
        /// Wraps GetJointNamesList in a DataTable and caches it under the same key. Its columns
        /// follow the Idx order, so each entry becomes one row.
        /// </summary>
        public DataTable GetJointNamesDataTable(bool baseInit, string currentJointName = null)
        {
            DataTable prop = null;

            if (baseInit)
                currentJointName = JointNameBase;
            else if (string.IsNullOrEmpty(currentJointName))
                currentJointName = JointNameNull;

            // The table cache is rebuilt whenever the list cache has been cleared, so both caches
            // are invalidated together.
            if (_jointNamesDataTable == null || _jointNamesList == null)
                _jointNamesDataTable = new Dictionary<string, DataTable>();
            if (_jointNamesDataTable.ContainsKey(currentJointName))
                prop = _jointNamesDataTable[currentJointName];
            else
            {
                prop = new DataTable();

                var columnName = new DataColumn("Name", typeof(string));
                prop.Columns.Add(columnName);
                var columnDescription = new DataColumn("Description", typeof(string)) { Caption = PlantToolsResources.BoltCalculationSetup_Description_Caption };
                prop.Columns.Add(columnDescription);
                var columnEndCondition1 = new DataColumn("EndConditions1", typeof(string)) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("EndConditions1") };
                prop.Columns.Add(columnEndCondition1);
                var columnEndCondition2 = new DataColumn("EndConditions2", typeof(string)) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("EndConditions2") };
                prop.Columns.Add(columnEndCondition2);
                var columnIsLugSet = new DataColumn("IsLugSet", typeof(bool)) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("IsLugSet") };
                prop.Columns.Add(columnIsLugSet);
                var columnGuid = new DataColumn("Guid", typeof(Guid)) { Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("Guid") };
                prop.Columns.Add(columnGuid);

                var jointDefinitionsDataTable = GetJointNamesList(baseInit, currentJointName);
                    foreach (var jointNamesDef in jointDefinitionsDataTable)
                    {
                        prop.Rows.Add(jointNamesDef.ToArray());
                    }
                _jointNamesDataTable[currentJointName] = prop; 
            }

            return prop;
        }

        public List<BoltPartsJoint> JointsSave
        {
            get { return _jointsSave; }
            set { _jointsSave = value; }
        }

        /// <summary>
        /// Restores a new list holding the same joint objects as the snapshot, then resets each of
        /// them. Without a snapshot, nothing happens.
        /// </summary>
        public void CollectionReset()
        {
            if (JointsSave != null)
            {
                JointsList = new List < BoltPartsJoint > (JointsSave);
                if (JointsList != null)
                {
                    foreach (var child in JointsList)
                    {
                        child.ResetChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Takes a snapshot only once, until MakeSaveCopy clears JointsSave. Each child saves its
        /// own collections first.
        /// </summary>
        public void CollectionSave()
        {
            var jointDefinitions = JointsList;
            if (JointsSave == null && jointDefinitions != null)
            {
                foreach (var child in jointDefinitions)
                {
                    child.CollectionSave();
                }
                JointsSave = new List<BoltPartsJoint>(jointDefinitions);
            }
        }

        /// <summary>
        /// Reading HasChildren and Joints loads this standard's joints when they are not loaded
        /// yet. The target's list is snapshotted before it is replaced.
        /// </summary>
        public void CopyChildren(BoltPartsFlangeStandard parentFlangeStandard,
            bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
        {
            if (HasChildren)
            {
                parentFlangeStandard.CollectionSave();
                if (Joints != null)
                {
                    parentFlangeStandard.Joints = new List<BoltPartsJoint>();
                    foreach (var joint in Joints)
                    {
                        // isUpdated tells whether the joint's Copy produced an item to add; joints
                        // for which it is false are left out of the new list.
                        BoltPartsJoint newDefaults = joint.Copy(out bool isUpdated,
                            parentFlangeStandard, checkDuplicates, replaceItem, extendChildren);
                        if (isUpdated)
                            parentFlangeStandard.Joints.Add(newDefaults);
                    }
                    parentFlangeStandard.HasChildsLoaded = true;
                }

            }
        }
        #endregion
    }
}
