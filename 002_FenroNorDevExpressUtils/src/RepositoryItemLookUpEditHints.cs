using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// A look-up repository item whose rows carry a description (DescriptionField): the editor shows
    /// the description of its value as its hint.
    /// </summary>
    public class RepositoryItemLookUpEditHints : RepositoryItemLookUpEdit
    {
        public RepositoryItemLookUpEditHints()
        {
            EditValueChanged += OnEditValueChanged;
        }

        /// <summary>The data source field holding the description of a row.</summary>
        public string DescriptionField { get; set; }

        /// <summary>The description of the row of the key value, or null.</summary>
        public string GetHint(object keyValue)
        {
            if (string.IsNullOrEmpty(DescriptionField))
                return null;

            var row = GetDataSourceRowByKeyValue(keyValue);
            return row == null ? null : Convert.ToString(GetFieldValue(row, DescriptionField));
        }

        public override BaseEdit CreateEditor()
        {
            var edit = new LookUpEdit();
            edit.Properties.Assign(this);
            edit.EditValueChanged += (s, e) => edit.ToolTip = GetHint(edit.EditValue);
            return edit;
        }

        private void OnEditValueChanged(object sender, EventArgs e)
        {
            if (sender is BaseEdit edit)
                edit.ToolTip = GetHint(edit.EditValue);
        }
    }
}
