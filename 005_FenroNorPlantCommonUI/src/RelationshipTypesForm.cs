/*
 * Shows the relationship types held by an IACPRelationshipTypes collection in a tree list and lets
 * the user add, edit by double-click and delete the ones that are not read-only. The constructor
 * builds the designer controls and then runs SetCurrentSkin, SetVisualStyle, Localize and
 * DisplayRelationshipTypes in that order. SetVisualStyle must come before Localize, because it
 * creates the New and Delete header buttons whose captions Localize sets. Each edit goes to the
 * collection at once, and FormClosing then commits the changes with AcceptChanges on OK or undoes
 * them with RejectChanges. Skin handling is hooked up again each time the form is activated and
 * unhooked when it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.ButtonsPanelControl;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using Color = System.Drawing.Color;

namespace FenroNor.PlantCommonUI
{
	/// <summary>
	/// Dialog for viewing and editing the defined relationship types.
	/// </summary>
	public class RelationshipTypesForm : PlantToolsCommon.XtraFormWithHelpButton
	{
		#region Constants

		/// <summary>
		/// Resolves the logger through the helper on every access rather than caching it in a
		/// field.
		/// </summary>
		private static ILog Log => PlantToolLogger.LogHelper.Log();

		private readonly IClassDefinition _rootClassDefinition;
		/// <summary>
		/// Registry alias that, together with _appName, keys the saved window settings in both Load
		/// and FormClosing.
		/// </summary>
		private const string ACPRelationshipTypesFormRegAlias = "ACPRelationshipTypesForm";

		#endregion

		#region Fields

		private readonly IACPRelationshipTypes _relationshipTypes;
		private readonly string _appName;
		/// <summary>
		/// Both header buttons are created in SetVisualStyle, not in InitializeComponent. The click
		/// handler tells them apart by their current caption.
		/// </summary>
		private GroupBoxButton _gbb_New;
		private GroupBoxButton _gbb_Delete;
		private System.ComponentModel.IContainer components;
		private SimpleButton _btnOk;
		private SimpleButton _btnCancel;
		private TableLayoutPanel _tlpMain;
		private TreeList _flcRelationships;
		private TreeListColumn _tlcOwner;
		private TreeListColumn _tlcOwned;
		private GroupControl _gcDefinedRelTypes;
		private TreeListColumn _tlcIsReadOnly;
		private LabelControl _lblFooter;
		/// <summary>
		/// Starts at 99999 and is set to 1267 in the constructor. It is shown in the footer and
		/// passed to the help lookup.
		/// </summary>
		private readonly int _dialogId = 99999;
		/// <summary>
		/// When true, closing with OK does not call AcceptChanges, so IsSaved stays false.
		/// </summary>
		private readonly bool _isClouud;
		private PanelControl _pnlHeader;
		private TableLayoutPanel _tlpHeader;
		private LabelControl _imgHeader;
		private LabelControl _lbMainInstruction;
		private LabelControl _lbContent;
		/// <summary>
		/// When false, the stock DevExpress skin is forced and no skin-change handler is
		/// subscribed.
		/// </summary>
		private bool _isInsideExe = true;

		#endregion

		#region Constructor
		///<summary>
		///Creates a new Select Relationship Types form
		///</summary>
		public RelationshipTypesForm(IACPRelationshipTypes relationshipTypes, IClassDefinition rootClassDefinition, string appName, bool isClouud = false, bool isInsideExe = true)
		{
			// Removing the handler before adding it keeps it attached only once; Dispose detaches
			// it again.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
			_relationshipTypes = relationshipTypes;
			_rootClassDefinition = rootClassDefinition;
			_appName = appName;
			_isClouud = isClouud;
			_isInsideExe = isInsideExe;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Uses the same remove-then-add pattern, so Activated has a single handler.
			Activated -= RelationshipTypesForm_Activated;
			Activated += RelationshipTypesForm_Activated;
			// Set after InitializeComponent and before Localize, so the footer reads #01267 rather
			// than the designer value.
			_dialogId = 1267;
			SetCurrentSkin();
			SetVisualStyle();
			Localize();
			DisplayRelationshipTypes();
		}

		private void SetVisualStyle()
		{
			DevExpress.Skins.Skin currentSkin = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
			_pnlHeader.BackColor = DevExpress.LookAndFeel.LookAndFeelHelper.GetSystemColor(LookAndFeel, SystemColors.Window);
			_lbMainInstruction.Appearance.ForeColor = DevExpress.LookAndFeel.LookAndFeelHelper.GetSystemColor(LookAndFeel, SystemColors.HotTrack);
			// The icon is requested at the label's width, which the designer pins to 64.
			_imgHeader.ImageOptions.Image = GenericDialogForm.GetSysIcon(GenericDialogIcons.Information, _imgHeader.Size.Width);

			var gbbNewImageOptions = new ButtonImageOptions();
			gbbNewImageOptions.Location = DevExpress.XtraEditors.ButtonPanel.ImageLocation.BeforeText;
			gbbNewImageOptions.Image = PlantToolsResources.NewImg;
			var gbbDeleteImageOptions = new ButtonImageOptions();
			gbbDeleteImageOptions.Location = DevExpress.XtraEditors.ButtonPanel.ImageLocation.BeforeText;
			gbbDeleteImageOptions.Image = PlantToolsResources.DeleteImg;

			this._gbb_New = new GroupBoxButton(PlantToolsResources.NewText, true, gbbNewImageOptions);
			this._gbb_Delete = new GroupBoxButton(PlantToolsResources.DeleteText, true, gbbDeleteImageOptions);

			this._gcDefinedRelTypes.CustomHeaderButtons.AddRange(new IBaseButton[] { this._gbb_New, this._gbb_Delete });
			// A single handler serves both header buttons and dispatches on the caption of the
			// clicked button.
			_gcDefinedRelTypes.CustomButtonClick += OnDefinedRelTypes_CustomButtonClick;

		}

		private void Localize()
		{
			Text = PlantToolsResources.RelationshipTypesForm_Title;
			_imgHeader.Text = string.Empty;
			_lbMainInstruction.Text = PlantToolsResources.RelationshipTypesForm_MainInstruction;
			_lbContent.Text = PlantToolsResources.RelationshipTypesForm_Description;
			_gcDefinedRelTypes.Text = PlantToolsResources.RelationshipTypesForm_DefinedRelTypes;
			_gbb_New.Caption = PlantToolsResources.NewText;
			_gbb_Delete.Caption = PlantToolsResources.DeleteText;
			_tlcOwner.Caption = PlantToolsResources.Owner;
			_tlcOwned.Caption = PlantToolsResources.Owned;
			_btnOk.Text = PlantToolsResources.OK;
			_btnCancel.Text = PlantToolsResources.Cancel;
			// The "00000" format pads to five digits, so 1267 becomes "#01267".
			_lblFooter.Text = $"#{_dialogId:00000}";
		}

		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		#endregion

		#region Methods

		private void DisplayRelationshipTypes()
		{
			// Reloads the collection first and clears the tree before re-adding, so no rows are
			// duplicated.
			_relationshipTypes.Refresh();

			_flcRelationships.ClearNodes();

			foreach(ACPRelationshipType relationshipType in _relationshipTypes.RelationshipTypes)
			{
				AddNode(relationshipType);
			}
			UpdateDeleteButtonState();
		}

		/// <summary>
		/// Resolves the owner and owned class names through the root class definition. If either
		/// name does not resolve, no row is added and null is returned, so callers must check for
		/// it. The Tag holds the relationship type, which the delete, edit and drawing code read
		/// back.
		/// </summary>
		private TreeListNode AddNode(ACPRelationshipType acpRelationshipType)
		{
			TreeListNode node = null;

			IClassDefinition ownerClassDef = _rootClassDefinition.GetDerivedClassDefinition(acpRelationshipType.Owner);
			IClassDefinition ownedClassDef = _rootClassDefinition.GetDerivedClassDefinition(acpRelationshipType.Owned);

			if(ownerClassDef is not null && ownedClassDef is not null)
			{
				node = _flcRelationships.AppendNode(null, null);
				node[_tlcOwner] = ownerClassDef.LocalizedDisplayName;
				node[_tlcOwned] = ownedClassDef.LocalizedDisplayName;
				node[_tlcIsReadOnly] = acpRelationshipType.ReadOnly;
				node.Tag = acpRelationshipType;
			}


			return node;
		}

		/// <summary>
		/// Delete is enabled only when at least one row is selected and none of the selected rows
		/// is read-only. For example, selecting two rows where one is read-only disables it.
		/// </summary>
		private void UpdateDeleteButtonState()
		{
			var deleteEnabled = false;
			if(_flcRelationships.Selection.Count > 0)
			{
				deleteEnabled = true;

				foreach(TreeListNode node in _flcRelationships.Selection)
				{
					ACPRelationshipType acpRelationshipType = (ACPRelationshipType)node.Tag;
					if(acpRelationshipType != null && acpRelationshipType.ReadOnly)
					{
						deleteEnabled = false;
						break;
					}
				}
			}
			_gbb_Delete.Enabled = deleteEnabled;
		}

		/// <summary>
		/// An AcPlantException is shown with dialog 61 and only its message; any other exception
		/// uses dialog 62 and passes the exception along. Both cases are logged.
		/// </summary>
		private void ShowError(Exception ex)
		{
			if(ex is AcPlantException acPlantException)
			{
				GenericDialog.ShowError(61, this, Text, ex.Message);
				Log.Error(ex.Message, ex);
			}
			else
			{
				GenericDialog.ShowError(62, this, Text, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
		}
		#endregion

		#region Event Handlers

		private void OnACPRelationshipTypesForm_Load(object sender, EventArgs e)
		{
			//Restore the settings

			RegistrySettings.LoadFormSettings(_appName, ACPRelationshipTypesFormRegAlias, this, "Software\\FenroNor\\PlantTools\\");
		}

		/// <summary>
		/// Window settings are saved whatever the result. Any result other than OK, including
		/// closing the window from its title bar, rejects the pending changes. The skin-change
		/// handler is also detached here.
		/// </summary>
		private void OnACPRelationshipTypesForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			//Save the settings
			RegistrySettings.SaveFormSettings(_appName, ACPRelationshipTypesFormRegAlias, this, "Software\\FenroNor\\PlantTools\\");

			if(DialogResult == DialogResult.OK)
			{
				if(!_isClouud)
				{
					// IsSaved takes whatever AcceptChanges reports.
					IsSaved = _relationshipTypes.AcceptChanges();
				}
			}
			else
			{
				_relationshipTypes.RejectChanges();
			}
			PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
		}

		/// <summary>
		/// Stays false unless the form closed with OK outside cloud mode and AcceptChanges returned
		/// true.
		/// </summary>
		public bool IsSaved { get; set; }

		private void OnDefinedRelTypes_CustomButtonClick(object sender, DevExpress.XtraBars.Docking2010.BaseButtonEventArgs e)
		{
			// Matching works because Localize keeps the button captions in step with the resource
			// strings after a language change.
			if(e.Button.Properties.Caption == _gbb_New.Caption)
			{
				OnNewBtn_Click();
			}
			else if(e.Button.Properties.Caption == _gbb_Delete.Caption)
			{
				OnDeleteBtn_Click();
			}
		}

		/// <summary>
		/// Opens the selection dialog with no classes preselected. The new type is added to the
		/// collection by class Name and gets a row only if AddNode can resolve both names. The new
		/// row, when created, receives focus.
		/// </summary>
		private void OnNewBtn_Click()
		{
			using(var form = new RelationshipTypeOwnerOwnedSelectionForm(_rootClassDefinition, null, null, _appName, _relationshipTypes, false,_isInsideExe))
			{
				StartPosition = FormStartPosition.CenterParent;
				if(form.ShowDialog(this) == DialogResult.OK)
				{
					IClassDefinition ownerClass = form.OwnerClass;
					IClassDefinition ownedClass = form.OwnedClass;

					// Returns without adding when the dialog closes with OK but one class is
					// missing.
					if(ownerClass is null || ownedClass is null)
					{
						return;
					}

					try
					{
						ACPRelationshipType relationshipType = _relationshipTypes.AddRelationshipType(ownerClass.Name, ownedClass.Name, false);
						if(relationshipType != null)
						{
							TreeListNode node = AddNode(relationshipType);

							if(node is not null)
							{
								_flcRelationships.FocusedNode = node;
							}
						}
					}
					catch(Exception exception)
					{
						ShowError(exception);
					}
				}
			}
		}

		/// <summary>
		/// Works in two passes: it first removes the types from the collection and records their
		/// rows, and only then removes the rows. This avoids changing Selection while it is being
		/// enumerated. Read-only rows are skipped without notice. If a removal fails, the error is
		/// reported and no rows are taken out of the tree.
		/// </summary>
		private void OnDeleteBtn_Click()
		{
			if(_flcRelationships.Selection.Count == 0)
			{
				return;
			}

			try
			{
				var deletedNodes = new List<TreeListNode>();

				foreach(TreeListNode node in _flcRelationships.Selection)
				{
					ACPRelationshipType acpRelationshipType = (ACPRelationshipType)node.Tag;

					if(acpRelationshipType is not null
						 && !acpRelationshipType.ReadOnly)
					{
						_relationshipTypes.RemoveRelationshipType(acpRelationshipType.Owner, acpRelationshipType.Owned);
						deletedNodes.Add(node);
					}
				}

				foreach(TreeListNode deletedNode in deletedNodes)
				{
					deletedNode.Remove();
				}
			}
			catch(Exception exception)
			{
				ShowError(exception);
			}
		}

		private void OnOkBtn_Click(object sender, EventArgs e)
		{
			// FormClosing reads DialogResult, so it is set before Close.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void OnCancelBtn_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void OnRelationships_SelectionChanged(object sender, EventArgs e)
		{
			UpdateDeleteButtonState();
		}

		/// <summary>
		/// Edits the focused row unless it is read-only, preselecting the current owner and owned
		/// classes in the dialog. It returns with no change when the dialog is cancelled, when a
		/// class is missing, or when both classes match the existing ones.
		/// </summary>
		private void OnRelationships_DoubleClick(object sender, EventArgs e)
		{
			TreeListNode node = _flcRelationships.FocusedNode;
			if(node is null)
			{
				return;
			}

			var relationshipType = (ACPRelationshipType)node.Tag;
			if(relationshipType.ReadOnly)
			{
				return;
			}
			IClassDefinition ownerClass = _rootClassDefinition.GetDerivedClassDefinition(relationshipType.Owner);
			IClassDefinition ownedClass = _rootClassDefinition.GetDerivedClassDefinition(relationshipType.Owned);

			using(var form = new RelationshipTypeOwnerOwnedSelectionForm(_rootClassDefinition, ownerClass, ownedClass, _appName, _relationshipTypes, true,_isInsideExe))
			{
				StartPosition = FormStartPosition.CenterParent;
				if(form.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				IClassDefinition ownerClass1 = form.OwnerClass;
				IClassDefinition ownedClass1 = form.OwnedClass;

				if(ownerClass1 is null || ownedClass1 is null)
				{
					return;
				}

				// If the same owner and owned classes are picked again, no edit is sent to the
				// collection.
				if(ownerClass1.Name == relationshipType.Owner
					 && ownedClass1.Name == relationshipType.Owned)
				{
					return;
				}

				try
				{
					// The type is passed by ref, so the collection can return a different
					// instance. The row's Tag and cells are then refreshed from that instance.
					_relationshipTypes.EditRelationshipType(ref relationshipType, ownerClass1.Name, ownedClass1.Name);

					node.Tag = relationshipType;
					node[_tlcOwner] = ownerClass1.LocalizedDisplayName;
					node[_tlcOwned] = ownedClass1.LocalizedDisplayName;
					node[_tlcIsReadOnly] = relationshipType.ReadOnly;
					node.Tag = relationshipType;
				}
				catch(Exception exception)
				{
					ShowError(exception);
				}
			}
		}

		/// <summary>
		/// Read-only rows are drawn in the skin's GrayText colour so they look different from rows
		/// the user can delete or edit.
		/// </summary>
		private void OnRelationships_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
		{
			var relationshipType = (ACPRelationshipType)e.Node.Tag;

			if(relationshipType != null && relationshipType.ReadOnly)
			{
				Color readOnlyColor = DevExpress.LookAndFeel.LookAndFeelHelper.GetSystemColor(LookAndFeel, SystemColors.GrayText);
				e.Appearance.ForeColor = readOnlyColor;
			}
		}

		private void OnCurrentSkinChanged(object? sender, SkinEventArgs? e)
		{
			SetCurrentSkin();
		}

		/// <summary>
		/// Inside the exe it applies the preferred skin, or the DevExpress style when none is set;
		/// outside the exe it always applies the DevExpress style. It changes
		/// UserLookAndFeel.Default, which every control using the default look and feel shares.
		/// </summary>
		private void SetCurrentSkin()
		{
			if(_isInsideExe)
			{
				if(!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
				{
					DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
				}
				else
				{
					DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
				}
			}
			else
			{
				DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
			}

			Refresh();
		}

		/// <summary>
		/// Detaches first so that repeated activations do not stack handlers. It reads the skin
		/// name from the registry and applies it only when it differs from this form's current
		/// skin. Only the inside-exe path subscribes to skin changes again.
		/// </summary>
		private void RelationshipTypesForm_Activated(object? sender, EventArgs e)
		{
			PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;

			if(_isInsideExe)
			{
				string currentFormSkin = LookAndFeel.SkinName;
				string preferedSkin = SkinStyleManager.GetSkinNameFromRegistry();

				if(!string.IsNullOrEmpty(preferedSkin))
				{
					if(!currentFormSkin.Equals(preferedSkin))
					{
						SkinStyleManager.Instance.PreferedSkin = preferedSkin;
						DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(preferedSkin);
					}
				}
				PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
			}
			else
			{
				DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
			}

			Refresh();
		}

		private void RelationshipTypesForm_HelpButtonClicked(object? sender, CancelEventArgs e)
		{
			ShowHelp();
		}

		private void RelationshipTypesForm_HelpRequested(object? sender, HelpEventArgs hlpevent)
		{
			ShowHelp();
		}

		/// <summary>
		/// Both the title-bar help button and F1 come here, and help is looked up by _dialogId.
		/// </summary>
		private void ShowHelp()
		{
			string debugData = null;

			GenericDialogForm.ShowHelpRequested(_dialogId, ref debugData);
		}

		#endregion

		#region Cleanup
		/// <summary>
		/// Detaching from the static language event keeps that event from holding a reference to
		/// the disposed form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			}
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		///<summary>
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{
			this._btnOk = new DevExpress.XtraEditors.SimpleButton();
			this._btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
			this._pnlHeader = new DevExpress.XtraEditors.PanelControl();
			this._tlpHeader = new System.Windows.Forms.TableLayoutPanel();
			this._imgHeader = new DevExpress.XtraEditors.LabelControl();
			this._lbMainInstruction = new DevExpress.XtraEditors.LabelControl();
			this._lbContent = new DevExpress.XtraEditors.LabelControl();
			this._gcDefinedRelTypes = new DevExpress.XtraEditors.GroupControl();
			this._flcRelationships = new DevExpress.XtraTreeList.TreeList();
			this._tlcIsReadOnly = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._tlcOwner = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._tlcOwned = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._lblFooter = new DevExpress.XtraEditors.LabelControl();
			this._tlpMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pnlHeader)).BeginInit();
			this._pnlHeader.SuspendLayout();
			this._tlpHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._gcDefinedRelTypes)).BeginInit();
			this._gcDefinedRelTypes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._flcRelationships)).BeginInit();
			this.SuspendLayout();
			// 
			// _btnOk
			// 
			this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnOk.Dock = System.Windows.Forms.DockStyle.Fill;
			this._btnOk.Location = new System.Drawing.Point(227, 369);
			this._btnOk.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this._btnOk.MinimumSize = new System.Drawing.Size(100, 23);
			this._btnOk.Name = "_btnOk";
			this._btnOk.Size = new System.Drawing.Size(100, 24);
			this._btnOk.TabIndex = 4;
			this._btnOk.Text = "ResXX:OK";
			this._btnOk.Click += new System.EventHandler(this.OnOkBtn_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._btnCancel.Location = new System.Drawing.Point(337, 369);
			this._btnCancel.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this._btnCancel.MinimumSize = new System.Drawing.Size(100, 23);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(100, 24);
			this._btnCancel.TabIndex = 5;
			this._btnCancel.Text = "ResXX:Cancel";
			this._btnCancel.Click += new System.EventHandler(this.OnCancelBtn_Click);
			// 
			// _tlpMain
			// 
			this._tlpMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpMain.ColumnCount = 3;
			this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpMain.Controls.Add(this._pnlHeader, 0, 0);
			this._tlpMain.Controls.Add(this._btnCancel, 2, 2);
			this._tlpMain.Controls.Add(this._btnOk, 1, 2);
			this._tlpMain.Controls.Add(this._gcDefinedRelTypes, 0, 1);
			this._tlpMain.Location = new System.Drawing.Point(0, 0);
			this._tlpMain.Margin = new System.Windows.Forms.Padding(0);
			this._tlpMain.Name = "_tlpMain";
			this._tlpMain.RowCount = 3;
			this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpMain.Size = new System.Drawing.Size(447, 393);
			this._tlpMain.TabIndex = 9;
			// 
			// _pnlHeader
			// 
			this._pnlHeader.Appearance.BackColor = System.Drawing.SystemColors.Window;
			this._pnlHeader.Appearance.Options.UseBackColor = true;
			this._pnlHeader.AutoSize = true;
			this._pnlHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._pnlHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._tlpMain.SetColumnSpan(this._pnlHeader, 3);
			this._pnlHeader.Controls.Add(this._tlpHeader);
			this._pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pnlHeader.Location = new System.Drawing.Point(0, 0);
			this._pnlHeader.Margin = new System.Windows.Forms.Padding(0);
			this._pnlHeader.Name = "_pnlHeader";
			this._pnlHeader.Size = new System.Drawing.Size(447, 84);
			this._pnlHeader.TabIndex = 9;
			// 
			// _tlpHeader
			// 
			this._tlpHeader.AutoSize = true;
			this._tlpHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpHeader.BackColor = System.Drawing.Color.Transparent;
			this._tlpHeader.ColumnCount = 2;
			this._tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpHeader.Controls.Add(this._imgHeader, 0, 0);
			this._tlpHeader.Controls.Add(this._lbMainInstruction, 1, 0);
			this._tlpHeader.Controls.Add(this._lbContent, 1, 1);
			this._tlpHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpHeader.Location = new System.Drawing.Point(0, 0);
			this._tlpHeader.Margin = new System.Windows.Forms.Padding(0);
			this._tlpHeader.Name = "_tlpHeader";
			this._tlpHeader.Padding = new System.Windows.Forms.Padding(10);
			this._tlpHeader.RowCount = 2;
			this._tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpHeader.Size = new System.Drawing.Size(447, 84);
			this._tlpHeader.TabIndex = 0;
			// 
			// _imgHeader
			// 
			this._imgHeader.Location = new System.Drawing.Point(10, 10);
			this._imgHeader.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this._imgHeader.MaximumSize = new System.Drawing.Size(64, 64);
			this._imgHeader.MinimumSize = new System.Drawing.Size(64, 64);
			this._imgHeader.Name = "_imgHeader";
			this._tlpHeader.SetRowSpan(this._imgHeader, 2);
			this._imgHeader.Size = new System.Drawing.Size(64, 64);
			this._imgHeader.TabIndex = 0;
			this._imgHeader.Text = "ResXX:";
			// 
			// _lbMainInstruction
			// 
			this._lbMainInstruction.AllowHtmlString = true;
			this._lbMainInstruction.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lbMainInstruction.Appearance.ForeColor = System.Drawing.SystemColors.HotTrack;
			this._lbMainInstruction.Appearance.Options.UseFont = true;
			this._lbMainInstruction.Appearance.Options.UseForeColor = true;
			this._lbMainInstruction.Appearance.Options.UseTextOptions = true;
			this._lbMainInstruction.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this._lbMainInstruction.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this._lbMainInstruction.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lbMainInstruction.Location = new System.Drawing.Point(84, 10);
			this._lbMainInstruction.LookAndFeel.SkinName = "DevExpress Style";
			this._lbMainInstruction.LookAndFeel.UseDefaultLookAndFeel = false;
			this._lbMainInstruction.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
			this._lbMainInstruction.Name = "_lbMainInstruction";
			this._lbMainInstruction.Size = new System.Drawing.Size(343, 23);
			this._lbMainInstruction.TabIndex = 1;
			this._lbMainInstruction.Text = "ResXX:Defined Relationship Types";
			this._lbMainInstruction.UseMnemonic = false;
			// 
			// _lbContent
			// 
			this._lbContent.AllowHtmlString = true;
			this._lbContent.Appearance.Options.UseTextOptions = true;
			this._lbContent.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this._lbContent.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this._lbContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lbContent.Location = new System.Drawing.Point(84, 36);
			this._lbContent.LookAndFeel.SkinName = "DevExpress Style";
			this._lbContent.LookAndFeel.UseDefaultLookAndFeel = false;
			this._lbContent.Margin = new System.Windows.Forms.Padding(0);
			this._lbContent.Name = "_lbContent";
			this._lbContent.Size = new System.Drawing.Size(353, 38);
			this._lbContent.TabIndex = 2;
			this._lbContent.Text = "ResXX:List of permitted relationships...";
			this._lbContent.UseMnemonic = false;
			// 
			// _gcDefinedRelTypes
			// 
			this._gcDefinedRelTypes.AutoSize = true;
			this._gcDefinedRelTypes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpMain.SetColumnSpan(this._gcDefinedRelTypes, 3);
			this._gcDefinedRelTypes.Controls.Add(this._flcRelationships);
			this._gcDefinedRelTypes.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
			this._gcDefinedRelTypes.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gcDefinedRelTypes.Location = new System.Drawing.Point(10, 94);
			this._gcDefinedRelTypes.Margin = new System.Windows.Forms.Padding(10);
			this._gcDefinedRelTypes.Name = "_gcDefinedRelTypes";
			this._gcDefinedRelTypes.Padding = new System.Windows.Forms.Padding(5);
			this._gcDefinedRelTypes.Size = new System.Drawing.Size(427, 265);
			this._gcDefinedRelTypes.TabIndex = 8;
			this._gcDefinedRelTypes.Text = "ResXX:Defined relationship types:";
			// 
			// _flcRelationships
			// 
			this._flcRelationships.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this._tlcIsReadOnly,
            this._tlcOwner,
            this._tlcOwned});
			this._flcRelationships.Dock = System.Windows.Forms.DockStyle.Fill;
			this._flcRelationships.Location = new System.Drawing.Point(7, 28);
			this._flcRelationships.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
			this._flcRelationships.Name = "_flcRelationships";
			this._flcRelationships.OptionsBehavior.Editable = false;
			this._flcRelationships.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._flcRelationships.OptionsSelection.MultiSelect = true;
			this._flcRelationships.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFocus;
			this._flcRelationships.OptionsView.ShowIndicator = false;
			this._flcRelationships.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.False;
			this._flcRelationships.Size = new System.Drawing.Size(413, 230);
			this._flcRelationships.TabIndex = 7;
			this._flcRelationships.SelectionChanged += new System.EventHandler(this.OnRelationships_SelectionChanged);
			this._flcRelationships.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.OnRelationships_CustomDrawNodeCell);
			this._flcRelationships.DoubleClick += new System.EventHandler(this.OnRelationships_DoubleClick);
			// 
			// _tlcIsReadOnly
			// 
			this._tlcIsReadOnly.Caption = "IsReadOnly";
			this._tlcIsReadOnly.FieldName = "ReadOnly";
			this._tlcIsReadOnly.Name = "_tlcIsReadOnly";
			this._tlcIsReadOnly.OptionsEditForm.Visible = DevExpress.Utils.DefaultBoolean.False;
			this._tlcIsReadOnly.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
			this._tlcIsReadOnly.SortOrder = System.Windows.Forms.SortOrder.Descending;
			// 
			// _tlcOwner
			// 
			this._tlcOwner.Caption = "ResXX:Owner";
			this._tlcOwner.FieldName = "Owner";
			this._tlcOwner.Name = "_tlcOwner";
			this._tlcOwner.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
			this._tlcOwner.SortOrder = System.Windows.Forms.SortOrder.Ascending;
			this._tlcOwner.Visible = true;
			this._tlcOwner.VisibleIndex = 0;
			// 
			// _tlcOwned
			// 
			this._tlcOwned.Caption = "ResXX:Owned";
			this._tlcOwned.FieldName = "Owned";
			this._tlcOwned.Name = "_tlcOwned";
			this._tlcOwned.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
			this._tlcOwned.SortOrder = System.Windows.Forms.SortOrder.Ascending;
			this._tlcOwned.Visible = true;
			this._tlcOwned.VisibleIndex = 1;
			// 
			// _lblFooter
			// 
			this._lblFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._lblFooter.Location = new System.Drawing.Point(0, 402);
			this._lblFooter.Margin = new System.Windows.Forms.Padding(10, 0, 10, 3);
			this._lblFooter.Name = "_lblFooter";
			this._lblFooter.Padding = new System.Windows.Forms.Padding(10, 0, 10, 3);
			this._lblFooter.Size = new System.Drawing.Size(92, 16);
			this._lblFooter.TabIndex = 10;
			this._lblFooter.Text = "ResXX:#99999";
			// 
			// RelationshipTypesForm
			// 
			this.AcceptButton = this._btnOk;
			this.Appearance.Options.UseFont = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(448, 418);
			this.Controls.Add(this._lblFooter);
			this.Controls.Add(this._tlpMain);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.HelpButton = true;
			this.IconOptions.ShowIcon = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(450, 300);
			this.Name = "RelationshipTypesForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ResXX:Relationship types";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.RelationshipTypesForm_HelpButtonClicked);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnACPRelationshipTypesForm_FormClosing);
			this.Load += new System.EventHandler(this.OnACPRelationshipTypesForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.RelationshipTypesForm_HelpRequested);
			this._tlpMain.ResumeLayout(false);
			this._tlpMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._pnlHeader)).EndInit();
			this._pnlHeader.ResumeLayout(false);
			this._pnlHeader.PerformLayout();
			this._tlpHeader.ResumeLayout(false);
			this._tlpHeader.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._gcDefinedRelTypes)).EndInit();
			this._gcDefinedRelTypes.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._flcRelationships)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
