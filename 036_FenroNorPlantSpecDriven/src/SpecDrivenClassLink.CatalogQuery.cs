using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PartsRepository;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;
using ObjectId = Autodesk.AutoCAD.DatabaseServices.ObjectId;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Implement the spec driven link
    /// </summary>
    internal partial class SpecDrivenClassLink : ISpecLink, IBaseLink, IDisposable
    {
        #region Private methods

        /// <summary>
        /// Prepare external where condition containing all linked fields which are defined in configuration file for class which is defined by PidProjectPartMng.
        /// </summary>
        /// <param name="extDataSource">the external data source.</param>
        /// <param name="plantObjId">the p&id object id.</param>
        /// <param name="useHighestSizeForReducers">for this argument, highest or the lowest size is taken into account.</param>
        /// <returns>the where condition containing linked fields.</returns>
        private string PrepareConditionsForExternalEngItemsTable(ExternalDataSource extDataSource, PlantObjectId plantObjId, bool useHighestSizeForReducers)
        {
            // Each linked column yields one condition and the conditions are joined with " and ".
            // Returns null only when the EngineeringItems columns cannot be read, and an empty
            // string when no linked column produces a condition.
            string retVal = null;
            var sb = new StringBuilder();
            // Segment breakers are treated like reducers here, so their "Size" value is replaced
            // by the highest or lowest size below.
            bool isReducer = PidProjectPartMng.IsReducer(plantObjId) || PidProjectPartMng.IsSegmentBreaker(plantObjId);
            bool bIsFirst = true;

            ColumnDescriptorCollection cdc = extDataSource.GetTableColumns("EngineeringItems", false);
            if (cdc != null)
            {
                foreach (LinkedColumnInfo item in _specDrivenLinkConfig.LinkedFieldsSettings.ClassSpecColumns)
                {
                    // Linked columns that the EngineeringItems table does not have are skipped and
                    // add no condition.
                    ColumnDescriptor cd = cdc[item.ExternalColumn];
                    if (cd != null)
                    {
                        string strSQL = null;

                        string itemColValue = PidProjectPartMng.GetObjectPropertyAsString(plantObjId, item.ClassColumn);
                        // A blank class value adds no condition for that column, so the catalog is
                        // not narrowed by it.
                        if (!string.IsNullOrWhiteSpace(itemColValue))
                        {
                            //Check IF the linkedvalue from class is multiple values seperated by multivaluesperator
                            if ((string.IsNullOrEmpty(_specDrivenLinkConfig.MultipleValueSeparator)) ||
                                !itemColValue.Contains(_specDrivenLinkConfig.MultipleValueSeparator))
                            {
                                // Only NominalDiameter gets special handling. Every other single
                                // value falls through to the generic condition built after this
                                // branch.
                                if (item.ExternalColumn.Equals("NominalDiameter"))
                                {
                                    // The display string is parsed into a value and a unit. The
                                    // unit always comes from the display string, even when the
                                    // value is replaced for a reducer below.
                                    NominalDiameter nd = NominalDiameter.FromDisplayString(default(NominalDiameterMap), itemColValue.ToString());
                                    double nominalDiameterValue = nd.Value;
                                    string nominalDiameterUnits = nd.Units;
                                    // Only the "Size" class column of a reducer or segment breaker
                                    // is replaced. If the size query returns no value, the parsed
                                    // display value is kept.
                                    if (isReducer && item.ClassColumn == "Size")
                                    {
                                        if (useHighestSizeForReducers)
                                        {
                                            double? highestSize = PidProjectPartMng.GetHighestSize(plantObjId);
                                            if (highestSize.HasValue)
                                            {
                                                nominalDiameterValue = highestSize.Value;
                                            }
                                        }
                                        else
                                        {
                                            double? lowestSize = PidProjectPartMng.GetLowestSize(plantObjId);
                                            if (lowestSize.HasValue)
                                            {
                                                nominalDiameterValue = lowestSize.Value;
                                            }
                                        }
                                    }

                                    // This builds the nominal diameter comparison against
                                    // EngineeringItems rather than a plain text match.
                                    strSQL = GenerateNominalConditionStatement(extDataSource, "EngineeringItems", nominalDiameterValue, nominalDiameterUnits, true, true);
                                }
                            }
                            else if ((!string.IsNullOrEmpty(_specDrivenLinkConfig.MultipleValueSeparator)) &&
                                 itemColValue.Contains(_specDrivenLinkConfig.MultipleValueSeparator))
                            {
                                //If three is multiple entries in ref file
                                var columnsValues = itemColValue.Split(new string[] { _specDrivenLinkConfig.MultipleValueSeparator },
                                                                   StringSplitOptions.RemoveEmptyEntries);
                                // The flag is set only once a second alternative has been
                                // appended, so a single value is not wrapped in an extra pair of
                                // brackets.
                                bool isMultipleSpecdescription = false;
                                // RemoveEmptyEntries drops empty pieces, but a piece made only of
                                // whitespace survives the split. The Trim and the check below stop
                                // it from becoming a condition.
                                foreach (string columnsValue in columnsValues)
                                {
                                    if (!string.IsNullOrEmpty(columnsValue))
                                    {
                                        string itemColValueReferencefileMonstra = columnsValue.Trim();
                                        if (!string.IsNullOrEmpty(itemColValueReferencefileMonstra))
                                        {
                                            string strSQLMultiple = GenerateConditionStatement(extDataSource, "EngineeringItems", item.ExternalColumn, cd.DataType, itemColValueReferencefileMonstra, false, true);
                                            if (!string.IsNullOrEmpty(strSQLMultiple))
                                            {
                                                // Each alternative is bracketed so that any and/or
                                                // inside it binds before the " or " joining the
                                                // alternatives. For example "A;B" gives "(colA) or
                                                // (colB)" and then "((colA) or (colB))".
                                                strSQLMultiple = string.Format("({0})", strSQLMultiple);
                                                if (!string.IsNullOrEmpty(strSQL))
                                                {
                                                    strSQL += string.Format(" or {0}", strSQLMultiple);
                                                    isMultipleSpecdescription = true;
                                                }
                                                else
                                                {
                                                    strSQL = strSQLMultiple;
                                                }
                                            }
                                        }
                                    }
                                }
                                if (isMultipleSpecdescription)
                                {
                                    // The whole or-group is bracketed so that the " and " joining
                                    // it to the other linked columns cannot split the group.
                                    strSQL = string.Format("({0})", strSQL);
                                }
                            }

                            // This fallback covers non-NominalDiameter single values. It also
                            // covers a multi-value input where no piece produced a condition, in
                            // which case the whole unsplit string is used as one value.
                            if (strSQL == null)
                            {
                                strSQL = GenerateConditionStatement(extDataSource, "EngineeringItems", item.ExternalColumn, cd.DataType, itemColValue, false, true);
                            }

                            // Empty conditions are skipped, so " and " never appears with nothing
                            // on one side.
                            if (!string.IsNullOrWhiteSpace(strSQL))
                            {
                                if (!bIsFirst)
                                {
                                    sb.Append(" and ");
                                }

                                bIsFirst = false;
                                sb.Append(strSQL);
                            }
                        }
                    }
                }

                retVal = sb.ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Prepare external columns names to select from table 'EngineeringItems' in referenced specs catalog database
        /// </summary>
        /// <param name="extDataSource">the external data source.</param>
        /// <param name="tableColumnsUsed">the "table columns used" hashtable.</param>
        /// <returns>the database table columns list.</returns>
        private string PrepareColumnsForExternalEngItemsTable(ExternalDataSource extDataSource,
                                                                        out Dictionary<string, List<string>> tableColumnsUsed)
        {
            // Every selected column is written as table.column with decorated names, and the same
            // names are recorded in tableColumnsUsed under "EngineeringItems" for the caller.
            tableColumnsUsed = null;
            tableColumnsUsed = new Dictionary<string, List<string>>();
            var strBuffer = new StringBuilder();
            string tableName = extDataSource.DecorateDbEntityName("EngineeringItems");

            var columns = new List<string>();
            tableColumnsUsed["EngineeringItems"] = columns;

            var columnsAdded = new Dictionary<string, string>();
            // PnPID and PartFamilyId are always the first two columns, whatever the configuration
            // holds.
            strBuffer.AppendFormat("{0}.{1}", tableName, extDataSource.DecorateDbEntityName("PnPID"));
            columns.Add("PnPID");
            strBuffer.Append(',');
            strBuffer.AppendFormat("{0}.{1}", tableName, extDataSource.DecorateDbEntityName("PartFamilyId"));
            columns.Add("PartFamilyId");

            foreach (LinkedColumnInfo item in _specDrivenLinkConfig.LinkedFieldsSettings.ClassSpecColumns)
            {
                // A column listed in both the linked and the mapped settings is selected only
                // once. Without the columnsAdded check the SELECT list would repeat it.
                if (!columnsAdded.ContainsKey(item.ExternalColumn))
                {
                    strBuffer.Append(',');
                    strBuffer.AppendFormat("{0}.{1}", tableName, extDataSource.DecorateDbEntityName(item.ExternalColumn));
                    if (!columns.Contains(item.ExternalColumn))
                    {
                        columns.Add(item.ExternalColumn);
                    }

                    columnsAdded.Add(item.ExternalColumn, string.Empty);
                }

                // The NominalUnit column is added right after a NominalDiameter link. The name
                // match ignores case here, unlike the exact match used elsewhere.
                if (item.ExternalColumn.Equals("NominalDiameter", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!columnsAdded.ContainsKey("NominalUnit"))
                    {
                        strBuffer.Append(',');
                        strBuffer.AppendFormat("{0}.{1}", tableName, extDataSource.DecorateDbEntityName("NominalUnit"));
                        if (!columns.Contains("NominalUnit"))
                        {
                            columns.Add("NominalUnit");
                        }
                        
                        columnsAdded.Add("NominalUnit", string.Empty);
                    }
                }
            }

            foreach (MappedColumnInfo item in _specDrivenLinkConfig.MappedColumns)
            {
                if (!columnsAdded.ContainsKey(item.ExternalColumn))
                {
                    strBuffer.Append(',');
                    strBuffer.AppendFormat("{0}.{1}", tableName, extDataSource.DecorateDbEntityName(item.ExternalColumn));

                    if (!columns.Contains(item.ExternalColumn))
                    {
                        columns.Add(item.ExternalColumn);
                    }

                    columnsAdded.Add(item.ExternalColumn, string.Empty);
                }
            }

            return strBuffer.ToString();
        }

        /// <summary>
        /// (SpecDriveRules) filter catalog bin file by catalog ports (if catalog port exists in spec config)
        /// </summary>
        /// <param name="plantObjId">the P&id object id.</param>
        /// <param name="dataTable">the catalog data table.</param>
        /// <param name="useHighestSizeForReducers">for this argument, highest or the lowest size is taken into account for reducers</param>
        /// <returns>the "where" condition containing ports.</returns>
        private string CreateFilterForPorts(PlantObjectId plantObjId, DataTable dataTable,
                                            bool useHighestSizeForReducers)
        {
            // The port conditions are joined with " AND ". The result stays null when no port
            // produces a condition.
            string retVal = null;
            bool isReducer = PidProjectPartMng.IsReducer(plantObjId) || PidProjectPartMng.IsSegmentBreaker(plantObjId);
            foreach (PortColumnInfo portColumn in _specDrivenLinkConfig.MappedPortColumns)
            {
                // Ports with no mapped columns are skipped, and so are ports that the
                // class/catalog port settings exclude for this object's class.
                if (portColumn.MappedColumns.Count > 0 && UsePortForFilteringCatalogData(plantObjId, portColumn))
                {
                    foreach (LinkedPortColumnInfo linkedPortColumn in portColumn.MappedColumns)
                    {
                        if (linkedPortColumn.UseAsFilter)
                        {
                            object pidPartAttrValue = PidProjectPartMng.GetObjectProperty(plantObjId, linkedPortColumn.ClassColumn);

                            string condition = null;
                            string externalColumnSQL = null;
                            Type columnType = null;
                            // This match is case-sensitive.
                            if (linkedPortColumn.ExternalColumn.Equals("NominalDiameter"))
                            {
                                // A null or blank property value adds no nominal condition for
                                // this port.
                                if (pidPartAttrValue != null && !string.IsNullOrWhiteSpace(pidPartAttrValue.ToString()))
                                {
                                    NominalDiameter nd = NominalDiameter.FromDisplayString(default(NominalDiameterMap), pidPartAttrValue.ToString());
                                    double nominalDiameterValue = nd.Value;
                                    string nominalDiameterUnits = nd.Units;
                                    // For ports, the reducer override applies to "Size2", while
                                    // the EngineeringItems filter applies it to "Size".
                                    if (isReducer && linkedPortColumn.ClassColumn == "Size2")
                                    {
                                        if (useHighestSizeForReducers)
                                        {
                                            double? highestSize = PidProjectPartMng.GetHighestSize(plantObjId);
                                            if (highestSize.HasValue)
                                            {
                                                nominalDiameterValue = highestSize.Value;
                                            }
                                        }
                                        else
                                        {
                                            double? lowestSize = PidProjectPartMng.GetLowestSize(plantObjId);
                                            if (lowestSize.HasValue)
                                            {
                                                nominalDiameterValue = lowestSize.Value;
                                            }
                                        }
                                    }

                                    condition = GeneratePortNominalConditionStatement(dataTable, portColumn.PortName,
                                                    nominalDiameterValue, nominalDiameterUnits, true, true);
                                    
                                }
                            }
                            else
                            {
                                externalColumnSQL = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssemblePortColumnName(portColumn.PortName, linkedPortColumn.ExternalColumn, false);
                                // The port column must exist in the data table, because the
                                // indexer returns null for a missing column and reading its
                                // DataType would then throw.
                                columnType = dataTable.Columns[externalColumnSQL].DataType;
                                condition = GenerateConditionStatement(externalColumnSQL, columnType, pidPartAttrValue, true, true);
                            }

                            // The separator is added only between two non-empty parts. Because an
                            // empty condition adds nothing, retVal can still hold "" when no
                            // condition produced text.
                            if (!string.IsNullOrEmpty(retVal) && !string.IsNullOrEmpty(condition))
                            {
                                retVal += " AND ";
                            }

                            retVal += condition;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// check if "PortColumnInfo" port should be used for filtering or not
        /// </summary>
        /// <param name="plantObjId">the p&id object id.</param>
        /// <param name="pci">the "PortColumnInfo" port column info.</param>
        /// <returns>boolean value that indicates if column information is matched or not.</returns>
        private bool UsePortForFilteringCatalogData(PlantObjectId plantObjId, PortColumnInfo pci)
        {
            // With no class/catalog port settings at all, every port is used for filtering.
            if (_specDrivenLinkConfig.ClassesCatalogPorts == null)
            {
                return true;
            }

            bool retVal = true;
            foreach (var cc in _specDrivenLinkConfig.ClassesCatalogPorts)
            {
                // This is called on every check, before Ports is read, so that Ports is filled in
                // from the entry's settings.
                cc.AddToPorts();
                // Entries with no ports place no restriction. A port is excluded only when the
                // object matches a class whose port list does not contain it. The first matching
                // class that lists the port wins.
                if (cc.Ports.Count > 0)
                {
                    if (PidProjectPartMng.IsObjectOfType(plantObjId, cc.ClassName))
                    {
                        if (cc.Ports.Contains(pci.PortName))
                        {
                            retVal = true;
                            break;
                        }
                        retVal = false;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// The caption of a column of the table from the first string table (in the given order)
        /// that has one; null when none has.
        /// </summary>
        private static string GetDisplayName(AppStringTableReader stringTableReader, PnPTable table, string columnName, List<AppStringTableReader.StringTableType> types)
        {
            foreach (var type in types)
            {
                string displayName = null;
                if (stringTableReader.FindLocalizedString(type, table.Name, columnName, ref displayName) && !string.IsNullOrWhiteSpace(displayName))
                {
                    return displayName;
                }
            }

            return null;
        }

        /// <summary>
        /// Provide caption for the database table columns.
        /// </summary>
        /// <param name="dt">the "DataTable" instance.</param>
        private void EstablishColumnsLocalisation(DataTable dt)
        {
            try
            {
                // The captions are looked up in the string tables, trying the P&ID table and then
                // the UI table, against the EngineeringItems table.
                PnPTable engTable = PipingProjectPartMng.PnPDatabase.Tables["EngineeringItems"];
                AppStringTableReader stringTableReader = PipingProjectPartMng.Project.OwnerPlantProject.GetStringTableReader();
                var types = new List<AppStringTableReader.StringTableType>
                                         {
                                            AppStringTableReader.StringTableType.ST_PNID,
                                            AppStringTableReader.StringTableType.ST_UI
                                         };

                foreach (DataColumn dc in dt.Columns)
                {
                    string displayName = null;
                    string columnName = dc.ColumnName;
                    int portNnumber = -1;
                    string classColumnName = null;

                    //Handle port related columns which have '°X' somewhere in the name to know which port each column relates to
                    if (columnName.Contains("°"))
                    {
                        var sCol = columnName.Split(new[] { "°" }, StringSplitOptions.None);
                        var colName = sCol[0];
                        classColumnName = sCol[1];
                        // The _Display suffix is stripped so that a display-value column gets the
                        // same caption as its base column.
                        if (classColumnName.EndsWith("_Display"))
                        {
                            classColumnName = classColumnName.Replace("_Display", string.Empty);
                        }

                        // Any failure here, such as an unparsable port number, leaves displayName
                        // null, and the caption below is then set to null for that column.
                        try
                        {
                            string portNoString = _portSplitter.Match(colName).Groups[_portSplitterNumber].Value;
                            if (!string.IsNullOrWhiteSpace(portNoString))
                            {
                                portNnumber = Convert.ToInt32(portNoString);
                            }

                            displayName = GetDisplayName(stringTableReader, engTable, classColumnName, types);
                            if (string.IsNullOrWhiteSpace(displayName))
                            {
                                displayName = classColumnName;
                            }

                            // If no port number was matched, the caption ends with " -1".
                            displayName = $"{displayName} {portNnumber}";
                        }
                        catch (Exception ) 
                        {
                            //not deal with it, just continue
                        }
                    }
                    else
                    {
                        if (columnName.EndsWith("_Display"))
                        {
                            columnName = columnName.Replace("_Display", string.Empty);
                        }

                        // When no string table entry is found, the raw column name, without its
                        // _Display suffix, is used as the caption.
                        displayName = GetDisplayName(stringTableReader, engTable, columnName, types);
                        if (string.IsNullOrWhiteSpace(displayName))
                        {
                            displayName = columnName;
                        }
                    }
                    
                    dc.Caption = displayName;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Establish order of database table columns.
        /// </summary>
        /// <param name="dt">the "DataTable" instance.</param>
        private void EstablishColumnsOrder(DataTable dt)
        {
            try
            {
                // The Image column, if present, is always placed first, and the configured order
                // follows it.
                int columnOrder = 0;

                if (dt.Columns.Contains("Image"))
                {
                    dt.Columns["Image"].SetOrdinal(columnOrder++);
                }

                foreach (string columnName in _specDrivenLinkConfig.ColumnsOrder)
                {
                    // NominalUnit and _Display entries in the configured order are skipped here.
                    // The display column is placed instead at the position of its NominalDiameter
                    // entry below.
                    if (columnName.EndsWith("NominalUnit", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    if (columnName.EndsWith("_Display", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    if (dt.Columns.Contains(columnName))
                    {
                        // A NominalDiameter entry moves its display-name column, not the raw value
                        // column. The raw column keeps whatever position is left over.
                        if (columnName.EndsWith("NominalDiameter", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string addColumnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssembleColumnName(columnName, true);
                            if (dt.Columns.Contains(addColumnName))
                            {
                                dt.Columns[addColumnName].SetOrdinal(columnOrder++);
                            }
                        }
                        else
                        {
                            dt.Columns[columnName].SetOrdinal(columnOrder++);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Establish columns visibility.
        /// </summary>
        /// <param name="dt">the "DataTable" instance.</param>
        private void EstablishColumnsVisibility(DataTable dt)
        {
            try
            {
                // The rows are enumerated lazily and read again for each port column below, so the
                // visibility reflects the rows currently in the table.
                EnumerableRowCollection<DataRow> dataRows = dt.AsEnumerable();

                string columnNameImage = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssembleColumnName("Image", false);

                // Passing "Image" as the property name still leaves the Image column visible,
                // because only NominalDiameter and NominalUnit are forced hidden in the overload.
                EstablishColumnsVisibility(dt, columnNameImage, "Image", true);

                foreach (LinkedColumnInfo item in _specDrivenLinkConfig.LinkedFieldsSettings.ClassSpecColumns)
                {
                    string columnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssembleColumnName(item.ExternalColumn, false);
                    EstablishColumnsVisibility(dt, columnName, item.ExternalColumn, item.Visible);

                    //Is the column the NominalDiameter?
                    if (item.ExternalColumn.Equals("NominalDiameter"))
                    {
                        string nominalUnitColumnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssembleColumnName("NominalUnit", false);
                        EstablishColumnsVisibility(dt, nominalUnitColumnName, "NominalUnit", item.Visible);

                        string displayColumnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssembleColumnName(item.ExternalColumn, true);
                        // A null property name stops the overload from forcing the column hidden,
                        // so only the display column of a nominal pair follows the configured
                        // Visible value.
                        EstablishColumnsVisibility(dt, displayColumnName, null, item.Visible);
                    }
                }

                foreach (MappedColumnInfo item in _specDrivenLinkConfig.MappedColumns)
                {
                    string columnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssembleColumnName(item.ExternalColumn, false);
                    EstablishColumnsVisibility(dt, columnName, item.ExternalColumn, item.Visible);

                    //Is the column the NominalDiameter?
                    if (item.ExternalColumn.Equals("NominalDiameter"))
                    {
                        string nominalUnitColumnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssembleColumnName("NominalUnit", false);
                        EstablishColumnsVisibility(dt, nominalUnitColumnName, "NominalUnit", item.Visible);

                        string displayColumnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssembleColumnName(item.ExternalColumn, true);
                        EstablishColumnsVisibility(dt, displayColumnName, null, item.Visible);
                    }
                }

                foreach (PortColumnInfo pci in _specDrivenLinkConfig.MappedPortColumns)
                {
                    if (pci.MappedColumns.Count > 0)
                    {
                        foreach (LinkedPortColumnInfo mci in pci.MappedColumns)
                        {
                            bool isVisible = true;
                            string checkbaseColumnName = null;
                            string checkPortColumnName = null;
                            if (mci.ExternalColumn.Equals("NominalDiameter"))
                            {
                                checkbaseColumnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssembleColumnName(mci.ExternalColumn, true);
                                checkPortColumnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssemblePortColumnName(pci.PortName, mci.ExternalColumn, true);
                            }
                            else
                            {
                                checkbaseColumnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssembleColumnName(mci.ExternalColumn, false);
                                checkPortColumnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssemblePortColumnName(pci.PortName, mci.ExternalColumn, false);
                            }

                            // A port column is hidden when it holds no values or when it repeats
                            // its base column row for row.
                            if (!string.IsNullOrWhiteSpace(checkPortColumnName) && dt.Columns.Contains(checkPortColumnName))
                            {
                                List<string> checkPortColumnValues = dataRows
                                                                        .Select(s => s[checkPortColumnName].ToString())
                                                                        .Distinct()
                                                                        .ToList();
                                // ToList never returns null, so this branch is never taken.
                                if (checkPortColumnValues == null)
                                {
                                    isVisible = false;
                                }
                                else if (checkPortColumnValues.Count == 1 && string.IsNullOrWhiteSpace(checkPortColumnValues[0]))
                                {
                                    isVisible = false;
                                }
                                else if (!string.IsNullOrWhiteSpace(checkbaseColumnName) && dt.Columns.Contains(checkbaseColumnName))
                                {
                                    List<string> checkbaseColumnValues = dataRows
                                                                            .Select(s => s[checkbaseColumnName].ToString())
                                                                            .ToList();

                                    List<string> checkPortColumnSequential = dataRows
                                                                            .Select(s => s[checkPortColumnName].ToString())
                                                                            .ToList();

									// If every row's port value equals the base value, the port
									// column is hidden as redundant. The comparison uses the
									// display column for NominalDiameter and the raw column
									// otherwise.
									isVisible = !checkbaseColumnValues.SequenceEqual(checkPortColumnSequential);
								}
                            }

                            // An empty or redundant port column is hidden whatever its configured
                            // Visible value.
                            bool visible = isVisible ? mci.Visible : false;

                            string columnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssemblePortColumnName(
                                        pci.PortName, mci.ExternalColumn, false);
                            EstablishColumnsVisibility(dt, columnName, mci.ExternalColumn, visible);


                            //Is the column the NominalDiameter?
                            if (mci.ExternalColumn.Equals("NominalDiameter"))
                            {
                                // For NominalDiameter, this repeats the call made just above and
                                // does not change the outcome. The raw value column is forced
                                // hidden either way.
                                EstablishColumnsVisibility(dt, columnName, mci.ExternalColumn, visible);

                                string nominalUnitColumnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssemblePortColumnName(
                                                                    pci.PortName, "NominalUnit", false);
                                EstablishColumnsVisibility(dt, nominalUnitColumnName, "NominalUnit", visible);

                                string displayColumnName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.AssemblePortColumnName(
                                                                pci.PortName, mci.ExternalColumn, true);
                                EstablishColumnsVisibility(dt, displayColumnName, null, visible);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Establish columns visibility.
        /// </summary>
        /// <param name="dt">the "DataTable" instance.</param>
        /// <param name="columnName">the table column name.</param>
        /// <param name="propertyName">the external column name.</param>
        /// <param name="isVisible">boolean flag indicates if column is visible.</param>
        private void EstablishColumnsVisibility(DataTable dt, string columnName, string propertyName, bool isVisible)
        {
            if (dt.Columns.Contains(columnName))
            {
                DataColumn dc = dt.Columns[columnName];

                // do not show cutom nominal properties as it's hidden on dialogue
                // this property is only used for adding dialogue nominal column to catalog dictionary and[not to show]
                if (!string.IsNullOrWhiteSpace(propertyName))
                {
                    if (propertyName.Equals("NominalDiameter") ||
                        propertyName.Equals("NominalUnit"))
                    {
                        isVisible = false;
                    }
                }

                // Visibility is kept as the presence of a "Visible" extended property, so a column
                // is shown only while that key exists. Calling this with true again adds nothing,
                // and calling it with false on a column without the key is a no-op.
                if (!dc.ExtendedProperties.ContainsKey("Visible"))
                {
                    if (isVisible)
                    {
                        dc.ExtendedProperties.Add("Visible", true);
                    }
                }
                else
                {
                    if (!isVisible)
                    {
                        dc.ExtendedProperties.Remove("Visible");
                    }
                }
            }
        }

        /// <summary>
        /// Start spec flow.
        /// </summary>
        /// <param name="doc">the autocad document.</param>
        /// <param name="list">the object list.</param>
        /// <param name="isUserInitiated">boolean flag indicates if user starts spec flow.</param>
        private void StartSpecFlow(Document doc, List<SpecFlowObjectData> list, bool isUserInitiated)
        {
            // A null or empty list starts no flow and leaves _specFlow as it was.
            if (list == null || list.Count == 0)
            {
                return;
            }

            // start new set flow and do nothing in OnSpecFlow_Completed when object list is complete
            // for preventing recursion
            try
            {
                // A new flow replaces _specFlow. The Completed handler is attached before Start,
                // so a flow that finishes during Start is still reported.
                _specFlow = new SpecFlow(PidProjectPartMng, doc, this, isUserInitiated, list);
                _specFlow.Completed += OnSpecFlow_Completed;
                bool isUpdated;
                _specFlow.Start(out isUpdated);
                // When nothing was updated, Completed handling is not relied on, so the flow is
                // cleaned up here.
                if (!isUpdated)
                {
                    // no drawing modification has been canceled, so clean up here
                    CleanUpCurrentSpecFlow();
                }
            }
            catch (Exception ex)
            {
                // The flow is cleaned up before the error dialog is shown, so a failed flow does
                // not stay assigned as the current flow.
                CleanUpCurrentSpecFlow();
                GenericDialog.ShowError(943, PlantToolsResources.ErrorText, "[StartSpecFlow] - " + ex.Message, ex);
                Log.Error("[StartSpecFlow] - " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Judge command is in progress or not
        /// </summary>
        /// <returns>the boolean value which indicates if command has been completed or not</returns>
        private static bool IsCommandInProgress()
        {
            // Only the active document is checked. With no active document this reports no command
            // in progress.
            var doc = Application.DocumentManager.MdiActiveDocument;
            if (doc != null && !string.IsNullOrEmpty(doc.CommandInProgress))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the cached P&ID line information.
        /// </summary>
        /// <param name="lineRowId">Row identifier of line.</param>
        private LineSegmentInfo GetCachedLineSegmentInfo(int lineRowId)
        {
            // gets the cached outer arrow line display position
            foreach (var cco in _modifiedLines)
            {
                // The first cached entry for the line wins, and null means the line is not cached.
                if (cco.LineSegmentRowId == lineRowId)
                {
                    return cco;
                }
            }

            return null;
        }

        /// <summary>
        /// Processes the stored attribute flow tasks when a document is opened and activated.
        /// </summary>
        /// <param name="doc">Document that is opened and activated</param>
        private void HandleDocumentOpenedAndActivated(Document doc)
        {
            // Stored tasks are not started while the link is busy, for read-only drawings, or
            // while a propagation is already running. They remain stored for a later open.
            if (IsBusy)
            {
                return;
            }

            if (doc.IsReadOnly)
            {
                return;
            }

            if (PSDModule.AttributeFlowPropagationInProgress)
            {
                return;
            }

            // The task list form is shown unless the user suppressed it. This call always marks
            // itself as a drawing-open call.
            ProcessStoredAttributeFlowTasks(doc, !SettingsManager.Instance.PSDSharedSettings.Preferences.DoNotShow.DoNotShowAttributeFlowTaskListDialog, true);
        }

        /// <summary>
        /// Checks if there are stored Attribute flow tasks to do on the Document
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="showAttributeFlowTaskForm">Indicates the <see cref="AttributeFlowTaskListForm"/> is to be displayed</param>
        /// <param name="calledOnDrawingOpen">Indicates this method is called when a document is newly opened.</param>
        private void ProcessStoredAttributeFlowTasks(Document doc, bool showAttributeFlowTaskForm, bool calledOnDrawingOpen = false)
        {
            // Read from the RegDB
            AttributeFlowTaskList taskList = GetAttributeFlowTaskListManger().GetAttributeFlowTaskList(false);
            // With no stored task list, nothing is run.
            if (taskList == null)
            {
                return;
            }

            int drawingId = PidDataLinksMng.GetDrawingId(doc.Database);
            List<AttributeFlowTask> tasksForDrawing = taskList.GetTasksForDrawing(drawingId);
            // Only the tasks for this drawing's id are processed, and tasks for other drawings
            // remain in the list.
            if (tasksForDrawing.Count > 0)
            {
                if (showAttributeFlowTaskForm)
                {
                    AttributeFlowTaskListForm afTaskForm = new AttributeFlowTaskListForm(PidProjectPartMng, taskList, drawingId);
                    // Any answer other than Yes leaves all tasks stored and runs none.
                    if (afTaskForm.ShowDialog() != System.Windows.Forms.DialogResult.Yes)
                    {
                        return;
                    }
                }

                if (calledOnDrawingOpen)
                {
                    // On drawing open, a suppressed dialog combined with the NoAutoRun setting
                    // runs nothing. This check runs after the form, so it applies only when the
                    // form was not shown.
                    if (SettingsManager.Instance.PSDSharedSettings.Preferences.DoNotShow.DoNotShowAttributeFlowTaskListDialog
                        && SettingsManager.Instance.PSDSharedSettings.Preferences.StoredTasksExecution.RunTasksWhenAfTaskListDialogIsSuppressed == (int)StoredTasksExecution.StoredTaskExecutionSetting.NoAutoRun)
                    {
                        return;
                    }
                }

                // store tasks can be processed one at a time; blocks up till the last stored Task is processed
                AttributeFlowTask lastTask = tasksForDrawing[0];

                // start new AF and do nothing in OnAttributeFlow_Completed when there are no modifications for objects and object list is complete
                // for preventing recursion
                _storedAttributeFlow = new AttributeFlow(PidProjectPartMng, doc, this, lastTask, drawingId)
                {
                    IsExecutingStoredTasks = true
                };
                // The handler is attached before Start so that completion during Start is not
                // missed.
                _storedAttributeFlow.Completed += OnStoredAttributeFlow_Completed;

                try
                {
                    _storedAttributeFlow.Start(out bool isUpdated);
                    // When nothing changed in the database, Completed is not relied on. The next
                    // task is chained straight away, which recurses once per unchanged task.
                    if (!isUpdated)
                    {
                        //nothing was changed in DB, so invoke the next task if any.
                        HandleStoredAttributeFlowCompleted();
                    }
                }
                catch (PSDException psdEx)
                {
                    // After a failure the stored flow is cleaned up and the chain stops. The
                    // failing task and the ones after it stay in the list.
                    CleanUpStoredAttributeFlow();
                    GenericDialog.ShowError(944, PlantToolsResources.ErrorText, "[ProcessStoredAttributeFlowTasks] (1) - " + psdEx.Message, psdEx);
                    Log.Error("[ProcessStoredAttributeFlowTasks] (1) - " + psdEx.Message, psdEx);
                }
                catch (Exception ex)
                {
                    CleanUpStoredAttributeFlow();
                    string mainInstr = PlantToolsResources.Msg_AttributeFlowFailedDwg_MainInstruction;
                    string mesage = string.Format(PlantToolsResources.Msg_AttributeFlowFailedDwg_Content0, doc.Name);
                    string[] messages = { mesage };
                    GenericDialog.ShowError(945, mainInstr, string.Join("|", messages), ex);
                    Log.Error(string.Join("|", messages), ex);
                }
            }
        }

        /// <summary>
        /// Called when the StoredAttributeFlow completes for the AttributeFlowTask in current task is executed. 
        /// </summary>
        /// <remarks>
        /// This removes the AttributeFlowTask with its DrawingData from AF Task list.
        /// Then invokes start stored AttributeFlowTask to start the next task in the list
        /// </remarks>
        private void HandleStoredAttributeFlowCompleted()
        {
            //Remove current AttributeFlowTask with its DrawingData from AF Task list
            GetAttributeFlowTaskListManger().RemoveAttributeFlowTaskDrawingData(_storedAttributeFlow.TaskGuid, _storedAttributeFlow.DrawingId);

            //Invoke StartStoredAttributeFlow to start the next Task
            Document doc = _storedAttributeFlow.Document;
            // The document is taken before cleanup, because cleanup clears _storedAttributeFlow.
            // The next round passes false, so the form is never shown again within the chain.
            CleanUpStoredAttributeFlow();
            ProcessStoredAttributeFlowTasks(doc, false);
        }

        /// <summary>
        /// Gets the cached P&ID relationship operation information.
        /// </summary>
        /// <param name="rowId1">the source object row id.</param>
        /// <param name="rowId2">te target object row id.</param>
        private RelationshipEventInfo GetCachedRelationshipOperation(int rowId1, int rowId2)
        {
            foreach (var eventInfo in _cachedDlmEventInfoList)
            {
                // The order matters, because a cached (A, B) operation does not match a lookup for
                // (B, A).
                if (eventInfo.RowId1 == rowId1 && eventInfo.RowId2 == rowId2)
                {
                    return eventInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Judge if the class column belongs to linked column.
        /// </summary>
        /// <param name="classColumn">the class column.</param>
        /// <returns>the boolean value which indicates if the class column is linked column or not.</returns>
        private bool IsClassColumnLinked(string classColumn)
        {
            bool retVal = false;
            foreach (LinkedColumnInfo item in _specDrivenLinkConfig.LinkedFieldsSettings.ClassSpecColumns)
            {
                // The comparison ignores case by upper-casing both sides.
                if (item.ClassColumn.ToUpper().Equals(classColumn.ToUpper()))
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Judge if the class column is spec column or not.
        /// </summary>
        /// <param name="classColumn">the class column.</param>
        /// <returns>the boolean value which indicates if the class column is spec column or not.</returns>
        private bool IsSpecColumn(string classColumn)
        {
            // This throws if the configured spec column or classColumn is null.
            return _specDrivenLinkConfig.LinkedFieldsSettings.SpecColumn.ToUpper().Equals(classColumn.ToUpper());
        }

        /// <summary>
        /// Judge if the class column is port filter column or not.
        /// </summary>
        /// <param name="classColumn">the class column.</param>
        /// <returns>the boolean value which indicates if the class column is port filter column or not.</returns>
        private bool IsPortFilterColumn(string classColumn)
        {
            // The match uses whatever comparer _portFilterClassColumns was built with. It is not
            // upper-cased like the other column checks.
            return _portFilterClassColumns.Contains(classColumn);
        }

        /// <summary>
        /// Gets the cached P&ID database object information.
        /// </summary>
        /// <param name="rowId">the source object row id.</param>
        private ChangedObject GetCachedModifiedObject(int rowId)
        {
            foreach (ChangedObject mo in _modifiedPObjects)
            {
                if (mo.RowId == rowId)
                {
                    return mo;
                }
            }

            return null;
        }

        /// <summary>
        /// Get all derived classes of one external table.
        /// </summary>
        /// <param name="pnpTable">the external table.</param>
        /// <param name="result">the derived classes list.</param>
        private void GetAllDerivedClasses(PnPTable pnpTable, ref List<PnPTable> result)
        {
            // The derived tables are collected depth-first, with each child added before its own
            // descendants. Tables reachable through more than one path are added again each time.
            if (pnpTable.HasDerivedTables)
            {
                foreach (string derivedTableName in pnpTable.DerivedTables)
                {
                    PnPTable derivedPnPTable = PnIdDb.Tables[derivedTableName];
                    result.Add(derivedPnPTable);
                    GetAllDerivedClasses(derivedPnPTable, ref result);
                }
            }
        }

        /// <summary>
        /// Find out if the owner line objects of the line segmenet is in cached list or not.
        /// </summary>
        /// <param name="rowId">the line segment row id.</param>
        /// <returns>a boolean value which indicates if the owner line objects of the line segmenet is in cached list or not.
        /// </returns>
        private bool IsOwnerLineAlreadyCached(int rowId)
        {
            try
            {
                //because some cached lineSegmentInfo is removed, the cached count could be 0
                if (_modifiedLines.Count == 0)
                {
                    return false;
                }

                int[] ownerLineRowIds = PidProjectPartMng.GetAssetLines(rowId).ToArray();
                foreach (int lineRowId in ownerLineRowIds)
                {
                    foreach (LineSegmentInfo cachedLineSegmentInfo in _modifiedLines)
                    {
                        if (cachedLineSegmentInfo.LineSegmentRowId == lineRowId)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[IsOwnerLineAlreadyCached] - caught ex", ex);
            }
            return false;
        }

        /// <summary>
        /// Judge if the P&id database object id is P&id flange or not.
        /// </summary>
        /// <param name="objId">the P&id database object id.</param>
        /// <returns>the boolean value which indicates if the P&id database object id is P&id flange or not.</returns>
        private bool IsPIDFlange(ObjectId objId)
        {
            return PidDataLinksMng.IsObjectOfType(objId, FlangesClassName);
        }
        #endregion
    }
}
