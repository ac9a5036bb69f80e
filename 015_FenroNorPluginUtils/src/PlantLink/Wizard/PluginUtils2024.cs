/*
 * Runs a wizard that builds one link configuration. LinkConfigWizard owns the shared
 * LinkConfiguration and nine page instances. Each time the host asks for the next, previous or a
 * numbered page, it picks the page order from the configuration's link type. Pages derive from
 * LinkConfigWizardPage, which gives them the wizard's configuration and error dialogs, and every
 * page's completion change is forwarded as one wizard-level event. ExternalTableWizardPage lets
 * the user pick a table or view from the external data source, which the wizard opens lazily
 * through the configurations manager and reopens when the configured file path changes.
 */
using System;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantProjectConfig.Configs.Enums;
using UtilsCommon = FenroNor.PlantToolsCommon.Wizard;
using UtilsTheme = FenroNor.PlantToolsCommon.SkinColorHelper;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using log4net;
using System.Collections.Specialized;
using System.Collections.Generic;


namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    /// <summary>
    /// Wizard page for choosing one table or view name. It loads the stored choice into its
    /// controls when entered and writes user choices straight back into LinkConfig.DataSource.
    /// </summary>
    internal class ExternalTableWizardPage : LinkConfigWizardPage
    {
        /// <summary>
        /// True while UpdateControls pushes configuration values into the controls, so the change
        /// handlers ignore the events that this raises.
        /// </summary>
        private bool _updatingControls;
        /// <summary>
        /// True only while the list box's DataSource is being replaced, so the selection change
        /// raised by rebinding does not overwrite the stored name.
        /// </summary>
        private bool _filling;

        private System.ComponentModel.IContainer components;
        private ListBox _externalTablesListBox;
        private PlantToolsCommon.DBufferedTableLayoutPanel _tableLayoutPanel;
        private Label _selectedTableLbl;
        private Label _selectedTableNameLbl;
        private RadioButton _tablesRadioBtn;
        private RadioButton _viewsRadioBtn;
        private PlantToolsCommon.DBufferedTableLayoutPanel _dBufferedTableLayoutPanel;

        /// <summary>
        /// Orders names so that undotted names come first, each group sorted by string.Compare. For
        /// example, "dbo.Valves", "Pumps", "Alpha" sorts to "Alpha", "Pumps", "dbo.Valves".
        /// </summary>
        class NamesComparer : System.Collections.IComparer
        {
            public int Compare(
                System.Object x,
                System.Object y)
            {
                string s1 = x as string;
                string s2 = y as string;
                // Non-string or null items sort before any string, and two of them count as equal.
                if (s1 == null && s2 == null)
                    return 0;
                if (s1 == null && s2 != null)
                    return -1;
                if (s1 != null && s2 == null)
                    return 1;

                bool s1_contains_dot = s1.Contains(".");
                bool s2_contains_dot = s2.Contains(".");
                if (s1_contains_dot && s2_contains_dot)
                    return string.Compare(s1, s2);
                else if (s1_contains_dot && !s2_contains_dot)
                    return 1;
                else if (!s1_contains_dot && s2_contains_dot)
                    return -1;
                else
                    return string.Compare(s1, s2);
            }
        }

        static ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }
        public ExternalTableWizardPage(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Removing the handler before adding it keeps this page's handler from being
            // registered twice on the language event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            UtilsTheme.ApplySkinColors(this);
            Localize();
            PlantToolsCommon.ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
        }

        #region IWizardPage Members

        /// <summary>
        /// The page counts as complete once a non-empty table or view name is stored, whether the
        /// user picked it or UpdateControls filled it in.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                return !string.IsNullOrEmpty(LinkConfig.DataSource.ExternalTableName);
            }
        }

        public override string PageName
        {
            get { return PlantToolResources.Resources.PlantToolsResources.ExternalTablePage_Title; }
        }

        public override string PageNumber
        {
            get
            {
                return "";
            }
        }

        public override string PageDescription
        {
            get { return PlantToolResources.Resources.PlantToolsResources.ExternalTablePage_Description; }
        }

        /// <summary>
        /// Re-reads the configuration on every entry, because earlier pages may have changed the
        /// data source or entity type.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            UpdateControls();
        }

        public override bool OnLeaveWizardPage()
        {
            return true;
        }
        #endregion

        private void Localize()
        {
            _selectedTableLbl.Text = PlantToolResources.Resources.PlantToolsResources.ExternalTablePage_SelectedTable;
            _tablesRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.ExternalTablePage_Tables;
            _viewsRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.ExternalTablePage_Views;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Keys only on the tables button, so when neither button is checked the label shows the
        /// view wording.
        /// </summary>
        private void UpdateLabels()
        {
            if(_tablesRadioBtn.Checked)
            {
                _selectedTableLbl.Text = PlantToolResources.Resources.PlantToolsResources.ExternalTablePage_SelectedTable;
            }
            else
            {
                _selectedTableLbl.Text = PlantToolResources.Resources.PlantToolsResources.ExternalTablePage_SelectedView;
            }
        }

        /// <summary>
        /// Rebinds the list to the table names or the view names, depending on the tables button,
        /// and does nothing when the wizard has no data source.
        /// </summary>
        private void FillExternalEntityListBox()
        {
            if (Wizard.ExternalDataSource == null)
                return;

            // ArrayList.Adapter wraps the name list rather than copying it, so the sort below
            // reorders that list itself.
            var names = System.Collections.ArrayList.Adapter(_tablesRadioBtn.Checked ?
                Wizard.ExternalDataSource.TableNames :
                Wizard.ExternalDataSource.ViewsNames);

            names.Sort(new NamesComparer());

            // Setting DataSource raises SelectedIndexChanged for the first item, and the flag
            // makes the handler skip it.
            _filling = true;
            _externalTablesListBox.DataSource = names;
            _filling = false;
        }

        /// <summary>
        /// Copies the stored entity type and name into the controls. It may auto-select a lone
        /// entry or clear a stale name, and it writes those results directly to the configuration.
        /// </summary>
        private void UpdateControls()
        {
            try
            {
                _updatingControls = true;

                // With _updatingControls set, OnTablesRadioBtn_CheckedChanged returns early. If
                // the stored type is neither Table nor View, both buttons end unchecked and the
                // list shows views.
                _tablesRadioBtn.Checked = LinkConfig.DataSource.ExternalDbEntityType ==
                    FenroNor.ElriTor.Enums.DataSourceEntityType.Table;

                _viewsRadioBtn.Checked = LinkConfig.DataSource.ExternalDbEntityType ==
                    FenroNor.ElriTor.Enums.DataSourceEntityType.View;

                FillExternalEntityListBox();
                // Clears whatever item binding selected, so only a stored name that is in the list
                // ends up highlighted.
                _externalTablesListBox.SelectedItem = null;
                // A list with exactly one item and no stored name auto-selects that item. For
                // example, with ["PUMPS"] and an empty name, the name becomes "PUMPS" and the page
                // becomes complete.
                if (!string.IsNullOrEmpty(LinkConfig.DataSource.ExternalTableName) ||
                    _externalTablesListBox.Items.Count == 1)
                {
                    if(string.IsNullOrEmpty(LinkConfig.DataSource.ExternalTableName))
                    {
                        LinkConfig.DataSource.ExternalTableName = _externalTablesListBox.Items[0].ToString();
                    }
                    if (_externalTablesListBox.Items.Contains(LinkConfig.DataSource.ExternalTableName))
                    {
                        _externalTablesListBox.SelectedItem = LinkConfig.DataSource.ExternalTableName;
                        _selectedTableNameLbl.Text = LinkConfig.DataSource.ExternalTableName;
                    }
                    else
                    {
                        // A stored name absent from the current list is dropped, which makes the
                        // page incomplete again.
                        LinkConfig.DataSource.ExternalTableName = null;
                    }
                }
                UpdateLabels();
            }
            finally
            {
                _updatingControls = false;
            }
        }

        /// <summary>
        /// Writes the entity type every time. The name, label and completion event change only when
        /// the list selection differs from the stored name, so reselecting the same item raises
        /// nothing.
        /// </summary>
        private void UpdateLinkConfig()
        {
            LinkConfig.DataSource.ExternalDbEntityType = _tablesRadioBtn.Checked ? 
                FenroNor.ElriTor.Enums.DataSourceEntityType.Table : FenroNor.ElriTor.Enums.DataSourceEntityType.View;

            string selectedTable = _externalTablesListBox.SelectedItem as string;
            if (selectedTable != LinkConfig.DataSource.ExternalTableName)
            {
                LinkConfig.DataSource.ExternalTableName = selectedTable;
                UpdateLabels();
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Ignores events raised by the page's own refreshes, so that only a real user selection
        /// reaches the configuration.
        /// </summary>
        private void OnExternalTablesListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_updatingControls || _filling)
                return;

            // A null selection, as after clearing SelectedItem, leaves the stored name unchanged.
            if (_externalTablesListBox.SelectedItem == null)
                return;

            UpdateLinkConfig();
            _selectedTableNameLbl.Text = _externalTablesListBox.SelectedItem as string;
        }

        /// <summary>
        /// Wired only to the tables button. The two buttons share one panel, so choosing Views
        /// unchecks Tables and still reaches this handler.
        /// </summary>
        private void OnTablesRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if(_updatingControls)
                return;
  
            // The entity type in the configuration is written by UpdateLinkConfig, either when the
            // stored name is reselected below or when that name is dropped because it is absent.
            FillExternalEntityListBox();
            if (!string.IsNullOrEmpty(LinkConfig.DataSource.ExternalTableName) &&
                _externalTablesListBox.Items.Contains(LinkConfig.DataSource.ExternalTableName))
            {
                _externalTablesListBox.SelectedItem = LinkConfig.DataSource.ExternalTableName;
            }
            else
            {
                // For example, if "PUMPS" is stored but the new list has no such entry,
                // UpdateLinkConfig sees a null selection, stores null for the name, and raises the
                // completion event.
                _externalTablesListBox.SelectedItem = null;
                UpdateLinkConfig();
            }

            UpdateLabels();
            _selectedTableNameLbl.Text = _externalTablesListBox.SelectedItem as string;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds an outer two-column grid: the Tables/Views strip in row 0 and the list box in the
        /// stretching row 1, both spanning both columns, and the caption and name labels side by
        /// side in row 2. Tables starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            this._externalTablesListBox = new System.Windows.Forms.ListBox();
            this._tableLayoutPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
            this._selectedTableLbl = new System.Windows.Forms.Label();
            this._selectedTableNameLbl = new System.Windows.Forms.Label();
            this._dBufferedTableLayoutPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
            this._tablesRadioBtn = new System.Windows.Forms.RadioButton();
            this._viewsRadioBtn = new System.Windows.Forms.RadioButton();
            this._tableLayoutPanel.SuspendLayout();
            this._dBufferedTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _externalTablesListBox
            // 
            this._tableLayoutPanel.SetColumnSpan(this._externalTablesListBox, 2);
            this._externalTablesListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._externalTablesListBox.FormattingEnabled = true;
            this._externalTablesListBox.Location = new System.Drawing.Point(13, 42);
            this._externalTablesListBox.Name = "_externalTablesListBox";
            this._externalTablesListBox.Size = new System.Drawing.Size(318, 198);
            this._externalTablesListBox.TabIndex = 0;
            this._externalTablesListBox.SelectedIndexChanged += new System.EventHandler(this.OnExternalTablesListBox_SelectedIndexChanged);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._externalTablesListBox, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._selectedTableLbl, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._selectedTableNameLbl, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._dBufferedTableLayoutPanel, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(344, 283);
            this._tableLayoutPanel.TabIndex = 2;
            // 
            // _selectedTableLbl
            // 
            this._selectedTableLbl.AutoSize = true;
            this._selectedTableLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selectedTableLbl.Location = new System.Drawing.Point(13, 246);
            this._selectedTableLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._selectedTableLbl.Name = "_selectedTableLbl";
            this._selectedTableLbl.Size = new System.Drawing.Size(78, 27);
            this._selectedTableLbl.TabIndex = 2;
            this._selectedTableLbl.Text = "Selected table:";
            // 
            // _selectedTableNameLbl
            // 
            this._selectedTableNameLbl.AutoSize = true;
            this._selectedTableNameLbl.Location = new System.Drawing.Point(97, 246);
            this._selectedTableNameLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._selectedTableNameLbl.Name = "_selectedTableNameLbl";
            this._selectedTableNameLbl.Size = new System.Drawing.Size(0, 13);
            this._selectedTableNameLbl.TabIndex = 3;
            // 
            // _dBufferedTableLayoutPanel
            // 
            this._dBufferedTableLayoutPanel.AutoSize = true;
            this._dBufferedTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._dBufferedTableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.SetColumnSpan(this._dBufferedTableLayoutPanel, 2);
            this._dBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._dBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._dBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._dBufferedTableLayoutPanel.Controls.Add(this._tablesRadioBtn, 0, 0);
            this._dBufferedTableLayoutPanel.Controls.Add(this._viewsRadioBtn, 2, 0);
            this._dBufferedTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dBufferedTableLayoutPanel.Location = new System.Drawing.Point(13, 13);
            this._dBufferedTableLayoutPanel.Name = "_dBufferedTableLayoutPanel";
            this._dBufferedTableLayoutPanel.RowCount = 1;
            this._dBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._dBufferedTableLayoutPanel.Size = new System.Drawing.Size(318, 23);
            this._dBufferedTableLayoutPanel.TabIndex = 6;
            // 
            // _tablesRadioBtn
            // 
            this._tablesRadioBtn.AutoSize = true;
            this._tablesRadioBtn.Checked = true;
            this._tablesRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tablesRadioBtn.Location = new System.Drawing.Point(3, 3);
            this._tablesRadioBtn.Name = "_tablesRadioBtn";
            this._tablesRadioBtn.Size = new System.Drawing.Size(57, 17);
            this._tablesRadioBtn.TabIndex = 4;
            this._tablesRadioBtn.TabStop = true;
            this._tablesRadioBtn.Text = "Tables";
            this._tablesRadioBtn.UseVisualStyleBackColor = true;
            this._tablesRadioBtn.CheckedChanged += new System.EventHandler(this.OnTablesRadioBtn_CheckedChanged);
            // 
            // _viewsRadioBtn
            // 
            this._viewsRadioBtn.AutoSize = true;
            this._viewsRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._viewsRadioBtn.Location = new System.Drawing.Point(86, 3);
            this._viewsRadioBtn.Name = "_viewsRadioBtn";
            this._viewsRadioBtn.Size = new System.Drawing.Size(229, 17);
            this._viewsRadioBtn.TabIndex = 5;
            this._viewsRadioBtn.Text = "Views";
            this._viewsRadioBtn.UseVisualStyleBackColor = true;
            // 
            // ExternalTableWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ExternalTableWizardPage";
            this.Size = new System.Drawing.Size(344, 283);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._dBufferedTableLayoutPanel.ResumeLayout(false);
            this._dBufferedTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    /// <summary>
    /// Drives page navigation for one LinkConfiguration and brokers the external data source the
    /// pages read from, keeping it registered with the configurations manager while in use.
    /// </summary>
    public class LinkConfigWizard : UtilsCommon.IWizard, IDisposable
    {
        /// <summary>
        /// The single configuration object every page reads and writes. Navigation depends on its
        /// LinkType.
        /// </summary>
        private readonly LinkConfiguration _linkConfig;
        /// <summary>
        /// The last data source obtained from the manager, which this wizard is registered as a
        /// user of until it is replaced or the wizard is disposed.
        /// </summary>
        private ExternalDataSource _extDataSource;
        private readonly IPlantProject_ _project;
        private readonly ILinkConfigurationsManager _linkConfigsMng;
        private readonly bool _allowAddingNewPropertiesForMappedFields;
        public bool IsEdit { get; }
        private readonly StringCollection _usedClassColumnNames = new StringCollection();


        /// <summary>
        /// Creates all nine pages up front and forwards each page's CompletedStatusChanged to
        /// PageCompletedStatusChanged. The page sequences reuse these same instances.
        /// </summary>
        public LinkConfigWizard(IPlantProject_ project, ILinkConfigurationsManager linkConfigsMng,
            LinkConfiguration linkConfig, StringCollection usedClassColumnNames, bool allowAddingNewPropertiesForMappedFields, bool isEdit = false)
        {
            _project = project;
            _linkConfigsMng = linkConfigsMng;
            _linkConfig = linkConfig;

            _usedClassColumnNames = usedClassColumnNames;
            _allowAddingNewPropertiesForMappedFields = allowAddingNewPropertiesForMappedFields;
            IsEdit = isEdit;

            _dataSourcePage = new DataSourceWizardPage(this);
            _dataSourcePage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _linkTypePage = new LinkTypeWizardPage(this);
            _linkTypePage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _classPage = new ClassWizardPage(this);
            _classPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _externalTablePage = new ExternalTableWizardPage(this);
            _externalTablePage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _linkFieldsPage = new LinkedFieldsWizardPage(this);
            _linkFieldsPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _mappedFieldsPage = new MappedFieldsWizardPage(this);
            _mappedFieldsPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _extensionFieldsPage = new ExtensionFieldsWizardPage(this);
            _extensionFieldsPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _mappedAcadPropsPage = new MappedAcadPropsWizardPage(this);
            _mappedAcadPropsPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _nameWizardPage = new NameWizardPage(this);
            _nameWizardPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;


            // Every sequence shares the first five pages. Source, Extension and AcadProperties
            // each add one type-specific page and then the name page, while any other type stops
            // after the linked-fields page.
            _linkConfigWizardPages_Unknown = new List<LinkConfigWizardPage>() { _dataSourcePage, _linkTypePage, _classPage,
                _externalTablePage, _linkFieldsPage
            };

            _linkConfigWizardPages_Source = new List<LinkConfigWizardPage>() { _dataSourcePage, _linkTypePage, _classPage,
                _externalTablePage, _linkFieldsPage, _mappedFieldsPage, _nameWizardPage
            };

            _linkConfigWizardPages_Extension = new List<LinkConfigWizardPage>() { _dataSourcePage, _linkTypePage, _classPage,
                _externalTablePage, _linkFieldsPage, _extensionFieldsPage, _nameWizardPage
            };

            _linkConfigWizardPages_AcadProperties = new List<LinkConfigWizardPage>() { _dataSourcePage, _linkTypePage, _classPage,
                _externalTablePage, _linkFieldsPage,  _mappedAcadPropsPage, _nameWizardPage
            };
        }

        // Wizard pages
        private readonly DataSourceWizardPage _dataSourcePage;
        private readonly LinkTypeWizardPage _linkTypePage;
        private readonly ClassWizardPage _classPage;
        private readonly ExternalTableWizardPage _externalTablePage;
        private readonly LinkedFieldsWizardPage _linkFieldsPage;
        private readonly MappedFieldsWizardPage _mappedFieldsPage;

        private readonly ExtensionFieldsWizardPage _extensionFieldsPage;
        private readonly MappedAcadPropsWizardPage _mappedAcadPropsPage;
        private readonly NameWizardPage _nameWizardPage;


        // These Config Wizard Pages controls the required fields to create specific configuration Type
        private readonly List<LinkConfigWizardPage> _linkConfigWizardPages_Unknown;
        private readonly List<LinkConfigWizardPage> _linkConfigWizardPages_Source;
        private readonly List<LinkConfigWizardPage> _linkConfigWizardPages_Extension;
        private readonly List<LinkConfigWizardPage> _linkConfigWizardPages_AcadProperties;


        /// <summary>
        /// Evaluated on every call, so changing LinkType on the link-type page changes later
        /// navigation. Source and MultiPlantDocSource share one sequence.
        /// </summary>
        private List<LinkConfigWizardPage> LinkConfigWizardPages
        {
            get
            {
                if (_linkConfig.LinkType == LinkConfigType.Source
                    || _linkConfig.LinkType == LinkConfigType.MultiPlantDocSource)
                {
                    return _linkConfigWizardPages_Source;
                }
                else if (_linkConfig.LinkType == LinkConfigType.Extension)
                {
                    return _linkConfigWizardPages_Extension;
                }
                else if (_linkConfig.LinkType == LinkConfigType.AcadProperties)
                {
                    return _linkConfigWizardPages_AcadProperties;
                }
                else
                {
                    return _linkConfigWizardPages_Unknown;
                }
            }
        }


        /// <summary>
        /// Lists the current sequence with 1-based numbers right-aligned to width two, for example
        /// " 1\t" followed by the first page's name.
        /// </summary>
        public List<string> GetDeveloperPageList()
        {
            var pages = LinkConfigWizardPages;

            List<string> list = new List<string>();
            for (int i = 0; i < pages.Count; i++)
            {
                list.Add($"{i + 1,2}\t{pages[i].PageName}");
            }

            return list;
        }

        #region IWizard Members
        public UtilsCommon.IWizardPage GetStartupPage()
        {
            return _dataSourcePage;
        }

        /// <summary>
        /// Records the current page's position and the sequence length on that page before moving.
        /// For example, in the seven-page Source sequence, leaving the linked-fields page (index 4)
        /// stamps it 5 of 7 and returns the mapped-fields page; from the name page it returns null.
        /// </summary>
        public UtilsCommon.IWizardPage GetNextPage(UtilsCommon.IWizardPage currentPage)
        {
            var pages = LinkConfigWizardPages;

            LinkConfigWizardPage curPage = (LinkConfigWizardPage)currentPage;
            int pageIndex = pages.IndexOf(curPage);

            // If the page is not in the current sequence, IndexOf gives -1, so the page is stamped
            // 0 and the first page is returned.
            curPage.CurrentPageNumber = pageIndex + 1;
            curPage.MaxPageNumbers = pages.Count;

            pageIndex++;
            if (pageIndex >= pages.Count)
                return null;

            return pages[pageIndex];
        }
        /// <summary>
        /// Mirrors GetNextPage. It returns null from the first page, and also for a page missing
        /// from the sequence, because -1 becomes -2.
        /// </summary>
        public UtilsCommon.IWizardPage GetPreviousPage(UtilsCommon.IWizardPage currentPage)
        {
            var pages = LinkConfigWizardPages;

            LinkConfigWizardPage curPage = (LinkConfigWizardPage)currentPage;
            int pageIndex = pages.IndexOf(curPage);

            curPage.CurrentPageNumber = pageIndex + 1;
            curPage.MaxPageNumbers = pages.Count;

            pageIndex--;
            if (pageIndex < 0)
                return null;

            return pages[pageIndex];
        }
        /// <summary>
        /// Takes a 1-based number and stamps the returned page rather than the caller's. A number
        /// outside 1 to Count makes the list indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public UtilsCommon.IWizardPage GetPage(int pageNumber)
        {
            var pages = LinkConfigWizardPages;

            LinkConfigWizardPage curPage = pages[pageNumber - 1];
            int pageIndex = pages.IndexOf(curPage);

            curPage.CurrentPageNumber = pageIndex + 1;
            curPage.MaxPageNumbers = pages.Count;

            return curPage;
        }

        #endregion

        public event EventHandler PageCompletedStatusChanged;

        /// <summary>
        /// Re-raises with the wizard as sender, so the host needs one subscription instead of one
        /// per page.
        /// </summary>
        private void OnWizardPage_CompletedStatusChange(object sender, EventArgs e)
        {
            if (PageCompletedStatusChanged != null)
                PageCompletedStatusChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised by GoToNextPage so a page can ask the host to advance without referring to it.
        /// </summary>
        public event EventHandler RequestNextPage;
        protected virtual void OnRequestNextPage()
        {
            RequestNextPage?.Invoke(this, EventArgs.Empty);
        }
        public void GoToNextPage()
        {
            OnRequestNextPage();
        }

        public event UtilsCommon.EnableNextButtonHandler EnableNextButtonEvent;
        /// <summary>
        /// Lets a page ask the host to enable or disable its Next button through
        /// EnableNextButtonEvent.
        /// </summary>
        public void EnableNextButton(bool isEnabled)
        {
            EnableNextButtonEvent?.Invoke(new UtilsCommon.EnableNextButtonArgs(isEnabled));
        }


        #region Host delegates

        public string WizardName
        {
            get
            {
                return PlantToolResources.Resources.PlantToolsResources.LinkWizardName;
            }
        }
        #endregion

        /// <summary>
        /// Releases this wizard's registration on the data source it last obtained. Nothing is
        /// unregistered if no source was ever loaded.
        /// </summary>
        public void Dispose()
        {
            if (_linkConfigsMng != null && _extDataSource != null)
            {
                _linkConfigsMng.UnregisterUserFromExternalDataSource(this, _extDataSource.Path);
                _extDataSource = null;
            }
        }

        internal StringCollection UsedClassColumnNames
        {
            get { return _usedClassColumnNames; }
        }

        /// <summary>
        /// Opens the data source on first use. When the configured file path no longer matches the
        /// loaded one, it unregisters from the old source before registering for the new one, so at
        /// most one registration is held at a time.
        /// </summary>
        internal ExternalDataSource ExternalDataSource
        {
            get
            {
                // Without a project there is no data source, and the cached reference is dropped.
                if (_project == null)
                {
                    _extDataSource = null;
                    return null;
                }

                // Compares paths with PathHelper.AreFilePathsEqual rather than plain string
                // equality.
                if (_extDataSource != null &&
                    !PlantToolsCommon.PathHelper.AreFilePathsEqual(_extDataSource.Path, _linkConfig.DataSource.DataSourceFileNameInternal))
                {
                    // Unregister the user for the currently loaded data source.
                    _linkConfigsMng.UnregisterUserFromExternalDataSource(this, _extDataSource.Path);
                    _extDataSource = null;
                }

                if (_extDataSource == null)
                {
                    _extDataSource = _linkConfigsMng.GetOrCreateExternalDataSourceAndRegisterUser(
                        this, _linkConfig.DataSource.DataSourceFileNameInternal
                        , _linkConfig.DataSource.DataSourceType);
                }

                return _extDataSource;
            }
        }

        internal IPlantProject_ Project
        {
            get { return _project; }
        }

        internal LinkConfiguration LinkConfig
        {
            get { return _linkConfig; }
        }

        /// <summary>
        /// Looks the configured class name up in the P&amp;ID database when ClassType is PID and in
        /// the piping database for every other class type. Returns null if the project, class name,
        /// project part or database is missing.
        /// </summary>
        internal IClassDefinition LinkConfigClassDefinition
        {
            get
            {
                IClassDefinition classDef = null;

                if (_project != null && !string.IsNullOrEmpty(LinkConfig.ClassName))
                {
                    if (LinkConfig.ClassType == FenroNor.ElriTor.Enums.ClassType.PID)
                    {
                        if (_project.PnIdProjectPart != null &&
                          _project.PnIdProjectPart.Database != null)
                        {
                            classDef = _project.PnIdProjectPart.Database.GetClassDefinition(LinkConfig.ClassName);
                        }
                    }
                    else
                    {
                        if (_project.PipingProjectPart != null &&
                          _project.PipingProjectPart.Database != null)
                        {
                            classDef = _project.PipingProjectPart.Database.GetClassDefinition(LinkConfig.ClassName);
                        }
                    }
                }
                return classDef;
            }
        }

        internal bool AllowAddingNewPropertiesForMappedFields
        {
            get { return _allowAddingNewPropertiesForMappedFields; }
        }
    }
}
namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    /// <summary>
    /// Base for every page in this wizard. It exposes the owning wizard and its shared
    /// configuration, and shows errors under the wizard's name.
    /// </summary>
    internal class LinkConfigWizardPage : UtilsCommon.BaseWizardPage
    {
        private readonly LinkConfigWizard _wizard;
        private System.ComponentModel.IContainer components;

        static ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }
        /// <summary>
        /// Pages built with this constructor have no wizard, so LinkConfig and ShowError cannot be
        /// used on them.
        /// </summary>
        public LinkConfigWizardPage()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// This overload does not set DoubleBuffered, unlike the parameterless one.
        /// </summary>
        public LinkConfigWizardPage(LinkConfigWizard wizard)
        {
            InitializeComponent();
            _wizard = wizard;
        }

        protected LinkConfiguration LinkConfig
        {
            get
            {
                return _wizard.LinkConfig;
            }
        }

        protected LinkConfigWizard Wizard
        {
            get { return _wizard; }
        }

        /// <summary>
        /// Shows the exception's message owned by this page and logs it with the exception
        /// attached.
        /// </summary>
        protected void ShowError(Exception ex)
        {
            PlantToolsCommon.GenericDialog.ShowError(234, this, _wizard.WizardName, ex.Message, ex);
            Log.Error(ex.Message, ex);
        }

        /// <summary>
        /// Shows the message owned by the page's parent form and logs the message text only.
        /// </summary>
        protected void ShowError(string message)
        {
            PlantToolsCommon.GenericDialog.ShowError(235, this.ParentForm, _wizard.WizardName, message);
            Log.Error(message);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
