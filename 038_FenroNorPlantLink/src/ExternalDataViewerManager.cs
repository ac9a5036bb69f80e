using FenroNor.AcPlant;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;

using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.DataObjects;

using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PluginUtils.PlantLink;

namespace FenroNor.PlantLink
{
    /// <summary>
    /// Tracks which class links watch which tables and shows a lookup dialog when a linked column
    /// is set to "~".
    /// </summary>
    internal static class ExternalDataViewerManager
    {
        #region Properties

        private static ILog Log => LogHelper.Log();

        #endregion

        #region Fields

        private static readonly Dictionary<PnPTable, List<ClassLink>> _tableClsLinkMap =
            new Dictionary<PnPTable, List<ClassLink>>();

        static ExternalDataViewer _viewer = null;

        static PnPColumnChangeEventArgs _prevEventArgs = null;

        #endregion
        #region Methods


        /// <summary>
        /// Only the first link registered for a table subscribes the handler, so each table is
        /// subscribed once however many links it has.
        /// </summary>
        internal static void RegisterClassLink(ClassLink clsLink, PnPTable table)
        {
            if (!_tableClsLinkMap.ContainsKey(table))
            {
                List<ClassLink> pnpTableLinks = new List<ClassLink> { clsLink };
                _tableClsLinkMap.Add(table, pnpTableLinks);

                // Add a listner to the table.
                // We want to show to format hander dialog before
                // user can modify values != from "~"
                table.ColumnChanged += OnTable_ColumnChanged;
            }
            else
            {
                if (!_tableClsLinkMap[table].Contains(clsLink))
                    _tableClsLinkMap[table].Add(clsLink);
            }
        }

        internal static void UnRegisterClassLink(ClassLink clsLink, PnPTable table)
        {
            if (clsLink == null || table == null)
                return;

            if (_tableClsLinkMap.ContainsKey(table))
            {
                if (_tableClsLinkMap[table].Contains(clsLink))
                {
                    _tableClsLinkMap[table].Remove(clsLink);
                }

                // Once the last link is gone, the handler is removed and the entry dropped, so a
                // later register subscribes again.
                if (_tableClsLinkMap[table].Count == 0)
                {
                    // Remove listner to the table
                    table.ColumnChanged -= OnTable_ColumnChanged;
                    _tableClsLinkMap.Remove(table);
                }
            }

        }

        private static void OnTable_ColumnChanged(object sender, PnPColumnChangeEventArgs e)
        {
            // When manuel editing a column value like a spec line text in the table editor, the table listner
            // is invoced before updating the row cell. This give the opportunity to throw a 
            // Link Format Handler dialog, to verify new imported values.
            // Then we need to update our own instance value in ProposedValue. This will message the row cell update
            // to set the edited value direct in the table!

            if (Manager.Instance.CurrentProjectManager is null)
            {
                return;
            }

            if (e.ProposedValue != null && e.ProposedValue.Equals("~")) // prevent the patern value to be displayed.
            {
                // Remember current event args to
                // prevent loop recall.
                if (_prevEventArgs == e)
                    return;

                _prevEventArgs = e;

                // Prevent reentrence and  / OnTable_ColumnChanged loop recall
                if (_viewer != null)
                    return;

                if (!(sender is PnPTable))
                    return;

                // Get all avalable link configurations
                ProjectLinksManager linksManager = Manager.Instance.CurrentProjectManager.LinksManager;
                if (linksManager is object)
                {
                    try
                    {
                        var linkers = new List<ILinkConfigurationHandler>();
                        foreach (var linkOffl in linksManager.LinkConfigurationHandlers)
                        {
                            if (linkOffl.LinkStatus.Status == Status.Success)
                            {
                                if (linkOffl.IsClassPropertyLinked(e.Column.Name))
                                {
                                    // Add all configurations. Lets the user to choice external data source.
                                    PnPTable tbl = null;
                                    // Takes a table of the edited column's table kind whose links use
                                    // this handler's configuration name. The inner break exits only
                                    // the inner loop, so the last such table wins.
                                    foreach (var tblKey in _tableClsLinkMap)
                                    {
                                        foreach (var vClsLink in tblKey.Value)
                                        {
                                            if (vClsLink.LinkConfig.Name == linkOffl.LinkConfig.Name && tblKey.Key.IsKindOf(e.Column.Table.Name))
                                            { tbl = tblKey.Key; break; }
                                        }
                                    }

                                    // Offers the handler only when that table is of the edited
                                    // column's table kind; this keeps other tables' configurations
                                    // out.
                                    if (tbl is object && tbl.IsKindOf(e.Column.Table.Name))
                                        linkers.Add(linkOffl);
                                }
                            }
                        }

                        if (linkers.Count > 0)
                        {
                            /// This dialog will be shown as a modal dialog.
                            /// 
                            /// Dialog will be blocking the host until user
                            /// accept a row or close the form, button CLOSE.
                            var id = new PlantObjectId(e.Row.RowId, PlantObjectType.Placed);

                            SpecialPropertyAccessor ssa = null;
                            try
                            {
                                // A row that is not yet in the database makes this throw; the
                                // dialog then opens without property access.
                                ssa = new SpecialPropertyAccessor(e.Row.Table.Database.GetRow(e.Row.RowId), e.Column.Name, e.CurrentValue);
                            }
                            catch (Exception)
                            {
                                //ignore, a new row that does not exist in the database
                            }

                            using (_viewer = new ExternalDataViewer(
                                            PlantToolResources.Resources.PlantToolsResources.ApplicationPL_Name
                                            , linkers
                                            , id
                                            , ssa, true))
                            {
                                DialogResult res = _viewer.ShowDialog();

                                if (res == DialogResult.OK)
                                {
                                    // Accept, the dialog will be closed!
                                    if (_viewer.SelectedLinkConfigurationHandler != null && _viewer.SelectedRow != null)
                                    {
                                        _viewer.SelectedLinkConfigurationHandler.ImportValues(id, _viewer.SelectedRow);
                                    }
                                }
                                else if (res == DialogResult.Cancel)
                                {
                                    // Restore old value, because EditorForm.Table editor is updated..
                                    e.Row[e.Column] = e.CurrentValue;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Debug("[OnTable_ColumnChanged] - ex", ex);
                        EditorHelper.WriteMessage(ex.Message);
                        return;
                    }
                    finally
                    {
                        // Always cleared, even after an exception, so the next "~" edit can open
                        // the dialog again.
                        _viewer = null;
                    }
                }
            }
        }

        #endregion
    }
}
