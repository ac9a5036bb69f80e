using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// The grid editor of a tag cell: the tag is not typed in; the button opens the assign-tag
    /// dialog of the row's object through <see cref="TagEditorLauncher"/>, and after OK the cell
    /// shows the tag that the dialog assigned.
    /// </summary>
    public class RepositoryItemObjectTagEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemObjectTagEdit()
        {
            TextEditStyle = TextEditStyles.DisableTextEditor;
            ButtonClick += OnButtonClick;
        }

        /// <summary>Opens the tag dialog of the object of the cell being edited; set by the grid per row.</summary>
        public IObjectTagEditorLauncher TagEditorLauncher { get; set; }

        private void OnButtonClick(object sender, ButtonPressedEventArgs e)
        {
            IObjectTagEditorLauncher launcher = TagEditorLauncher;
            if (launcher == null || !launcher.OpenAssignTagDialog())
                return;
            if (sender is BaseEdit editor)
                editor.EditValue = launcher.GetValue();
        }
    }
}
