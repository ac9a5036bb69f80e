// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.XtraEditors.Filtering
{
    public class UnboundFilterColumn : FilterColumn
    {
        private readonly string _caption, _fieldName;
        private readonly Type _type;
        private readonly RepositoryItem _editor;
        private readonly FilterColumnClauseClass _clause;
        public UnboundFilterColumn(string columnCaption, string fieldName, Type columnType, RepositoryItem columnEditor, FilterColumnClauseClass clauseClass)
        { _caption = columnCaption; _fieldName = fieldName; _type = columnType; _editor = columnEditor; _clause = clauseClass; }
        public override string ColumnCaption => _caption;
        public override string FieldName => _fieldName;
        public override Type ColumnType => _type;
        public override RepositoryItem ColumnEditor => _editor;
        public override FilterColumnClauseClass ClauseClass => _clause;
    }
}
