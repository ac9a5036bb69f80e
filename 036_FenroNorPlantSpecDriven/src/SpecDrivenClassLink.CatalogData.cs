/*
 * Builds catalog DataViews from the external data source of a spec file (the spec name plus
 * ".pspc" in the specs folder), either for flanges or for a placed P&ID object, and adds derived
 * columns such as part class name, image, nominal diameter display text and per-port values.
 * Column visibility, order and localisation are applied to the table before it is wrapped in a
 * DataView. The same class clears catalog-mapped properties from an object and finds the catalog
 * row already assigned to it, by key columns or by part family. It also runs attribute flow tasks,
 * guarded by the busy state and by the flags _openActivateDwgForAttributeFlow and
 * _isExecutingTask. Finally, it copies property values from connected line segments onto the
 * numbered port properties of an asset.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnIDObjects;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;
using DataRow = System.Data.DataRow;
using FenroNor.PlantProjectConfig.Exceptions;
using Resources = FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDriven
{
    internal partial class SpecDrivenClassLink : ISpecLink
    {
        #region Build Catalog related methods

        #region Public methods

        /// <summary>
        /// Works in a fixed order: it opens the spec data source, builds and runs the flange query,
        /// adds every derived column, shapes the columns, and only then fills the derived values
        /// row by row in EstablishColumnValues. Returns null when no query could be built.
        /// </summary>
        internal System.Data.DataView GenerateCatalogDataForFlanges(string specName, string size, string endType, List<string> endTypesForFlanges = null)
        {
            // The spec file path is the specs folder combined with the spec name and ".pspc". For
            // example, spec "CS150" resolves to "CS150.pspc" inside _specsFolderPath.
            string pspcFile = System.IO.Path.Combine(_specsFolderPath, specName + ".pspc");
            ExternalDataSource dataSource = null;
            // The configuration manager hands back the data source and records this link as one of
            // its users. The data source type comes from the link configuration.
            dataSource = _configHandler.ConfigsManager.GetDataSourceAndRegisterUser(this, pspcFile, _specDrivenLinkConfig.DataSourceSettings.DataSourceType);
            Dictionary<string, List<string>> tableColumnsUsed;
            // Query may be NULL!
            string query = PrepareEngineeringItemsTableQueryForFlanges(dataSource, size, endType, out tableColumnsUsed, endTypesForFlanges);

            // A null or empty query returns null rather than an empty view, so callers must handle
            // a null DataView.
            if (String.IsNullOrEmpty(query))
            {
                return null;
            }

            // tableColumnsUsed is filled while the query is prepared and is passed back to every
            // GetDataTable call, including the per-port queries in EstablishColumnValues.
            var dataTable = GetDataTable(dataSource, query, tableColumnsUsed);

            // exclude blind flanges
            ExcludeBlindFlanges(dataSource, dataTable);

            // Left empty here and filled for each row from its PnPID in EstablishColumnValues.
            DataColumn col = new DataColumn("PartPnPClassName", typeof(string));
            dataTable.Columns.Add(col);

            // The Image column is always added, but it is only filled when dtHasImageColumn is
            // true.
            DataColumn col2 = new DataColumn("Image", typeof(System.Drawing.Image));
            dataTable.Columns.Add(col2);

            // Checks whether the configured image source column exists in the query result. The
            // result is captured before any derived columns are added.
            bool dtHasImageColumn = dataTable.Columns.Contains(_specDrivenLinkConfig.ImageSettings.ImageExternalColumnName);

            // The part-level display column is only added when both diameter and unit columns came
            // back from the query. SetPortNominalDisplayValue checks for the display column by
            // name before writing to it.
            if (dataTable.Columns.Contains("NominalDiameter") && dataTable.Columns.Contains("NominalUnit"))
            {
                string colName = SpecDrivenLinkConfiguration.AssembleColumnName("NominalDiameter", true);
                if (!dataTable.Columns.Contains(colName))
                {
                    DataColumn col3 = new DataColumn(colName, typeof(string));
                    dataTable.Columns.Add(col3);
                }
            }

            // Port columns are created only for mapped external columns that exist in the data
            // source's "Port" table. Each new column takes the data type from that table's column
            // descriptor.
            var availableExternalColumns = dataSource.GetTableColumns("Port", false);
            foreach (var portColInfo in _specDrivenLinkConfig.MappedPortColumns)
            {
                // Ports with no mapped columns get no columns here and are also skipped when
                // values are filled.
                if (portColInfo.MappedColumns.Count == 0)
                    continue;

                foreach (var linkedPortColInfo in portColInfo.MappedColumns)
                {
                    if (availableExternalColumns.Contains(linkedPortColInfo.ExternalColumn))
                    {
                        ColumnDescriptor columnDescriptor = availableExternalColumns[linkedPortColInfo.ExternalColumn];
                        if (columnDescriptor != null)
                        {
                            // This Add is not guarded by Contains, unlike the hidden columns
                            // below. Each port name and external column pair must therefore
                            // produce a distinct column name, or DataColumnCollection.Add throws
                            // DuplicateNameException.
                            string colName = SpecDrivenLinkConfiguration.AssemblePortColumnName(portColInfo.PortName, linkedPortColInfo.ExternalColumn, false);
                            DataColumn newCol = new DataColumn(colName, columnDescriptor.DataType);
                            dataTable.Columns.Add(newCol);

                            string valueColName = SpecDrivenLinkConfiguration.AssemblePortColumnName(portColInfo.PortName, "NominalDiameter", false);
                            // A mapped NominalDiameter port column also needs a hidden unit column
                            // and a hidden display column. These are the three columns
                            // SetPortNominalDisplayValue requires before it writes anything for
                            // that port.
                            if (linkedPortColInfo.ExternalColumn.Equals("NominalDiameter"))
                            {
                                string unitColName = SpecDrivenLinkConfiguration.AssemblePortColumnName(portColInfo.PortName, "NominalUnit", false);
                                // add hidden unit column
                                if (!dataTable.Columns.Contains(unitColName))
                                {
                                    DataColumn newHiddenCol = new DataColumn(unitColName, typeof(string));
                                    dataTable.Columns.Add(newHiddenCol);
                                }

                                // add hidden value column
                                string nominalColName = SpecDrivenLinkConfiguration.AssemblePortColumnName(portColInfo.PortName, linkedPortColInfo.ExternalColumn, true);
                                if (!dataTable.Columns.Contains(nominalColName))
                                {
                                    DataColumn newHiddenCol = new DataColumn(nominalColName, typeof(string));
                                    dataTable.Columns.Add(newHiddenCol);
                                }
                            }
                        }
                    }
                }
            }

            // These three steps shape the table's schema before EstablishColumnValues fills the
            // derived values, so they act on the columns added above.
            EstablishColumnsVisibility(dataTable);

            EstablishColumnsOrder(dataTable);

            EstablishColumnsLocalisation(dataTable);

            EstablishColumnValues(dataTable, dataSource, tableColumnsUsed, dtHasImageColumn);


            // The caller gets a view over the filled table; no filter or sort is set on it.
            return new System.Data.DataView(dataTable);
        }

        /// <summary>
        /// For each row, it parses PnPID, sets the part class name, fills the part-level nominal
        /// display, and then runs one port query for each mapped port. Values from the first
        /// returned port row are copied into that port's columns, and the image is set last. This
        /// means a table of N rows and P mapped ports issues up to N×P port queries.
        /// </summary>
        private void EstablishColumnValues(DataTable dt, ExternalDataSource extDs, Dictionary<string, List<string>> tableColumnsUsed, bool dtHasImageColumn)
        {
            foreach(DataRow dr in dt.Rows)
            {
                // DBNull is not null, so a DBNull id passes this check. Its ToString gives an
                // empty string, TryParse then fails, and the row is reported and skipped below.
                if(dr["PnPID"] == null)
                {
                    continue;
                }

                if (!int.TryParse(dr["PnPID"].ToString(), out int partPnpId))
                {
                    // A skipped row keeps empty derived columns, and processing continues with the
                    // next row.
                    EditorHelper.WriteMessage($"Failed to convert value to int:{dr["PnPID"].ToString()}");
                    continue;
                }

                // The class name is looked up from the data source by the part's numeric id.
                dr["PartPnPClassName"] = this.GetPartClassName(extDs, partPnpId);

                // handle part NominalDiameter
                SetPortNominalDisplayValue(null, dr, dr, dt);
                // Passing null as the port name in the call above handles the part's own nominal
                // diameter, with the row serving as both source and target. This loop then repeats
                // the work once for each mapped port.
                foreach (PortColumnInfo portColInfo in this._specDrivenLinkConfig.MappedPortColumns)
                {
                    if (portColInfo.MappedColumns.Count == 0)
                        continue;

                    // The query selects the port records belonging to this part id.
                    string query = GeneratePortQuery(extDs, portColInfo, partPnpId);

                    var portDataTable = GetDataTable(extDs, query, tableColumnsUsed);
                    // Only the first returned port row is used. When no row is returned, this
                    // part's port columns stay DBNull.
                    if (portDataTable.Rows.Count > 0)
                    {
                        var pRow = portDataTable.Rows[0];
                        foreach (LinkedPortColumnInfo linkedPortColInfo in portColInfo.MappedColumns)
                        {
                            string colName = SpecDrivenLinkConfiguration.AssemblePortColumnName(portColInfo.PortName, linkedPortColInfo.ExternalColumn, false);
                            // Both indexers assume the mapped external column is present. The
                            // source is the port query result; the target is the port column,
                            // which GenerateCatalogDataForFlanges creates only when the Port table
                            // has that column.
                            object newColVal = pRow[linkedPortColInfo.ExternalColumn];
                            dr[colName] = newColVal;
                        }

                        //handle NominalDiameter!
                        var portName = portColInfo.PortName;
                        // Here the port row is the source and the part row is the target, so the
                        // port's display, value and unit columns end up on the catalog row.
                        this.SetPortNominalDisplayValue(portName, pRow, dr, dt);
                    }
                }

                if (dtHasImageColumn)
                {
                    // The image is built from whatever value the configured image column holds for
                    // this row.
                    dr["Image"] = this.GeneratePartImage(dr[_specDrivenLinkConfig.ImageSettings.ImageExternalColumnName]);
                }
            }
        }
        /// <summary>
        /// Writes three columns on partRow for the given port, or for the part itself when portName
        /// is null: the display text, the raw diameter and the unit. It acts only when all three
        /// target columns exist in dt and the source row's table has NominalDiameter and
        /// NominalUnit. A null or DBNull diameter writes nothing.
        /// </summary>
        private void SetPortNominalDisplayValue(string portName, DataRow portRow, DataRow partRow, DataTable dt)
        {
            string valueColName = SpecDrivenLinkConfiguration.AssemblePortColumnName(portName, "NominalDiameter", false);
            string unitColName = SpecDrivenLinkConfiguration.AssemblePortColumnName(portName, "NominalUnit", false);
            if (dt.Columns.Contains(valueColName) && dt.Columns.Contains(unitColName))
            {
                // handle NominalDiameter, in this case valueColName = "NominalDiameter"
                string dispColName = SpecDrivenLinkConfiguration.AssemblePortColumnName(portName, "NominalDiameter", true);
                if (dt.Columns.Contains(dispColName) && portRow.Table.Columns.Contains("NominalDiameter") && portRow.Table.Columns.Contains("NominalUnit"))
                {
                    var nominalDiameter = portRow["NominalDiameter"];
                    if (nominalDiameter != null && nominalDiameter != DBNull.Value)
                    {
                        // Converted with the invariant culture, so a stored "2.5" reads as 2.5
                        // whatever the user's locale is.
                        double valNominal = Convert.ToDouble(nominalDiameter, CultureInfo.InvariantCulture);
                        // The direct cast requires a string unit whenever a diameter value is
                        // present.
                        string unitNominal = (string)portRow["NominalUnit"];
                        var nd = new Autodesk.ProcessPower.PartsRepository.NominalDiameter(unitNominal, valNominal);
                        // The size is swapped for its alternative when the unit does not match the
                        // project's unit system. For example, an inch or mixed-metric project
                        // given "mm", or a metric project given "in", displays the alternative
                        // nominal diameter; matching units keep the original.
                        if (((PipingProjectPartMng.IsProjectUnitsTypeMixedMetric || PipingProjectPartMng.IsProjectUnitsTypeInch) && unitNominal.Equals("mm", StringComparison.InvariantCultureIgnoreCase)) ||
                            (PipingProjectPartMng.IsProjectUnitsTypeMetric && unitNominal.Equals("in", StringComparison.InvariantCultureIgnoreCase)))
                            nd = nd.GetAlternativeND(null);
                        // Only the display text uses the possibly converted size. The value and
                        // unit columns keep the source's original numbers, for example 50 and
                        // "mm".
                        partRow[dispColName] = nd.ToDisplayString(null);
                        partRow[valueColName] = valNominal;
                        partRow[unitColName] = unitNominal;
                    }
                };
            }

        }

        /// <summary>
        /// Same as the overload below, with the user-facing filter text discarded.
        /// </summary>
        internal System.Data.DataView GenerateCatalogData(FenroNor.ElriTor.PlantObjectId plantObjectId, out bool notSpecRelatesSymbol)
        {
            return GenerateCatalogData(plantObjectId, out var userDisplayedFilter, out notSpecRelatesSymbol);
        }
        /// <summary>
        /// Returns null, with notSpecRelatesSymbol set, when the object has no spec link or an
        /// empty spec. Otherwise it builds the catalog table, merging in a second pass for
        /// size-based parts, and shapes its columns. Any exception is logged and turned into a null
        /// result, so callers cannot tell a failure from a lack of data without the log.
        /// </summary>
        internal System.Data.DataView GenerateCatalogData(FenroNor.ElriTor.PlantObjectId plantObjectId, out string userDisplayedFilter, out bool notSpecRelatesSymbol)
        {
            userDisplayedFilter = null;
            notSpecRelatesSymbol = false;

            try
            {
                // display warning if the spec is not set. Maybe the user did not associate the catalog at the first step
                string specName = GetSpecName(plantObjectId, out bool specRelatesToSymbol);

                // A spec-related object with no spec name gets an information dialog, unless the
                // user turned it off, plus a log entry. It then returns null with
                // notSpecRelatesSymbol set, the same result as a symbol that does not relate to a
                // spec.
                if (specRelatesToSymbol && string.IsNullOrWhiteSpace(specName))
                {
                    string objName = PidProjectPartMng.GetObjectDisplayName(plantObjectId);
                    if (!Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowSpecMissingBoxWhileAutopipe)
                    {
                        IWin32Window win = null;
                        string title = PlantToolsResources.Msg_SpecPropertyEmpty_Title;
                        string content = string.Format(PlantToolsResources.Msg_SpecPropertyEmpty_Content0, $"{objName} <{plantObjectId.RowId}>");
                        string details = PlantToolsResources.Msg_SpecPropertyEmpty_Details;
                        string allMessages = string.Join("|", new[] { content, details });
                        bool doNotShowAgain = true;
                        var result = GenericDialog.ShowInfo(928, win, title, allMessages, doNotShowAgain);
                        // Settings are saved only when the user changed the checkbox, so
                        // dismissing the dialog unchanged writes nothing.
                        if (result.DoNotShowAgainFlag != Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowSpecMissingBoxWhileAutopipe)
                        {
                            Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowSpecMissingBoxWhileAutopipe = result.DoNotShowAgainFlag;
                            Manager.Instance.Settings.Save(true);
                        }
                    }
                    Log.Info(string.Format(PlantToolsResources.Msg_SpecPropertyEmpty_Content0, $"{objName} <{plantObjectId.RowId}>"));
                    notSpecRelatesSymbol = true;
                    return null;
                }

                if (!specRelatesToSymbol)
                {
                    notSpecRelatesSymbol = true;
                    return null;
                }

                string pspcFile = System.IO.Path.Combine(_specsFolderPath, specName + ".pspc");
                ExternalDataSource dataSource = null;
                dataSource = _configHandler.ConfigsManager.GetDataSourceAndRegisterUser(this, pspcFile, _specDrivenLinkConfig.DataSourceSettings.DataSourceType);
                // Reducers and segment breakers count as size-based, which allows the second
                // lookup by the other size below.
                var isSizeBased = PidProjectPartMng.IsReducer(plantObjectId) || PidProjectPartMng.IsSegmentBreaker(plantObjectId);

                // The first pass uses the highest size for reducers and also produces the
                // user-facing filter text.
                var dataTable = GenerateCatalogDataInternal(specName, dataSource, plantObjectId, useHighestSizeForReducers: true, out userDisplayedFilter);

                // If size based part and no NominalDiameter2 / Size2 associated, get SIZE2 rows as well
                if (isSizeBased && !PidProjectPartMng.AreSizeAndSize2Equal(plantObjectId))
                {
                    var dataTableSize2 = GenerateCatalogDataInternal(specName, dataSource, plantObjectId, useHighestSizeForReducers: false, out var userDisplayedFilterSize2);

                    if (dataTableSize2 != null)
                    {
                        if (dataTable != null)
                            dataTable.Merge(dataTableSize2);
                        else
                            dataTable = dataTableSize2;
                    }

                    // need to restructure if there are multiple "OR" conditions
                    if (!string.IsNullOrEmpty(userDisplayedFilter) && !string.IsNullOrEmpty(userDisplayedFilterSize2))
                        userDisplayedFilter = $"({userDisplayedFilter}) or {userDisplayedFilterSize2}";
                }

                if (dataTable == null)
                    return null;

                // These are the same schema steps as the flange path, but no derived value columns
                // are added here.
                EstablishColumnsVisibility(dataTable);
                EstablishColumnsOrder(dataTable);
                EstablishColumnsLocalisation(dataTable);

                return new System.Data.DataView(dataTable);
            }
            catch (System.Exception err)
            {
                Log.Error(err.Message, err);
                return null;
            }
        }

        /// <summary>
        /// Gathers every mapped class column that exists on the object's class table, then adds
        /// port-mapped columns that are neither filters nor acquisition-driven. All of them are set
        /// to null in one SetObjectProperties call. Afterwards, not-placed objects related to a
        /// placed object are deleted.
        /// </summary>
        internal void RemoveObjectCatalogData(FenroNor.ElriTor.PlantObjectId plantObjectId, bool catalogDataIsAvailable)
        {
            List<string> mappedColumns = new List<string>();
            List<object> nilColValues = new List<object>();

            string classname = PidProjectPartMng.GetObjectClassname(plantObjectId);
            // With no class name or class table, nothing is cleared and the related-object cleanup
            // is also skipped, because the method returns early.
            if (string.IsNullOrWhiteSpace(classname))
                return;

            if (!PnIdDb.Tables.Contains(classname))
                return;

            var table = PnIdDb.Tables[classname];
            foreach (var propertyMap in this._specDrivenLinkConfig.MappedColumns)
            {
                if (table.AllColumns.Contains(propertyMap.ClassColumn))
                {
                    mappedColumns.Add(propertyMap.ClassColumn);
                    // The two lists are parallel: the value at each index is written to the column
                    // at the same index, so they must grow together.
                    nilColValues.Add(null);
                }
            }

            foreach (PortColumnInfo portMappingInfo in _specDrivenLinkConfig.MappedPortColumns)
            {
                foreach (LinkedPortColumnInfo propertyMap in portMappingInfo.MappedColumns)
                {
                    // Port columns used as filters, and those whose value is acquired for this
                    // object, are left untouched.
                    if (!propertyMap.UseAsFilter && table.AllColumns.Contains(propertyMap.ClassColumn) &&
                        !PidProjectPartMng.IsAcquisition(plantObjectId, propertyMap.ClassColumn))
                    {
                        mappedColumns.Add(propertyMap.ClassColumn);
                        nilColValues.Add(null);
                    }
                }
            }

            if (mappedColumns.Count > 0 && nilColValues.Count > 0)
            {
                try
                {
                    // The object being written is recorded for the duration of the call. The
                    // finally block resets it to PlantObjectId.Null even when the write throws.
                    _currentlySettingObjectProperties = plantObjectId;
                    this.PidProjectPartMng.SetObjectProperties(plantObjectId, mappedColumns, nilColValues);
                }
                catch (System.Exception err)
                {
                    Log.Error($"[RemoveObjectCatalogData] {this._specDrivenLinkConfig.Name}", err);
                    string message = ExceptionHelper.GetExceptionMessage(err);
                    // A failed write is logged and rethrown as a PSDException carrying a localised
                    // message, with the original exception as its inner exception.
                    throw new PSDException(
                        string.Format(Resources.PlantToolsResources.Msg_FailedToRemoveCatalogData, message),
                        err, false);
                }
                finally
                {
                    _currentlySettingObjectProperties = PlantObjectId.Null;
                }
            }

            // remove ENDTYPE npo object if no other relationships exist
            if (this.PidProjectPartMng.ACPDatabase != null && plantObjectId.IsPlaced)
            {
                // Only relationships where this object has the Main role are read, and each
                // related object that is not placed is passed to DeleteNPO.
                var relationships = this.PidProjectPartMng.ACPDatabase.GetRelationships(plantObjectId, RelationshipRole.Main, false);
                if (relationships != null)
                {
                    foreach (var relationship in relationships)
                    {
                        if (relationship.RelatedPlantObjectId.IsNotPlaced)
                            this.PidProjectPartMng.ACPDatabase.DeleteNPO(relationship.RelatedPlantObjectId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if at least one key mapped column holds a non-empty value on the object. It
        /// is false when no key columns are configured or every key value is null or empty.
        /// </summary>
        internal bool HasAssignedCatalogData(FenroNor.ElriTor.PlantObjectId plantObjId)
        {
            bool hasData = false;
            foreach (var propertyMap in this._specDrivenLinkConfig.MappedColumns)
            {
                if (propertyMap.IsKey)
                {
                    var objVal = PidProjectPartMng.GetObjectProperty(plantObjId, propertyMap.ClassColumn);
                    hasData |= objVal != null && !string.IsNullOrEmpty(objVal.ToString());
                }
            }
            return hasData;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Delegates storage to the task list manager.
        /// </summary>
        internal void StoreAttributeFlowTask(AttributeFlowTask attribFlowTask)
        {
            GetAttributeFlowTaskListManger().StoreAttributeFlowTask(attribFlowTask);
        }
        /// <summary>
        /// Builds an AND filter from the object's values in every key mapped column and returns the
        /// index of the first matching view row. For example, two keys give "cond1 and cond2". With
        /// no usable condition it returns -1, and each key's external column must exist in the
        /// view's table.
        /// </summary>
        internal int GetObjectAssignedPartRowIndex(System.Data.DataView dv, FenroNor.ElriTor.PlantObjectId plantObjectId)
        {
            var sb = new StringBuilder();
            bool firstConditElem = true;

            foreach (var propertyMap in this._specDrivenLinkConfig.MappedColumns)
            {
                if (propertyMap.IsKey == true)
                {
                    var objVal = PidProjectPartMng.GetObjectProperty(plantObjectId, propertyMap.ClassColumn);
                    string q1 = GenerateConditionStatement(null, "EngineeringItems",
                                        propertyMap.ExternalColumn, dv.Table.Columns[propertyMap.ExternalColumn].DataType, objVal, true, true);
                    if (!string.IsNullOrWhiteSpace(q1))
                    {
                        // firstConditElem puts " and " only between conditions, never before the
                        // first one.
                        if (!firstConditElem)
                            sb.Append(" and ");
                        firstConditElem = false;
                        sb.Append(q1);
                    }
                }
            }

            string filter = sb.ToString();
            if (!string.IsNullOrWhiteSpace(filter))
            {
                return GetFirstFilteredRow(dv, filter);
            }
            return -1;
        }

        /// <summary>
        /// Finds a row by part family: the view's spec-side column is compared with the object's
        /// class-side property value. It returns -1 when the view is null, either property name is
        /// blank, the view lacks the column, or the object's value is blank.
        /// </summary>
        internal int FindCatalogRecordForPartNumber(System.Data.DataView dv, FenroNor.ElriTor.PlantObjectId plantObjectId)
        {
            if (dv != null)
            {
                string partSpecProp = this.PartFamilySpecProperty;
                string partClassProp = this.PartFamilyClassProperty;
                if (!string.IsNullOrWhiteSpace(partSpecProp) && !string.IsNullOrWhiteSpace(partClassProp))
                { 
                    if(dv.Table.Columns.Contains(this.PartFamilySpecProperty))
                    {
                        var partFamilyNameValue = PidProjectPartMng.GetObjectProperty(plantObjectId, partClassProp);
                        if (partFamilyNameValue != null && !string.IsNullOrWhiteSpace(partFamilyNameValue.ToString()))
                        {
                            string filter = GenerateConditionStatement(partSpecProp, dv.Table.Columns[PartFamilySpecProperty].DataType, partFamilyNameValue, true, true);
                            if (!string.IsNullOrWhiteSpace(filter))
                            {
                                return GetFirstFilteredRow(dv, filter);
                            }
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// When busy, it shows an information dialog and returns without running anything.
        /// Otherwise it opens the drawing if needed and runs the task through AttributeFlow. The
        /// same three steps (clearing _isExecutingTask, refreshing the task list and raising the
        /// completed event) appear both in the Completed handler and after Start returns.
        /// </summary>
        internal void ExecuteAttributeFlowTask(int dwgId, AttributeFlowTask task, bool isExecutingStoredTask)
        {
            if (IsBusy)
            {
                string title = Resources.PlantToolsResources.Msg_PSDBusy_MainInstruction;
                string content = Resources.PlantToolsResources.Msg_PSDBusy_Content0;
                string allMessages = string.Join("|", new[] { content });
                GenericDialog.ShowInfo(931, title, allMessages);
                return;
            }

            Document doc;
            try
            {
                _openActivateDwgForAttributeFlow = true; // prevents reprocessing pid
                doc = this.OpenDocumentIfRequired(dwgId);
            }
            finally
            {
                // Reset in finally so an exception while opening the drawing does not leave the
                // flag set.
                _openActivateDwgForAttributeFlow = false;
            }

            // If the drawing could not be opened, the task is silently not run.
            if (doc == null)
                return;

            // IsExecutingSelectedTasks is always true on this path; whether stored tasks are
            // executing is passed in by the caller.
            var attribFlow = new AttributeFlow(this.PidProjectPartMng, doc, this, task, dwgId)
            {
                IsExecutingStoredTasks = isExecutingStoredTask,
                IsExecutingSelectedTasks = true
            };

            attribFlow.Completed += (sender, args) =>
            {
                _isExecutingTask = false;
                GetAttributeFlowTaskListManger().GetAttributeFlowTaskList(false);
                PSDModule.RaiseTaskExecutionCompleted();
            };

            try
            {
                _isExecutingTask = true;

                attribFlow.Start(out var _);
                _isExecutingTask = false;
                GetAttributeFlowTaskListManger().GetAttributeFlowTaskList(false); // clear out execution dates where tags are removed
                PSDModule.RaiseTaskExecutionCompleted();
            }
            finally
            {
                // Guarantees _isExecutingTask is cleared even if Start throws.
                _isExecutingTask = false;
            }
        }

        /// <summary>
        /// Uses the same busy guard and drawing-opening steps as ExecuteAttributeFlowTask, then
        /// hands the document to ProcessStoredAttributeFlowTasks with both flags false.
        /// </summary>
        internal void RunStoredAttributeFlowTasksForDwg(int dwgId)
        {
            if (IsBusy)
            {
                string title = Resources.PlantToolsResources.Msg_PSDBusy_MainInstruction;
                string content = Resources.PlantToolsResources.Msg_PSDBusy_Content0;
                string allMessages = string.Join("|", new[] { content });
                GenericDialog.ShowInfo(931, title, allMessages);
                return;
            }

            Document doc = null;
            try
            {
                _openActivateDwgForAttributeFlow = true; // prevents reprocessing pid
                doc = this.OpenDocumentIfRequired(dwgId);
            }
            finally
            {
                _openActivateDwgForAttributeFlow = false;
            }

            if (doc == null)
                return;

            this.ProcessStoredAttributeFlowTasks(doc, false, false);
        }
        #endregion
        #endregion

        #region Attribute flow related methods

        /// <summary>
        /// Calls UpdatePortProperty once for each attribute flow property. Each call overwrites the
        /// variable, so only the result of the last property is returned. It returns null when port
        /// info is disabled, the document is null, or the id is invalid. Errors are logged and
        /// rethrown.
        /// </summary>
        internal LinesConnectedToObject UpdatePortProperties(Document doc, ObjectId objId)
        {
            LinesConnectedToObject linesConnectedToObject = null;

            try
            {
                if (!this.LinkConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Enabled)
                    return linesConnectedToObject;

                if (doc != null && objId.IsValid)
                {
                    foreach (var aftProp in this.LinkConfig.AttributeFlowSettings.AttributeFlowProperties)
                    {
                        linesConnectedToObject = UpdatePortProperty(doc, objId, aftProp.PropertyName);
                    }
                }

                return linesConnectedToObject;
            }
            catch (System.Exception err)
            {
                Log.Error(err.Message, err);
                throw;
            }
        }

        /// <summary>
        /// Reads the asset's style within the caller's transaction. It returns true only for a
        /// HardBreak join type, and false for an invalid or erased style id or a style that is not
        /// an AssetStyle.
        /// </summary>
        internal bool IsSegmentBreakingSymbol(Transaction tr, Autodesk.ProcessPower.PnIDObjects.Asset asset)
        {
            bool isSegmentBreakingSymbol = false;
            ObjectId styleId = asset.StyleId;
            if (styleId.IsValid && !styleId.IsErased)
            {
                var assetStyle = tr.GetObject(styleId, OpenMode.ForRead) as Autodesk.ProcessPower.Styles.AssetStyle;
                if (assetStyle != null)
                {
                    isSegmentBreakingSymbol = (assetStyle.JoinType == Autodesk.ProcessPower.Styles.JoinType.HardBreak);
                }
            }

            return isSegmentBreakingSymbol;
        }


        /// <summary>
        /// For the first configured property with this name, a user rule decides if one exists.
        /// Otherwise the asset's kind picks a checkpoint: connector, then reducer or segment
        /// breaker, then branch point. A matching property that fits none of these lets the loop
        /// continue, and null means no decision was found.
        /// </summary>
        internal bool? HasAttributeFlowForProperty(Autodesk.ProcessPower.PnIDObjects.Asset asset, string propertyName)
        {
            foreach (var aftProp in this.LinkConfig.AttributeFlowSettings.AttributeFlowProperties)
            {
                if (aftProp.PropertyName == propertyName)
                {
                    if (AttributeFlow.FindUserRule(this.PidDataLinksMng, aftProp, asset.ObjectId, out var userRule))
                        return userRule.IsSet;

                    if (asset.Type == Autodesk.ProcessPower.PnIDObjects.AssetType.Connector)
                        return aftProp.IsPassCheckPoint(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums.AttributeFlowCheckPoint.ReducerSymbol);
                    else
                        if (this.PidProjectPartMng.IsReducer(asset.ObjectId) || this.PidProjectPartMng.IsSegmentBreaker(asset.ObjectId))
                        return aftProp.IsPassCheckPoint(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums.AttributeFlowCheckPoint.SpecBreakSymbol);
                    else
                        if (asset.AttachmentPoints.Count > 2 && asset.LineSegmentIds.Count > 1) // BRANCHPOINT
                    {
                        // The branch point compares only its first two line segments, and they are
                        // compared as strings.
                        string strPropVal0 = PidDataLinksMng.GetObjectProperty(asset.LineSegmentIds[0], propertyName, out PnPRow _);
                        string strPropVal1 = PidDataLinksMng.GetObjectProperty(asset.LineSegmentIds[1], propertyName, out PnPRow _);


                        // Equal strings, including both null, count as the same value. For
                        // example, "CS150" on both segments passes the BranchSameValue checkpoint.
                        if (strPropVal0 == strPropVal1)
                            return aftProp.IsPassCheckPoint(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums.AttributeFlowCheckPoint.BranchSameValue);
                        else 
                            return aftProp.IsPassCheckPoint(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums.AttributeFlowCheckPoint.BranchDifferentValue);
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Acts only when port info is enabled, the inputs are valid, and propertyName is one of
        /// the configured attribute flow properties. GetConnectedLines fills the lines object by
        /// reference, and SetPortProperty writes the port values only if that call returns true
        /// with a non-null result.
        /// </summary>
        internal LinesConnectedToObject UpdatePortProperty(Document doc, ObjectId objId, string propertyName)
        {
            LinesConnectedToObject linesConnectedToObject = null;

            try
            {
                if (!this.LinkConfig.AttributeFlowSettings.AttributeFlowPortsInfo.Enabled)
                    return linesConnectedToObject;

                if (doc != null && objId.IsValid && !string.IsNullOrWhiteSpace(propertyName))
                {
                    bool isAftProp = false;
                    foreach (var aftProp in this.LinkConfig.AttributeFlowSettings.AttributeFlowProperties)
                    {
                        if (aftProp.PropertyName == propertyName)
                        {
                            isAftProp = true;
                            break;
                        }
                    }

                    if (!isAftProp)
                        return linesConnectedToObject;

                    if (GetConnectedLines(doc, objId, propertyName, ref linesConnectedToObject))
                    {
                        if (linesConnectedToObject != null)
                            SetPortProperty(doc, objId, propertyName, linesConnectedToObject);
                    }
                }

                return linesConnectedToObject;
            }
            catch (System.Exception err)
            {
                Log.Error(err.Message, err);
                throw;
            }
        }

        /// <summary>
        /// Copies a property from each connected line segment onto the asset's numbered port
        /// properties and clears ports beyond the connected count. The ports are indexed 0 to 3,
        /// and linesConnectedToObject must not be null. Errors are logged and rethrown.
        /// </summary>
        internal  void SetPortProperty(Document doc, ObjectId objId, string propertyName, LinesConnectedToObject linesConnectedToObject)
        {
            try
            {
                if (objId.IsValid && !string.IsNullOrWhiteSpace(propertyName))
                {
                    var linesSegmentIds = linesConnectedToObject.PortLineSegments;

                    //clear out objreducer port props that are not segment connected (includes those with '0' empty)
                    for (int i = linesSegmentIds.Count; i < 4; i++)
                    {
                        // The return value is ignored here; the HasProperty check guards the
                        // write.
                        this.GetAssetPropertyName(i, propertyName, out var portProp);
                        if(PidDataLinksMng.HasProperty(objId, portProp))
                            PidDataLinksMng.SetObjectProperty(objId, portProp, string.Empty);
                    }

                    if (linesSegmentIds.Count > 0)
                    {
                        
                        // The drawing object's row id becomes a placed plant object id, which the
                        // acquisition mode calls need.
                        int rowId = PidDataLinksMng.ObjectIdToRowId(objId);
                        var plantObjectId = GetNewPlantObjectId(rowId, PlantObjectType.Placed);
                        for (int i=0;i< linesSegmentIds.Count;i++)
                        {
                            if (GetAssetPropertyName(i, propertyName, out string assetPropName))
                            {
                                // Override is set only when the port property currently has no
                                // acquisition mode and the connected lines carry different values,
                                // so existing modes are left unchanged. The comparison uses
                                // LineSegmentIds, not the per-port list.
                                if (linesConnectedToObject.HasConnectedLines &&
                                    this.PidProjectPartMng.GetAcquisitionMode(plantObjectId, assetPropName) == AcquisitionMode.None &&
                                    linesConnectedToObject.LineSegmentIds != null && ArePropertiesDifferent(linesConnectedToObject.LineSegmentIds, propertyName))

                                    this.PidProjectPartMng.SetAcquisitionMode(plantObjectId, assetPropName, AcquisitionMode.Override);
                                
                                var linesSegmentId = linesSegmentIds[i];
                                // For an invalid segment id, the port property is set to an empty
                                // string instead of a copied value.
                                if (linesSegmentId.IsValid)
                                {
                                    if (PidDataLinksMng.HasProperty(objId, assetPropName))
                                    {
                                        var pVal = PidDataLinksMng.GetObjectProperty(linesSegmentId, propertyName, out var _);
                                        PidDataLinksMng.SetObjectProperty(objId, assetPropName, pVal);
                                    }
                                }
                                else
                                {
                                    if (PidDataLinksMng.HasProperty(objId, assetPropName))
                                        PidDataLinksMng.SetObjectProperty(objId, assetPropName, string.Empty);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception err)
            {
                Log.Error(err.Message, err);
                throw;
            }
        }
        #endregion
    }
}
