/*
 * Provides a combo box editor for the properties palette whose extra glyph button switches a
 * property between acquire and override modes through an IAcquisitionValueAccessor. SetData,
 * reached through the AcquisitionAccessor setter or through Assign, reads the accessor's mode and
 * read-only flag. From these it sets the button icon and tooltip, the menu checks, and whether
 * text can be typed. Clicking the glyph button stores the clicked editor and button in the context
 * menu's Tag and shows the menu. The menu handlers then change the mode on the accessor and update
 * both this repository item and that editor. Both static constructors register the editor with the
 * DevExpress registry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FenroNor.ElriTor;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace FenroNor.PluginUtils.PropertiesPalette.Editors
{
    [UserRepositoryItem("RegisterAcquisitionListEdit")]
    public class RepositoryItemAcquisitionListEdit : RepositoryItemComboBox
	{
		public const string CustomEditName = "AcquisitionListEdit";

		#region Fields
		/// <summary>
		/// Source of mode, value and read-only state for this item; it is replaced on every SetData
		/// call, including with null.
		/// </summary>
		private IAcquisitionValueAccessor _acquisitionAccessor;
		/// <summary>
		/// Its Tag is overwritten each time it is shown, so the menu item handlers act on whichever
		/// editor opened it last.
		/// </summary>
		private readonly ContextMenuStrip _acquisitionContextMenu;
		private readonly ToolStripMenuItem _acquireToolStripMenuItem;
		private readonly ToolStripMenuItem _overrideToolStripMenuItem;

		private static readonly Image _acquiringImage;
		private static readonly Image _overrideImage;
		private static readonly string _acquiringToolTip;
		private static readonly string _overrideToolTip;
		#endregion

		/// <summary>
		/// Loads the icons and tooltips once per type and registers the editor, so the registry
		/// entry exists before the first repository item is built.
		/// </summary>
		static RepositoryItemAcquisitionListEdit()
		{
			_acquiringImage = PlantToolsResources.AcquiringMode_Icon_16x16;
			_overrideImage = PlantToolsResources.OverrideMode_Icon_16x16;
			_acquiringToolTip = PlantToolsResources.PropertiesPalette_Acquisition;
			_overrideToolTip = PlantToolsResources.PropertiesPalette_Override;

			RegisterAcquisitionListEdit();
		}

        /// <summary>
        /// RepositoryItemComboBox already holds its drop-down button at index 0, so the glyph
        /// button appended here lands at index 1. Every Buttons[1] access and the index check in
        /// the click handler rely on that position.
        /// </summary>
        public RepositoryItemAcquisitionListEdit()
        {
			#region Build Context Menu
			_acquisitionContextMenu = new ContextMenuStrip();
			_acquireToolStripMenuItem = new ToolStripMenuItem(PlantToolsResources.AcquireMode) { Image = _acquiringImage };
			_overrideToolStripMenuItem = new ToolStripMenuItem(PlantToolsResources.OverrideMode) { Image = _overrideImage };

			_acquisitionContextMenu.Items.Add(_acquireToolStripMenuItem);
			_acquisitionContextMenu.Items.Add(_overrideToolStripMenuItem);

			_acquireToolStripMenuItem.Click += OnAcquireToolStripMenuItem_Click;
			_overrideToolStripMenuItem.Click += OnOverrideToolStripMenuItem_Click;
			#endregion

			#region Build Button
			var button = new EditorButton
			{
				Kind = ButtonPredefines.Glyph,
				Image = _acquiringImage
			};
			Buttons.Add(button);
			#endregion

			ButtonClick += OnRepositoryItemAcquisitionListEdit_ButtonClick;
		}

		/// <summary>
		/// Written only by SetData. The menu handlers change the accessor's mode without touching
		/// it, so it holds the mode read at the last SetData.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AcquisitionMode CurrentAcquisitionMode { get; set; }

		public override string EditorTypeName => CustomEditName;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAcquisitionValueAccessor AcquisitionAccessor
		{
			get { return _acquisitionAccessor; }
			set { SetData(value); }
		}

		/// <summary>
		/// A null accessor is stored and returns at once, leaving icons, style and menu as they
		/// were. A read-only property disables the item, the glyph button and both menu items.
		/// Acquire mode always forces ReadOnly and a disabled text editor, while Override allows
		/// typing only when the property is writable. A mode that is neither leaves the icons,
		/// style and checks unchanged.
		/// </summary>
		public void SetData(IAcquisitionValueAccessor acquisitionAccessor)
		{
			_acquisitionAccessor = acquisitionAccessor;
			if (_acquisitionAccessor == null)
			{
				return;
			}

			var currentAcquisitionMode = _acquisitionAccessor.GetAcquisitionMode();
			CurrentAcquisitionMode = currentAcquisitionMode;
			ReadOnly = _acquisitionAccessor.IsPropertyReadOnly;
			Enabled = !_acquisitionAccessor.IsPropertyReadOnly;

			if (currentAcquisitionMode == AcquisitionMode.Acquire)
			{
				var acquisitionSource = _acquisitionAccessor.GetAcquisitionSource();
				// With a null or empty source, the acquire item keeps its current text, which can
				// still show a source set by an earlier call. A non-empty source is filled into
				// the AcquireModeFormat resource.
				if (!String.IsNullOrEmpty(acquisitionSource))
				{
					_acquireToolStripMenuItem.Text = string.Format(PlantToolsResources.AcquireModeFormat, acquisitionSource);
				}

				Buttons[1].Image = _acquiringImage;
				Buttons[1].ToolTip = _acquiringToolTip;
				TextEditStyle = TextEditStyles.DisableTextEditor;
				ReadOnly = true;
				_acquireToolStripMenuItem.Checked = true;
				_overrideToolStripMenuItem.Checked = false;
			}
			else if (currentAcquisitionMode == AcquisitionMode.Override)
			{
				Buttons[1].Image = _overrideImage;
				Buttons[1].ToolTip = _overrideToolTip;

				// ReadOnly is still true here from the assignment above, so a read-only property
				// in override mode cannot be typed into.
				if (_acquisitionAccessor.IsPropertyReadOnly)
				{
					TextEditStyle = TextEditStyles.DisableTextEditor;
				}
				else
				{
					TextEditStyle = TextEditStyles.Standard;
					ReadOnly = false;
				}
				_acquireToolStripMenuItem.Checked = false;
				_overrideToolStripMenuItem.Checked = true;
			}

			Buttons[1].Enabled = !_acquisitionAccessor.IsPropertyReadOnly;
			_acquireToolStripMenuItem.Enabled = !_acquisitionAccessor.IsPropertyReadOnly;
			_overrideToolStripMenuItem.Enabled = !_acquisitionAccessor.IsPropertyReadOnly;
		}

		/// <summary>
		/// Adds the editor under CustomEditName, binding the edit control, this repository item,
		/// the view info type and a painter instance, with no image supplied.
		/// </summary>
		public static void RegisterAcquisitionListEdit()
		{
			Image acquireListImage = null;
			EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
				CustomEditName,
				typeof(AcquisitionListEdit),
				typeof(RepositoryItemAcquisitionListEdit),
				typeof(AcquisitionListEditViewInfo),
				new AcquisitionListEditPainter(),
				true,
				acquireListImage
				));
		}

		/// <summary>
		/// BeginUpdate/EndUpdate batch the change notifications, and the finally block keeps
		/// EndUpdate paired even on the early return. When the source is of this type, the accessor
		/// is copied through the property setter, which runs SetData so the copy gets matching
		/// icons, style and checks.
		/// </summary>
		public override void Assign(RepositoryItem item)
		{
			BeginUpdate();
			try
			{
				base.Assign(item);
				var source = item as RepositoryItemAcquisitionListEdit;
				if (source == null)
				{
					return;
				}

				AcquisitionAccessor = source.AcquisitionAccessor;
			}
			finally
			{
				EndUpdate();
			}
		}

		#region Event Handlers
		/// <summary>
		/// Only the glyph button at index 1 opens the menu, so the drop-down button keeps its
		/// normal behavior. The clicked editor and button travel in the menu's Tag because the menu
		/// item handlers receive only the menu item as sender.
		/// </summary>
		private void OnRepositoryItemAcquisitionListEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			if (e.Button.Index == 1)
			{
				var buttonEdit = sender as AcquisitionListEdit;
				if (buttonEdit != null)
				{
					var tagInfo = new TagInfo()
					{
						ButtonEdit = buttonEdit,
						EditorButton = e.Button,
					};
					_acquisitionContextMenu.Tag = tagInfo;
					_acquisitionContextMenu.Show(Cursor.Position);
				}
			}
		}

		/// <summary>
		/// Sets override mode on the accessor of the clicked editor's Properties. The change is
		/// then mirrored on this repository item and on that editor, so both show the override icon
		/// and allow typing. Focusing the mask box and selecting all lets the user overwrite the
		/// acquired value right away.
		/// </summary>
		private void OnOverrideToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var tagInfo = _acquisitionContextMenu.Tag as TagInfo;
			if (tagInfo != null)
			{
				tagInfo.ButtonEdit.Properties.AcquisitionAccessor.SetAcquisitionMode(AcquisitionMode.Override);
				Buttons[1].Image = _overrideImage;
				Buttons[1].ToolTip = _overrideToolTip;
				TextEditStyle = TextEditStyles.Standard;
				ReadOnly = false;
				tagInfo.EditorButton.Image = _overrideImage;
				tagInfo.EditorButton.ToolTip = _overrideToolTip;
				tagInfo.ButtonEdit.ReadOnly = false;
				tagInfo.ButtonEdit.Properties.TextEditStyle = TextEditStyles.Standard;
				// MaskBox is checked for null before focusing; SelectAll runs either way.
				if (tagInfo.ButtonEdit.MaskBox != null)
				{
					tagInfo.ButtonEdit.MaskBox.Focus();
				}
				tagInfo.ButtonEdit.SelectAll();
				_acquireToolStripMenuItem.Checked = false;
				_overrideToolStripMenuItem.Checked = true;
			}
		}

		/// <summary>
		/// Sets acquire mode and makes both the item and the clicked editor read-only with a
		/// disabled text editor. EditValue is reloaded from the accessor, so any typed override
		/// text is replaced by the acquired value.
		/// </summary>
		private void OnAcquireToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var tagInfo = _acquisitionContextMenu.Tag as TagInfo;
			if (tagInfo != null)
			{
				tagInfo.ButtonEdit.Properties.AcquisitionAccessor.SetAcquisitionMode(AcquisitionMode.Acquire);
				Buttons[1].Image = _acquiringImage;
				Buttons[1].ToolTip = _acquiringToolTip;
				TextEditStyle = TextEditStyles.DisableTextEditor;
				ReadOnly = true;
				tagInfo.ButtonEdit.ReadOnly = true;
				tagInfo.ButtonEdit.EditValue = tagInfo.ButtonEdit.Properties.AcquisitionAccessor.GetValue();
				tagInfo.EditorButton.Image = _acquiringImage;
				tagInfo.EditorButton.ToolTip = _acquiringToolTip;
				tagInfo.ButtonEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
				_acquireToolStripMenuItem.Checked = true;
				_overrideToolStripMenuItem.Checked = false;
			}
		}
		#endregion

		public override string ToString()
		{
			return $"{base.ToString()}: <{EditorTypeName}>, <{CurrentAcquisitionMode}>, <{AcquisitionAccessor}>";
		}

		/// <summary>
		/// Carries the editor instance and glyph button that opened the context menu to the menu
		/// item handlers.
		/// </summary>
		private class TagInfo
		{
			public AcquisitionListEdit ButtonEdit { get; set; }

			public EditorButton EditorButton { get; set; }
		}
	}

    /// <summary>
    /// Edit control paired with RepositoryItemAcquisitionListEdit. Its static constructor also
    /// registers the editor, so registration runs whichever of the two types is used first.
    /// Properties returns null when the underlying repository item is of another type.
    /// </summary>
    [ToolboxItem(true)]
	public class AcquisitionListEdit : ComboBoxEdit
	{
		static AcquisitionListEdit()
		{
			RepositoryItemAcquisitionListEdit.RegisterAcquisitionListEdit();
		}

        public AcquisitionListEdit()
        {
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new RepositoryItemAcquisitionListEdit Properties
		{
			get { return base.Properties as RepositoryItemAcquisitionListEdit; }
		}

		public override string EditorTypeName => RepositoryItemAcquisitionListEdit.CustomEditName;

		/// <summary>
		/// Supplies the custom popup form, which adds nothing to the standard list box popup.
		/// </summary>
		protected override PopupBaseForm CreatePopupForm()
		{
			return new AcquisitionListEditPopupForm(this);
		}
    }

	/// <summary>
	/// The view info, painter and popup form subclasses add no behavior beyond their DevExpress
	/// bases; the registration names them for this editor.
	/// </summary>
	public class AcquisitionListEditViewInfo : ComboBoxViewInfo
	{
		public AcquisitionListEditViewInfo(RepositoryItem item) : base(item)
		{
		}
	}

	public class AcquisitionListEditPainter : ButtonEditPainter
	{
		public AcquisitionListEditPainter()
		{
		}
	}

	public class AcquisitionListEditPopupForm : ComboBoxPopupListBoxForm
	{
		public AcquisitionListEditPopupForm(AcquisitionListEdit ownerEdit) : base(ownerEdit)
		{
		}
	}
}
