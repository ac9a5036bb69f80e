/*
 * Builds a custom DevExpress image combo box that can draw its selected item without an image for
 * chosen values. RegisterCustomEdit adds one EditorClassInfo entry that ties the editor name to
 * PropertyImageComboBox, its repository item, PropertyImageComboBoxViewInfo and the stock image
 * combo painter. Both static constructors call it, so it runs before either class is first used.
 * When glyph bounds are computed, the view info reads the owning control's DisableEditImageList,
 * which AddObjectToDisableEdit fills.
 */
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// UserRepositoryItem to customize a DevExpress.XtraEditors.ImageComboBoxEdit field.
    /// </summary>
    [UserRepositoryItem(nameof(RegisterCustomEdit))]
    public class RepositoryPropertyImageComboBox : RepositoryItemImageComboBox
    {
        public const string CustomEditName = "PropertyImageComboBox";

        static RepositoryPropertyImageComboBox() => RegisterCustomEdit();

        public RepositoryPropertyImageComboBox() : base()
        {
        }

        public override void Assign(RepositoryItem item)
        {
            // BeginUpdate and EndUpdate batch the settings copied from the source item, and the
            // finally block ends the batch even if base.Assign throws.
            this.BeginUpdate();
            try
            {
                base.Assign(item);  // Calling the method of the Base Class
            }
            finally
            {
                this.EndUpdate();
            }
        }

        /// <summary>
        /// This method should be used to register custom editor functionality.
        /// </summary>
        public static void RegisterCustomEdit()
        {
            // Both classes return this same name from EditorTypeName, and that shared name links
            // them to this entry.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName, typeof(PropertyImageComboBox),
                typeof(RepositoryPropertyImageComboBox), typeof(PropertyImageComboBoxViewInfo),
                new ImageComboBoxEditPainter(), true, (Image)null));
        }

        public override string EditorTypeName { get => CustomEditName; }
    }

    /// <summary>
    /// Custom DevExpress.XtraEditors.ImageComboBoxEdit field.
    /// </summary>
    [ToolboxItem(true)]
    public class PropertyImageComboBox : ImageComboBoxEdit
    {
        static PropertyImageComboBox() => RepositoryPropertyImageComboBox.RegisterCustomEdit();

        public PropertyImageComboBox() : base()
        {
        }

        public override string EditorTypeName { get => RepositoryPropertyImageComboBox.CustomEditName; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryPropertyImageComboBox Properties { get => base.Properties as RepositoryPropertyImageComboBox; }

        #region Properties

        /// <summary>
        /// This property is hidden from the designer and from serialization, so the list exists
        /// only at run time and stays null until AddObjectToDisableEdit creates it.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), XtraSerializableProperty(XtraSerializationVisibility.Hidden)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<object> DisableEditImageList { get; set; } = null;

        /// <summary>
        /// Null is ignored, the list is created on first use, and values already present by Equals
        /// are skipped, so each value is stored once.
        /// </summary>
        public void AddObjectToDisableEdit(object item)
        {
            if (item == null)
            {
                return;
            }

            if (DisableEditImageList == null)
            {
                DisableEditImageList = new List<object>();
            }

            if (!DisableEditImageList.Contains(item))
            {
                DisableEditImageList.Add(item);
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Custom DevExpress.XtraEditors.ViewInfo.ImageComboBoxEditViewInfo field.
    /// </summary>
    public class PropertyImageComboBoxViewInfo : ImageComboBoxEditViewInfo
    {
        private readonly PropertyImageComboBox _imageComboBoxEdit;

        public PropertyImageComboBoxViewInfo(RepositoryItem item) : base(item)
        {
            _imageComboBoxEdit = item.OwnerEdit as PropertyImageComboBox;
        }

        protected override Rectangle CalcGlyphBounds()
        {
            // This field is null when the repository item has no PropertyImageComboBox owner, such
            // as an in-place editor, and the default glyph bounds are used then.
            if (_imageComboBoxEdit == null)
                return base.CalcGlyphBounds();
            // Contains compares with Equals, so disabled entries must equal the selected
            // ImageComboBoxItem.Value itself, not its description or image.
            var selectedItem = _imageComboBoxEdit.SelectedItem as DevExpress.XtraEditors.Controls.ImageComboBoxItem;
            var disableEditImageList = _imageComboBoxEdit.DisableEditImageList;

            // itemExists ends true only for a selected item with a non-null value that is not in
            // the disable list; for example, selected value "A" with list {"A"} yields
            // Rectangle.Empty, so no image area is reserved.
            var itemExists = false;
            if (selectedItem != null && selectedItem.Value != null)
            {
                itemExists = true;
                if (disableEditImageList != null && disableEditImageList.Contains(selectedItem.Value))
                {
                    itemExists = false;
                }
            }
            if (!itemExists)
                return Rectangle.Empty;

            return base.CalcGlyphBounds();
        }
    }
}
