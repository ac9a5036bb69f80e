using System.ComponentModel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;

namespace FenroNor.PlantDataManager
{
	partial class ChangeLogDataGridControl
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _gridControl = new DevExpress.XtraGrid.GridControl();
            _gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            _gridViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
            _gridViewContextMenuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            _deleteNPOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _convertToGraphicalNPOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _convertToNonGraphicalNPOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _gridViewContextMenuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            _propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _relationshipsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _gridViewContextMenuSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            _filterBySelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _filterExcludingSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _gridViewContextMenuSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            _assignTagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _gridViewContextMenuSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            _addOwnedNGNPOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _addOwnedGNPOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _gridViewContextMenuSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            _setAsOwnerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _setAsOwnedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _gridViewContextMenuSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            _linkConfigExtDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(_gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_gridView)).BeginInit();
            _gridViewContextMenuStrip.SuspendLayout();
            base.SuspendLayout();
            // 
            // _gridControl
            // 
            _gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            _gridControl.EmbeddedNavigator.Buttons.Append.Enabled = false;
            _gridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
            _gridControl.EmbeddedNavigator.Buttons.CancelEdit.Enabled = false;
            _gridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            _gridControl.EmbeddedNavigator.Buttons.Edit.Enabled = false;
            _gridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
            _gridControl.EmbeddedNavigator.Buttons.EndEdit.Enabled = false;
            _gridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            _gridControl.EmbeddedNavigator.Buttons.Remove.Enabled = false;
            _gridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;
            _gridControl.Location = new System.Drawing.Point(0, 0);
            _gridControl.MainView = _gridView;
            _gridControl.Name = "_gridControl";
            _gridControl.Size = new System.Drawing.Size(797, 422);
            _gridControl.TabIndex = 6;
            _gridControl.UseEmbeddedNavigator = true;
            _gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { _gridView });
            // 
            // _gridView
            // 
            _gridView.GridControl = _gridControl;
            _gridView.Name = "_gridView";
            _gridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
            _gridView.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
            _gridView.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Update;
            _gridView.OptionsFilter.DefaultFilterEditorView = DevExpress.XtraEditors.FilterEditorViewMode.VisualAndText;
            _gridView.OptionsFind.AlwaysVisible = true;
            _gridView.OptionsSelection.MultiSelect = true;
            _gridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            _gridView.OptionsView.ShowAutoFilterRow = true;
            _gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            _gridView.CustomColumnSort += OnGridView_CustomColumnSort;
            _gridView.ValidatingEditor += OnGridView_ValidatingEditor;
            // 
            // _gridViewContextMenuStrip
            // 
            _gridViewContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _gridViewContextMenuSeparator2, _deleteNPOToolStripMenuItem, _convertToGraphicalNPOToolStripMenuItem, _convertToNonGraphicalNPOToolStripMenuItem, _gridViewContextMenuSeparator3, _propertiesToolStripMenuItem, _relationshipsToolStripMenuItem, _gridViewContextMenuSeparator4, _filterBySelectionToolStripMenuItem, _filterExcludingSelectionToolStripMenuItem, _removeToolStripMenuItem, _gridViewContextMenuSeparator6, _assignTagToolStripMenuItem, _gridViewContextMenuSeparator7, _addOwnedNGNPOToolStripMenuItem, _addOwnedGNPOToolStripMenuItem, _gridViewContextMenuSeparator8, _setAsOwnerToolStripMenuItem, _setAsOwnedToolStripMenuItem, _gridViewContextMenuSeparator9, _linkConfigExtDataToolStripMenuItem });
            _gridViewContextMenuStrip.Name = "m_gridViewContextMenuStrip";
            _gridViewContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            _gridViewContextMenuStrip.Size = new System.Drawing.Size(259, 442);
            _gridViewContextMenuStrip.Opening += OnGridViewContextMenuStrip_Opening;
            // 
            // _gridViewContextMenuSeparator2
            // 
            _gridViewContextMenuSeparator2.Name = "_gridViewContextMenuSeparator2";
            _gridViewContextMenuSeparator2.Size = new System.Drawing.Size(255, 6);
            // 
            // _deleteNPOToolStripMenuItem
            // 
            _deleteNPOToolStripMenuItem.Name = "_deleteNPOToolStripMenuItem";
            _deleteNPOToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _deleteNPOToolStripMenuItem.Text = "Delete not placed object";
            _deleteNPOToolStripMenuItem.Click += OnDeleteNPOToolStripMenuItem_Click;
            // 
            // _convertToGraphicalNPOToolStripMenuItem
            // 
            _convertToGraphicalNPOToolStripMenuItem.Name = "_convertToGraphicalNPOToolStripMenuItem";
            _convertToGraphicalNPOToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _convertToGraphicalNPOToolStripMenuItem.Text = "Convert to Graphical NPO";
            _convertToGraphicalNPOToolStripMenuItem.Click += OnConvertToGraphicalToolStripMenuItem_Click;
            // 
            // _convertToNonGraphicalNPOToolStripMenuItem
            // 
            _convertToNonGraphicalNPOToolStripMenuItem.Name = "_convertToNonGraphicalNPOToolStripMenuItem";
            _convertToNonGraphicalNPOToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _convertToNonGraphicalNPOToolStripMenuItem.Text = "Convert to Non-Graphical NPO";
            _convertToNonGraphicalNPOToolStripMenuItem.Click += OnConvertToNonGraphicalToolStripMenuItem_Click;
            // 
            // _gridViewContextMenuSeparator3
            // 
            _gridViewContextMenuSeparator3.Name = "_gridViewContextMenuSeparator3";
            _gridViewContextMenuSeparator3.Size = new System.Drawing.Size(255, 6);
            // 
            // _propertiesToolStripMenuItem
            // 
            _propertiesToolStripMenuItem.Image = PlantToolResources.Resources.PlantToolsResources.PDMPropertiesPaletteGreen;
            _propertiesToolStripMenuItem.Name = "_propertiesToolStripMenuItem";
            _propertiesToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _propertiesToolStripMenuItem.Text = "Properties";
            _propertiesToolStripMenuItem.Click += OnPropertiesToolStripMenuItem_Click;
            // 
            // _relationshipsToolStripMenuItem
            // 
            _relationshipsToolStripMenuItem.Image = PlantToolResources.Resources.PlantToolsResources.RelationshipPanel;
            _relationshipsToolStripMenuItem.Name = "_relationshipsToolStripMenuItem";
            _relationshipsToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _relationshipsToolStripMenuItem.Text = "Relationships";
            _relationshipsToolStripMenuItem.Click += OnRelationshipsToolStripMenuItem_Click;
            // 
            // _gridViewContextMenuSeparator4
            // 
            _gridViewContextMenuSeparator4.Name = "_gridViewContextMenuSeparator4";
            _gridViewContextMenuSeparator4.Size = new System.Drawing.Size(255, 6);
            // 
            // _filterBySelectionToolStripMenuItem
            // 
            _filterBySelectionToolStripMenuItem.Name = "_filterBySelectionToolStripMenuItem";
            _filterBySelectionToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _filterBySelectionToolStripMenuItem.Text = "Filter by Selection";
            _filterBySelectionToolStripMenuItem.Click += OnFilterBySelectionToolStripMenuItem_Click;
            // 
            // _filterExcludingSelectionToolStripMenuItem
            // 
            _filterExcludingSelectionToolStripMenuItem.Name = "_filterExcludingSelectionToolStripMenuItem";
            _filterExcludingSelectionToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _filterExcludingSelectionToolStripMenuItem.Text = "Filter Excluding Selection";
            _filterExcludingSelectionToolStripMenuItem.Click += OnFilterExcludingSelectionToolStripMenuItem_Click;
            // 
            // _removeToolStripMenuItem
            // 
            _removeToolStripMenuItem.Name = "_removeToolStripMenuItem";
            _removeToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _removeToolStripMenuItem.Text = "Remove Filter";
            _removeToolStripMenuItem.Click += OnRemoveToolStripMenuItem_Click;
            // 
            // _gridViewContextMenuSeparator6
            // 
            _gridViewContextMenuSeparator6.Name = "_gridViewContextMenuSeparator6";
            _gridViewContextMenuSeparator6.Size = new System.Drawing.Size(255, 6);
            // 
            // _assignTagToolStripMenuItem
            // 
            _assignTagToolStripMenuItem.Name = "_assignTagToolStripMenuItem";
            _assignTagToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _assignTagToolStripMenuItem.Text = "Assign Tag...";
            _assignTagToolStripMenuItem.Click += OnAssignTagToolStripMenuItem_Click;
            // 
            // _gridViewContextMenuSeparator7
            // 
            _gridViewContextMenuSeparator7.Name = "_gridViewContextMenuSeparator7";
            _gridViewContextMenuSeparator7.Size = new System.Drawing.Size(255, 6);
            // 
            // _addOwnedNGNPOToolStripMenuItem
            // 
            _addOwnedNGNPOToolStripMenuItem.Image = PlantToolResources.Resources.PlantToolsResources.AddNGNPOBmp;
            _addOwnedNGNPOToolStripMenuItem.Name = "_addOwnedNGNPOToolStripMenuItem";
            _addOwnedNGNPOToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _addOwnedNGNPOToolStripMenuItem.Text = "Add owned object without graphic";
            _addOwnedNGNPOToolStripMenuItem.Click += OnAddOwnedNGNPOToolStripMenuItem_Click;
            // 
            // _addOwnedGNPOToolStripMenuItem
            // 
            _addOwnedGNPOToolStripMenuItem.Image = PlantToolResources.Resources.PlantToolsResources.AddGNPOBmp;
            _addOwnedGNPOToolStripMenuItem.Name = "_addOwnedGNPOToolStripMenuItem";
            _addOwnedGNPOToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _addOwnedGNPOToolStripMenuItem.Text = "Add owned object with graphic";
            _addOwnedGNPOToolStripMenuItem.Click += OnAddOwnedGNPOToolStripMenuItem_Click;
            // 
            // _gridViewContextMenuSeparator8
            // 
            _gridViewContextMenuSeparator8.Name = "_gridViewContextMenuSeparator8";
            _gridViewContextMenuSeparator8.Size = new System.Drawing.Size(255, 6);
            // 
            // _setAsOwnerToolStripMenuItem
            // 
            _setAsOwnerToolStripMenuItem.Name = "_setAsOwnerToolStripMenuItem";
            _setAsOwnerToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _setAsOwnerToolStripMenuItem.Text = "Set as owner";
            _setAsOwnerToolStripMenuItem.Click += OnSetAsOwnerToolStripMenuItem_Click;
            // 
            // _setAsOwnedToolStripMenuItem
            // 
            _setAsOwnedToolStripMenuItem.Name = "_setAsOwnedToolStripMenuItem";
            _setAsOwnedToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _setAsOwnedToolStripMenuItem.Text = "Set as owned";
            _setAsOwnedToolStripMenuItem.Click += OnSetAsOwnedToolStripMenuItem_Click;
            // 
            // _gridViewContextMenuSeparator9
            // 
            _gridViewContextMenuSeparator9.Name = "_gridViewContextMenuSeparator9";
            _gridViewContextMenuSeparator9.Size = new System.Drawing.Size(255, 6);
            // 
            // _linkConfigExtDataToolStripMenuItem
            // 
            _linkConfigExtDataToolStripMenuItem.Name = "_linkConfigExtDataToolStripMenuItem";
            _linkConfigExtDataToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            _linkConfigExtDataToolStripMenuItem.Text = "Link configurations external data...";
            _linkConfigExtDataToolStripMenuItem.Click += OnLinkConfigExtDataToolStripMenuItem_Click;
            // 
            // ChangeLogDataGridControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_gridControl);
            Name = "ChangeLogDataGridControl";
            Size = new System.Drawing.Size(797, 422);
            ((System.ComponentModel.ISupportInitialize)(_gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_gridView)).EndInit();
            _gridViewContextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private GridControl _gridControl;
        private GridView _gridView;
        private System.Windows.Forms.ContextMenuStrip _gridViewContextMenuStrip;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator2;
        private System.Windows.Forms.ToolStripMenuItem _deleteNPOToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator3;
        private System.Windows.Forms.ToolStripMenuItem _propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _relationshipsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator4;
        private System.Windows.Forms.ToolStripMenuItem _filterBySelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _filterExcludingSelectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _removeToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator6;
		private System.Windows.Forms.ToolStripMenuItem _assignTagToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator7;
        private System.Windows.Forms.ToolStripMenuItem _addOwnedNGNPOToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _addOwnedGNPOToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator8;
        private System.Windows.Forms.ToolStripMenuItem _setAsOwnerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _setAsOwnedToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator9;
        private System.Windows.Forms.ToolStripMenuItem _linkConfigExtDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _convertToNonGraphicalNPOToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _convertToGraphicalNPOToolStripMenuItem;
    }
}
