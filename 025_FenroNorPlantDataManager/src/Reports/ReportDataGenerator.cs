/*
 * Builds report tables from a report configuration's query by turning the query definition into a
 * multi-class data view over the project's P&ID or piping database. GetReportData checks the query
 * and calls GetQueryData, which hands off to GetQueryDataInternal. That method picks the database
 * by query type, builds the view through PrepareMultiClassDataView, reads its table and applies
 * the current project's pending value changes; GetQueryData then adds revision columns.
 * CreateQueryDataView runs the same view construction but returns the view without reading a
 * table.
 */
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Exceptions;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.AcPlant.DataViews;
using log4net;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantDataManager.Reports
{
  internal static class ReportDataGenerator
    {
        #region Properties

        /// <summary>
        /// Asks PlantToolLogger's helper for the logger on every access instead of holding it in a
        /// field.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return PlantToolLogger.LogHelper.Log();
            }
        }

        #endregion

        /// <summary>
        /// Returns a collection with at most one ReportData; it is empty when the configuration has
        /// no query or when the query type is a table source.
        /// </summary>
        internal static Collection<ReportData> GetReportData(ProjectManager prjMng, ReportConfiguration repConfig, bool useProjectData)
        {
            var reportDatas = new Collection<ReportData>();

            if (repConfig.Query == null)
            {
                return reportDatas;
            }

            var queryVariables = new FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils.PathVariables();

            if (repConfig.Query.QueryType.IsTableSource())
            {
                return reportDatas;
            }


            // GetQueryData can return null, for example for a query type other than PidInstrument
            // or PipingInstrument; that null table is still wrapped in a ReportData and added.
            var queryData = GetQueryData(prjMng, repConfig.Query, useProjectData);

                

                var reportData = new ReportData(queryData, queryVariables);

                reportDatas.Add(reportData);
            

            return reportDatas;
        }

        /// <summary>
        /// Gets the query data.
        /// </summary>
        /// <param name="prjMng">The project manager.</param>
        /// <param name="queryDef">The query definition.</param>
        /// <exception cref="PDMException"></exception>
        internal static PelberaDataTable GetQueryData(ProjectManager prjMng, QueryDefinition queryDef, bool useProjectData)
        {
            // Sanity check.
            if (queryDef == null)
            {
                // A null definition throws a PDMException with no message here, whereas
                // GetQueryDataInternal and CreateQueryDataView just return null for it.
                throw new PDMException();
            }

            PelberaDataTable queryData = null;

            if (!queryDef.QueryType.IsTableSource())
            {
                // Left null, so PrepareMultiClassDataView builds no document-id list for the view.
                Collection<DrawingFileProjectItem> dwgs = null;

                var qryData = GetQueryDataInternal(prjMng, queryDef, dwgs);

                if (qryData != null)
                {
                    queryData = qryData;
                }
            }

            if (queryData != null)
            {
                // Revision columns are added only to a table that exists, after the project
                // changes have been applied in GetQueryDataInternal.
                Revision.AddOldAndNewRevisionColumns(queryData);
            }

            return queryData;
        }

        /// <summary>
        /// Gets the query data from the project based on the given query definition.
        /// </summary>
        /// <param name="prjMng">The project manager.</param>
        /// <param name="queryDef">The query definition.</param>
        private static PelberaDataTable GetQueryDataInternal(ProjectManager prjMng, QueryDefinition queryDef, Collection<DrawingFileProjectItem> dwgs)
        {
            // Sanity check.
            PelberaDataTable queryData = null;

            // Returns null rather than throwing, so callers must handle a null table.
            if (queryDef == null)
            {
                return queryData;
            }

            try
            {
                // P&ID queries use PidDatabase without a null check, while piping queries skip the
                // build when PipingDatabase is null and leave the result null; any other query
                // type also yields null.
                if (queryDef.QueryType == QueryType.PidInstrument)
                {
                    var db = prjMng.PidDatabase;

                    queryData = PrepareMultiClassDataView(prjMng, queryDef, db, dwgs).GetDataTable();
                }
                else if (queryDef.QueryType == QueryType.PipingInstrument)
                {
                    var db = prjMng.PipingDatabase;

                    if (db != null)
                    {
                        queryData = PrepareMultiClassDataView(prjMng, queryDef, db, dwgs).GetDataTable();
                    }
                }

                // Get updated DynamicPropertyValue data
                if(queryData != null)
                    Manager.Instance.CurrentProject.ActivePart.ChangesManager.UpdateTableValues(queryData);
                
            }
            catch (AcPlantException ex)
            {
                // An AcPlantException from building the view, reading its table or applying the
                // changes is rewrapped as a PRException with the same message and the original as
                // inner exception; other exceptions pass through unchanged.
                throw new PRException(ex.Message, ex);
            }

            return queryData;
        }

        /// <summary>
        /// Copies the three object-type flags one by one into an int and casts it, so Placed plus
        /// GraphicalNotPlaced in the query becomes Placed plus GraphicalNotPlaced for the data
        /// view. Any other bits are dropped, and no matching flags gives 0.
        /// </summary>
        private static FenroNor.ElriTor.Enums.DataViewObjectType FromQueryObjectTypeToDataViewObjectType(ObjectTypeFlag objectTypeFlag)
        {
            var objectType = 0;

            // Class, if found, has been obtained from imported drawings.
            if ((objectTypeFlag & ObjectTypeFlag.Placed) == ObjectTypeFlag.Placed)
            {
                objectType |= (int)FenroNor.ElriTor.Enums.DataViewObjectType.Placed;
            }

            // Class definition for imported symbols would exist, but actual objects not necessarilly found.
            if ((objectTypeFlag & ObjectTypeFlag.NonGraphicalNotPlaced) == ObjectTypeFlag.NonGraphicalNotPlaced)
            {
                objectType |= (int)FenroNor.ElriTor.Enums.DataViewObjectType.NonGraphicalNotPlaced;
            }

            if ((objectTypeFlag & ObjectTypeFlag.GraphicalNotPlaced) == ObjectTypeFlag.GraphicalNotPlaced)
            {
                objectType |= (int)FenroNor.ElriTor.Enums.DataViewObjectType.GraphicalNotPlaced;
            }

            return (FenroNor.ElriTor.Enums.DataViewObjectType)objectType;
        }

        /// <summary>
        /// Returns the configured but unread view with no drawing filter; it returns null for a
        /// null definition, for an unhandled query type or when the piping database is missing.
        /// </summary>
        internal static MultiClassDataView CreateQueryDataView(ProjectManager prjMng, QueryDefinition queryDef)
        {
            if (queryDef == null)
            {
                return null;
            }

            if (queryDef.QueryType == QueryType.PidInstrument)
            {
                return PrepareMultiClassDataView(prjMng, queryDef, prjMng.PidDatabase, null);
            }
            else if (queryDef.QueryType == QueryType.PipingInstrument)
            {
                var db = prjMng.PipingDatabase;

                if (db != null)
                {
                    return PrepareMultiClassDataView(prjMng, queryDef, db, null);
                }
            }

            return null;
        }

        /// <summary>
        /// Translates the object-type flags, builds the view with the query's grouping options,
        /// then registers each query item's class and its columns. Failures from the Plant API are
        /// skipped per item or per column instead of aborting the whole view.
        /// </summary>
        internal static MultiClassDataView PrepareMultiClassDataView(ProjectManager prjMng, QueryDefinition qryDef, IDatabase_ db, Collection<DrawingFileProjectItem> dwgs)
        {
            var dataViewOType = FromQueryObjectTypeToDataViewObjectType(qryDef.ObjectTypeFlag);

            StringCollection docIds = null;

            // With drawings given, the view receives one id per drawing in collection order; with
            // null it receives null.
            if (dwgs != null)
            {
                docIds = new StringCollection();
                foreach (var dwg in dwgs)
                {
                    docIds.Add(dwg.Id);
                }
            }

            // The grouping flags and delimiters come straight from the query definition and
            // control whether pipe/signal line group rows and symbol rows are merged and how their
            // drawing numbers are joined.
            var queryDataView = new MultiClassDataView(db, docIds, false, dataViewOType, true, prjMng.NPOxUtils)
            {
                MergePipeAndSignalLineGroupRows = qryDef.GroupLineGroups,
                LineGroupDrawingNumberDelimiter = qryDef.LineGroupDrawingNumberDelimiter,
                MergeSymbolRows = qryDef.GroupSymbols,
                SymbolRowsDrawingNumberDelimiter = qryDef.SymbolDrawingNumberDelimiter
            };

            // Each item is handled inside its own try block, so one class that cannot be added
            // does not stop the others.
            foreach (var qDefItem in qryDef.Items)
            {
                // Add relations for this class.

                // For some reason, this class can not be found. Disregard this class definition.
                try
                {
                    // Without a query definition file the class is added by name only, with no
                    // related class definitions.
                    if (string.IsNullOrEmpty(qDefItem.QueryDefinitionFile))
                    {
                        queryDataView.AddClassDefinition(qDefItem.ClassName);
                    }
                    else
                    {
                        var appVersion = string.Empty;
                        // Picks the version suffix for the query file name from the configured CAD
                        // version. Any version not listed here throws, so a new version needs a
                        // case before its query files can be used.
                        switch (Manager.Instance.Settings.AutoCADVersion)
                        {
                            case PlantToolsCommon.AutoCADVersion.AC2009:
                                appVersion = "2009";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2010:
                                appVersion = "2010";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2011:
                                appVersion = "2011";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2012:
                                appVersion = "2012";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2013:
                                appVersion = "2013";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2014:
                                appVersion = "2014";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2015:
                                appVersion = "2015";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2016:
                                appVersion = "2016";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2017:
                                appVersion = "2017";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2018:
                                appVersion = "2018";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2019:
                                appVersion = "2019";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2020:
                                appVersion = "2020";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2021:
                                appVersion = "2021";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2022:
                                appVersion = "2022";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2023:
                                appVersion = "2023";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2024:
                                appVersion = "2024";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2025:
                                appVersion = "2025";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2026:
                                appVersion = "2026";
                                break;
                            case PlantToolsCommon.AutoCADVersion.AC2027:
                                appVersion = "2027";
                                break;
                            default:
                                // This PRException is not an AcPlantException, so the catch below
                                // does not handle it; it leaves the loop and the method, and no
                                // view is returned.
                                throw new PRException("Unknown AutoCAD version");
                        }

                        
                        var relDefs = new List<IClassDefinition>();

                        // Each related class is resolved through the project manager for the
                        // matching database; names that resolve to null are left out. For a query
                        // type other than the two handled, every related class is left out.
                        foreach (var relClass in qDefItem.RelatedClasses)
                        {
                            IClassDefinition classDef = null;

                            switch (qryDef.QueryType)
                            {
                                case QueryType.PidInstrument :
                                    classDef = prjMng.GetPidClassDefinition(relClass.ClassName);
                                    break;
                                case QueryType.PipingInstrument :
                                    classDef = prjMng.GetPipingClassDefinition(relClass.ClassName);
                                    break;
                            }

                            if(classDef != null)
                                relDefs.Add(classDef);
                        }

                        // The version is inserted before the last dot, so "Instruments.xml" with
                        // version "2018" becomes "Instruments2018.xml". The file name must contain
                        // a dot, because with -1 here Substring throws
                        // ArgumentOutOfRangeException, which the AcPlantException catch below does
                        // not handle.
                        var indexOfDot = qDefItem.QueryDefinitionFile.LastIndexOf(".");

                        var maxQdef = qDefItem.QueryDefinitionFile.Substring(0, indexOfDot) + appVersion +
                                      qDefItem.QueryDefinitionFile.Substring(indexOfDot);

                        queryDataView.AddClassDefinition(qDefItem.ClassName, maxQdef, relDefs);
                    }
                }
                catch (AcPlantException)
                {
                    // Skipping to the next item also skips adding any column infos for a class
                    // that was never registered.
                    continue;
                }

                // Document type based.
                foreach (var fi in qDefItem.ColumnInfosAsAcPlantCommon)
                {
                    try
                    {
                        // A column that the view rejects with an AcPlantException is dropped on
                        // its own, and the remaining columns of the class are still added.
                        queryDataView.AddColumnInfo(qDefItem.ClassName, fi);
                    }
                    catch (AcPlantException)
                    {
                    }
                }

                // Class specific.
                foreach (var qDefItemRelClass in qDefItem.RelatedClasses)
                {
                    foreach (var fi in qDefItemRelClass.ColumnInfosAsAcPlantCommon)
                    {
                        try
                        {
                            // Columns of related classes are registered under both the item's
                            // class name and the related class name, so they attach to that
                            // relation of the main class.
                            queryDataView.AddColumnInfo(qDefItem.ClassName, qDefItemRelClass.ClassName, fi);
                        }
                        catch (AcPlantException)
                        {
                        }
                    }
                }
            }
            // Only classes and columns are registered here; callers such as GetQueryDataInternal
            // read the rows through GetDataTable.
            return queryDataView;
        }

    }
}
