/*
 * Lists every visible external column and lets the user reorder them with up and down buttons. The
 * sources are the class spec columns, the plain mapped columns and each port's mapped columns.
 * Each time the page is entered, SpecDrivenConfig.ColumnsOrder is reconciled with the current
 * visible set. Entries that are no longer visible are dropped, new ones are appended, and the
 * saved order of the rest is kept. The ListBox is bound to _orderList, a copy of ColumnsOrder, and
 * each move rewrites both lists so they stay equal. The list and buttons are disabled when catalog
 * data is off; the page is always complete and never blocks leaving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using log4net;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    internal class WizardPage08_CatalogDataViewerConfig : LinkConfigWizardPage
    {

        #region Private Static Fields

        private static ILog Log => LogHelper.Log();

        #endregion

        private IContainer components;
        private Label _columnsOrder;
        private Panel _panel2;
        private Panel _panel1;
        private SimpleButton _downBtn;
        private SimpleButton _upBtn;
        private ListBox _columnsList;
        private ErrorProvider _errorProvider;

        /// <summary>
        /// Acts as the ListBox data source. After UpdateControls and after each move it holds the
        /// same sequence as SpecDrivenConfig.ColumnsOrder.
        /// </summary>
        private readonly List<string> _orderList = new List<string>();
        public WizardPage08_CatalogDataViewerConfig(LinkConfigWizard wizard) : base(wizard)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -=
                OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged +=
                OnCurrentLanguageChanged;

            InitializeComponent();

            Localize();

            // The arrow images are made transparent against white before skin colours are applied
            // to the page.
            this._upBtn.ImageOptions.Image =
                SkinColorHelper.MakeTransparentImage(PlantToolResources.Resources.PlantToolsResources.UpImage16x16, Color.White);
            this._downBtn.ImageOptions.Image =
                SkinColorHelper.MakeTransparentImage(PlantToolResources.Resources.PlantToolsResources.DownImage16x16, Color.White);
            SkinColorHelper.ApplySkinColors(this);
        }

        public override bool IsCompleted => true;

        public override string PageName =>
            PlantToolResources.Resources.PlantToolsResources.ColumnOrderPage_Heading;

        public override string PageDescription =>
            PlantToolResources.Resources.PlantToolsResources.ColumnOrer_Description;

        public override string PageTitle => Wizard.WizardName + " (" +
                                            PlantToolResources.Resources.PlantToolsResources.SpecDriven + ")";

        /// <summary>
        /// Reconciles the order on every entry, so visibility changes made on earlier pages show up
        /// here.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            UpdateControls();
            RaiseCompletedStatusChangedEvent();
            if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                _columnsList.Enabled = false;
                _upBtn.Enabled = false;
                _downBtn.Enabled = false;
            }
            else
            {
                _columnsList.Enabled = true;
                _upBtn.Enabled = true;
                _downBtn.Enabled = true;
            }
        }

        public override bool OnLeaveWizardPage()
        {
            return true;
        }

        private void Localize()
        {
            _columnsOrder.Text = PlantToolResources.Resources.PlantToolsResources.Columnsorder;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void UpdateControls()
        {
            // Detaches the binding first because _orderList, the list the ListBox is bound to, is
            // cleared and refilled below.
            _columnsList.DataSource = null;

            List<string> list = new List<string>();
            // Columns are collected as class spec columns, then plain mapped columns, then port
            // columns. Columns new to ColumnsOrder are appended in that order.
            foreach (LinkedColumnInfo linkedColumnInfo in SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns)
            {
                if (linkedColumnInfo.Visible)
                {
                    list.Add(linkedColumnInfo.ExternalColumn);
                }
            }

            foreach (MappedColumnInfo mappedColumnInfo in SpecDrivenConfig.MappedColumns)
            {
                if (mappedColumnInfo.Visible)
                {
                    list.Add(mappedColumnInfo.ExternalColumn);
                }
            }
            foreach (PortColumnInfo portColumnInfo in SpecDrivenConfig.MappedPortColumns)
            {
                foreach (LinkedPortColumnInfo linkedPortColumnInfo in portColumnInfo.MappedColumns)
                {
                    if (linkedPortColumnInfo.Visible)
                    {
                        // Port columns are listed under the name assembled from the port and
                        // external column, and that name is what ColumnsOrder is compared against.
                        string externalColumnName = SpecDrivenLinkConfiguration.AssemblePortColumnName(portColumnInfo.PortName, linkedPortColumnInfo.ExternalColumn, false);
                        list.Add(externalColumnName);
                    }
                }
            }
            // Obsolete entries are gathered first and removed afterwards, because removing from
            // ColumnsOrder while enumerating it would break the enumeration.
            List<string> obsoleteColumns = new List<string>();
            foreach (string orderedColumn in SpecDrivenConfig.ColumnsOrder)
            {
                if (!list.Contains(orderedColumn))
                {
                    obsoleteColumns.Add(orderedColumn);
                }
            }
            foreach (string obsoleteColumn in obsoleteColumns)
            {
                SpecDrivenConfig.ColumnsOrder.Remove(obsoleteColumn);
            }
            // Example: ColumnsOrder [B, A, X] and visible [A, B, C]. X is removed and C is
            // appended, giving [B, A, C].
            foreach (string visibleColumn in list)
            {
                if (!SpecDrivenConfig.ColumnsOrder.Contains(visibleColumn))
                {
                    SpecDrivenConfig.ColumnsOrder.Add(visibleColumn);
                }
            }

            _orderList.Clear();
            _orderList.AddRange(SpecDrivenConfig.ColumnsOrder);
            _columnsList.DataSource = _orderList;
            _columnsList.Refresh();
        }




        /// <summary>
        /// Swaps the selected item with the one above it. With no selection the index stays 0 and
        /// nothing happens. item holds the previous element: for [A, B, C] with index 2, the loop
        /// adds A, then C, then the saved B, giving [A, C, B]. The selection then moves to index 1.
        /// </summary>
        private void OnUpBtn_Click(object sender, EventArgs e)
        {
            int selectedIndex = 0;
            if (_columnsList.SelectedIndex != -1)
            {
                selectedIndex = _columnsList.SelectedIndex;
            }

            List<string> list = new List<string>();
            if (selectedIndex > 0)
            {
                string item = "";
                for (int i = 0; i < _orderList.Count; i++)
                {
                    if (i == selectedIndex - 1)
                    {
                        list.Add(_orderList[selectedIndex]);
                    }
                    else if (i == selectedIndex)
                    {
                        list.Add(item);
                    }
                    else
                    {
                        list.Add(_orderList[i]);
                    }

                    item = _orderList[i];
                }

                _orderList.Clear();
                _orderList.AddRange(list);
                SpecDrivenConfig.ColumnsOrder.Clear();
                SpecDrivenConfig.ColumnsOrder.AddRange(list);
                // Clears the binding and the items before assigning the same _orderList again.
                // Reassigning the same list while it is still bound would leave the display
                // unchanged.
                _columnsList.DataSource = null;
                _columnsList.Update();
                _columnsList.DataBindings.Clear();
                _columnsList.Items.Clear();
                _columnsList.DataSource = _orderList;
                _columnsList.SelectedIndex = selectedIndex - 1;
                _columnsList.Update();
            }
        }
        /// <summary>
        /// Swaps the selected item with the one below it. With no selection, index 0 is used, so
        /// the first item moves down. For [A, B, C] with index 0 the result is [B, A, C], and the
        /// selection moves to 1.
        /// </summary>
        private void OnDownBtn_Click(object sender, EventArgs e)
        {
            int selectedIndex = 0;
            if (_columnsList.SelectedIndex != -1)
            {
                selectedIndex = _columnsList.SelectedIndex;
            }

            List<string> list = new List<string>();
            // Nothing moves when the last item is selected or the list is empty; for an empty list
            // the test is 0 < -1.
            if (selectedIndex < _orderList.Count - 1)
            {
                string item = "";
                for (int i = 0; i < _orderList.Count; i++)
                {
                    if (i == selectedIndex)
                    {
                        item = _orderList[i];
                        list.Add(_orderList[selectedIndex + 1]);
                    }
                    else if (i == selectedIndex + 1)
                    {
                        list.Add(item);
                    }
                    else
                    {
                        list.Add(_orderList[i]);
                    }
                }

                _orderList.Clear();
                _orderList.AddRange(list);
                SpecDrivenConfig.ColumnsOrder.Clear();
                SpecDrivenConfig.ColumnsOrder.AddRange(list);
                _columnsList.DataSource = null;
                _columnsList.Update();
                _columnsList.DataBindings.Clear();
                _columnsList.Items.Clear();
                _columnsList.DataSource = _orderList;
                _columnsList.SelectedIndex = selectedIndex + 1;
                _columnsList.Update();
            }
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
        /// The ErrorProvider is created inside components, so Dispose frees it along with the
        /// container.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _columnsOrder = new Label();
            _panel1 = new Panel();
            _downBtn = new SimpleButton();
            _upBtn = new SimpleButton();
            _panel2 = new Panel();
            _columnsList = new ListBox();
            _errorProvider = new ErrorProvider(components);
            _panel1.SuspendLayout();
            _panel2.SuspendLayout();
            ((ISupportInitialize)_errorProvider).BeginInit();
            SuspendLayout();

            _columnsOrder.AutoSize = true;
            _columnsOrder.Location = new Point(3, 3);
            _columnsOrder.Name = "_columnsOrder";
            _columnsOrder.Size = new Size(77, 13);
            _columnsOrder.TabIndex = 0;
            _columnsOrder.Text = "Columns order:";

            _panel1.Controls.Add(_downBtn);
            _panel1.Controls.Add(_upBtn);
            _panel1.Dock = DockStyle.Right;
            _panel1.Location = new Point(318, 0);
            _panel1.Name = "_panel1";
            _panel1.Size = new Size(34, 242);
            _panel1.TabIndex = 1;

            _downBtn.Anchor = AnchorStyles.None;
            _downBtn.Location = new Point(5, 138);
            _downBtn.Name = "_downBtn";
            _downBtn.Size = new Size(25, 25);
            _downBtn.TabIndex = 1;
            _downBtn.Click += OnDownBtn_Click;

            _upBtn.Anchor = AnchorStyles.None;
            _upBtn.Location = new Point(5, 107);
            _upBtn.Name = "_upBtn";
            _upBtn.Size = new Size(25, 25);
            _upBtn.TabIndex = 0;
            _upBtn.Click += OnUpBtn_Click;

            _panel2.Controls.Add(_columnsOrder);
            _panel2.Dock = DockStyle.Top;
            _panel2.Location = new Point(0, 0);
            _panel2.Name = "_panel2";
            _panel2.Size = new Size(318, 20);
            _panel2.TabIndex = 3;

            _columnsList.Dock = DockStyle.Fill;
            _columnsList.FormattingEnabled = true;
            _columnsList.Location = new Point(0, 20);
            _columnsList.Name = "_columnsList";
            _columnsList.Size = new Size(318, 222);
            _columnsList.TabIndex = 4;

            _errorProvider.ContainerControl = this;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_columnsList);
            Controls.Add(_panel2);
            Controls.Add(_panel1);
            Name = "CatalogDataViewerConfigWizardPage";
            Size = new Size(352, 242);
            _panel1.ResumeLayout(false);
            _panel2.ResumeLayout(false);
            _panel2.PerformLayout();
            ((ISupportInitialize)_errorProvider).EndInit();
            ResumeLayout(false);
        }
    }
}
