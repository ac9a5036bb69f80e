/*
 * Checks every placed P3D object in the current project against the active spec, equipment and
 * nozzle config links and gathers the inconsistencies they report. CheckWholeProject collects the
 * row ids by category and passes each list to CheckRowIds with only the links that apply to that
 * category. One running count is passed by reference through all the calls, so progress advances
 * from 1 to the grand total. Errors for a single row or link are logged and skipped. An error in
 * the outer method is logged and returns whatever was gathered up to that point.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;

using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;

using log4net;

using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;

using System;
using System.Collections.Generic;


namespace FenroNor.PlantSpecDriven
{
    internal static class PsdInconsistencyService
    {
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Scans every placed P3D part (pipe line groups, pipe-run components, fasteners, equipment
        /// and nozzles) and collects its inconsistencies against the project's spec, equipment and nozzle configs.
        /// Synchronous; <paramref name="progress"/> is invoked for each part as (done, total).
        /// </summary>
        internal static List<InconsistencyData> CheckWholeProject(Action<int, int> progress)
        {
            var inconsistencies = new List<InconsistencyData>();

            try
            {
                ProjectManager prjMng = Manager.Instance.CurrentProjectManager;
                // Without an open project, piping part manager or config manager there is nothing
                // to check, so an empty list is returned.
                if (prjMng == null || prjMng.PipingProjectPartManager == null || prjMng.ConfigsMng == null)
                {
                    return inconsistencies;
                }

                IBaseLink specLink = prjMng.ConfigsMng.ActiveSpecConfigHandler?.BaseLink;
                IBaseLink eqLink = prjMng.ConfigsMng.ActiveEquipmentConfigHandler?.BaseLink;
                IBaseLink nzLink = prjMng.ConfigsMng.ActiveNozzleConfigHandler?.BaseLink;
                // A missing config handler yields a null link. The run continues while at least
                // one of the three links exists, and null links are skipped for each row.
                if (specLink == null && eqLink == null && nzLink == null)
                {
                    return inconsistencies;
                }

                List<int> pipeLineGroups = prjMng.PipingProjectPartManager.GetPipeLineGroupsInProject();
                List<int> pipeRunComponents = prjMng.PipingProjectPartManager.GetAllPipeRunComponents();
                List<int> fasteners = prjMng.PipingProjectPartManager.GetAllFasteners();
                List<int> equips = prjMng.PipingProjectPartManager.GetAllEquipmentInProject();
                List<int> nozzles = prjMng.PipingProjectPartManager.GetAllNozzlesInProject();

                // Null lists count as zero. For example, 2 line groups, 3 components, no
                // fasteners, 1 equipment and 1 nozzle give a total of 7, and progress is reported
                // as (1,7) through (7,7).
                int total = Count(pipeLineGroups) + Count(pipeRunComponents) + Count(fasteners) + Count(equips) + Count(nozzles);
                if (total == 0)
                {
                    return inconsistencies;
                }

                int done = 0;
                // Pipe line groups are checked against all three links, while each other category
                // is checked only against its own config.
                CheckRowIds(prjMng, pipeLineGroups, new[] { specLink, eqLink, nzLink }, inconsistencies, progress, ref done, total);
                CheckRowIds(prjMng, pipeRunComponents, new[] { specLink }, inconsistencies, progress, ref done, total);
                CheckRowIds(prjMng, fasteners, new[] { specLink }, inconsistencies, progress, ref done, total);
                CheckRowIds(prjMng, equips, new[] { eqLink }, inconsistencies, progress, ref done, total);
                CheckRowIds(prjMng, nozzles, new[] { nzLink }, inconsistencies, progress, ref done, total);
            }
            catch (Exception ex)
            {
                Log.Error("[PsdInconsistencyService.CheckWholeProject] - caught ex", ex);
            }

            return inconsistencies;
        }

        private static void CheckRowIds(ProjectManager prjMng, List<int> rowIds, IBaseLink[] links, List<InconsistencyData> inconsistencies,
            Action<int, int> progress, ref int done, int total)
        {
            if (rowIds == null)
            {
                return;
            }

            foreach (int rowId in rowIds)
            {
                // done is advanced and reported before the row is checked, so rows that are
                // skipped or fail still move progress toward total.
                done++;
                progress?.Invoke(done, total);

                PlantObjectId poId;
                try
                {
                    // Rows for which no placed object id can be obtained are logged and skipped.
                    poId = prjMng.PipingProjectPartManager.GetPlantObjectId(rowId, out string _, PlantObjectType.Placed.ToStringFromType());
                }
                catch (Exception ex)
                {
                    Log.Error($"[PsdInconsistencyService.CheckRowIds] - no PlantObjectId for row {rowId}", ex);
                    continue;
                }

                if (!poId.IsValid)
                {
                    continue;
                }

                foreach (IBaseLink link in links)
                {
                    if (link == null)
                    {
                        continue;
                    }
                    try
                    {
                        PlantObjectId correppo;
                        InconsistencyData idata;
                        // One object can add several entries, one for each link that reports it
                        // Inconsistent. An Inconsistent result without data adds nothing.
                        ObjectLocation result = link.GetP3DObjectLocation(poId, out correppo, out idata);
                        if (result == ObjectLocation.Inconsistent && idata != null)
                        {
                            inconsistencies.Add(idata);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"[PsdInconsistencyService.CheckRowIds] - check failed for row {rowId}", ex);
                    }
                }
            }
        }

        private static int Count(List<int> list) => list != null ? list.Count : 0;
    }
}
