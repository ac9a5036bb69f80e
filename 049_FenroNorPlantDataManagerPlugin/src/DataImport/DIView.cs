/*
 * Shows the data import page as a WinForms control and passes the user's choices on to the
 * controller's project model and its active part model. The controller drives it through IsActive,
 * UpdateView, Localize and CleanUp. Each update reason rebuilds only the controls that depend on
 * it, and the values always come from the models, not from a copy kept by the page. While controls
 * are filled from the models the _updating flag is set, so the change handlers that write
 * selections back to the models ignore those fills. All five buttons go through RunOnActivePart,
 * which reports failures and then rebuilds the whole page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantDataManagerPlugin.DataImport
{
    /// <summary>
    /// The data import page: the users' data caches (one is the current one), the project part, the
    /// drawings whose objects the current cache changes (checked ones are the selected drawings),
    /// the number of pending changes, and the buttons that accept or reject them all or those of
    /// the selected drawings.
    /// </summary>
    internal class DIView : XtraUserControl, IDIView
    {
        #region Fields
        /// <summary>
        /// Source of the project model; the page keeps no model state of its own and reads it
        /// through this on every update.
        /// </summary>
        private readonly DIController _controller;
        /// <summary>
        /// True while an Update method fills controls from the models; the three change handlers
        /// return early while it is set, so a fill is not written back as a user choice.
        /// </summary>
        private bool _updating;

        private readonly LabelControl _labelDataCache;
        private readonly ComboBoxEdit _comboBoxEditDataCaches;
        private readonly RadioGroup _radioGroupParts;
        private readonly RadioGroupItem _pidRadioBtn;
        private readonly RadioGroupItem _p3dRadioBtn;
        private readonly LabelControl _labelDrawings;
        private readonly TreeList _treeListDrawings;
        private readonly TreeListColumn _treeListColumnDrawing;
        private readonly LabelControl _labelChangeCount;
        private readonly SimpleButton _buttonAcceptAll;
        private readonly SimpleButton _buttonRejectAll;
        private readonly SimpleButton _buttonAccept;
        private readonly SimpleButton _buttonReject;
        private readonly SimpleButton _buttonRefresh;
        #endregion

        private static ILog Log => LogHelper.Log();

        #region Constructor
        public DIView(DIController controller)
        {
            _controller = controller;

            // The language event is static, so this handler keeps the page reachable until CleanUp
            // removes it; removing first keeps it to one subscription.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _labelDataCache = new LabelControl { Dock = DockStyle.Top, AutoSize = true };
            _comboBoxEditDataCaches = new ComboBoxEdit { Dock = DockStyle.Top };
            // Caches can only be picked from the list, never typed, so the selection is one of the
            // listed DataCacheFileInfo objects or nothing.
            _comboBoxEditDataCaches.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Each item carries its ProjectPartType as its value, which
            // OnRadioGroupParts_SelectedIndexChanged reads back; the PnId item is added first and
            // has index 0, the Piping item index 1, as UpdateActivePartType assumes. Descriptions
            // stay empty until Localize.
            _pidRadioBtn = new RadioGroupItem(ProjectPartType.PnId, string.Empty);
            _p3dRadioBtn = new RadioGroupItem(ProjectPartType.Piping, string.Empty);
            _radioGroupParts = new RadioGroup { Dock = DockStyle.Top, Height = 28 };
            _radioGroupParts.Properties.Items.Add(_pidRadioBtn);
            _radioGroupParts.Properties.Items.Add(_p3dRadioBtn);
            _labelDrawings = new LabelControl { Dock = DockStyle.Top, AutoSize = true };
            _treeListDrawings = new TreeList { Dock = DockStyle.Fill };
            _treeListColumnDrawing = new TreeListColumn { Visible = true, VisibleIndex = 0 };
            _treeListDrawings.Columns.Add(_treeListColumnDrawing);
            // The check boxes are how the user selects drawings for the Accept and Reject buttons.
            _treeListDrawings.OptionsView.ShowCheckBoxes = true;
            _labelChangeCount = new LabelControl { Dock = DockStyle.Bottom, AutoSize = true };
            _buttonAcceptAll = new SimpleButton { Dock = DockStyle.Bottom };
            _buttonRejectAll = new SimpleButton { Dock = DockStyle.Bottom };
            _buttonAccept = new SimpleButton { Dock = DockStyle.Bottom };
            _buttonReject = new SimpleButton { Dock = DockStyle.Bottom };
            _buttonRefresh = new SimpleButton { Dock = DockStyle.Bottom };

            // Docked controls are laid out last added first.
            Controls.Add(_treeListDrawings);
            Controls.Add(_labelDrawings);
            Controls.Add(_radioGroupParts);
            Controls.Add(_comboBoxEditDataCaches);
            Controls.Add(_labelDataCache);
            Controls.Add(_labelChangeCount);
            // By that rule the bottom stack reads, from the bottom up: Accept all, Reject all,
            // Accept, Reject, Refresh, then the change count; the top stack reads cache label,
            // cache list, part choice, drawings label, and the tree, added first, fills what is
            // left.
            Controls.Add(_buttonRefresh);
            Controls.Add(_buttonReject);
            Controls.Add(_buttonAccept);
            Controls.Add(_buttonRejectAll);
            Controls.Add(_buttonAcceptAll);

            _comboBoxEditDataCaches.SelectedValueChanged += OnComboBoxEditDataCaches_SelectedValueChanged;
            _radioGroupParts.SelectedIndexChanged += OnRadioGroupParts_SelectedIndexChanged;
            _treeListDrawings.AfterCheckNode += OnTreeListDrawings_AfterCheckNode;
            // None of the buttons does anything while no part model exists, and each one rebuilds
            // the page afterwards.
            _buttonAcceptAll.Click += (s, e) => RunOnActivePart(m => m.AcceptAllChanges());
            _buttonRejectAll.Click += (s, e) => RunOnActivePart(m => m.RejectAllChanges());
            // Accept and Reject act on the checked tree nodes, not on the part model's
            // SelectedDrawings list.
            _buttonAccept.Click += (s, e) => RunOnActivePart(m => ForEachSelectedDrawing(m, m.AcceptDrawingChanges));
            _buttonReject.Click += (s, e) => RunOnActivePart(m => ForEachSelectedDrawing(m, m.RejectDrawingChanges));
            // The part model argument is unused; Refresh rereads the project's cache files, yet
            // still runs only while a part model exists.
            _buttonRefresh.Click += (s, e) => RunOnActivePart(m => _controller.ActiveProjectModel.RefreshDataCacheFiles());

            // Fills the texts left empty above and skins the page before it is first shown.
            Localize();
            UpdateColors();
        }
        #endregion

        #region Properties
        /// <summary>The part model of the active project part, null while no project is open.</summary>
        internal DIProjectPartModel ActivePartModel => _controller.ActiveProjectModel?.ActivePartModel;

        /// <summary>The users' data caches the page lists.</summary>
        internal IEnumerable<DataCacheFileInfo> DataCacheItems => _comboBoxEditDataCaches.Properties.Items.OfType<DataCacheFileInfo>();

        /// <summary>The guids of the drawings the page lists as changed.</summary>
        internal IEnumerable<string> DrawingItems => _treeListDrawings.Nodes.Cast<TreeListNode>().Select(n => n.Tag as string);

        /// <summary>The number of pending changes the page shows.</summary>
        internal string ChangeCountText => _labelChangeCount.Text;
        #endregion

        #region IDIView
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActive
        {
            set
            {
                // Only activation refreshes; setting false leaves the page as it is.
                if (value)
                {
                    // Picks a cache first, so the rebuild that follows lists that cache's drawings
                    // and count.
                    MakeReadyCacheCurrent();
                    UpdateAll();
                }
            }
        }

        public void CleanUp()
        {
            // Unhooks the static language event and drops the listed drawing guids and cache
            // objects.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            _treeListDrawings.Nodes.Clear();
            _comboBoxEditDataCaches.Properties.Items.Clear();
        }

        /// <summary>
        /// Each reason refreshes what depends on it; display-only reasons (colours, flags) only
        /// repaint.
        /// </summary>
        public void UpdateView(DIUpdateReason updateReason, EventArgs e = null)
        {
            // ActiveProjectChanged also picks a ready cache; a cache switch refreshes everything
            // but the part choice; a new drawing selection only rechecks the tree; any reason not
            // listed throws.
            switch (updateReason)
            {
                case DIUpdateReason.ActiveProjectChanged:
                    MakeReadyCacheCurrent();
                    UpdateAll();
                    break;
                case DIUpdateReason.ActivePartChanged:
                case DIUpdateReason.ActiveDataViewChanged:
                    UpdateAll();
                    break;
                case DIUpdateReason.DataCacheFilesChanged:
                    UpdateDataCaches();
                    break;
                case DIUpdateReason.CurrentDataCacheChanged:
                    UpdateDataCaches();
                    UpdateDrawings();
                    UpdateChangeCount();
                    break;
                case DIUpdateReason.SelectedDrawingsChanged:
                    UpdateDrawingChecks();
                    break;
                case DIUpdateReason.ActiveNodeViewChanged:
                case DIUpdateReason.ShowRevisionCloudsFlagChanged:
                case DIUpdateReason.ShowAllObjectsFlagChanged:
                case DIUpdateReason.HighlightColorChanged:
                case DIUpdateReason.ZoomFlagChanged:
                case DIUpdateReason.HideEmptyColumnsFlagChanged:
                    // Invalidate(true) repaints the child controls too; nothing is reread.
                    Invalidate(true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(updateReason));
            }
        }

        public void Localize()
        {
            _labelDataCache.Text = PlantToolsResources.DataCache;
            _pidRadioBtn.Description = PlantToolsResources.PIDClasses;
            _p3dRadioBtn.Description = PlantToolsResources.P3DClasses;
            _labelDrawings.Text = PlantToolsResources.DrawingsLabel;
            // The label above the tree and the tree's column header share one text.
            _treeListColumnDrawing.Caption = PlantToolsResources.DrawingsLabel;
            _buttonAcceptAll.Text = PlantToolsResources.AcceptAllChanges;
            _buttonRejectAll.Text = PlantToolsResources.RejectAllChanges;
            _buttonAccept.Text = PlantToolsResources.AcceptChange;
            _buttonReject.Text = PlantToolsResources.RejectChange;
            _buttonRefresh.Text = PlantToolsResources.Refresh;
        }

        public void UpdateControlsSizes()
        {
        }
        #endregion

        /// <summary>The skin follows the host's colour scheme, as on the other pages.</summary>
        public void UpdateColors()
        {
            // Reads the host's scheme on every call, so calling this again after a scheme change
            // reskins the page.
            var colorScheme = AcadColorSchemeUtils.GetAutocadColorScheme();
            var colors = new PaletteColors(colorScheme);

            LookAndFeel.SkinName = colorScheme.GetSkinName();
            // Without turning off the default look and feel, the skin name set above would not be
            // used.
            LookAndFeel.UseDefaultLookAndFeel = false;

            BackColor = colors.BackColor;
        }

        /// <summary>Reads the caches again and shows what they hold now.</summary>
        public void RefreshData()
        {
            // With no project nothing is reread, but the page still rebuilds to its empty state.
            _controller.ActiveProjectModel?.RefreshDataViews();
            UpdateAll();
        }

        /// <summary>
        /// Checks (or unchecks) the drawing <paramref name="dwgGuid"/> among the children of
        /// <paramref name="node"/> (all drawings when null), which selects it in the part model.
        /// </summary>
        internal void CheckDwgTreeNodes(TreeListNode node, string dwgGuid, bool check)
        {
            // Walks the tree depth first, from the roots or from the given node; UpdateDrawings
            // adds only root nodes, so the child lists it recurses into are empty.
            TreeListNodes nodes = node == null ? _treeListDrawings.Nodes : node.Nodes;
            foreach (TreeListNode child in nodes)
            {
                // Guids match case-insensitively, so "ABC" checks a node tagged "abc"; every match
                // is checked and passed to SelectDrawing, so two nodes with the same guid select
                // it twice.
                if (string.Equals(child.Tag as string, dwgGuid, StringComparison.OrdinalIgnoreCase))
                {
                    child.Checked = check;
                    ActivePartModel?.SelectDrawing(dwgGuid, check);
                }

                CheckDwgTreeNodes(child, dwgGuid, check);
            }
        }

        #region Update control contents
        /// <summary>
        /// When the page opens (or gets a project) with no cache current, the first cache that is
        /// ready for import becomes current, so the page, and the question at open's Accept, work on it.
        /// </summary>
        private void MakeReadyCacheCurrent()
        {
            DIProjectModel model = _controller.ActiveProjectModel;
            // Returns when there are no caches or one is already current, so a cache the user
            // chose is never replaced.
            if (model?.DataCacheFiles == null || model.CurrentDataCacheFile != null)
            {
                return;
            }

            try
            {
                // If no cache is ready, FirstOrDefault gives null and no cache becomes current.
                model.CurrentDataCacheFile = model.DataCacheFiles.FirstOrDefault(f => f.IsReadyForImport);
            }
            catch (Exception ex)
            {
                // A failing setter is logged and echoed to the command line, and the caller still
                // rebuilds the page.
                Log.Error("[MakeReadyCacheCurrent] - ex", ex);
                EditorHelper.WriteMessage("[PDM] " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds every control from the models; used on activation, on project, part or view
        /// changes, and after each button action.
        /// </summary>
        private void UpdateAll()
        {
            UpdateActivePartType();
            UpdateDataCaches();
            UpdateDrawings();
            UpdateChangeCount();
        }

        private void UpdateActivePartType()
        {
            DIProjectModel model = _controller.ActiveProjectModel;
            _updating = true;
            try
            {
                // A part type the project lacks stays visible but disabled; with no project both
                // are disabled.
                _pidRadioBtn.Enabled = model != null && model.IsPartTypeAvailable(ProjectPartType.PnId);
                _p3dRadioBtn.Enabled = model != null && model.IsPartTypeAvailable(ProjectPartType.Piping);
                // Piping maps to index 1 and any other type to 0; with no project, -1 clears the
                // choice.
                _radioGroupParts.SelectedIndex = model == null ? -1 : (model.ActivePartType == ProjectPartType.Piping ? 1 : 0);
            }
            finally
            {
                _updating = false;
            }
        }

        private void UpdateDataCaches()
        {
            DIProjectModel model = _controller.ActiveProjectModel;
            _updating = true;
            try
            {
                // The list is rebuilt from scratch each time, so removed caches disappear and the
                // order follows DataCacheFiles.
                _comboBoxEditDataCaches.Properties.Items.Clear();
                if (model?.DataCacheFiles != null)
                {
                    foreach (DataCacheFileInfo file in model.DataCacheFiles)
                    {
                        _comboBoxEditDataCaches.Properties.Items.Add(file);
                    }
                }

                // Reselects the model's current cache; null leaves nothing selected.
                _comboBoxEditDataCaches.SelectedItem = model?.CurrentDataCacheFile;
            }
            finally
            {
                _updating = false;
            }
        }

        private void UpdateDrawings()
        {
            DIProjectPartModel partModel = ActivePartModel;
            _updating = true;
            // BeginUnboundLoad defers the tree's redraw until EndUnboundLoad in the finally, which
            // also runs on the early return for no part model.
            _treeListDrawings.BeginUnboundLoad();
            try
            {
                _treeListDrawings.Nodes.Clear();
                if (partModel == null)
                {
                    return;
                }

                // One root node per changed drawing, tagged with its guid, which every other tree
                // method reads back.
                foreach (string dwgGuid in partModel.GetDrawingsWithChanges())
                {
                    TreeListNode node = _treeListDrawings.AppendNode(null, null);
                    node[0] = GetDrawingDisplayName(partModel, dwgGuid);
                    node.Tag = dwgGuid;
                }
            }
            finally
            {
                _treeListDrawings.EndUnboundLoad();
                _updating = false;
            }

            // Restores the check marks after the rebuild, which creates every node unchecked; it
            // sets its own _updating guard.
            UpdateDrawingChecks();
        }

        private void UpdateDrawingChecks()
        {
            DIProjectPartModel partModel = ActivePartModel;
            _updating = true;
            try
            {
                foreach (TreeListNode node in _treeListDrawings.Nodes)
                {
                    // A node is checked only when the part model lists its guid; with no part
                    // model or no list, every node is unchecked.
                    node.Checked = partModel?.SelectedDrawings != null && partModel.SelectedDrawings.Contains(node.Tag as string);
                }
            }
            finally
            {
                _updating = false;
            }
        }

        private void UpdateChangeCount()
        {
            DIProjectPartModel partModel = ActivePartModel;
            // With no part model the count is 0; a count of 0 disables the four accept and reject
            // buttons, while Refresh stays enabled.
            int count = partModel == null ? 0 : partModel.GetTotalChangeCount();
            _labelChangeCount.Text = count.ToString();
            _buttonAcceptAll.Enabled = _buttonRejectAll.Enabled = _buttonAccept.Enabled = _buttonReject.Enabled = count > 0;
        }

        /// <summary>The drawing's name in the project tree, else its guid.</summary>
        private static string GetDrawingDisplayName(DIProjectPartModel partModel, string dwgGuid)
        {
            // Searches the whole project item tree, ignoring case; with no project items, no match
            // or an empty display name, the guid itself is shown.
            PnPProjectItem item = partModel.ProjectItems?.CollectAllItems()
                .FirstOrDefault(i => string.Equals(i.Guid, dwgGuid, StringComparison.OrdinalIgnoreCase));
            string name = item == null ? null : partModel.GetProjectItemDisplayName(item);
            return string.IsNullOrEmpty(name) ? dwgGuid : name;
        }
        #endregion

        #region Actions
        private void RunOnActivePart(Action<DIProjectPartModel> action)
        {
            DIProjectPartModel partModel = ActivePartModel;
            if (partModel == null)
            {
                // No part model: nothing runs and the page is not rebuilt.
                return;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Any exception from the model action is logged and echoed to the command line
                // instead of leaving the Click handler.
                action(partModel);
            }
            catch (Exception ex)
            {
                Log.Error("[RunOnActivePart] - ex", ex);
                EditorHelper.WriteMessage("[PDM] " + ex.Message);
            }
            finally
            {
                // The wait cursor is reset even when the action fails.
                Cursor.Current = Cursors.Default;
            }

            // Rebuilds after success and failure alike, so after a partial action the page shows
            // what the model holds.
            UpdateAll();
        }

        private void ForEachSelectedDrawing(DIProjectPartModel partModel, Action<string> action)
        {
            // Only root nodes are read, which is where UpdateDrawings puts every drawing; nodes
            // whose tag is not a string are skipped.
            foreach (TreeListNode node in _treeListDrawings.Nodes)
            {
                if (node.Checked && node.Tag is string dwgGuid)
                {
                    action(dwgGuid);
                }
            }
        }
        #endregion

        #region Event handlers
        private void OnComboBoxEditDataCaches_SelectedValueChanged(object sender, EventArgs e)
        {
            DIProjectModel model = _controller.ActiveProjectModel;
            // Ignores fills done by UpdateDataCaches and choices made while no project is open.
            if (_updating || model == null)
            {
                return;
            }

            try
            {
                // If no item is selected, null becomes the current cache.
                model.CurrentDataCacheFile = _comboBoxEditDataCaches.SelectedItem as DataCacheFileInfo;
            }
            catch (Exception ex)
            {
                Log.Error("[OnComboBoxEditDataCaches_SelectedValueChanged] - ex", ex);
                EditorHelper.WriteMessage("[PDM] " + ex.Message);
            }
        }

        private void OnRadioGroupParts_SelectedIndexChanged(object sender, EventArgs e)
        {
            DIProjectModel model = _controller.ActiveProjectModel;
            // Besides the fill guard, the -1 check keeps Items from being indexed with -1 when the
            // choice is cleared.
            if (_updating || model == null || _radioGroupParts.SelectedIndex < 0)
            {
                return;
            }

            var partType = (ProjectPartType)_radioGroupParts.Properties.Items[_radioGroupParts.SelectedIndex].Value;
            // A part type the project lacks is not made active even if it is selected.
            if (model.IsPartTypeAvailable(partType))
            {
                model.ActivePartType = partType;
            }
        }

        private void OnTreeListDrawings_AfterCheckNode(object sender, NodeEventArgs e)
        {
            if (_updating || !(e.Node.Tag is string dwgGuid))
            {
                return;
            }

            // Hands the user's check to the part model; with no part model it is dropped.
            ActivePartModel?.SelectDrawing(dwgGuid, e.Node.Checked);
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Rewrites every caption in the newly chosen language.
            Localize();
        }
        #endregion
    }
}
