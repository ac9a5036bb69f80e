/*
 * Provides a non-typeable button editor for the properties palette whose glyph button opens a tag
 * assignment dialog for a single object. SetData stores the property descriptor and the IOpenTag
 * service, and makes the item read-only unless the descriptor covers exactly one id. The
 * ButtonClick handler records which TagEdit was clicked. The glyph's Click handler opens the
 * dialog and, on success, refreshes the descriptor and copies its value and colors onto that
 * editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using FenroNor.ElriTor;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace FenroNor.PluginUtils.PropertiesPalette.Editors
{
    [UserRepositoryItem("RegisterTagEdit")]
    public class RepositoryItemTagEdit : RepositoryItemButtonEdit
    {
        public const string CustomEditName = "TagEdit";

        private PropertiesPaletteObjectPropertyDescriptor _propertyDescriptor;
        private IOpenTag _openTag;
        /// <summary>
        /// Last editor whose button was clicked. While it is null, a successful dialog only
        /// refreshes the descriptor.
        /// </summary>
        private TagEdit _tagEdit;

        static RepositoryItemTagEdit()
        {
            RegisterTagEdit();
        }

        public RepositoryItemTagEdit()
        {
            // Keeps the sender, so the button's Click handler, which receives no editor, knows
            // which editor to update.
            ButtonClick += (sender, args) =>
            {
                _tagEdit = sender as TagEdit;
            };
            Buttons[0].Kind = ButtonPredefines.Glyph;
            Buttons[0].Image = PlantToolsResources.OpenTagWindow_16x16;
            Buttons[0].Click += RepositoryItemTagEdit_Click;
            Buttons[0].ToolTip = PlantToolsResources.PropertiesPalette_AssignTag;
            TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        public override string EditorTypeName => CustomEditName;

        public static void RegisterTagEdit()
        {
            Image buttonEditImage = null;
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                CustomEditName,
                typeof(TagEdit),
                typeof(RepositoryItemTagEdit),
                typeof(TagEditViewInfo),
                new TagEditPainter(),
                true,
                buttonEditImage
                ));
        }

        /// <summary>
        /// Copies only base settings; the descriptor, the service and the recorded editor are not
        /// transferred.
        /// </summary>
        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
            }
            finally
            {
                EndUpdate();
            }
        }

        public void SetData(PropertiesPaletteObjectPropertyDescriptor propertyDescriptor, IOpenTag openTag)
        {
            _propertyDescriptor = propertyDescriptor;
            _openTag = openTag;

            // Example: a descriptor for three objects has Ids.Count 3, so the item becomes
            // read-only. Nothing here sets ReadOnly back to false.
            if (_propertyDescriptor == null || _propertyDescriptor.Ids.Count != 1)
            {
                ReadOnly = true;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Runs only with an open-tag service and exactly one id. A dialog that returns false
        /// changes nothing.
        /// </summary>
        private void RepositoryItemTagEdit_Click(object sender, EventArgs e)
        {
            if (_openTag == null || _propertyDescriptor?.Ids == null || _propertyDescriptor.Ids.Count != 1)
            {
                return;
            }

            if (!_openTag.OpenAssignTagDialog(_propertyDescriptor.Ids[0]))
            {
                return;
            }

            _propertyDescriptor.Refresh();

            if (_tagEdit == null)
            {
                return;
            }

            _tagEdit.EditValue = _propertyDescriptor.GetValue(null);
            // A non-empty BackColor applies both the back and font colors. An empty one resets
            // only the back color and leaves ForeColor as it was.
            if (!_propertyDescriptor.BackColor.IsEmpty)
            {
                _tagEdit.BackColor = _propertyDescriptor.BackColor;
                _tagEdit.ForeColor = _propertyDescriptor.FontColor;
            }
            else
            {
                _tagEdit.ResetBackColor();
            }
        }
        #endregion
    }

    /// <summary>
    /// Edit control paired with RepositoryItemTagEdit; registration also runs from its static
    /// constructor.
    /// </summary>
    [ToolboxItem(true)]
    public class TagEdit : ButtonEdit
    {
        static TagEdit()
        {
            RepositoryItemTagEdit.RegisterTagEdit();
        }

        public TagEdit()
        {
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemTagEdit Properties
        {
            get { return base.Properties as RepositoryItemTagEdit; }
        }

        public override string EditorTypeName => RepositoryItemTagEdit.CustomEditName;
    }

    /// <summary>
    /// The view info and painter add nothing to their DevExpress bases.
    /// </summary>
    public class TagEditViewInfo : ButtonEditViewInfo
    {
        public TagEditViewInfo(RepositoryItem item) : base(item)
        {
        }
    }

    public class TagEditPainter : ButtonEditPainter
    {
        public TagEditPainter()
        {
        }
    }
}
