/*
 * Shows a modal dialog listing the owners of one owned object as checkable items, so the user can
 * pick which owner relationships to remove. The constructor builds display names for the owned
 * object and each owner, fills the list with every item checked, then sets the Delete button state
 * and wires ItemCheck. Delete is enabled only while at least one item is checked, and clicking it
 * copies the checked owner ids into OwnersForUnlink and closes with OK. Texts are reapplied
 * whenever the static language-changed event fires, and Dispose detaches that handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantDataManager.RelationshipsPalette {
    public class MultipleRelationshipsForRemove : XtraFormWithHelpButton {
        static ILog Log => LogHelper.Log();
        string _ownedName;
        /// <summary>
        /// Starts at 99999 and is replaced with 1264 in the constructor; it is used for the footer
        /// number and for the help lookup.
        /// </summary>
        private int _dialogId = 99999;

        private IContainer components;
        private TableLayoutPanel _tlpMain;
        private PanelControl _pnlHeader;
        private TableLayoutPanel _tlpHeader;
        private LabelControl _imgHeader;
        private LabelControl _lbMainInstruction;
        private LabelControl _lbContent;
        private LabelControl _lblFooter;
        private TableLayoutPanel _tplButtonRow;
        private SimpleButton _btnCancel;
        private SimpleButton _btnDelete;
        private GroupControl _grpSelectOwners;
        private TableLayoutPanel _tlpSelectOwners;
        private CheckedListBoxControl _clcSelectOwners;
        private ContextMenuStrip _cmsSelect;
        private ToolStripMenuItem _tsmsSelectAll;
        private ToolStripMenuItem _tsmsUnselectAll;
        private ToolStripMenuItem _tsmsInvertSelection;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<PlantObjectId> OwnersForUnlink { get; set; }

        public MultipleRelationshipsForRemove(PlantObjectId ownedId, List<PlantObjectId> ownersIds, IDatabase_ _plantDb, IObjectDataAccessor valueProvider) {
            // Removing before adding keeps this constructor from subscribing the handler twice.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            int dialogId = 1264;
            this._ownedName = PlantObjectNameGenerator.GenerateName(ownedId, _plantDb, valueProvider, true);
            this._dialogId = dialogId;
            // Must run after _ownedName and _dialogId are assigned, because the description and
            // the footer are formatted from them.
            Localize();
            _imgHeader.ImageOptions.Image = GenericDialogForm.GetSysIcon(GenericDialogIcons.Warning, _imgHeader.Size.Width);
            List<CheckedListBoxItem> items = new List<CheckedListBoxItem>();
            foreach (var ownerId in ownersIds) {
                var ownerName = PlantObjectNameGenerator.GenerateName(ownerId, _plantDb, valueProvider, true);
                // Each owner starts checked, so a non-empty list opens with Delete enabled.
                items.Add(new CheckedListBoxItem(ownerId, ownerName, CheckState.Checked));
            }
            _clcSelectOwners.Items.AddRange(items.ToArray());

            // With an empty ownersIds list no item is checked and Delete stays disabled.
            SetDeleteButtonState();

            // Attached only after the items are added and the button state is set.
            _clcSelectOwners.ItemCheck -= OnSelectOwners_ItemCheck;
            _clcSelectOwners.ItemCheck += OnSelectOwners_ItemCheck;
        }

        private void Localize() {
            this.Text = GenericDialog.OverallTitle;
            this.Icon = GenericDialog.FormIcon;

            _imgHeader.Text = string.Empty;
            _lbMainInstruction.Text = PlantToolsResources.MultipleRelationshipsForRemove_MainInstruction;
            _lbContent.Text = string.Format(PlantToolsResources.MultipleRelationshipsForRemove_Description, _ownedName);
            _grpSelectOwners.Text = PlantToolsResources.MultipleRelationshipsForRemove_Group;
            _tsmsSelectAll.Text = PlantToolsResources.PDM_Select_All;
            _tsmsUnselectAll.Text = PlantToolsResources.PDM_DeSelectAll;
            _tsmsInvertSelection.Text = PlantToolsResources.PDM_InvertSelect;
            _btnCancel.Text = PlantToolsResources.CancelBtn;
            _btnDelete.Text = PlantToolsResources.DeleteBtn;

            // Pads the id to five digits, e.g. 1264 becomes "#01264".
            _lblFooter.Text = string.Format("#{0:00000}", _dialogId);
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e) {
            Localize();
        }

        /// <summary>
        /// Items are visited in list order, so OwnersForUnlink keeps the order the owners were
        /// passed in.
        /// </summary>
        private void OnDelete_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
            foreach (CheckedListBoxItem item in _clcSelectOwners.Items) {
                if (item.CheckState == CheckState.Checked) {
                    OwnersForUnlink ??= [];
                    OwnersForUnlink.Add((PlantObjectId)item.Value);
                }
            }
            this.Close();
        }
        private void OnCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }		
        private void OnHelpButtonClicked(object sender, CancelEventArgs e) {
            ShowHelp();
        }

        private void OnHelpRequested(object sender, HelpEventArgs hlpevent) {
            ShowHelp();
        }

        void ShowHelp() {
            string helpPath = null;
            GenericDialogForm.ShowHelpRequested(_dialogId, ref helpPath);
        }

        /// <summary>
        /// Declared with new, so a call made through a Form-typed reference skips this positioning.
        /// Without an owner the dialog is centered on the screen or on the cursor; with an owner it
        /// is centered on the parent.
        /// </summary>
        public new DialogResult ShowDialog(IWin32Window owner = null, bool showCenterScreen = false) {
            if (owner == null) {
                if (showCenterScreen)
                    this.StartPosition = FormStartPosition.CenterScreen;
                else
                    CommonUiUtils.CenterToCursor(this);
                return base.ShowDialog();
            } else {
                this.StartPosition = FormStartPosition.CenterParent;
                return base.ShowDialog(owner);
            }
        }

        private void OnMenuSelectAll_Click(object sender, EventArgs e) {
            ChangeCheckState(true);
        }

        private void OnMenuUnselectAll_Click(object sender, EventArgs e) {
            ChangeCheckState( false);
        }

        private void OnMenuInvertSelection_Click(object sender, EventArgs e) {
            ChangeCheckState(null);
        }

        /// <summary>
        /// Null inverts each item, true checks all and false unchecks all. The ItemCheck handler is
        /// detached during the loop so the button state is computed once afterwards. The finally
        /// block removes and re-adds the handler, so exactly one subscription remains even if the
        /// loop throws.
        /// </summary>
        private void ChangeCheckState(bool? checkState) {
            try {
                _clcSelectOwners.ItemCheck  -= OnSelectOwners_ItemCheck;
                foreach (CheckedListBoxItem item in _clcSelectOwners.Items) {
                    if (checkState == null)
                        item.InvertCheckState ();
                    else if (checkState == true)
                        item.CheckState = CheckState.Checked;
                    else
                        item.CheckState = CheckState.Unchecked;
                }
                SetDeleteButtonState();
            } finally {
                _clcSelectOwners.ItemCheck -= OnSelectOwners_ItemCheck;
                _clcSelectOwners.ItemCheck += OnSelectOwners_ItemCheck;
            }
        }

        /// <summary>
        /// Enables Delete when any item is checked; the loop stops at the first checked item, e.g.
        /// with items Unchecked, Checked, Unchecked it stops at the second.
        /// </summary>
        void SetDeleteButtonState() {
            bool newState = false;
            foreach (var item in _clcSelectOwners.Items) {
                if (((CheckedListBoxItem)item).CheckState == CheckState.Checked) {
                    newState = true;
                    break;
                }
            }
            _btnDelete.Enabled = newState;
        }

        private void OnSelectOwners_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e) {
            SetDeleteButtonState();
        }

        /// <summary>
        /// Detaching from the static language event matters because otherwise that event keeps a
        /// reference to this closed form and calls Localize on it.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a three-row table holding a header with icon and texts, the owner group that
        /// takes the remaining height, and a button row, with the footer label docked below.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            _tlpMain = new TableLayoutPanel();
            _pnlHeader = new PanelControl();
            _tlpHeader = new TableLayoutPanel();
            _imgHeader = new LabelControl();
            _lbMainInstruction = new LabelControl();
            _lbContent = new LabelControl();
            _tplButtonRow = new TableLayoutPanel();
            _btnCancel = new SimpleButton();
            _btnDelete = new SimpleButton();
            _grpSelectOwners = new GroupControl();
            _tlpSelectOwners = new TableLayoutPanel();
            _clcSelectOwners = new CheckedListBoxControl();
            _cmsSelect = new ContextMenuStrip(components);
            _tsmsSelectAll = new ToolStripMenuItem();
            _tsmsUnselectAll = new ToolStripMenuItem();
            _tsmsInvertSelection = new ToolStripMenuItem();
            _lblFooter = new LabelControl();
            behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(components);
            _tlpMain.SuspendLayout();
            ((ISupportInitialize)_pnlHeader).BeginInit();
            _pnlHeader.SuspendLayout();
            _tlpHeader.SuspendLayout();
            _tplButtonRow.SuspendLayout();
            ((ISupportInitialize)_grpSelectOwners).BeginInit();
            _grpSelectOwners.SuspendLayout();
            _tlpSelectOwners.SuspendLayout();
            ((ISupportInitialize)_clcSelectOwners).BeginInit();
            _cmsSelect.SuspendLayout();
            ((ISupportInitialize)behaviorManager1).BeginInit();
            this.SuspendLayout();
            // 
            // _tlpMain
            // 
            _tlpMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _tlpMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpMain.ColumnCount = 1;
            _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpMain.Controls.Add(_pnlHeader, 0, 0);
            _tlpMain.Controls.Add(_tplButtonRow, 0, 2);
            _tlpMain.Controls.Add(_grpSelectOwners, 0, 1);
            _tlpMain.Location = new Point(0, 0);
            _tlpMain.Margin = new Padding(0);
            _tlpMain.Name = "_tlpMain";
            _tlpMain.RowCount = 3;
            _tlpMain.RowStyles.Add(new RowStyle());
            _tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tlpMain.RowStyles.Add(new RowStyle());
            _tlpMain.Size = new Size(399, 252);
            _tlpMain.TabIndex = 0;
            // 
            // _pnlHeader
            // 
            _pnlHeader.AutoSize = true;
            _pnlHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _pnlHeader.Controls.Add(_tlpHeader);
            _pnlHeader.Dock = DockStyle.Fill;
            _pnlHeader.Location = new Point(0, 0);
            _pnlHeader.Margin = new Padding(0);
            _pnlHeader.Name = "_pnlHeader";
            _pnlHeader.Size = new Size(399, 88);
            _pnlHeader.TabIndex = 0;
            // 
            // _tlpHeader
            // 
            _tlpHeader.AutoSize = true;
            _tlpHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpHeader.ColumnCount = 2;
            _tlpHeader.ColumnStyles.Add(new ColumnStyle());
            _tlpHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpHeader.Controls.Add(_imgHeader, 0, 0);
            _tlpHeader.Controls.Add(_lbMainInstruction, 1, 0);
            _tlpHeader.Controls.Add(_lbContent, 1, 1);
            _tlpHeader.Dock = DockStyle.Fill;
            _tlpHeader.Location = new Point(2, 2);
            _tlpHeader.Margin = new Padding(0);
            _tlpHeader.Name = "_tlpHeader";
            _tlpHeader.Padding = new Padding(10);
            _tlpHeader.RowCount = 2;
            _tlpHeader.RowStyles.Add(new RowStyle());
            _tlpHeader.RowStyles.Add(new RowStyle());
            _tlpHeader.Size = new Size(395, 84);
            _tlpHeader.TabIndex = 0;
            // 
            // _imgHeader
            // 
            _imgHeader.Location = new Point(10, 10);
            _imgHeader.Margin = new Padding(0, 0, 10, 0);
            _imgHeader.MaximumSize = new Size(64, 64);
            _imgHeader.MinimumSize = new Size(64, 64);
            _imgHeader.Name = "_imgHeader";
            _tlpHeader.SetRowSpan(_imgHeader, 2);
            _imgHeader.Size = new Size(64, 64);
            _imgHeader.TabIndex = 0;
            _imgHeader.Text = "ResXX:";
            // 
            // _lbMainInstruction
            // 
            _lbMainInstruction.AllowHtmlString = true;
            _lbMainInstruction.Appearance.Font = new Font("Tahoma", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _lbMainInstruction.Appearance.Options.UseFont = true;
            _lbMainInstruction.Appearance.Options.UseTextOptions = true;
            _lbMainInstruction.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            _lbMainInstruction.AutoSizeMode = LabelAutoSizeMode.Vertical;
            _lbMainInstruction.Dock = DockStyle.Fill;
            _lbMainInstruction.Location = new Point(84, 10);
            _lbMainInstruction.Margin = new Padding(0, 0, 10, 3);
            _lbMainInstruction.Name = "_lbMainInstruction";
            _lbMainInstruction.Size = new Size(291, 23);
            _lbMainInstruction.TabIndex = 1;
            _lbMainInstruction.Text = "ResXX:Delete Relationship";
            _lbMainInstruction.UseMnemonic = false;
            // 
            // _lbContent
            // 
            _lbContent.AllowHtmlString = true;
            _lbContent.Appearance.Options.UseTextOptions = true;
            _lbContent.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            _lbContent.AutoSizeMode = LabelAutoSizeMode.Vertical;
            _lbContent.Dock = DockStyle.Fill;
            _lbContent.Location = new Point(84, 36);
            _lbContent.Margin = new Padding(0);
            _lbContent.Name = "_lbContent";
            _lbContent.Size = new Size(301, 38);
            _lbContent.TabIndex = 2;
            _lbContent.Text = "ResXX:This deletes the relationship between below selected owners and owned XYZ";
            _lbContent.UseMnemonic = false;
            // 
            // _tplButtonRow
            // 
            _tplButtonRow.AutoSize = true;
            _tplButtonRow.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tplButtonRow.ColumnCount = 3;
            _tplButtonRow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tplButtonRow.ColumnStyles.Add(new ColumnStyle());
            _tplButtonRow.ColumnStyles.Add(new ColumnStyle());
            _tplButtonRow.Controls.Add(_btnCancel, 2, 0);
            _tplButtonRow.Controls.Add(_btnDelete, 1, 0);
            _tplButtonRow.Dock = DockStyle.Fill;
            _tplButtonRow.Location = new Point(3, 226);
            _tplButtonRow.Name = "_tplButtonRow";
            _tplButtonRow.RowCount = 1;
            _tplButtonRow.RowStyles.Add(new RowStyle());
            _tplButtonRow.Size = new Size(393, 23);
            _tplButtonRow.TabIndex = 2;
            // 
            // _btnCancel
            // 
            _btnCancel.Dock = DockStyle.Fill;
            _btnCancel.Location = new Point(308, 0);
            _btnCancel.Margin = new Padding(0, 0, 10, 0);
            _btnCancel.MinimumSize = new Size(75, 23);
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Size = new Size(75, 23);
            _btnCancel.TabIndex = 0;
            _btnCancel.Text = "ResXX:&Cancel";
            _btnCancel.Click += OnCancel_Click;
            // 
            // _btnDelete
            // 
            _btnDelete.Dock = DockStyle.Fill;
            _btnDelete.Location = new Point(223, 0);
            _btnDelete.Margin = new Padding(0, 0, 10, 0);
            _btnDelete.MinimumSize = new Size(75, 23);
            _btnDelete.Name = "_btnDelete";
            _btnDelete.Size = new Size(75, 23);
            _btnDelete.TabIndex = 1;
            _btnDelete.Text = "ResXX:&Delete";
            _btnDelete.Click += OnDelete_Click;
            // 
            // _grpSelectOwners
            // 
            _grpSelectOwners.AutoSize = true;
            _grpSelectOwners.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _grpSelectOwners.Controls.Add(_tlpSelectOwners);
            _grpSelectOwners.Dock = DockStyle.Fill;
            _grpSelectOwners.Location = new Point(10, 98);
            _grpSelectOwners.Margin = new Padding(10);
            _grpSelectOwners.Name = "_grpSelectOwners";
            _grpSelectOwners.Size = new Size(379, 115);
            _grpSelectOwners.TabIndex = 3;
            _grpSelectOwners.Text = "ResXX:Select owners to delete relationship";
            // 
            // _tlpSelectOwners
            // 
            _tlpSelectOwners.AutoSize = true;
            _tlpSelectOwners.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpSelectOwners.ColumnCount = 1;
            _tlpSelectOwners.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _tlpSelectOwners.Controls.Add(_clcSelectOwners, 0, 0);
            _tlpSelectOwners.Dock = DockStyle.Fill;
            _tlpSelectOwners.Location = new Point(2, 23);
            _tlpSelectOwners.Margin = new Padding(0);
            _tlpSelectOwners.Name = "_tlpSelectOwners";
            _tlpSelectOwners.Padding = new Padding(5);
            _tlpSelectOwners.RowCount = 1;
            _tlpSelectOwners.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _tlpSelectOwners.Size = new Size(375, 90);
            _tlpSelectOwners.TabIndex = 0;
            // 
            // _clcSelectOwners
            // 
            _clcSelectOwners.CheckOnClick = true;
            _clcSelectOwners.ContextMenuStrip = _cmsSelect;
            _clcSelectOwners.Dock = DockStyle.Fill;
            _clcSelectOwners.Location = new Point(5, 5);
            _clcSelectOwners.Margin = new Padding(0);
            _clcSelectOwners.Name = "_clcSelectOwners";
            _clcSelectOwners.ShowFocusRect = false;
            _clcSelectOwners.Size = new Size(365, 80);
            _clcSelectOwners.TabIndex = 0;
            // 
            // _cmsSelect
            // 
            _cmsSelect.Items.AddRange(new ToolStripItem[] { _tsmsSelectAll, _tsmsUnselectAll, _tsmsInvertSelection });
            _cmsSelect.Name = "_cmsSelect";
            _cmsSelect.Size = new Size(190, 70);
            // 
            // _tsmsSelectAll
            // 
            _tsmsSelectAll.Name = "_tsmsSelectAll";
            _tsmsSelectAll.Size = new Size(189, 22);
            _tsmsSelectAll.Text = "ResXX:Select all";
            _tsmsSelectAll.Click += OnMenuSelectAll_Click;
            // 
            // _tsmsUnselectAll
            // 
            _tsmsUnselectAll.Name = "_tsmsUnselectAll";
            _tsmsUnselectAll.Size = new Size(189, 22);
            _tsmsUnselectAll.Text = "ResXX:Unselect all";
            _tsmsUnselectAll.Click += OnMenuUnselectAll_Click;
            // 
            // _tsmsInvertSelection
            // 
            _tsmsInvertSelection.Name = "_tsmsInvertSelection";
            _tsmsInvertSelection.Size = new Size(189, 22);
            _tsmsInvertSelection.Text = "ResXX:Invert selection";
            _tsmsInvertSelection.Click += OnMenuInvertSelection_Click;
            // 
            // _lblFooter
            // 
            _lblFooter.Dock = DockStyle.Bottom;
            _lblFooter.Location = new Point(0, 252);
            _lblFooter.Margin = new Padding(10, 0, 10, 3);
            _lblFooter.Name = "_lblFooter";
            _lblFooter.Padding = new Padding(10, 0, 10, 3);
            _lblFooter.Size = new Size(92, 16);
            _lblFooter.TabIndex = 1;
            _lblFooter.Text = "ResXX:#00000";
            // 
            // MultipleRelationshipsForRemove
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(398, 268);
            this.Controls.Add(_lblFooter);
            this.Controls.Add(_tlpMain);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(400, 300);
            this.Name = "MultipleRelationshipsForRemove";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Text = "ResXX:PlantDataManager";
            this.HelpButtonClicked += OnHelpButtonClicked;
            this.HelpRequested += OnHelpRequested;
            _tlpMain.ResumeLayout(false);
            _tlpMain.PerformLayout();
            ((ISupportInitialize)_pnlHeader).EndInit();
            _pnlHeader.ResumeLayout(false);
            _pnlHeader.PerformLayout();
            _tlpHeader.ResumeLayout(false);
            _tlpHeader.PerformLayout();
            _tplButtonRow.ResumeLayout(false);
            ((ISupportInitialize)_grpSelectOwners).EndInit();
            _grpSelectOwners.ResumeLayout(false);
            _grpSelectOwners.PerformLayout();
            _tlpSelectOwners.ResumeLayout(false);
            ((ISupportInitialize)_clcSelectOwners).EndInit();
            _cmsSelect.ResumeLayout(false);
            ((ISupportInitialize)behaviorManager1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
