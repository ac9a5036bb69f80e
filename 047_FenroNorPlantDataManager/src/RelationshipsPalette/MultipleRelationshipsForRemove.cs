/*
 * Shows a modal dialog that lists the owners of one owned object as checked items and lets the
 * user pick which relationships to remove. The constructor names the owned object and each owner
 * with PlantObjectNameGenerator, fills the list with every owner checked, then localizes the texts
 * and hooks the check events. Delete copies the ids of the checked items into OwnersForUnlink and
 * closes with OK, while Cancel closes with Cancel. The Delete button stays enabled only while at
 * least one item is checked. Item clicks and the select, unselect and invert menu commands keep it
 * in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils.Behaviors;
using DevExpress.XtraEditors.Controls;
using log4net;

namespace FenroNor.PlantDataManager.RelationshipsPalette
{
    public class MultipleRelationshipsForRemove : XtraFormWithHelpButton
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Starts at 99999, but the constructor sets it to 1264 before Localize runs. It feeds both
        /// the footer number and the help lookup.
        /// </summary>
        private int _dialogId = 99999;
        /// <summary>
        /// Computed once in the constructor and put into the description text each time Localize
        /// runs, including after a language change.
        /// </summary>
        private string _ownedName;

        private IContainer components;
        private TableLayoutPanel _tlpMain;
        private DevExpress.XtraEditors.PanelControl _pnlHeader;
        private TableLayoutPanel _tlpHeader;
        private DevExpress.XtraEditors.LabelControl _imgHeader;
        private DevExpress.XtraEditors.LabelControl _lbMainInstruction;
        private DevExpress.XtraEditors.LabelControl _lbContent;
        private DevExpress.XtraEditors.LabelControl _lblFooter;
        private TableLayoutPanel _tplButtonRow;
        private DevExpress.XtraEditors.SimpleButton _btnCancel;
        private DevExpress.XtraEditors.SimpleButton _btnDelete;
        private DevExpress.XtraEditors.GroupControl _grpSelectOwners;
        private TableLayoutPanel _tlpSelectOwners;
        private DevExpress.XtraEditors.CheckedListBoxControl _clcSelectOwners;
        private ContextMenuStrip _cmsSelect;
        private ToolStripMenuItem _tsmsSelectAll;
        private ToolStripMenuItem _tsmsUnselectAll;
        private ToolStripMenuItem _tsmsInvertSelection;
        private BehaviorManager behaviorManager1;

        public MultipleRelationshipsForRemove(PlantObjectId ownedId, List<PlantObjectId> ownersIds, IDatabase_ _plantDb,
            IObjectDataAccessor valueProvider)
        {
            // Removing the handler before adding it keeps a single subscription to this static
            // event. Dispose removes it again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);

            var dialogResxId = 1264;
            // Must be assigned before Localize, because the content label formats this name into
            // its description.
            _ownedName = PlantObjectNameGenerator.GenerateName(ownedId, _plantDb, valueProvider, true);
            _dialogId = dialogResxId;
            Localize();
            // The icon is requested at the label's width, which the designer fixes at 64 pixels.
            _imgHeader.ImageOptions.Image = GenericDialogForm.GetSysIcon(GenericDialogIcons.Warning, _imgHeader.Size.Width);
            var itemList = new List<CheckedListBoxItem>();
            foreach (var ownerId in ownersIds)
            {
                var name = PlantObjectNameGenerator.GenerateName(ownerId, _plantDb, valueProvider, true);
                // Every owner starts checked. The item value holds the PlantObjectId, which
                // OnDelete_Click casts back.
                itemList.Add(new CheckedListBoxItem(ownerId, name, CheckState.Checked));
            }

            _clcSelectOwners.Items.AddRange(itemList.ToArray());
            // Runs after the items are added, so an empty ownersIds list leaves Delete disabled.
            SetDeleteButtonState();
            // The check handler is hooked only after the initial fill, so adding the items does
            // not trigger it.
            _clcSelectOwners.ItemCheck -= OnSelectOwners_ItemCheck;
            _clcSelectOwners.ItemCheck += OnSelectOwners_ItemCheck;
        }

        private void Localize()
        {
            Text = GenericDialog.OverallTitle;
            Icon = GenericDialog.FormIcon;
            _imgHeader.Text = string.Empty;
            _lbMainInstruction.Text = PlantToolsResources.MultipleRelationshipsForRemove_MainInstruction;
            _lbContent.Text = string.Format(PlantToolsResources.MultipleRelationshipsForRemove_Description, _ownedName);
            _grpSelectOwners.Text = PlantToolsResources.MultipleRelationshipsForRemove_Group;
            _tsmsSelectAll.Text = PlantToolsResources.PDM_Select_All;
            _tsmsUnselectAll.Text = PlantToolsResources.PDM_DeSelectAll;
            _tsmsInvertSelection.Text = PlantToolsResources.PDM_InvertSelect;
            _btnCancel.Text = PlantToolsResources.CancelBtn;
            _btnDelete.Text = PlantToolsResources.DeleteBtn;
            // Pads the id to five digits, so 1264 shows as "#01264".
            _lblFooter.Text = $"#{_dialogId:00000}";
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Output
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<PlantObjectId> OwnersForUnlink { get; set; }

        private void OnDelete_Click(object sender, EventArgs e)
        {
            // The list is created only when the first checked item is found, so it stays null if
            // nothing is checked. If the caller already assigned a list, the checked ids are
            // appended to it.
            DialogResult = DialogResult.OK;
            foreach (CheckedListBoxItem item in _clcSelectOwners.Items)
            {
                if (item.CheckState == CheckState.Checked)
                {
                    OwnersForUnlink ??= new List<PlantObjectId>();

                    OwnersForUnlink.Add((PlantObjectId)item.Value);
                }
            }
            Close();
        }

        private void OnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OnHelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            string helpUrl = null;
            // The help URL goes in by reference and is not read afterwards.
            GenericDialogForm.ShowHelpRequested(_dialogId, ref helpUrl);
        }

        /// <summary>
        /// Hides Form.ShowDialog to choose the position. Without an owner, the form centers on the
        /// screen or near the cursor; with an owner, it centers on the parent.
        /// </summary>
        public new DialogResult ShowDialog(IWin32Window owner = null, bool showCenterScreen = false)
        {
            if (owner is null)
            {
                if (showCenterScreen)
                {
                    StartPosition = FormStartPosition.CenterScreen;
                }
                else
                {
                    CommonUiUtils.CenterToCursor(this);
                }

                return base.ShowDialog();
            }

            StartPosition = FormStartPosition.CenterParent;
            return base.ShowDialog(owner);
        }

        private void OnMenuSelectAll_Click(object sender, EventArgs e)
        {
            ChangeCheckState(true);
        }

        private void OnMenuUnselectAll_Click(object sender, EventArgs e)
        {
            ChangeCheckState(false);
        }

        private void OnMenuInvertSelection_Click(object sender, EventArgs e)
        {
            ChangeCheckState(null);
        }

        /// <summary>
        /// Null inverts every item, true checks all items and false unchecks all. The handler is
        /// detached while items change so it does not run once per item, and the button state is
        /// then computed once after the loop.
        /// </summary>
        private void ChangeCheckState(bool? checkState)
        {
            try
            {
                _clcSelectOwners.ItemCheck -= OnSelectOwners_ItemCheck;
                foreach (CheckedListBoxItem item in _clcSelectOwners.Items)
                {
                    if (!checkState.HasValue)
                    {
                        item.InvertCheckState();
                    }
                    else if (checkState.Value)
                    {
                        item.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        item.CheckState = CheckState.Unchecked;
                    }
                }
                SetDeleteButtonState();
            }
            finally
            {
                // Runs even if the loop throws, and removes before adding so exactly one
                // subscription remains.
                _clcSelectOwners.ItemCheck -= OnSelectOwners_ItemCheck;
                _clcSelectOwners.ItemCheck += OnSelectOwners_ItemCheck;
            }
        }

        /// <summary>
        /// Enables Delete when any item is checked, stopping at the first one found. For example,
        /// three unchecked items leave it disabled.
        /// </summary>
        private void SetDeleteButtonState()
        {
            var isDeleteButtonEnable = false;
            foreach (CheckedListBoxItem item in _clcSelectOwners.Items)
            {
                if (item.CheckState == CheckState.Checked)
                {
                    isDeleteButtonEnable = true;
                    break;
                }
            }
            _btnDelete.Enabled = isDeleteButtonEnable;
        }

        private void OnSelectOwners_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            SetDeleteButtonState();
        }

        /// <summary>
        /// Also unsubscribes from the static language event, so it no longer calls Localize on a
        /// disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a header with an icon and two labels, the owner list with its context
        /// menu, and the button row, with the footer docked below. Texts prefixed "ResXX:" are
        /// overwritten by Localize after this runs.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _tlpMain = new TableLayoutPanel();
            _pnlHeader = new DevExpress.XtraEditors.PanelControl();
            _tlpHeader = new TableLayoutPanel();
            _imgHeader = new DevExpress.XtraEditors.LabelControl();
            _lbMainInstruction = new DevExpress.XtraEditors.LabelControl();
            _lbContent = new DevExpress.XtraEditors.LabelControl();
            _tplButtonRow = new TableLayoutPanel();
            _btnCancel = new DevExpress.XtraEditors.SimpleButton();
            _btnDelete = new DevExpress.XtraEditors.SimpleButton();
            _grpSelectOwners = new DevExpress.XtraEditors.GroupControl();
            _tlpSelectOwners = new TableLayoutPanel();
            _clcSelectOwners = new DevExpress.XtraEditors.CheckedListBoxControl();
            _cmsSelect = new ContextMenuStrip(components);
            _tsmsSelectAll = new ToolStripMenuItem();
            _tsmsUnselectAll = new ToolStripMenuItem();
            _tsmsInvertSelection = new ToolStripMenuItem();
            _lblFooter = new DevExpress.XtraEditors.LabelControl();
            behaviorManager1 = new BehaviorManager(components);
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
            SuspendLayout();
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
            _lbMainInstruction.Appearance.Font = new Font("Tahoma", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _lbMainInstruction.Appearance.Options.UseFont = true;
            _lbMainInstruction.Appearance.Options.UseTextOptions = true;
            _lbMainInstruction.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            _lbMainInstruction.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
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
            _lbContent.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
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
            _btnCancel.Click += new EventHandler(OnCancel_Click);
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
            _btnDelete.Click += new EventHandler(OnDelete_Click);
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
            _tsmsSelectAll.Click += new EventHandler(OnMenuSelectAll_Click);
            //
            // _tsmsUnselectAll
            //
            _tsmsUnselectAll.Name = "_tsmsUnselectAll";
            _tsmsUnselectAll.Size = new Size(189, 22);
            _tsmsUnselectAll.Text = "ResXX:Unselect all";
            _tsmsUnselectAll.Click += new EventHandler(OnMenuUnselectAll_Click);
            //
            // _tsmsInvertSelection
            //
            _tsmsInvertSelection.Name = "_tsmsInvertSelection";
            _tsmsInvertSelection.Size = new Size(189, 22);
            _tsmsInvertSelection.Text = "ResXX:Invert selection";
            _tsmsInvertSelection.Click += new EventHandler(OnMenuInvertSelection_Click);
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
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(398, 268);
            Controls.Add(_lblFooter);
            Controls.Add(_tlpMain);
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(400, 300);
            Name = "MultipleRelationshipsForRemove";
            SizeGripStyle = SizeGripStyle.Show;
            Text = "ResXX:PlantDataManager";
            HelpButtonClicked += new CancelEventHandler(OnHelpButtonClicked);
            HelpRequested += new HelpEventHandler(OnHelpRequested);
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
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
