/*
 * Describes the sources of selection lists and reads their rows into DataTables. The abstract base
 * gives each definition a lazily created Guid and a static cache that every instance shares, keyed
 * by that Guid. The CSV kind below fills the cache by reading a file through CsvDataSource.
 * Callers read through GetCachedValues, which calls the subclass GetValues only on a miss or a
 * forced read. Change tracking keeps a save copy: MakeSaveCopy stores a Copy, HasChanges compares
 * every field with it, and HasBaseDefinitionChanges compares only the fields that shape the data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;


namespace FenroNor.PlantProjectConfig.Configs.LookUpConfig
{
    /// <summary>
    /// Base for one selection-list definition. Subclasses supply the column names, the column lists
    /// and GetValues. The base adds the identity Guid, the name, the UI settings and the shared
    /// value cache. XmlInclude lists the concrete kinds so that a list typed as this base can
    /// round-trip through XML.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(FileSLSettings))]
    [XmlInclude(typeof(ExcelSLSettings))]
    [XmlInclude(typeof(CsvSLSettings))]
    [XmlInclude(typeof(SQLiteSLSettings))]
    [XmlInclude(typeof(ProjectDataSLSettings))]
    [XmlInclude(typeof(UDLSLSettings))]
    public abstract class ASLSettings
    {

        private UiSettings _uiSettings = new UiSettings();
        /// <summary>
        /// Guid.Empty means the Guid is not yet assigned, and the getter then creates one. The
        /// property is XmlIgnore, so a definition read from XML starts with Empty and gets a new
        /// Guid on its first read. It therefore does not find entries cached under its earlier
        /// Guid.
        /// </summary>
        private Guid _aSLSettingsGuid = Guid.Empty;

        /// <summary>
        /// Static, so one dictionary serves every definition of every subclass. Entries are keyed
        /// by ASLSettingsGuid, and GetCachedValues creates the dictionary on first use.
        /// </summary>
        private static Dictionary<Guid, DataTable> _dataCache;

        protected ASLSettings()
        { }

        [XmlIgnore]
        public Guid ASLSettingsGuid
        {
            get
            {
                // Assigning Guid.Empty through the setter makes the next read generate a fresh
                // Guid.
                if (_aSLSettingsGuid == Guid.Empty)
                {
                    _aSLSettingsGuid = Guid.NewGuid();
                }

                return _aSLSettingsGuid;
            }
            set => _aSLSettingsGuid = value;
        }

        [XmlAttribute("name")]
        public string Name { get; set; }

        public abstract string GetValueColumnName();
        public abstract string GetDescriptionColumnName();
        
        public abstract List<string> GetColumnsForDisplay();
        public abstract void SetColumnsForDisplay(List<string> columns);
        
        public abstract List<string> GetColumnsOrder();
        public abstract void SetColumnsOrder(List<string> columnOrder);
        
        /// <summary>
        /// Reads the rows from the source. Callers that want to reuse a result go through
        /// GetCachedValues.
        /// </summary>
        public abstract DataTable GetValues();
        public abstract bool HasChanges();
        public abstract bool HasErrors();

        public abstract bool HasBaseDefinitionChanges();

        public UiSettings UiSettings
        {
            get
            {
                // A caller or deserialization may set null; the getter then replaces it with a
                // fresh default, so this getter never returns null.
                if (_uiSettings == null)
                {
                    _uiSettings = new UiSettings();
                }

                return _uiSettings;
            }
            set => _uiSettings = value;
        }

        /// <summary>
        /// Drops the whole static cache, not only this definition's entry, so every definition
        /// rereads its source on its next GetCachedValues call.
        /// </summary>
        public void ResetCachedValues()
        {
            _dataCache = null;
        }
        
        /// <summary>
        /// Returns the cached table for this definition, or reads it through GetValues and stores
        /// it. Example: the first call with forceRead false misses, reads and caches the table. A
        /// second call returns the same DataTable object. A call with forceRead true removes the
        /// entry and reads again.
        /// </summary>
        public DataTable GetCachedValues(bool forceRead)
        {
            DataTable result = null;
            if (_dataCache == null)
            {
                _dataCache = new Dictionary<Guid, DataTable>();
            }

            if (_dataCache.ContainsKey(ASLSettingsGuid))
            {
                // Removing the entry first keeps result null, so the read below replaces the
                // entry.
                if (forceRead)
                {
                    _dataCache.Remove(ASLSettingsGuid);
                }
                else
                {
                    result = _dataCache[ASLSettingsGuid];
                }
            }

            // Also reached when a null table was cached, so a null result is read again on every
            // call.
            if (result == null)
            {
                result = GetValues();
                // If GetValues throws, nothing is stored. After a forced read the old entry is
                // already gone.
                _dataCache[ASLSettingsGuid] = result;
            }

            return result;
        }

        /// <summary>
        /// The base treats every definition as invalid; subclasses override this with their own
        /// field checks.
        /// </summary>
        public virtual bool IsValid()
        {
            return false;
        }
    }
    
    /// <summary>
    /// CSV-backed definition. The file path comes from the inherited FileNameInternal, and the
    /// separator and header flag drive CsvDataSource. Two named columns act as the value and the
    /// description.
    /// </summary>
    [Serializable]
    public class CsvSLSettings : FileSLSettings
    {
        #region Internal

        /// <summary>
        /// Snapshot made by MakeSaveCopy. HasChanges and HasBaseDefinitionChanges compare against
        /// it, and while it is null both report changes.
        /// </summary>
        private CsvSLSettings _saveCopy;

        private string _csvSeparator = string.Empty;
        private bool _hasHeaderRow;
        private string _valueColumnName = string.Empty;
        private string _descriptionColumnName = string.Empty;
        private List<string> _columnOrder;
        private List<string> _columns;

        private bool _hasErrors;

        public CsvSLSettings() : base(false)
        { }

        #endregion

        #region Public properties

        public string CsvSeparator
        {
            get
            {
                return _csvSeparator;
            }
            set
            {
                _csvSeparator = value;
            }
        }
        public bool HasHeaderRow
        {
            get
            {
                return _hasHeaderRow;
            }
            set
            {
                _hasHeaderRow = value;
            }
        }
        public string ValueColumnName
        {
            get
            {
                return _valueColumnName;
            }
            set
            {
                _valueColumnName = value;
            }
        }

        public override string GetValueColumnName()
        {
            return ValueColumnName;
        }

        public string DescriptionColumnName
        {
            get
            {
                return _descriptionColumnName;
            }
            set
            {
                _descriptionColumnName = value;
            }
        }

        public override string GetDescriptionColumnName()
        {
            return DescriptionColumnName;
        }

        /// <summary>
        /// Serialized as ColumnsForDisplay: the columns shown to the user. GetValues also reads the
        /// value and description columns even when this list lacks them.
        /// </summary>
        [XmlArray("ColumnsForDisplay")]
        [XmlArrayItem("ColumnName")]
        public List<string> Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                _columns = value;
            }
        }

        public override List<string> GetColumnsForDisplay()
        {
            return Columns;
        }

        public override void SetColumnsForDisplay(List<string> columns)
        {
            Columns = columns;
        }

        /// <summary>
        /// Serialized as ColumnsOrder. It sets the column order of the table GetValues builds and
        /// also filters it: a column absent from this list is not output, even if Columns holds it.
        /// </summary>
        [XmlArray("ColumnsOrder")]
        [XmlArrayItem("ColumnName")]
        public List<string> ColumnOrder
        {
            get
            {
                return _columnOrder;
            }
            set
            {
                _columnOrder = value;
            }
        }

        public override List<string> GetColumnsOrder()
        {
            return ColumnOrder;
        }

        public override void SetColumnsOrder(List<string> columnOrder)
        {
            ColumnOrder = columnOrder;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Builds a string-typed table from the CSV file. Columns and ColumnOrder must be non-null,
        /// and every column name used must exist in the CSV table, or the list constructor or the
        /// DataRow lookups throw.
        /// </summary>
        public override DataTable GetValues()
        {
            DataTable result = null;
            if (string.IsNullOrEmpty(FileNameInternal))
            {
                throw new ArgumentNullException("FileName");
            }

            if (!System.IO.File.Exists(FileNameInternal))
            {
                throw new FileNotFoundException(string.Format(PlantToolsResources.Msg_FileNotFound, FileNameInternal));
            }

            var csvSource = new CsvDataSource(FileNameInternal, CsvSeparator);
            var fullTable = csvSource.GetSheetData(HasHeaderRow);

            // The columns to read are Columns plus the value and description columns, each added
            // once.
            var columnsToRead = new List<string>(Columns);
            var internalColumnsOrder = new List<string>();

            if (!columnsToRead.Contains(ValueColumnName))
            {
                columnsToRead.Add(ValueColumnName);
            }

            if (!columnsToRead.Contains(DescriptionColumnName))
            {
                columnsToRead.Add(DescriptionColumnName);
            }

            result = new DataTable();
            
            // Example: Columns [Tag], value Id, description Text and ColumnOrder [Text, Id, Size]
            // give the output columns Text and Id. Tag is dropped because ColumnOrder lacks it,
            // and Size because it is not among the columns to read.
            foreach (var column in ColumnOrder)
            {
                if (!columnsToRead.Contains(column))
                {
                    continue;
                }

                result.Columns.Add(column, typeof(string));

                internalColumnsOrder.Add(column);
            }

            foreach (var rowAsObject in fullTable.Rows)
            {
                var row = rowAsObject as DataRow;

                result.NewRow();
                var rowValues = new List<object>();

                foreach (var column in internalColumnsOrder)
                {
                    // An empty value cell falls back to the description cell, and an empty
                    // description cell to the value cell. Example: Id empty and Text "Pump" give
                    // Id "Pump" and Text "Pump". When both cells are empty, both stay empty.
                    if (column == ValueColumnName && string.IsNullOrEmpty(row[column].ToString()))
                    {
                        rowValues.Add(row[DescriptionColumnName]);
                    }
                    else if (column == DescriptionColumnName && string.IsNullOrEmpty(row[column].ToString()))
                    {
                        rowValues.Add(row[ValueColumnName]);
                    }
                    else
                    {
                        rowValues.Add(row[column]);
                    }
                }

                result.Rows.Add(rowValues.ToArray());
            }

            return result;
        }

        /// <summary>
        /// Goes through the overloaded != operator, so every field is compared through Compare,
        /// including the Guid, Name and UiSettings.
        /// </summary>
        public override bool HasChanges()
        {
            return this != _saveCopy;
        }

        public override bool HasErrors()
        {
            return _hasErrors;
        }

        /// <summary>
        /// Looks only at the fields that shape the data (file, separator, header flag, the two
        /// column names and both lists). Name, the Guid and UiSettings are ignored.
        /// </summary>
        public override bool HasBaseDefinitionChanges()
        {
            return (!CompareBaseDefition(_saveCopy));
        }
        
        /// <summary>
        /// Copy returns a blank instance when IsValid fails, so an incomplete definition is
        /// snapshotted as empty.
        /// </summary>
        public void MakeSaveCopy()
        {
            _saveCopy = Copy();
        }

        /// <summary>
        /// Requires all five strings to be non-empty, both lists to be non-empty and UiSettings to
        /// be set. Each check runs only while result is still true, so the first failing check
        /// decides.
        /// </summary>
        public override bool IsValid()
        {
            bool result = true;
            if (result && string.IsNullOrEmpty(ValueColumnName))
            {
                result = false;
            }

            if (result && string.IsNullOrEmpty(DescriptionColumnName))
            {
                result = false;
            }

            if (result && string.IsNullOrEmpty(Name))
            {
                result = false;
            }

            if (result && string.IsNullOrEmpty(FileNameInternal))
            {
                result = false;
            }

            if (result && string.IsNullOrEmpty(CsvSeparator))
            {
                result = false;
            }

            if (result)
            {
                if (Columns == null || Columns.Count <= 0)
                {
                    result = false;
                }
            }

            if (result)
            {
                if (ColumnOrder == null || ColumnOrder.Count <= 0)
                {
                    result = false;
                }
            }

            if (result && UiSettings == null)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// The two lists are copied into new lists and UiSettings through its own Copy. The Guid is
        /// kept, so the copy compares equal under Compare.
        /// </summary>
        public CsvSLSettings Copy()
        {
            if (IsValid())
            {
                return new CsvSLSettings
                {
                    ASLSettingsGuid = ASLSettingsGuid,
                    Name = Name,
                    FileNameInternal = FileNameInternal,
                    CsvSeparator = CsvSeparator,
                    HasHeaderRow = HasHeaderRow,
                    DescriptionColumnName = DescriptionColumnName,
                    ValueColumnName = ValueColumnName,
                    Columns = new List<string>(Columns),
                    ColumnOrder = new List<string>(ColumnOrder),
                    UiSettings = UiSettings.Copy()
                };
            }
            return new CsvSLSettings();
        }

        #endregion

        #region Private methods
        
        /// <summary>
        /// Returns false when there is no snapshot, and true when the inherited IsFileChanged flag
        /// is set, before any field is compared. Otherwise it returns true only when the
        /// data-defining fields match and both lists hold the same names in the same order.
        /// </summary>
        public bool CompareBaseDefition(CsvSLSettings second)
        {
            if (second == null)
                return false;
            
            if (IsFileChanged)
                return true;

            if(!(FileNameInternal == second.FileNameInternal 
                && CsvSeparator == second.CsvSeparator
                && HasHeaderRow == second.HasHeaderRow
                && DescriptionColumnName == second.DescriptionColumnName
                && ValueColumnName == second.ValueColumnName 
                && Columns.SequenceEqual(second.Columns) 
                && ColumnOrder.SequenceEqual(second.ColumnOrder)))
                return false;
                
            return true;
        }
        
        /// <summary>
        /// Full equality: the Guid, Name and UiSettings plus every data-defining field. The two
        /// lists must hold the same names in the same order.
        /// </summary>
        public bool Compare(CsvSLSettings second)
        {
            if (second == null)
                return false;

            if (!(ASLSettingsGuid == second.ASLSettingsGuid && Name == second.Name && FileNameInternal == second.FileNameInternal 
                && CsvSeparator == second.CsvSeparator
                && HasHeaderRow == second.HasHeaderRow
                && DescriptionColumnName == second.DescriptionColumnName
                && ValueColumnName == second.ValueColumnName && UiSettings == second.UiSettings
                && Columns.SequenceEqual(second.Columns) 
                && ColumnOrder.SequenceEqual(second.ColumnOrder)))
                return false;

            return true;
        }
        
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null && second != null)
            {
                return false;
            }

            if (first != null && second == null)
            {
                return false;
            }

            // Both arguments must be CsvSLSettings; any other type makes the cast throw
            // InvalidCastException.
            return ((CsvSLSettings)first).Compare((CsvSLSettings)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return second is CsvSLSettings && Compare((CsvSLSettings)second);
        }
        
        /// <summary>
        /// This operator calls the static Equals, so == between two CsvSLSettings compares by
        /// value, and two nulls are equal.
        /// </summary>
        public static bool operator==(CsvSLSettings first, CsvSLSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator!=(CsvSLSettings first, CsvSLSettings second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Each step XORs one field's hash into the running value and then multiplies by three. The
        /// strings and both lists must be non-null here.
        /// </summary>
        public override int GetHashCode()
        {
            int hc = unchecked(7 * 3);
            hc = (hc ^ ASLSettingsGuid.GetHashCode()) * 3;
            hc = (hc ^ Name.GetHashCode()) * 3;
            hc = (hc ^ FileNameInternal.GetHashCode()) * 3;
            hc = (hc ^ CsvSeparator.GetHashCode()) * 3;
            hc = (hc ^ HasHeaderRow.GetHashCode()) * 3;
            hc = (hc ^ DescriptionColumnName.GetHashCode()) * 3;
            hc = (hc ^ ValueColumnName.GetHashCode()) * 3;
            hc = (hc ^ Columns.GetHashCode()) * 3;
            hc = (hc ^ ColumnOrder.GetHashCode()) * 3;
            hc = (hc ^ UiSettings.GetHashCode());

            return (int)hc;
        }
        #endregion
    }
}
