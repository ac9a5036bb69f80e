/*
 * Manages the bolt length standards catalog: it defines the PartTypes, Standards and
 * StandardLengths tables and two joined views, then loads and edits the catalog's part types
 * through a DataHandler taken from the singleton SettingsManager. The first read of PartTypes
 * loads the part type rows and takes a cloned snapshot (SaveCopy), which content equality
 * (Compare, Equals, ==) can check the live state against. Name and size lists are built lazily,
 * sorted, and cached in fields. ApplyChanges lets each part type write its own changes, commits
 * the handler, and on success calls Reset so every cache and the snapshot are rebuilt on next
 * access.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.Linq;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using static FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData.BoltCalculationData;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards
{
    public class BoltLengthStandards
    {
        /// <summary>
        /// The constructor overwrites this, so every instance, clones included, gets its own fresh
        /// identifier and a clone never shares the Guid of its source.
        /// </summary>
        private readonly Guid _guid = Guid.Empty;      // Unique identifier
        public BoltLengthStandards()
        {
            _guid = Guid.NewGuid();
        }

        /// <summary>
        /// Raw rows of the PartTypes table, cached by PartTypesDataTable and cleared by Reset.
        /// </summary>
        private DataTable _partTypesDataTable;
        /// <summary>
        /// Unique identifier
        /// </summary>
        public Guid Guid
        {
            get { return _guid; }
        }

        /// <summary>
        /// Resolved through the singleton on every access and never cached here.
        /// </summary>
        public BoltCalculationData.BoltCalculationData BoltCalculationDataManager
        {
            get { return SettingsManager.Instance.BoltCalculationData; }
        }

        public BoltCalculationSettings BoltCalculationSettings
        {
            get { return BoltCalculationDataManager.Settings; }
        }

        public DataHandler.DataHandler DataHandler
        {
            get
            {
                // A new lookup on every read, using the current catalog settings, so a change to
                // those settings changes which database later reads and commits use.
                return BoltCalculationDataManager.GetDataHandler(
                    BoltCalculationSettings.BoltCatalogInternal,
                    BoltCalculationSettings.BoltCatalogDbType);
            }
        }

        // The following variables and their properties implement
        // the compare function Compare.

        #region SaveCopy-Properties

        /// <summary>
        /// Contains all BoltDataRowss as Compare object to find out if there
        /// are changes since the gui is open.
        /// </summary>
        public BoltLengthStandards SaveCopy { get; set; }

        /// <summary>
        /// The copy has a new Guid and no SaveCopy of its own, and its part types come from each
        /// part type's Clone, so later edits to the live list do not reach the snapshot.
        /// </summary>
        public BoltLengthStandards Clone()
        {
            // PartTypes is set through the object initializer together with _partTypesAreInit,
            // so the copy's first read of PartTypes keeps the cloned list and loads no database
            // rows.
            return new BoltLengthStandards
            {
                PartTypes = ClonePartTypes(PartTypes),
                _partTypesAreInit = true
            };
        }

        private List<BoltLengthStandardsPartType> ClonePartTypes(List<BoltLengthStandardsPartType> partTypes)
        {
            List<BoltLengthStandardsPartType> retVal = new List<BoltLengthStandardsPartType>();
            // A null input gives an empty list; null entries are copied as nulls, so the copy
            // keeps the count and order of the input, which Compare's count check depends on.
            if (partTypes != null)
            {
                foreach (BoltLengthStandardsPartType partType in partTypes)
                {
                    retVal.Add(partType?.Clone());
                }
            }

            return retVal;
        }

        /// <summary>
        /// Compares two BoltDataRowss, but only DBValues.
        /// </summary>
        /// <param name="second">Second Part of Compare</param>
        /// <returns>True if Equals, false otherwise</returns>
        public bool Compare(BoltLengthStandards second)
        {
            if (second == null)
                return false;

            // Both PartTypes reads can trigger the lazy database load on either instance.
            if (PartTypes.Count != second.PartTypes.Count)
                return false;

            foreach (BoltLengthStandardsPartType partType in PartTypes)
            {
                // Each part type here is matched by Guid in second; the indexer yields null when
                // second has no part type with that Guid, and the pair is then compared with the
                // part type's != operator.
                if (partType != second[partType.Guid])
                    return false;
            }

            return true;
        }

        #endregion
        // End Compare functions

        #region Equals

        public static bool Equals(object first, object second)
        {
            // Both null gives true and exactly one null gives false; otherwise both arguments are
            // cast, which throws for any type other than BoltLengthStandards, and compared by
            // content.
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null)
                return false;

            if (second == null)
                return false;

            return ((BoltLengthStandards)first).Compare((BoltLengthStandards)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            if (second is BoltLengthStandards)
                return Compare((BoltLengthStandards)second);

            return false;
        }

        /// <summary>
        /// Routes through the static Equals, so checks like SaveCopy == null in this class use
        /// content comparison with null handling, and two distinct instances with matching part
        /// types count as equal.
        /// </summary>
        public static bool operator ==(BoltLengthStandards first, BoltLengthStandards second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(BoltLengthStandards first, BoltLengthStandards second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // 7 * 3 = 21 is XORed with the list's own hash code; reading PartTypes here can
                // trigger the lazy database load.
                int hash = 7;
                hash = hash * 3 ^ PartTypes.GetHashCode();
                return hash;
            }
        }

        #endregion


        // End Equals

        private static ILog Log => LogHelper.Log();


        /// <summary>
        /// Adds or removes all database structure used by this component
        /// </summary>
        public static void CheckBoltLengthStandardTables()
        {
            // Static, so it builds the handler from the singleton the same way the instance
            // DataHandler property does.
            SettingsManager settingsManager = SettingsManager.Instance;
            DataHandler.DataHandler dbDataHandler =
                settingsManager.BoltCalculationData.GetDataHandler(
                    settingsManager.BoltCalculationData.Settings.BoltCatalogInternal,
                    settingsManager.BoltCalculationData.Settings.BoltCatalogDbType);

            #region Create PartType Table

            // Table structure
            // PartType    text    *
            // IsBolt      bool
            DataTable partTypeTable = new DataTable();

            DataColumn colGuid = new DataColumn("Guid", typeof(Guid)) { Unique = true, AllowDBNull = false };
            partTypeTable.Columns.Add(colGuid);
            // PartType is unique as well as Guid, so each part type name may appear only once in
            // the table.
            DataColumn colPartType = new DataColumn("PartType", typeof(string)) { AllowDBNull = false, Unique = true, MaxLength = 255 };
            partTypeTable.Columns.Add(colPartType);
            DataColumn colIsBolt = new DataColumn("IsBolt", typeof(bool)) { AllowDBNull = true };
            partTypeTable.Columns.Add(colIsBolt);

            // Hands the column definitions for PartTypes to the handler, which brings the stored
            // table in line with them.
            dbDataHandler.UpdateClass("PartTypes", partTypeTable, false);

            #endregion

            #region Create Standard Table

            // Table structure
            // Name    text    *
            // LengthUnit *
            // WeightUnit 
            // Comment
            // Parent  *connection to partType
            DataTable standardTable = new DataTable();

            DataColumn colGuidS = new DataColumn("Guid", typeof(Guid)) { Unique = true, AllowDBNull = false };
            standardTable.Columns.Add(colGuidS);
            // Standard is not unique, so one standard name can exist under several part types;
            // StandardNamesList merges these.
            DataColumn colStandard = new DataColumn("Standard", typeof(string)) { AllowDBNull = false, MaxLength = 255 };
            standardTable.Columns.Add(colStandard);
            DataColumn colLengthUnit = new DataColumn("LengthUnit", typeof(string)) { AllowDBNull = false, MaxLength = 10 };
            standardTable.Columns.Add(colLengthUnit);
            DataColumn colWeightUnit = new DataColumn("WeightUnit", typeof(string)) { AllowDBNull = false, MaxLength = 10 };
            standardTable.Columns.Add(colWeightUnit);
            DataColumn colComment = new DataColumn("Comment", typeof(string)) { MaxLength = 255 };
            standardTable.Columns.Add(colComment);
            // Holds the Guid of the owning PartTypes row, the key the views join on.
            DataColumn colParent = new DataColumn("Parent", typeof(Guid)) { AllowDBNull = false };
            standardTable.Columns.Add(colParent);

            dbDataHandler.UpdateClass("Standards", standardTable, false);
            #endregion

            #region Create StandardLength Table

            // Table structure
            // SizeKey    text    *
            // StandardLength double
            // Weight double
            // StandardGuid *
            DataTable standardLengthTable = new DataTable();

            DataColumn colGuidSL = new DataColumn("Guid", typeof(Guid)) { Unique = true, AllowDBNull = false };
            standardLengthTable.Columns.Add(colGuidSL);
            DataColumn colSizeKey = new DataColumn("SizeKey", typeof(string)) { AllowDBNull = false, MaxLength = 20 };
            standardLengthTable.Columns.Add(colSizeKey);
            DataColumn colStandardLength = new DataColumn("StandardLength", typeof(double)) { AllowDBNull = false };
            standardLengthTable.Columns.Add(colStandardLength);
            DataColumn colWeightSL = new DataColumn("Weight", typeof(double)) { AllowDBNull = false };
            standardLengthTable.Columns.Add(colWeightSL);
            // Holds the Guid of the owning Standards row.
            DataColumn colParentSL = new DataColumn("Parent", typeof(Guid)) { AllowDBNull = false };
            standardLengthTable.Columns.Add(colParentSL);

            dbDataHandler.UpdateClass("StandardLengths", standardLengthTable, false);
            #endregion

            #region Sql String for the View BoltLengthStandards_VIEW
            // Inner joins from StandardLengths through Standards to PartTypes via the Parent
            // Guids, so a length row whose standard or part type has no matching row drops out of
            // the view; SizeKey is exposed as BoltSize along with all three Guids.
            string sql = "SELECT \r\n   [PartType] [PartType], \r\n   [Standards].[Standard] [Standard], \r\n   [SizeKey] [BoltSize], \r\n   [StandardLengths].[StandardLength] [StandardLength], \r\n   [Standards].[LengthUnit] [LengthUnit], \r\n   [StandardLengths].[Weight] [Weight], \r\n   [Standards].[WeightUnit] [WeightUnit], \r\n   [Standards].[Comment] [Comment], \r\n   [StandardLengths].[Guid] [LengthsGuid], \r\n   [StandardLengths].[Parent] [StandardsGuid],\r\n   [Standards].[Parent] [PartTypesGuid]\r\nFROM   ([StandardLengths]\r\n   INNER JOIN [Standards] ON [StandardLengths].[Parent] = [Standards].[Guid])\r\n   INNER JOIN [PartTypes] ON [Standards].[Parent] = [PartTypes].[Guid]";
            #endregion

            #region Values for the View BoltLengthStandards_VIEW

            // The alias names in the same order as the SELECT list, passed to UpdateView together
            // with the SQL.
            List<string> values = new List<string>();
            values.Add("PartType");
            values.Add("Standard");
            values.Add("BoltSize");
            values.Add("StandardLength");
            values.Add("LengthUnit");
            values.Add("Weight");
            values.Add("WeightUnit");
            values.Add("Comment");
            values.Add("LengthsGuid");
            values.Add("StandardsGuid");
            values.Add("PartTypesGuid");

            #endregion

            dbDataHandler.UpdateView("BoltLengthStandards_VIEW", sql, values);

            #region Sql String for the View BoltSizes_VIEW

            // DISTINCT yields one row per size and length unit pair; SizeKeyLists reads this view.
            sql = "SELECT DISTINCT \r\n   [SizeKey] [BoltSize], \r\n   [Standards].[LengthUnit] [LengthUnit]\r\nFROM   ([StandardLengths]\r\n   INNER JOIN [Standards] ON [StandardLengths].[Parent] = [Standards].[Guid])\r\n   INNER JOIN [PartTypes] ON [Standards].[Parent] = [PartTypes].[Guid]";

            #endregion

            #region Values for the View BoltSizes_VIEW

            values = new List<string>();
            values.Add("BoltSize");
            values.Add("LengthUnit");

            #endregion

            dbDataHandler.UpdateView("BoltSizes_VIEW", sql, values);
        }

        public DataTable PartTypesDataTable
        {
            get
            {
                // An empty table counts as not loaded, so a catalog without part types queries the
                // database again on every read.
                if (_partTypesDataTable == null || (_partTypesDataTable.Rows.Count == 0))
                {
                    _partTypesDataTable = DataHandler.GetValues("PartTypes");
                }
                return _partTypesDataTable;
            }
            set { _partTypesDataTable = value; }
        }

        private List<BoltLengthStandardsPartType> _partTypes;

        public List<BoltLengthStandardsPartType> PartTypes
        {
            get
            {
                if (!_partTypesAreInit)
                {
                    // Set before loading because MakeSaveCopy below calls Clone, which reads
                    // PartTypes again; with the flag already true that read returns the list
                    // instead of loading a second time.
                    _partTypesAreInit = true;
                    // A list assigned through the setter while the flag is false is kept, and the
                    // database rows are appended to it.
                    if (_partTypes == null)
                        _partTypes = new List<BoltLengthStandardsPartType>();

                    DataTable dt = PartTypesDataTable;

                    if (dt != null)
                    {
                        foreach (DataRow dtRow in dt.Rows)
                        {
                            string partTypeName = dtRow["PartType"].ToString();
                            Guid guid = (Guid)dtRow["Guid"];
                            // A null IsBolt counts as false.
                            bool isBoltClass = (!dtRow.IsNull("IsBolt")) && Convert.ToBoolean(dtRow["IsBolt"]);
                            _partTypes.Add(new BoltLengthStandardsPartType(this, partTypeName, isBoltClass, guid));
                        }
                    }

                    // The snapshot is taken only on the first load, so comparisons are against the
                    // state at that time; Reset clears SaveCopy so the next load takes it again.
                    if (SaveCopy == null || SaveCopy.PartTypes == null)
                    {
                        MakeSaveCopy();
                    }
                }
                return _partTypes;
            }

            set { _partTypes = value; }
        }

        public BoltLengthStandardsPartType AddPartType(string partTypeName, bool isBoltClass = false)
        {
            // A new part type gets a fresh Guid and IsNew, and is added only in memory; nothing is
            // written until ApplyChanges.
            BoltLengthStandardsPartType partType = new BoltLengthStandardsPartType(this, partTypeName, isBoltClass, Guid.NewGuid()) { IsNew = true };
            PartTypes.Add(partType);
            BoltCalculationSettings.PartTypes = null;
            
            // Reading AllPartTypeNames builds the list first if needed, so _allPartTypeNames is
            // not null at the Add below, and the new name is sorted into place.
            if (!AllPartTypeNames.Contains(partTypeName))
            {
                _allPartTypeNames.Add(partTypeName);
                SortPartTypeNames();
            }
            return partType;
        }

        public BoltLengthStandardsPartType this[string partTypeName]
        {
            get
            {
                // Exact, case-sensitive match returning the first hit, or null when no part type
                // has that name.
                return PartTypes.Find(o => o.Name == partTypeName);
            }
        }

        public BoltLengthStandardsPartType this[Guid guid]
        {
            get
            {
                return PartTypes.Find(o => o.Guid == guid);
            }
        }

        public void SortPartTypeNames()
        {
            // Building the list through AllPartTypeNames already sorts it, since that getter calls
            // back here once the field is set, so no loop arises.
            if (_allPartTypeNames == null)
            {
                _ = AllPartTypeNames;
            }
            if (_allPartTypeNames != null)
            {
                // A fresh dictionary is handed to NaturalCompare for each sort and shared across
                // that sort's comparisons.
                var sortDict = new Dictionary<string, string[]>();
                _allPartTypeNames.Sort((x, y) => ComparePartTypeNames(x, y, sortDict));
            }
        }

        public List<string> PartTypeNamesList
        {
            get
            {
                // Returns a new list on each call, bolt classes first and then in natural order,
                // so callers may change it freely.
                List<string> partTypeNames = PartTypes.Select(o => o.Name).ToList();
                var sortDict = new Dictionary<string, string[]>();
                partTypeNames.Sort((x, y) => ComparePartTypeNames(x, y, sortDict));

                return partTypeNames;
            }
        }

        #region Part Type, PartList

        private List<string> _allPartTypeNames;    // Part Types defined in BCC list of PartTypes plus the entries of the catalog    

        /// <summary>
        /// Returns a list of strings for all defined and usable part types for single parts.<br/>
        /// Including all part types from catalog BoltLengthStandards and part types<br/>
        /// defined in BCC settings for bolted single parts.
        /// </summary>
        public List<string> AllPartTypeNames
        {
            get
            {
                if (_allPartTypeNames != null)
                {
                    return _allPartTypeNames;
                }            
                // Starts from the PartTypeNamesList of the BoltLengthStandards held in the
                // settings, a new list, so the additions below do not change that source; names
                // are then added in the order BoltSet, AddOn, this catalog's names, and the
                // single-part definitions, skipping exact duplicates, and the result is cached
                // until Reset or the setter.
                _allPartTypeNames = BoltCalculationSettings.BoltLengthStandards.PartTypeNamesList;
                // add the bolt set and add on as part types
                if (!_allPartTypeNames.Contains("BoltSet"))
                {
                    _allPartTypeNames.Add("BoltSet");
                }                
                if (!_allPartTypeNames.Contains("AddOn"))
                {
                    _allPartTypeNames.Add("AddOn");
                }                
                // Add the part types of this catalog
                foreach (string partTypeName in PartTypeNamesList)
                {
                    if (!_allPartTypeNames.Contains(partTypeName))
                    {
                        _allPartTypeNames.Add(partTypeName);
                    }
                }
                // Add the part types that can be used in the project
                foreach (BoltCalculationSettingsBoltPartType boltPartType in BoltCalculationSettings.SinglePartsDefinitions
                             .PartClasses)
                {
                    if (!_allPartTypeNames.Contains(boltPartType.PartType))
                    {
                        _allPartTypeNames.Add(boltPartType.PartType);
                    }
                }

                if (_allPartTypeNames != null) SortPartTypeNames();  // always true

                return _allPartTypeNames;
            }
            set { _allPartTypeNames = value; }
        }

        /// <summary>
        /// Returns depending on parameter isInit the complete list of all part type names or<br />no empty list and remove part type names that already has a standard.
        /// </summary>
        /// <param name="isInit">If the complete list is needed.</param>
        /// <param name="partType">Add this part type to the returned list</param>
        /// <returns></returns>
        public List<string> GetBoltSinglePartTypeList(bool isInit = false, string partType = null)
        {
            if (isInit)
            {
                // Returns the cached list itself, not a copy, so a caller that changes it changes
                // the cache.
                return AllPartTypeNames;
            }
            List<string> genericList = new List<string>(AllPartTypeNames);
            foreach (var itemPartType in PartTypeNamesList)
            {
                if (genericList.Contains(itemPartType))
                {
                    // Names that already have a part type in this catalog are removed, except the
                    // one given in partType, which stays selectable; for example, with AddOn,
                    // BoltSet, M and X in the full list, M and X in the catalog and partType X,
                    // the result holds AddOn and X.
                    if (string.IsNullOrEmpty(partType) || partType != itemPartType)
                    {
                        genericList.Remove(itemPartType);
                    }
                }
            }

            // BoltSet is never offered, and an empty result is returned as null rather than as an
            // empty list.
            if (genericList.Contains("BoltSet"))
            {
                genericList.Remove("BoltSet");
            }
            if (genericList.Count <= 0)
            {
                return null;
            }
            return genericList;
        }
        
        private int ComparePartTypeNames(string firstNode, string secondNode, Dictionary<string, string[]> sortDict)
        {
            if (firstNode!= null && secondNode!= null)
            {
                var o1 = this[firstNode];
                var o2 = this[secondNode];
                // A name counts as a bolt when its part type has IsBoltClass or it is the literal
                // BoltSet, which has no part type row.
                bool o1IsBolt = (o1 != null && o1.IsBoltClass) || firstNode == "BoltSet";
                bool o2IsBolt = (o2 != null && o2.IsBoltClass) || secondNode == "BoltSet";
                // Reversed operands put bolts first: first a bolt and second not gives
                // false.CompareTo(true) = -1; names of the same kind fall through to the natural
                // comparison.
                int retval = o2IsBolt.CompareTo(o1IsBolt);
                if (retval == 0)
                {
                    retval = StringUtils.NaturalCompare(firstNode, secondNode, sortDict);
                }
                return retval;
            }
            else if (firstNode != null)
            {
                // Non-null names sort before null ones.
                return -1;
            }
            else if (secondNode != null)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        #endregion

        #region Standard Name, List

        public List<string> StandardNamesList
        {
            get
            {
                List<string> standardNamesList = new List<string>();

                foreach (BoltLengthStandardsPartType partType in PartTypes)
                {
                    // Union drops exact duplicates, so a standard name used by several part types
                    // appears once.
                    standardNamesList =
                    standardNamesList.Union(
                        partType.Standards.Select(o => o.Name).ToList()).ToList();

                    var sortDict = new Dictionary<string, string[]>();
                    // Sorting ignores case through ToUpper and is repeated after every merge, so
                    // the final order comes from the last pass; no part types give an empty list.
                    standardNamesList.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), sortDict));
                }

                return standardNamesList;
            }
        }

        #endregion
   
        #region Bolt/Screw Sizes

        #region Bolt/Screw Sizes

        /// <summary>
        /// Size keys grouped by the LengthUnit text of their standard.
        /// </summary>
        private Dictionary<string, List<string>> _sizeKeyLists;

        public Dictionary<string, List<string>> SizeKeyLists
        {
            get
            {
                if (_sizeKeyLists == null)
                {
                    _sizeKeyLists = new Dictionary<string, List<string>>();

                    // Built once from BoltSizes_VIEW and kept until Reset or the setter; within
                    // one unit a size seen twice is added once, compared case-sensitively.
                    DataTable dataTable = DataHandler.GetValues("BoltSizes_VIEW");
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        string lengthUnit = dataRow["LengthUnit"].ToString();
                        string boltSize = dataRow["BoltSize"].ToString();

                        List<string> boltSizes;
                        if (_sizeKeyLists.ContainsKey(lengthUnit))
                        {
                            boltSizes = _sizeKeyLists[lengthUnit];
                        }
                        else
                        {
                            _sizeKeyLists[lengthUnit] = boltSizes = new List<string>();
                        }

                        if (!boltSizes.Contains(boltSize))
                        {
                            boltSizes.Add(boltSize);
                        }
                    }

                    // GetSizeKeyList creates an empty list for a missing unit, so after these
                    // calls both "mm" and "in" always exist, which SizeKeys relies on; lists of
                    // any other unit stay unsorted. The field is already set here, so the
                    // SizeKeyLists read inside does not reload.
                    SizeKeyListSort("mm"); // use fixed "mm"
                    SizeKeyListSort("in"); // use fixed "in"
                }
                

                return _sizeKeyLists;
            }
            set { _sizeKeyLists = value; }
        }

        private void SizeKeyListSort(string lengthUnit)
        {
            var sortDict = new Dictionary<string, string[]>();
            GetSizeKeyList(lengthUnit).Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), sortDict));
        }

        public List<string> SizeKeys
        {
            get
            {
                if (SizeKeyLists != null)
                {
                    // The project's own unit comes first: for "mm", all mm sizes then all inch
                    // sizes; any other project unit puts the inch sizes first.
                    if (ProjectUtils.ProjectUnit == "mm")
                    {
                        return SizeKeyLists["mm"].Concat(SizeKeyLists["in"]).ToList(); // use fixed "mm"
                    }
                    else
                    {
                        return SizeKeyLists["in"].Concat(SizeKeyLists["mm"]).ToList(); // use fixed "in"
                    }
                }

                return null;
            }
        }

        public List<string> GetSizeKeyList(string lengthUnit)
        {
            // An unknown unit gets an empty list stored under it, so callers can add to the
            // returned list in place.
            if (!SizeKeyLists.ContainsKey(lengthUnit))
            {
                SizeKeyLists[lengthUnit] = new List<string>();
            }
            return SizeKeyLists[lengthUnit];
        }

        public void SizeKeyListAdd(string lengthUnit, string sizeKey)
        {
            List<string> list = GetSizeKeyList(lengthUnit);
            // Duplicates are detected ignoring case in the current culture, so "m12" is not added
            // when "M12" is present; after an add the unit's list is sorted again.
            if (!list.Contains(sizeKey, StringComparer.CurrentCultureIgnoreCase))
            {
                list.Add(sizeKey);
                SizeKeyListSort(lengthUnit);
            }
        }

        #endregion

        #endregion

        #region Validation

        /// <summary>
        /// Checks if the deleted flag is set for at least one row.
        /// </summary>
        /// <returns>True if at least one part type has deleted entries.</returns>
        public bool HasDeleted
        {
            get
            {
                if (PartTypes != null)
                {
                    // Reading PartTypes can trigger the lazy database load.
                    List<BoltLengthStandardsPartType> items = PartTypes.Where(o => o.HasDeleted).ToList();
                    return items.Count > 0;
                }

                return false;
            }
        }


        /// <summary>
        /// Checks if there were made changes to save
        /// </summary>
        /// <returns>True if at least one part type has changes</returns>
        public bool HasChanges
        {
            get
            {
                if (PartTypes != null)
                {
                    List<BoltLengthStandardsPartType> items = PartTypes.Where(o => o.HasChanges).ToList();
                    return items.Count > 0;
                }

                return false;
            }
        }

        public bool HasErrors
        {
            get
            {
                if (PartTypes != null)
                {
                    // Errors on part types marked deleted are ignored, since those will not be
                    // saved.
                    List<BoltLengthStandardsPartType> items = PartTypes.Where(o => o.HasErrors && !o.IsDeleted).ToList();
                    return (items.Count > 0);
                }

                return false;
            }
        }

        /// <summary>
        /// Checks if the data are correct and saveable
        /// </summary>
        /// <returns>True if the data is correct and saveabel</returns>
        public bool IsValid()
        {
            return !HasErrors;
        }

        #endregion

        #region Apply

        /// <summary>
        /// Set by the first PartTypes read or by Clone's initializer, and cleared only by Reset.
        /// </summary>
        private bool _partTypesAreInit = false;

        public DataTable ExImportDataTable
        {
            get
            {
                DataTable dataTableStructure = DataHandler.GetStructure("BoltLengthStandards_VIEW");
                // Clone copies only the view's columns, not its rows; the three Guid columns are
                // then made read-only and hidden, so they are left out when the table is written
                // as XML.
                DataTable retval = dataTableStructure?.Clone();
                retval.TableName = "StandardLengths";
                List<string> invisibleCols = new List<string>();
                invisibleCols.Add("LengthsGuid");
                invisibleCols.Add("StandardsGuid");
                invisibleCols.Add("PartTypesGuid");
                foreach (string colName in invisibleCols)
                {
                    DataColumn col = retval.Columns[colName];
                    col.ReadOnly = true;
                    col.ColumnMapping = MappingType.Hidden;
                }
                // The final table name is BoltLength and the table is returned empty.
                retval.TableName = "BoltLength";
                retval.Clear();
                return retval;
            }
        }


        /// <summary>
        /// Applies changes to DataHandler
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // The return value tells whether there were changes to apply, not whether saving
            // succeeded; the outcome reaches the caller only through prjDbChanges.
            bool updateComponent = HasChanges;

            bool success = false;
            if (updateComponent)
            {
                foreach (BoltLengthStandardsPartType partType in PartTypes)
                {
                    // |= evaluates every call, so each part type applies its changes even after an
                    // earlier one fails.
                    success |= partType.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);
                }

                // The commit runs only when at least one part type reported success.
                if (success)
                {
                    // DataHandler is never embedded
                    success = DataHandler.Commit();
                }

                // Reset runs only after a successful commit, so a failed save keeps the edits and
                // the snapshot.
                if (success)
                {
                    Reset();
                }
            }
            // Only ever sets prjDbChanges to true, never back to false, so the flag gathers
            // results across several calls.
            prjDbChanges |= success;
            return updateComponent;
        }

        public void Reset()
        {
            // Clears every cache and the snapshot, so the next read of PartTypes, the name lists
            // or the size lists reloads from the database and takes a new snapshot.
            SaveCopy = null;

            _partTypesDataTable = null;

            _partTypes = null;
            _partTypesAreInit = false;

            _sizeKeyLists = null;
            _allPartTypeNames = null;
        }

        public void MakeSaveCopy()
        {
            // Replaces any earlier snapshot with a copy of the current part types.
            SaveCopy = Clone();
        }

        #endregion
    }
}
