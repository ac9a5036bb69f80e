using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using log4net;
using System;
using System.Linq;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Class containing generic utilities for SpecDriven project
    /// </summary>
    internal class PSDUtils
    {
        /// <summary>
        /// Logger object
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Updates the specified entity.
        /// </summary>
        /// <param name="dataLinksManager">The data links manager.</param>
        /// <param name="rowId">The row identifier.</param>
        public static void UpdateEntity(DataLinksManager dataLinksManager, int rowId)
        {
            try
            {
                if (dataLinksManager == null)
                {
                    return;
                }

                // rowid == -1 is not valid
                if (rowId == -1)
                {
                    return;
                }

                var activeDoc = Application.DocumentManager.MdiActiveDocument;
                if (null == activeDoc)
                {
                    return;
                }

                var db = activeDoc.Database;
                if (null == db)
                {
                    return;
                }

                var ppObjIdArray = dataLinksManager.FindAcPpObjectIds(rowId);
                if (ppObjIdArray == null || ppObjIdArray.Count <= 0)
                {
                    return;
                }

                // When a row maps to several AutoCAD objects, only the last one is refreshed.
                var objId = dataLinksManager.MakeAcDbObjectId(ppObjIdArray.Last.Value);
                if (objId.IsNull ||
                     !objId.IsValid)
                {
                    return;
                }

                // The document lock is taken after the transaction starts and is released before
                // the transaction is disposed.
                using (var tr = db.TransactionManager.StartTransaction())
                using (activeDoc.LockDocument())
                {
                    var ent = tr.GetObject(objId, OpenMode.ForWrite) as Entity;
                    if (null == ent)
                    {
                        return;
                    }

                    // Marking graphics as modified makes AutoCAD redraw the entity on commit
                    // without changing its data.
                    ent.RecordGraphicsModified(true);
                    tr.Commit();
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Gets the pn id row identifier from pet GUID.
        /// </summary>
        /// <param name="pidDataLinksMng">The pid data links MNG.</param>
        /// <param name="petGuid">The pet unique identifier.</param>
        /// <param name="isNpo">if set to <c>true</c> [is NPO].</param>
        /// <returns>System.Int32.</returns>
        /// <exception cref="System.Exception"></exception>
        public static int GetPnIdRowIdFromPetGuid(DataLinksManager pidDataLinksMng, string petGuid, out bool isNpo)
        {
            int rowId = -1;
            isNpo = false;

            try
            {
                // A null manager or blank GUID returns -1, with isNpo left false.
                if (pidDataLinksMng != null && !string.IsNullOrWhiteSpace(petGuid))
                {
                    var _petGuid = petGuid.StringCopy();
                    // A leading "NPO" marks a non-placed object; the prefix is stripped and
                    // trimmed before lookup, e.g. "NPO abc" gives "abc" with isNpo set to true.
                    if (petGuid.StartsWith("NPO"))
                    {
                        isNpo = true;
                        _petGuid = petGuid.Substring("NPO".Length).Trim();
                    }

                    var pnpDatabase = pidDataLinksMng.GetPnPDatabase();
                    if (null != pnpDatabase)
                        rowId = (int)pnpDatabase.GetRowId(_petGuid);
                }

                return rowId;
            }
            catch (Exception ex)
            {
                Log.Error("<" + petGuid + ">: " + ex.Message, ex);
                // The error is logged with the GUID and then rethrown, so callers still see it.
                throw;
            }
        }

        /// <summary>
        /// Gets the pet unique identifier from pn identifier.
        /// </summary>
        /// <param name="dataLinksManager">The data links manager.</param>
        /// <param name="rowId">The row identifier.</param>
        /// <returns>System.String.</returns>
        public static string GetPetGuidFromPnId(DataLinksManager dataLinksManager, long rowId)
        {
            // Convert.ToInt32 throws OverflowException for row ids outside the int range.
            return GetPetGuidFromPnId(dataLinksManager.GetPnPDatabase(), Convert.ToInt32(rowId));
        }

        /// <summary>
        /// Gets the pet unique identifier from pn identifier.
        /// </summary>
        /// <param name="pnpDatabase">The PNP database.</param>
        /// <param name="rowId">The row identifier.</param>
        /// <returns>System.String.</returns>
        public static string GetPetGuidFromPnId(PnPDatabase pnpDatabase, long rowId)
        {
            return GetPetGuidFromPnId(pnpDatabase, Convert.ToInt32(rowId));
        }

        /// <summary>
        /// Gets the pet unique identifier from pn identifier.
        /// </summary>
        /// <param name="dataLinksManager">The data links manager.</param>
        /// <param name="rowId">The row identifier.</param>
        /// <returns>System.String.</returns>
        public static string GetPetGuidFromPnId(DataLinksManager dataLinksManager, int rowId)
        {
            return GetPetGuidFromPnId(dataLinksManager.GetPnPDatabase(), rowId);
        }

        /// <summary>
        /// Gets the pet unique identifier from pn identifier.
        /// </summary>
        /// <param name="pnpDatabase">The PNP database.</param>
        /// <param name="rowId">The row identifier.</param>
        /// <returns>System.String.</returns>
        public static string GetPetGuidFromPnId(PnPDatabase pnpDatabase, int rowId)
        {
            string rowGuid = null;
            if (null != pnpDatabase)
                rowGuid = pnpDatabase.GetRowGuid(rowId);
            return rowGuid;
        }

        /// <summary>
        /// Formats the PnP identifier.
        /// </summary>
        /// <param name="objId">The object unique identifier.</param>
        /// <param name="pidProjectPartMng">The pid project part MNG.</param>
        /// <returns>System.String.</returns>
        public static string FormatPnPID(PlantObjectId objId, PidProjectPartManager pidProjectPartMng)
        {
            string res;
            // The returned string keeps the "NPO " prefix for non-placed objects, matching the
            // format GetPnIdRowIdFromPetGuid strips.
            if (objId.IsNotPlaced)
            {
                //this a component (non-placed object)
                string petGuid = objId.RowGuid;
                // A non-placed object with no cached GUID is looked up by row id in the Process
                // Power database.
                if (string.IsNullOrWhiteSpace(petGuid))
                {
                    // make sure we are not talking about NPO components
                    petGuid = PSDUtils.GetPetGuidFromPnId(PlantDatabase.ACPProcessPower, objId.RowId);
                }
                // A blank result is returned unchanged, without the prefix.
                if (!string.IsNullOrWhiteSpace(petGuid))
                    return "NPO " + petGuid;
                else
                    return petGuid;
            }
            //this is a pnp element (placed object)
            var dlm = pidProjectPartMng.DataLinksManager;
            // Placed objects are resolved through the P&ID project's own database; without a data
            // links manager the result is null.
            if (null != dlm)
                return PSDUtils.GetPetGuidFromPnId(dlm.GetPnPDatabase(), objId.RowId);
            return null;
        }
    }
}
