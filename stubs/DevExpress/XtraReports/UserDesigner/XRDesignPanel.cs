// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.UserDesigner
{
    /// <summary>
    /// The report designer's surface: a command bar (new, wizard, save, save as, close), the report's bands and
    /// controls as a tree, a property grid for the selected one, and a text preview of the printed rows.
    /// Commands go to the handlers added by AddCommandHandler (the latest first); editing a property marks the report changed.
    /// </summary>
    public class XRDesignPanel : Panel
    {
        private readonly List<ICommandHandler> _handlers = new List<ICommandHandler>();
        private readonly Dictionary<ReportCommand, CommandVisibility> _visibility = new Dictionary<ReportCommand, CommandVisibility>();
        private readonly ToolStrip _bar = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
        private readonly TreeView _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly PropertyGrid _grid = new PropertyGrid { Dock = DockStyle.Fill, HelpVisible = false, ToolbarVisible = false };
        private readonly TextBox _preview = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9f) };
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private ReportState _state;
    private readonly SplitContainer _split = new SplitContainer { Dock = DockStyle.Fill };
    private bool _splitPlaced;

        public XRDesignPanel()
        {
            // The tree and property grid replace the DevExpress design surface, on which bands and
            // controls are drawn and edited directly.
            var split = _split;
            split.Panel1.Controls.Add(_tree);
            split.Panel2.Controls.Add(_grid);
            var design = new TabPage("Designer");
            design.Controls.Add(split);
            var preview = new TabPage("Preview");
            preview.Controls.Add(_preview);
            _tabs.TabPages.Add(design);
            _tabs.TabPages.Add(preview);
            _tabs.SelectedIndexChanged += (s, e) => { if (_tabs.SelectedIndex == 1) FillPreview(); };
            Controls.Add(_tabs);
            Controls.Add(_bar);
            _tree.AfterSelect += (s, e) => _grid.SelectedObject = e.Node?.Tag;
            _grid.PropertyValueChanged += (s, e) => { ReportState = ReportState.Changed; if (_tree.SelectedNode != null) _tree.SelectedNode.Text = NodeText(_tree.SelectedNode.Tag as XRControl); };
            BuildBar();
        }

        /// <summary>Once the panel has its size, the tree takes the left half and the property grid the right.</summary>
    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);
        if (!_splitPlaced && _split.Width > 200) { _splitPlaced = true; _split.SplitterDistance = _split.Width / 2; }
    }

    public XtraReport Report { get; private set; }
        public ReportState ReportState { get => _state; set { if (_state == value) return; _state = value; ReportStateChanged?.Invoke(this, EventArgs.Empty); } }
        public event EventHandler ReportStateChanged;
        public string FileName { get; set; }

        public void AddCommandHandler(ICommandHandler handler) { if (handler != null) _handlers.Insert(0, handler); }
        public void RemoveCommandHandler(ICommandHandler handler) => _handlers.Remove(handler);
        public void SetCommandVisibility(ReportCommand command, CommandVisibility visibility) { _visibility[command] = visibility; BuildBar(); }
        public void SetCommandVisibility(ReportCommand[] commands, CommandVisibility visibility) { foreach (var c in commands) _visibility[c] = visibility; BuildBar(); }
        public CommandVisibility GetCommandVisibility(ReportCommand command) => _visibility.TryGetValue(command, out var v) ? v : CommandVisibility.All;

        /// <summary>Shows a report in the designer.</summary>
        public void OpenReport(XtraReport report)
        {
            ReportState = ReportState.Opening;
            Report = report;
            FillTree();
            ReportState = ReportState.Opened;
        }

        public void CloseReport() => ExecCommand(ReportCommand.CloseReport);
        public void ExecCommand(ReportCommand command) => ExecCommand(command, new object[0]);
        /// <summary>Runs a command: the handlers first; when none takes it, the designer's own action.</summary>
        public void ExecCommand(ReportCommand command, object[] args)
        {
            foreach (var h in _handlers.ToList())
            {
                bool useNext = true;
                if (h.CanHandleCommand(command, ref useNext)) h.HandleCommand(command, args);
                if (!useNext) { AfterCommand(command); return; }
            }
            // Only these commands get a built-in action in this stub; every other command (Undo,
            // Redo, Cut, Copy, Paste, Delete and the rest) does nothing unless a handler takes it,
            // whereas the DevExpress designer carries them out itself.
            switch (command)
            {
                case ReportCommand.NewReport: OpenReport(new XtraReport()); break;
                case ReportCommand.ShowPreviewTab: _tabs.SelectedIndex = 1; break;
                case ReportCommand.ShowDesignerTab: _tabs.SelectedIndex = 0; break;
                // Save and Save As write straight to FileName, and nothing happens when it is
                // empty; in DevExpress, Save As and a save without a file name ask for a file with
                // a dialog.
                case ReportCommand.SaveFile:
                case ReportCommand.SaveFileAs:
                    if (Report != null && !string.IsNullOrEmpty(FileName)) { Report.SaveLayoutToXml(FileName); ReportState = ReportState.Saved; }
                    break;
            }
            AfterCommand(command);
        }

        private void AfterCommand(ReportCommand command)
        {
            if (command == ReportCommand.NewReport || command == ReportCommand.NewReportWizard) FillTree();
            if (command == ReportCommand.CloseReport && !_closingForm) { var f = FindForm(); if (f != null) { _closingForm = true; try { f.Close(); } finally { _closingForm = false; } } }
        }
        private bool _closingForm;
        internal bool ClosingFromCommand => _closingForm;
        /// <summary>The window is closing: the handlers get CloseReport, and the window is not closed again.</summary>
        internal void RunCloseFromForm() { _closingForm = true; try { ExecCommand(ReportCommand.CloseReport); } finally { _closingForm = false; } }

        private void BuildBar()
        {
            _bar.Items.Clear();
            void Add(string text, ReportCommand command)
            {
                if ((GetCommandVisibility(command) & CommandVisibility.Toolbar) == 0) return;
                var b = new ToolStripButton(text) { Tag = command, Name = "cmd" + command };
                b.Click += (s, e) => ExecCommand(command);
                _bar.Items.Add(b);
            }
            Add("New Report", ReportCommand.NewReport);
            Add("New via Wizard", ReportCommand.NewReportWizard);
            Add("Save", ReportCommand.SaveFile);
            Add("Save As", ReportCommand.SaveFileAs);
            Add("Save All", ReportCommand.SaveAll);
            Add("Preview", ReportCommand.ShowPreviewTab);
            Add("Close", ReportCommand.CloseReport);
        }

        private static string NodeText(XRControl c) => c == null ? "" : (c.Name ?? c.GetType().Name) + (c is Band || string.IsNullOrEmpty(c.Text) ? "" : ": " + c.Text);

        private void FillTree()
        {
            _tree.BeginUpdate();
            try
            {
                _tree.Nodes.Clear();
                if (Report == null) return;
                var root = new TreeNode(Report.DisplayName ?? Report.Name ?? "Report") { Tag = Report };
                void AddChildren(TreeNode parent, XRControl c) { foreach (XRControl child in c.Controls) { var n = new TreeNode(NodeText(child)) { Tag = child }; parent.Nodes.Add(n); AddChildren(n, child); } }
                foreach (Band b in Report.Bands) { var bn = new TreeNode(b.Name ?? b.BandKind.ToString()) { Tag = b }; root.Nodes.Add(bn); AddChildren(bn, b); }
                _tree.Nodes.Add(root);
                root.ExpandAll();
                _tree.SelectedNode = root;
            }
            finally { _tree.EndUpdate(); }
        }

        /// <summary>
        /// The preview here is plain text with one tab-separated line for each printed row, where
        /// DevExpress shows the rendered pages in a print preview control.
        /// </summary>
        private void FillPreview()
        {
            if (Report == null) { _preview.Text = ""; return; }
            try
            {
                Report.CreateDocument();
                _preview.Text = string.Join(Environment.NewLine, Report.Pages.SelectMany(p => p.Rows).Select(r => string.Join("\t", r)));
            }
            catch (Exception ex) { _preview.Text = ex.Message; }
        }
    }
}
