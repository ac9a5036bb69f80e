using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnIDObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using log4net;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantSpecDriven.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Linq;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Image = System.Drawing.Image;
using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;
using DataRow = System.Data.DataRow;

namespace FenroNor.PlantSpecDriven
{
    internal partial class SpecDrivenClassLink : ISpecLink, IBaseLink, IDisposable
    {
        /// <summary>
        /// Reports whether the pipe's port leads, directly or through parts attached to it, to
        /// equipment, by forwarding to IsPartConnectedWithOtherPart with its last flag set to true;
        /// the four out values are whatever that call assigns.
        /// </summary>
        private bool IsPipeConnectedWithAnEquipment(Document doc
            , ObjectId pipeObjId
            , Port port
            , out ObjectId p3dFlangeObjId
            , out ObjectId p3dEqObjId
            , out Port p3dEqPort
            , out ObjectId p3MainObjectId)
        {
            p3dFlangeObjId = ObjectId.Null;
            p3dEqObjId = ObjectId.Null;
            p3dEqPort = null;
            p3MainObjectId = ObjectId.Null;

            // Check if connected part or any part connected to it is an equipment. If found also get the eq port to which the pipe port is connected
            return IsPartConnectedWithOtherPart(doc, pipeObjId, port, out p3dFlangeObjId, out p3dEqObjId, out p3dEqPort, out p3MainObjectId, true);
        }

        /// <summary>
        /// Runs a SELECT against an external data source and returns a private copy of the result,
        /// or null when the query cannot be answered. Every caller gets a Copy of the cached table,
        /// so callers such as GenerateCatalogDataInternal can add columns and fill rows without
        /// altering the cached entry. tableColumnsUsed maps table names to the columns the query
        /// reads and is used only to reduce a failing query.
        /// </summary>
        private DataTable GetDataTable(ExternalDataSource extDs, string sqlSelect, Dictionary<string, List<string>> tableColumnsUsed)
        {
            DataTable dataTable = null;
            try
            {
                // Example: a source at path P and the query text Q give the key "P:Q", so the same
                // query against another catalog file gets its own entry.
                string key = $"{extDs.Path}:{sqlSelect}";
                if (_catalogDataCache.ContainsKey(key))
                {
                    // A hit returns a copy of the cached table without querying the data source or
                    // running the eviction step.
                    dataTable = _catalogDataCache[key].Copy();
                }
                else
                {
                    try
                    {
                        // On a cache miss the query goes to the data source; an exception here
                        // starts the reduction path below instead of failing the call.
                        dataTable = extDs.GetData(sqlSelect);
                    }
                    catch (Exception dataTableEx)
                    {
                        // Without a table/column map the failing query cannot be reduced, so only
                        // the error is logged and dataTable stays null.
                        if (tableColumnsUsed != null)
                        {
                            foreach (var tableColumn in tableColumnsUsed)
                            {
                                // When spec synchronization is enabled in the shared settings, the
                                // class table is synchronized first, and the column list on the
                                // next line is read after that synchronization.
                                if (SettingsManager.Instance.PSDSharedSettings.Synchronize.SyncSpec) _specDrivenLinkConfig.SyncSpec_Classes(extDs.Path, tableColumn.Key);
                                var tableColumns = extDs.GetTableColumns(tableColumn.Key, true);
                                if (tableColumns != null)
                                {
                                    foreach (var column in tableColumn.Value)
                                    {
                                        // Each column that the query expects but the table lacks
                                        // is reported and stripped from the SQL text.
                                        if (tableColumns.Contains(column) == false)
                                        {
                                            // The path|table|column key lets each missing column
                                            // be written to the log and the command line once, for
                                            // as long as that key stays in _shownError.
                                            string shownItem = $"{extDs.Path}|{tableColumn.Key}|{column}";
                                            if (!_shownError.Contains(shownItem)) //in caz ca nu ar exista coloana <column> in tabela <tableColumn.Key>
                                            {
                                                Log.Error($"{dataTableEx.Message}: <{extDs.Path}>, <{column}> missing in <{tableColumn.Key}>");
                                                AcPlant.EditorHelper.WriteLine($"\"{column}\" missing in table \"{tableColumn.Key}\" ({extDs.Path})");
                                                if (!_shownError.Contains(shownItem)) _shownError.Add(shownItem);
                                                // The decorated table.column reference is removed
                                                // first with its leading comma and then bare.
                                                // Example, ignoring whatever decoration
                                                // DecorateDbEntityName adds: in the list
                                                // "T.A,T.B,T.C" with B missing, removing ",T.B"
                                                // leaves "T.A,T.C".
                                                var toRemove = extDs.DecorateDbEntityName(tableColumn.Key) + "." + extDs.DecorateDbEntityName(column);
                                                var bToRemove = "," + toRemove;
                                                sqlSelect = sqlSelect.Replace(bToRemove, string.Empty).Replace(toRemove, string.Empty);
                                            }
                                        }
                                    }
                                }
                            }
                            // The reduced query is tried once; if it still fails, the error is
                            // logged with the first exception attached and dataTable stays null.
                            try
                            {
                                dataTable = extDs.GetData(sqlSelect);
                            }
                            catch (Exception ex1)
                            {
                                Log.Error($"{ex1.Message}: <{extDs.Path}>, <{sqlSelect}>", dataTableEx);
                            }
                        }
                        else
                        {
                            Log.Error($"{dataTableEx.Message}: <{extDs.Path}>, <{sqlSelect}>", dataTableEx);
                        }
                    }

                    // Bounds the cache: once it holds more than 1000 tables, one entry, the first
                    // that the dictionary enumeration yields, is disposed and removed before the
                    // new one is added.
                    if (_catalogDataCache.Count > 1000)
                    {
                        foreach (var item in _catalogDataCache)
                        {
                            try
                            {
                                item.Value.Dispose();
                                _catalogDataCache.Remove(item.Key);
                                // Leaving the loop right after Remove means the dictionary is not
                                // enumerated again after it changed; an entry whose Dispose throws
                                // is passed over and the next one is tried.
                                break;
                            }
                            catch (Exception) { }
                        }
                    }

                    // The entry is stored under the key built from the original query text, so a
                    // query that needed columns stripped is answered from the cache the next time.
                    // The cache keeps its own copy, separate from the table returned. If the query
                    // could not be answered, dataTable is null here, the Copy call throws, and the
                    // outer catch turns that into a null result with nothing cached.
                    _catalogDataCache.Add(key, dataTable.Copy());
                }

                return dataTable;
            }
            catch (Exception ex)
            {
                // Any exception that reaches here is logged at debug level only, and the caller
                // receives null.
                Log.Debug(ex.Message, ex);
                dataTable = null;
                return dataTable;
            }
        }

