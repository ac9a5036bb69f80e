/*
 * Describes a selection list read through OLE DB from a table or view, where the connection
 * details sit in a UDL file. The ConnectionString property stores that file's name.
 * GetConnectionString parses the file with the current path variables, and
 * ConnectionStringProcessed passes the result through UdlHelper.ApplySqlServerConnectTimeout
 * before OleDbConnection uses it. GetSLValues and TryConnect open a connection with that processed
 * string, while IsValid and GetAdditionalSettingFiles also look at the file itself. Copying,
 * comparing and hashing follow the snapshot pattern of the file based settings, over the file
 * name, Name, both column names and DataSourceType.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Xml.Serialization;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using System.Data;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
    /// <summary>
    /// Configuration class for UDL based selection lists (From OLEDB data souce: MDB or SQLDb).
    /// </summary>
    public class UDLSLSettings : ASLSettings
    {
        #region Log
        /// <summary>
        /// Resolved on each access; GetSLValues logs query failures through it.
        /// </summary>
        private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }
        #endregion

        #region Properties

        /// <summary>
        /// The connection string to the project database.
        /// </summary>
        /// <value>The UDL file path.</value>
        private string _connectionString;
        private string _name;
        private string _valueColumnName;
        private string _descriptionColumnName;
        /// <summary>
        /// _connectionString and _connectionStringInternal are written together by
        /// SetFileNameFormats in both setters, so the two forms of the UDL file name stay in step.
        /// </summary>
        private string _connectionStringInternal;
        /// <summary>
        /// Snapshot set by MakeSaveCopy; the XmlIgnore on SaveCopy keeps it out of the XML.
        /// </summary>
        private UDLSLSettings _saveCopy;

        /// <summary>
        /// Name of the data source table or view.
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// tells if the data source is a DB table or a view
        /// </summary>
        [XmlAttribute]
        public DataSourceEntityType DataSourceType
        {
            get { return _dataSourceType; }
            set { _dataSourceType = value; }
        }

        /// <summary>
        /// Sets/Gets the name of the udl file should include Date/revision variables.
        /// </summary>
        public string ConnectionString
        {
            // The getter formats the stored name through GetFileNameFormats, and Compare and
            // CalcHashCode work on that formatted form.
            get { return GetFileNameFormats(_connectionString, false); }
            set { SetFileNameFormats(value, false, out _connectionString, out _connectionStringInternal); }
        }

        [XmlIgnore]
        public string ConnectionStringInternal
        {
            // This setter passes true to SetFileNameFormats, while the ConnectionString setter
            // passes false. Either way both backing fields are rewritten.
            get { return _connectionStringInternal; }
            set { SetFileNameFormats(value, true, out _connectionString, out _connectionStringInternal); }
        }

        /// <summary>
        /// Name of the data source Value column
        /// </summary>
        public string ValueColumnName
        {
            get { return _valueColumnName; }
            set { _valueColumnName = value; }
        }

        /// <summary>
        /// Name of the data source Description column, should be empty when no whished
        /// description
        /// </summary>
        public string DescriptionColumnName
        {
            get { return _descriptionColumnName; }
            set { _descriptionColumnName = value; }
        }

        /// <summary>
        /// Returns the connection string as written in the file (expanded, if necessary).
        /// </summary>
        /// <value>The connection string processed.</value>
        [XmlIgnore]
        public string ConnectionStringProcessed
        {
            get
            {
                // The UDL file is read on every access, so an edit to the file takes effect the
                // next time a connection is opened.
                return UdlHelper.ApplySqlServerConnectTimeout(GetConnectionString());
            }
        }
        #endregion

        #region ASLSettings Overrides

        /// <summary>
        /// Fetches the values from the data provider with the information from the SL settings
        /// specified
        /// </summary>
        /// <returns>List of SLValues</returns>
        public override List<SLValue> GetSLValues()
        {
            List<SLValue> slValues = new List<SLValue>();

            // The processed string and the connection object are built before the try, so anything
            // thrown while building them reaches the caller instead of the dialog below.
            using (OleDbConnection dendpConnection = new OleDbConnection(this.ConnectionStringProcessed))
            {
                try
                {
                    //Open db connection
                    dendpConnection.Open();

                    //Retrieve list of SL Value and SL Description from selection list configuration object
                    List<string> columnNames = new List<string>();

                    //Add SL Value if configured
                    if (!string.IsNullOrEmpty(this.ValueColumnName))
                        columnNames.Add(this.ValueColumnName);

                    //If configured
                    if (!String.IsNullOrEmpty(DescriptionColumnName))
                        columnNames.Add(DescriptionColumnName);

                    //Query the database for list of SL Value and SL Description
                    using (OleDbCommand command = new OleDbCommand(QueryProcessor.CreateSelectQuery(dendpConnection, this.Name, columnNames.ToArray()), dendpConnection))
                    {
                        // Columns are requested in the order value, then description, and rows are
                        // read by position. If ValueColumnName is empty, the description lands in
                        // Value. Example: "Code" and "Text" give row[0] from Code and row[1] from
                        // Text.
                        using (OleDbDataReader reader = command.ExecuteReader())
                        {
                            if (reader != null)
                            {
                                // DataTable.Load pulls every row from the reader before the loop
                                // begins.
                                DataTable dt = new DataTable();
                                dt.Load(reader);

                                foreach (DataRow row in dt.Rows)
                                {
                                    SLValue value = new SLValue { Value = row[0].ToString() };
                                    // A second cell exists only when a description column was
                                    // requested.
                                    if (row.ItemArray.Length > 1)
                                        value.Description = row[1].ToString();
                                    slValues.Add(value);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure after the connection is built is shown in a dialog and logged, not
                    // thrown. The method then returns the values gathered before the failure.
                    GenericDialog.ShowError(538, PlantToolResources.Resources.PlantToolsResources.ErrorText, ex.Message);
                    Log.Error(ex.Message, ex);
                }
            }

            return slValues;
        }

        public void TryConnect()
        {
            // Opens and at once disposes a connection. A failure is thrown to the caller, and
            // IsValid turns it into an error message.
            using (OleDbConnection dendpConnection = new OleDbConnection(this.ConnectionStringProcessed))
            {
                //Open db connection
                dendpConnection.Open();
            }
        }

        /// <summary>
        /// Returns the connect string which is stored in the additional setting file(s).
        /// </summary>
        public string GetConnectionString()
        {
            // Uses the raw stored name, not the formatted getter value, together with the current
            // path variables, to read the connection string out of the UDL file.
            return UdlHelper.ParseFile(_connectionString, PathVariablesUtilities.PathVariables);
        }

        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            bool settingFilesAdded = false;

            // The UDL file is listed whenever a name is set, even if the file is missing, and that
            // alone makes the result true.
            if (!String.IsNullOrEmpty(ConnectionStringInternal))
            {
                if (additionalSettingFiles == null)
                    additionalSettingFiles = new List<string>();

                additionalSettingFiles.Add(ConnectionStringInternal);
                // Only an existing file is parsed. When it does not point to a database server,
                // the data source's full path is added too, skipping blank paths and paths already
                // listed. Example: a UDL whose source is a database file yields the UDL name
                // followed by that file's path.
                if (File.Exists(ConnectionStringInternal))
                {
                    UdlHelper helper = new UdlHelper(ConnectionStringInternal, PathVariablesUtilities.PathVariables);
                    if (!helper.IsDatabaseServer)
                    {
                        string dataSourceFullPath = helper.FullDataSourcePath;
                        if (!string.IsNullOrWhiteSpace(dataSourceFullPath))
                        {
                            if (!additionalSettingFiles.Contains(dataSourceFullPath))
                            {
                                additionalSettingFiles.Add(dataSourceFullPath);
                            }
                        }
                    }
                }

                settingFilesAdded = true;
            }

            return settingFilesAdded;
        }

        #endregion

        #region ASLSettings Members

        [XmlIgnore]
        public UDLSLSettings SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        public override bool HasChanges()
        {
            // Compares against the MakeSaveCopy snapshot; AreTablesMissing always returns false
            // here, so the comparison alone decides.
            bool hasChanges = (this != SaveCopy);

            if (!hasChanges)
                hasChanges = AreTablesMissing();

            return hasChanges;
        }

        public override bool AreTablesMissing()
        {
            return false;
        }

        public override void MakeSaveCopy()
        {
            // The snapshot is a Clone, whose own SaveCopy stays null.
            this.SaveCopy = this.Clone(true) as UDLSLSettings;
        }

        public override bool IsValid()
        {
            bool valid = true;

            // A missing UDL file is reported and the connection attempt is skipped; otherwise
            // TryConnect runs and its exception message becomes the error. Name and
            // ValueColumnName are checked in both cases, and no description column is required.
            if (!File.Exists(this.ConnectionStringInternal))
            {
                this.AddError(String.Format(PlantToolResources.Resources.PlantToolsResources.SLSettings_Error_FileDoesNotExist, ConnectionStringInternal, ConnectionString));
                valid = false;
            }
            else
            {
                try
                {
                    this.TryConnect();
                }
                catch (Exception ex)
                {
                    AddError(ex.Message);
                    valid = false;
                }
            }

            if (String.IsNullOrEmpty(this.Name))
            {
                this.AddError(PlantToolResources.Resources.PlantToolsResources.SLSettings_Error_TableOrViewNameNotSet);
                valid = false;
            }

            if (String.IsNullOrEmpty(this.ValueColumnName))
            {
                this.AddError(PlantToolResources.Resources.PlantToolsResources.SLSettings_Error_ValueColumnNameNotSet);
                valid = false;
            }

            return valid;
        }

        public override ASLSettings Clone(bool makeSaveCopy = false)
        {
            // A fresh object filled through AssignFrom, so only the five settings carry over.
            UDLSLSettings retSettings = new UDLSLSettings();
            retSettings.AssignFrom(this, makeSaveCopy);
            return retSettings;
        }

        public override void AssignFrom(ASLSettings source, bool makeSaveCopy = false)
        {
            UDLSLSettings slSettings = source as UDLSLSettings;
            // The ConnectionString setter runs SetFileNameFormats again, refreshing
            // ConnectionStringInternal too. The source is cast with as and has to be a
            // UDLSLSettings.
            ConnectionString = slSettings.ConnectionString.StringCopy();
            Name = slSettings.Name.StringCopy();                
            ValueColumnName = slSettings.ValueColumnName.StringCopy();
            DescriptionColumnName = slSettings.DescriptionColumnName.StringCopy();
            DataSourceType = slSettings.DataSourceType;
        }

        public override void AssignFrom(V1.ASLSettings source, bool makeSaveCopy = false)
        {
            // Carries settings from the V1 UDL class into this one, field by field.
            V1.UDLSLSettings slSettings = source as V1.UDLSLSettings;
            ConnectionString = slSettings.ConnectionString.StringCopy();
            Name = slSettings.Name.StringCopy();
            ValueColumnName = slSettings.ValueColumnName.StringCopy();
            DescriptionColumnName = slSettings.DescriptionColumnName.StringCopy();
            DataSourceType = slSettings.DataSourceType;
        }

        public override bool Compare(ASLSettings second)
        {
            // Null or another runtime type is never equal. Otherwise the formatted
            // ConnectionString, Name, both column names and DataSourceType must all match.
            if (ReferenceEquals(second, null))
                return false;

            if (GetType() != second.GetType())
                return false;

            UDLSLSettings firstSLSettings = this;
            UDLSLSettings secondSLSettings = second as UDLSLSettings;

            if (!ReferenceEquals(firstSLSettings, null))
            {
                if (firstSLSettings.ConnectionString != secondSLSettings.ConnectionString ||
                    firstSLSettings.Name != secondSLSettings.Name ||
                    firstSLSettings.ValueColumnName != secondSLSettings.ValueColumnName || 
                    firstSLSettings.DescriptionColumnName != secondSLSettings.DescriptionColumnName ||
                    firstSLSettings.DataSourceType != secondSLSettings.DataSourceType)
                    return false;
            }

            return true;
        }

        public override int CalcHashCode()
        {
            int hash = 7;
            UDLSLSettings slSettings = this;

            // The same multiply-by-3-and-XOR chain as the other settings. With every string null
            // it reaches 1701 before the final XOR with the enum's hash.
            return (((( hash * 3 ^
                ((slSettings.ConnectionString != null) ? slSettings.ConnectionString.GetHashCode() : 0)) * 3 ^
                ((slSettings.Name != null) ? slSettings.Name.GetHashCode() : 0)) * 3 ^
                ((slSettings.ValueColumnName != null) ? slSettings.ValueColumnName.GetHashCode() : 0)) * 3 ^
                ((slSettings.DescriptionColumnName != null) ? slSettings.DescriptionColumnName.GetHashCode() : 0)) * 3 ^
                slSettings.DataSourceType.GetHashCode();
        }
        #endregion
        /// <summary>
        /// Defaults to Table and is serialized through the DataSourceType attribute.
        /// </summary>
        DataSourceEntityType _dataSourceType = DataSourceEntityType.Table;
    }
}