        /// <summary>
        /// Generates an external data table using a specified (spec, class) pair.
        /// </summary>
        private DataTable GenerateCatalogDataInternal(string specName, ExternalDataSource extDs, PlantObjectId plantObjectId, bool useHighestSizeForReducers, out string userDisplayedFilter)
        {
            // The returned table holds the queried catalog columns plus PartPnPClassName, Image,
            // an optional formatted nominal diameter column and per-port columns, and it is either
            // the full table or a row-filtered copy of it.
            userDisplayedFilter = null;
            DataTable catalogDataTable = null;

            var sqlEngineeringItems = PrepareEngineeringItemsTableQuery(extDs, plantObjectId, useHighestSizeForReducers, out userDisplayedFilter, out Dictionary<string, List<string>> tableColumnsUsed);
            // An empty query from the builder, or a null result from GetDataTable, means nothing
            // can be listed for this object, so the method returns null.
            if (string.IsNullOrEmpty(sqlEngineeringItems)) return null;

            catalogDataTable = GetDataTable(extDs, sqlEngineeringItems, tableColumnsUsed);
            if (catalogDataTable == null) return null;
            // GetDataTable hands back a copy, so the columns added here do not reach the cached
            // table.
            DataColumn classNameColumn = new DataColumn("PartPnPClassName", typeof(string));
            catalogDataTable.Columns.Add(classNameColumn);
            DataColumn imageColumn = new DataColumn("Image", typeof(Image)); //Using an array of bytes(byte[]) is not good. 
            catalogDataTable.Columns.Add(imageColumn);
            // Images are generated only when the configured image source column is present in the
            // query result; otherwise the Image column stays empty in every row.
            bool keepImageSource = catalogDataTable.Columns.Contains(_specDrivenLinkConfig.ImageSettings.ImageExternalColumnName);
            // Name of the string column that holds the nominal diameter with its unit; it is added
            // only when both NominalDiameter and NominalUnit came back from the query and the name
            // is not already a result column.
            string nominalDiameterAssembledColumnName = SpecDrivenLinkConfiguration.AssembleColumnName("NominalDiameter", true);
            if (catalogDataTable.Columns.Contains("NominalDiameter") && catalogDataTable.Columns.Contains("NominalUnit"))
            {
                // For Nominal diameter add alias column
                if (!catalogDataTable.Columns.Contains(nominalDiameterAssembledColumnName))
                {
                    DataColumn nominalDiameterColumn = new DataColumn(nominalDiameterAssembledColumnName, typeof(string));
                    catalogDataTable.Columns.Add(nominalDiameterColumn);
                }
            }
            // Columns of the Port table, read so that each mapped port column gets the same data
            // type as its source; mapped columns missing from the Port table get no column here.
            var portColumns = extDs.GetTableColumns("Port", false);
            foreach (var mappedPortColumn in _specDrivenLinkConfig.MappedPortColumns)
            {
                if (mappedPortColumn.MappedColumns.Count == 0) continue;
                foreach (var mappedColumn in mappedPortColumn.MappedColumns)
                {
                    if (portColumns.Contains(mappedColumn.ExternalColumn) == false) continue;
                    ColumnDescriptor portColumn = portColumns[mappedColumn.ExternalColumn];
                    if (portColumn != null)
                    {
                        // One column per mapped port and external column, named by
                        // AssemblePortColumnName; a mapped NominalDiameter also gets a unit column
                        // and a string display column (the true flag), like the part-level
                        // diameter columns.
                        DataColumn portDataColumn = new DataColumn(SpecDrivenLinkConfiguration.AssemblePortColumnName(mappedPortColumn.PortName, mappedColumn.ExternalColumn, false), portColumn.DataType);
                        catalogDataTable.Columns.Add(portDataColumn);
                        if (mappedColumn.ExternalColumn.Equals("NominalDiameter") ==true)
                        {
                            DataColumn nominalDiameterUnitColumn = new DataColumn(SpecDrivenLinkConfiguration.AssemblePortColumnName(mappedPortColumn.PortName, "NominalUnit", false), typeof(string));
                            catalogDataTable.Columns.Add(nominalDiameterUnitColumn);
                            DataColumn nominalDiameterStringColumn = new DataColumn(SpecDrivenLinkConfiguration.AssemblePortColumnName(mappedPortColumn.PortName, mappedColumn.ExternalColumn, true), typeof(string));
                            catalogDataTable.Columns.Add(nominalDiameterStringColumn);
                        }
                    }
                }
            }
            // Second pass fills the added columns row by row; a row whose PnPID does not parse as
            // an integer is reported, keeps its added columns empty, and stays in the table.
            foreach (DataRow dataRow in catalogDataTable.Rows)
            {
                if (dataRow["PnPID"] != null)
                {
                    int pnpId; if (int.TryParse(dataRow["PnPID"].ToString(), out pnpId) == false)
                    {
                        AcPlant.EditorHelper.WriteMessage("Failed to convert value to int:" + dataRow["PnPID"]);
                        Log.Info("Failed to convert value to int:" + dataRow["PnPID"]);
                        continue;
                    }
                    // The part's class name is looked up in the data source by its integer id.
                    dataRow["PartPnPClassName"] = GetPartClassName(extDs, pnpId);
                    if (dataRow.Table.Columns.Contains(nominalDiameterAssembledColumnName) && dataRow["NominalUnit"] != DBNull.Value && dataRow["NominalDiameter"] != DBNull.Value) //Add formatted NominalDiameter:NominalUnit column as string. It helps connectors 
                    {
                        // Rows with an empty NominalUnit or NominalDiameter are skipped here and
                        // keep a null display string.
                        string nominalUnit = ((string)dataRow["NominalUnit"]);
                        double diameterDouble = Convert.ToDouble(dataRow["NominalDiameter"]);
                        var diameter = new NominalDiameter(nominalUnit, diameterDouble);
                        // Because && binds tighter than ||, the test reads (mixed-metric or inch
                        // project and unit mm) or (metric project and unit in). Example: a row
                        // with 50 and "mm" in an inch project gets its alternative diameter before
                        // formatting, while the same row in a metric project keeps its own value.
                        if (((PipingProjectPartMng.IsProjectUnitsTypeMixedMetric) || PipingProjectPartMng.IsProjectUnitsTypeInch) && nominalUnit.Equals("mm", StringComparison.InvariantCultureIgnoreCase)
                            || (PipingProjectPartMng.IsProjectUnitsTypeMetric) && nominalUnit.Equals("in", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Diameter should be converted
                            diameter = diameter.GetAlternativeND(null);
                        }
                        // ToDisplayString(null) gives the diameter and its unit as one string,
                        // which is what the assembled column holds for each row that has both
                        // values.
                        dataRow[nominalDiameterAssembledColumnName] = diameter.ToDisplayString(null);
                    }

                    // Port values are fetched only for ports that have mapped columns and that
                    // UsePortForFilteringCatalogData accepts for this object; the columns of other
                    // ports were still added above and stay empty.
                    foreach (PortColumnInfo mappedPortColumn in _specDrivenLinkConfig.MappedPortColumns)
                    {
                        if (mappedPortColumn.MappedColumns.Count == 0) continue;
                        if (!UsePortForFilteringCatalogData(plantObjectId, mappedPortColumn)) continue;
                        //sql query for port of the current part
                        var sqlPort = GeneratePortQuery(extDs, mappedPortColumn, pnpId);
                        // Each port query goes through the same cache, keyed by its SQL text, so
                        // repeated parts and repeated calls reuse earlier results.
                        var portDataTable = GetDataTable(extDs, sqlPort, tableColumnsUsed);
                        if (portDataTable.Rows.Count > 0)
                        {
                            // Only the first returned port row is used; when the query returns no
                            // rows, the port columns of this part stay empty.
                            var portRow = portDataTable.Rows[0];
                            foreach (LinkedPortColumnInfo mappedColumn in mappedPortColumn.MappedColumns)
                            {
                                string mappedPortColumnName = SpecDrivenLinkConfiguration.AssemblePortColumnName(mappedPortColumn.PortName, mappedColumn.ExternalColumn, false);
                                var portCollItemValue = portRow[mappedColumn.ExternalColumn];
                                dataRow[mappedPortColumnName] = portCollItemValue;

                                if (mappedColumn.ExternalColumn.Equals("NominalDiameter") == true)
                                {
                                    string nominalDiameterUnitColumn = SpecDrivenLinkConfiguration.AssemblePortColumnName(mappedPortColumn.PortName, "NominalUnit", false);
                                    // The port's NominalUnit is copied next to its diameter, and
                                    // the diameter is then converted and formatted under the same
                                    // unit rule as the part-level column.
                                    string unit = (string)portRow["NominalUnit"];
                                    dataRow[nominalDiameterUnitColumn] = unit;
                                    double diameterDouble = Convert.ToDouble(portCollItemValue);
                                    var diameter = new NominalDiameter(unit, diameterDouble);
                                    if (((PipingProjectPartMng.IsProjectUnitsTypeMixedMetric) 
                                        || PipingProjectPartMng.IsProjectUnitsTypeInch) 
                                        && unit.Equals("mm", StringComparison.InvariantCultureIgnoreCase)
                                        || (PipingProjectPartMng.IsProjectUnitsTypeMetric) 
                                        && unit.Equals("in", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        // Diameter should be converted
                                        diameter = diameter.GetAlternativeND(null);
                                    }
                                    string nominalDiameterAssembledColumStringPortColumn = SpecDrivenLinkConfiguration.AssemblePortColumnName(mappedPortColumn.PortName, mappedColumn.ExternalColumn, true);
                                    dataRow[nominalDiameterAssembledColumStringPortColumn] = diameter.ToDisplayString(null);
                                }
                            }
                        }
                    }

                    // The image is looked up by the value in the configured source column;
                    // GeneratePartImage returns the empty image resource rather than null when
                    // nothing is found.
                    if (keepImageSource) dataRow["Image"] = GeneratePartImage(dataRow[_specDrivenLinkConfig.ImageSettings.ImageExternalColumnName]);
                }
            }

            // The port filter is built from catalogDataTable after the row loop, so the values
            // written above are available to it.
            var portsFilter = CreateFilterForPorts(plantObjectId, catalogDataTable, !useHighestSizeForReducers);
            // Daca exista filtru de port aplica filtrul
            if (!string.IsNullOrWhiteSpace(portsFilter))
            {
                // The port filter is added to the displayed filter only when one already exists;
                // without display text the filter still applies, but the user-facing text stays
                // empty. Example: "A" and a port filter "B" become "A and B".
                if (!string.IsNullOrWhiteSpace(userDisplayedFilter))
                {
                    userDisplayedFilter = string.Format("{0} and {1}", userDisplayedFilter, portsFilter);
                }
                // DataView.ToTable copies only the rows that match RowFilter into a new table with
                // the same columns, and that new table is returned.
                return new DataView(catalogDataTable) { RowFilter = portsFilter }.ToTable();
            }
            else
            {
                return catalogDataTable;
            }
        }

        /// <summary>
        /// Generates a part image using the part DWG filename (script name)
        /// </summary>
        private Image GeneratePartImage(object partScriptName)
        {
            // Found images are cached under the string form of the script name, and cache hits
            // return before any lookup; misses are not cached, so an unknown name is looked up
            // again on every call and then gets the empty image.
            Image image = null;
            if (partScriptName != null)
            {
                try
                {
                    string key = partScriptName.ToString();
                    if (_partImageCache.ContainsKey(key))
                    {
                        return _partImageCache[key];
                    }
                    // Lookup order: the full name, then the text before the first underscore,
                    // then, for names whose first part ends in six numeric characters, that part
                    // with its last three characters set to zero, first with the underscore suffix
                    // and then without it.
                    image = TryGetImage(key, _specDrivenLinkConfig.ImageSettings.ImageSize);

                    if (image == null)
                    {
                        // A split happens only when the underscore comes after the first
                        // character; a name with a leading underscore or with none keeps first as
                        // the whole name and second as null.
                        int index = key.IndexOf("_");

                        string first = key;
                        string second = null;

                        if (index > 0)
                        {
                            first = key.Substring(0, index);
                            second = key.Substring(index + 1);

                            image = TryGetImage(first, _specDrivenLinkConfig.ImageSettings.ImageSize);
                        }


                        if (image == null) // needed for Valves, because they all use the same icon 
                        {
                            bool canCorrect = false;

                            // The correction needs at least six characters, and the last six must
                            // all be numeric. Example: "ABC123456_X" fails as a whole and as
                            // "ABC123456", so first becomes "ABC123000", and "ABC123000_X" is
                            // tried and then "ABC123000".
                            if (first.Length > 5)
                            {
                                canCorrect = true;
                                for (int i = 0; i < 6; i++)
                                {
                                    if (!Char.IsNumber(first, first.Length - 1 - i))
                                    {
                                        canCorrect = false;
                                        break;
                                    }
                                }
                            }

                            if (canCorrect)
                            {
                                char[] array = first.ToCharArray();
                                array[first.Length - 1] = '0';
                                array[first.Length - 2] = '0';
                                array[first.Length - 3] = '0';

                                first = new string(array);

                                if (!string.IsNullOrEmpty(second))
                                {
                                    image = TryGetImage(string.Format("{0}_{1}", first, second), _specDrivenLinkConfig.ImageSettings.ImageSize);
                                }

                                if (image == null)
                                {
                                    image = TryGetImage(first, _specDrivenLinkConfig.ImageSettings.ImageSize);
                                }
                            }
                        }
                    }
                    if (image != null)
                    {
                        // Only the requested key is cached, so a hit through one of the fallback
                        // names is stored under the full script name that was asked for.
                        _partImageCache[key] = image;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged, and the method goes on to return the empty image.
                    Log.Error("[GeneratePartImage] - ex", ex);
                }
            }

            if (image == null)
            {
                // Callers always get an image: the empty 32 image resource is returned when
                // nothing was found.
                return PlantToolsResources.EmptyImage32;
            }
            else
            {
                return image;
            }
        }

        /// <summary>
        /// Checked once: the first read tests whether ImageGroup.DefaultImagePath exists and stores
        /// the answer in _hasPSDDefaultImagePath, and later reads return that stored value, so the
        /// result is never null.
        /// </summary>
        public static bool? HasPSDDefaultImagePath
        {
            get
            {
                if (_hasPSDDefaultImagePath == null)
                {
                    _hasPSDDefaultImagePath = Directory.Exists(ImageGroup.DefaultImagePath);
                }
                return _hasPSDDefaultImagePath;
            }
        }

        /// <summary>
        /// Try to get an image for a Spec/Class member knowing its ScriptName
        /// </summary>
        /// <param name="scriptName">Script name of DWG image</param>
        /// <param name="imageSize">Size of image</param>
        public static Image TryGetImage(string scriptName, string imageSize)
        {
            // Maps the configured size text to an adapter image type: "32" and "64" go to the 2D
            // icons, "200" and "640" to the 3D previews, "dim" in any letter case to the 640
            // preview, and anything else to undefined. A null size reaches the default branch,
            // where the Equals call throws and the catch returns null.
            try
            {
                PnP3dContentAdapter.imageType imageType;
                switch (imageSize)
                {
                    case "32":
                        imageType = PnP3dContentAdapter.imageType.twoD32;
                        break;
                    case "64":
                        imageType = PnP3dContentAdapter.imageType.twoD64;
                        break;
                    case "200":
                        imageType = PnP3dContentAdapter.imageType.threeDPreview200;
                        break;
                    case "640":
                        imageType = PnP3dContentAdapter.imageType.threeDPreview640;
                        break;
                    default:
                        if (imageSize.Equals("dim", StringComparison.InvariantCultureIgnoreCase))
                        {
                            imageType = PnP3dContentAdapter.imageType.threeDPreview640;
                        }
                        else
                        {
                            imageType = PnP3dContentAdapter.imageType.undefined;
                        }
                        break;
                }
                return TryGetImage(scriptName, imageType);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static Image TryGetImage(string scriptName, ImageType imageType)
        {
            // Same mapping for the ImageType enum: DimImage uses the 640 preview, and any value
            // not listed becomes undefined, which the adapter-level overload treats as size 32
            // when it falls back to files.
            PnP3dContentAdapter.imageType imageTypePnP3D;
            switch (imageType)
            {
                case ImageType.Image_32:
                    imageTypePnP3D = PnP3dContentAdapter.imageType.twoD32;
                    break;
                case ImageType.Image_64:
                    imageTypePnP3D = PnP3dContentAdapter.imageType.twoD64;
                    break;
                case ImageType.Image_200:
                    imageTypePnP3D = PnP3dContentAdapter.imageType.threeDPreview200;
                    break;
                case ImageType.DimImage:
                    imageTypePnP3D = PnP3dContentAdapter.imageType.threeDPreview640;
                    break;
                default:
                    imageTypePnP3D = PnP3dContentAdapter.imageType.undefined;
                    break;
            }
            return TryGetImage(scriptName, imageTypePnP3D);
        }

        /// <summary>
        /// One adapter is created on first use and is shared by all TryGetImage calls for the rest
        /// of the process.
        /// </summary>
        public static PnP3dACPAdapter Pnp3dACPAdapter
        {
            get
            {
                if (_pnp3dACPAdapter == null)
                {
                    _pnp3dACPAdapter = new PnP3dACPAdapter();
                }
                return _pnp3dACPAdapter;
            }
        }

        public static Image TryGetImage(string scriptName, PnP3dContentAdapter.imageType imageType)
        {
            // Returns null for a blank script name. Otherwise the content adapter is asked first,
            // and its exceptions are ignored, so a failure there moves on to the file fallback.
            Image image = null;
            string imageSizeStr = null;
            string pathForImage = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(scriptName)) 
                {
                    try
                    {
                        var pnp3dACPAdapter = SpecDrivenClassLink.Pnp3dACPAdapter;
                        image = pnp3dACPAdapter.getImage(scriptName, imageType);
                    }
                    catch (Exception)
                    {
                    }
                    // The file fallback runs only when the default image folder exists and the
                    // adapter gave nothing; it looks for scriptName_size.png in that folder, using
                    // 32 for undefined types. Example: "VALVE1" with the 64 type looks for
                    // VALVE1_64.png.
                    if (HasPSDDefaultImagePath.Value && image == null)
                    {
                        switch (imageType)
                        {
                            case PnP3dContentAdapter.imageType.twoD32:
                                imageSizeStr = "32";
                                break;
                            case PnP3dContentAdapter.imageType.twoD64:
                                imageSizeStr = "64";
                                break;
                            case PnP3dContentAdapter.imageType.threeDPreview200:
                                imageSizeStr = "200";
                                break;
                            case PnP3dContentAdapter.imageType.threeDPreview640:
                                imageSizeStr = "640";
                                break;
                            default:
                                imageSizeStr = "32";
                                break;
                        }
                        pathForImage = Path.Combine(ImageGroup.DefaultImagePath, scriptName + "_" + imageSizeStr + ".png");
                        if (File.Exists(pathForImage))
                        {
                            image = Image.FromFile(pathForImage);
                        }
                    }
                }
                return image;
            }
            catch (Exception ex)
            {
                // Errors while building the path or loading the file are logged with every value
                // known so far, and whatever image was already obtained, possibly null, is
                // returned.
                Log.Error($"<{scriptName}>, <{imageType}>, <{imageSizeStr}>, <{pathForImage}>", ex);
                return image;
            }
        }

        /// <summary>
        /// For each given segment breaker that separates two line segments, compares the configured
        /// attribute-flow properties of the incoming and outgoing segment. On any difference it
        /// asks the user which side's values to take and records the choice as MergedLinesInfo
        /// entries. Nothing happens once this link is disposed, when attribute flow is off, or when
        /// it is not set to run on segment breaker deletion.
        /// </summary>
        private void ProcessSegmentBreakersAboutToBeErased(Document doc, List<Asset> segmentBreakers)
        {
            if (IsDisposed == true)
            {
                return;
            }

            // Attribute flow shouldn't be performed if it is disabled
            if (!LinkConfig.AttributeFlowSettings.AttributeFlowEnabled || !LinkConfig.AttributeFlowSettings.TriggerAttributeFlowWhenDeletingSegmentBreakers)
            {
                return;
            }

            // Tolerance for line points
            double tolerance = 0.0001;
            // AutoCAD's Tolerance takes the vector tolerance first and the point tolerance second,
            // so attachment points match line segments within 0.0001 drawing units, the same
            // distance used in the one-point case below.
            var lineTolerance = new Tolerance(1e-12, tolerance);

            foreach (var sb in segmentBreakers)
            {
                // Breakers touching fewer than two line segments have no in/out pair to compare.
                if (sb.LineSegmentIds.Count < 2)
                {
                    continue;
                }

                // Differences are gathered per breaker, keyed by property name, in two
                // dictionaries that always receive the same keys.
                Dictionary<string, string> valuesIn = [];
                Dictionary<string, string> valuesOut = [];
                ObjectId lineSegmentInId = ObjectId.Null;
                ObjectId lineSegmentOutId = ObjectId.Null;

                // Old Segment Breakers (before PR2 - 15.1) are inline and have only two line segments and one attachment point
                if (LinkConfig.AttributeFlowSettings.AttributeFlowEnabled == true
                    && LinkConfig != null
                    && LinkConfig.AttributeFlowSettings.AttributeFlowProperties != null
                    && LinkConfig.AttributeFlowSettings.AttributeFlowProperties.Count > 0)
                {
                    // With one attachment point, the incoming segment is the first whose end point
                    // lies on it and the outgoing segment is the first whose start point lies on
                    // it, so segment direction decides which side is in and which is out.
                    if (sb.AttachmentPoints.Count == 1)
                    {
                        // Needed for BACK_TO_BACK segment breaker
                        using (var transaction = doc.TransactionManager.StartTransaction())
                        {
                            foreach (ObjectId id in sb.LineSegmentIds)
                            {
                                var lineSegment = transaction.GetObject(id, OpenMode.ForRead) as LineSegment;
                                if (lineSegment != null && PnIdObjectUtils.ArePointsEqual(lineSegment.EndPoint, sb.AttachmentPoints[0], tolerance))
                                {
                                    lineSegmentInId = id;
                                    break;
                                }
                            }
                            foreach (ObjectId id in sb.LineSegmentIds)
                            {
                                var lineSegment = transaction.GetObject(id, OpenMode.ForRead) as LineSegment;
                                if (lineSegment != null && PnIdObjectUtils.ArePointsEqual(lineSegment.StartPoint, sb.AttachmentPoints[0], tolerance))
                                {
                                    lineSegmentOutId = id;
                                    break;
                                }
                            }
                        }
                    }
                    else if (sb.AttachmentPoints.Count >= 2)
                    {
                        // Needed for SWING_SINGLE and SWING_TO_SWING segment breaker
                        lineSegmentInId = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(doc, sb.ObjectId, sb.AttachmentPoints[0], lineTolerance);
                        // With two or more points, only the first two are used: the segment at the
                        // first point is taken as incoming and the one at the second as outgoing.
                        lineSegmentOutId = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(doc, sb.ObjectId, sb.AttachmentPoints[1], lineTolerance);
                    }

                    // A breaker is skipped when either side was not found or both sides resolve to
                    // the same segment, since there is no pair to compare.
                    if (lineSegmentInId.IsNull || lineSegmentOutId.IsNull || lineSegmentInId == lineSegmentOutId)
                    {
                        continue;
                    }

                    // Check all attribute flow properties
                    foreach (var property in LinkConfig.AttributeFlowSettings.AttributeFlowProperties)
                    {
                        PnPRow row;

                        // Values are compared with string.Equals, which is ordinal and
                        // case-sensitive and treats two nulls as equal; only differing properties
                        // are recorded.
                        var valueIn = PidDataLinksMng.GetObjectProperty(lineSegmentInId, property.PropertyName, out row);
                        var valueOut = PidDataLinksMng.GetObjectProperty(lineSegmentOutId, property.PropertyName, out row);

                        if (!string.Equals(valueIn, valueOut))
                        {
                            valuesIn[property.PropertyName] = valueIn;
                            valuesOut[property.PropertyName] = valueOut;
                        }
                    }

                    // If there are mismatches show the user the warning this attribute mismatch will produce
                    if (valuesIn.Count > 0)
                    {
                        // The tags of both segments appear in the button captions so that the user
                        // can tell the two lines apart.
                        var tagIn = PidDataLinksMng.GetObjectProperty(lineSegmentInId, "Tag", out _);
                        var tagOut = PidDataLinksMng.GetObjectProperty(lineSegmentOutId, "Tag", out _);

                        System.Windows.Forms.IWin32Window winHandle = null; // can be use to sent custom window which will be used if must be in the foreground
                        string applicationName = PlantToolsResources.ApplicationPSD_Name;
                        string mainInstruction = PlantToolsResources.PropertyMismatch_mainInstruction;
                        string content = PlantToolsResources.PropertyMismatch_content; //use the base content message for warning
                        var icons = GenericDialogIcons.Warning; //the default icon is warning
                        // Each of the two button captions built next has a heading line, a line
                        // naming the segment tag, and one line per differing property as display
                        // name and value, with display names taken from the PipeLines class.
                        string expandedInfo = string.Join(Environment.NewLine, [PlantToolsResources.PropertyMismatch_expandedInfo_line0, PlantToolsResources.PropertyMismatch_expandedInfo_line1]);
                        string taskButtons = PlantToolsResources.PropertyMismatch_taskButtons0_line0;
                        string taskButtons2 = string.Format(PlantToolsResources.PropertyMismatch_taskButtons0_line1, tagIn);
                        List<string> taskButtons_In = [taskButtons, taskButtons2];
                        // Show all properties that will change
                        foreach (var valIn in valuesIn)
                        {
                            string taskFieldDisplayName = PidProjectPartMng.GetClassPropertyDisplayName("PipeLines", valIn.Key);
                            taskButtons_In.Add(taskFieldDisplayName + ": " + valIn.Value);
                        }
                        string taskButtonsIn = string.Join(Environment.NewLine, taskButtons_In);

                        string taskButtonsOut_0 = PlantToolsResources.PropertyMismatch_taskButtons1_line0;
                        string taskButtonsOut_1 = string.Format(PlantToolsResources.PropertyMismatch_taskButtons1_line1, tagOut);
                        List<string> taskButtonsOut = [taskButtonsOut_0, taskButtonsOut_1];
                        // Show all properties that will change
                        foreach (var valOut in valuesOut)
                        {
                            string taskFieldDisplayName = PidProjectPartMng.GetClassPropertyDisplayName("PipeLines", valOut.Key);
                            taskButtonsOut.Add(taskFieldDisplayName + ": " + valOut.Value);
                        }
                        string taskButtonsOutStr = string.Join(Environment.NewLine, taskButtonsOut);

                        // The captions are joined with "|", incoming first; the checks below treat
                        // result 0 as the incoming choice and 1 as the outgoing one.
                        string taskButtonsJoined = string.Join("|", [taskButtonsIn, taskButtonsOutStr]);
                        int selectedButtonIndex = 0;
                        ObjectIdCollection lineSegIdCol = null;

                        int selectedButton = GenericDialog.ShowTaskBox(949, -1,
                                                                           winHandle, applicationName,
                                                                           mainInstruction, content, icons, expandedInfo
                                                                               , null
                                                                               , GenericDialogIcons.WhatSHelpBlue
                                                                           , false, taskButtonsJoined,
                                                                           selectedButtonIndex, false, SkipReminderFlagDefinition.SkipReminderFlag.None, false, null, true);

                        lineSegIdCol = [lineSegmentInId, lineSegmentOutId];

                        // Store lines info in local list to allow PCF generation again if user chose Part IN or Part OUT
                        if (selectedButton == 0)
                        {
                            // Incoming chosen: each entry holds both segment ids, the property
                            // name, the incoming value as the chosen one and the outgoing value as
                            // the other. Any result other than 0 or 1 queues nothing.
                            foreach (var val in valuesIn)
                            {
                                _linesToUpdateAfterSegmentBreakerDeletion.Add(new MergedLinesInfo(lineSegIdCol, val.Key, val.Value, valuesOut[val.Key]));
                            }
                        }
                        else if (selectedButton == 1)
                        {
                            foreach (var valOut in valuesOut)
                            {
                                // In the outgoing case, the chosen value is taken from valuesOut
                                // and the other value from valuesIn.
                                _linesToUpdateAfterSegmentBreakerDeletion.Add(new MergedLinesInfo(lineSegIdCol, valOut.Key, valOut.Value, valuesIn[valOut.Key]));
                            }
                        }

                        // Called after every dialog that was shown, whatever button was picked.
                        PropertyMismatchDialogOverride.Enable();
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a stored identifier string to a plant object id through the P&amp;ID data
        /// links; an empty string, or an id that no row matches, yields PlantObjectId.Null. Lookup
        /// errors are logged and rethrown, so callers must handle them.
        /// </summary>
        private PlantObjectId ParsePnPID(string value)
        {
            PlantObjectId plantObjectId = PlantObjectId.Null;
            try
            {
                if (!string.IsNullOrEmpty(value))
                {
                    int rowId;  // Attribute existing with value, but point to a record that not exist anymore
                    bool isValidProperty;
                    // A row id of -1 or lower means no current row matched, and the result stays
                    // the null id.
                    rowId = PSDUtils.GetPnIdRowIdFromPetGuid(PidDataLinksMng, value, out isValidProperty);
                    if (rowId > -1)
                    {
                        plantObjectId = PidProjectPartMng.DataLinksManager.RowIdToPlantObjectId(rowId);
                    }
                }
                else
                {
                    plantObjectId = PlantObjectId.Null;
                }
                return plantObjectId;
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
                throw;
            }
        }
    }
}
