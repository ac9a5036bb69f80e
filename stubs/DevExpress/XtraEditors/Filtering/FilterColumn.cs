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
    /// <summary>A field a filter editor offers.</summary>
    public abstract class FilterColumn
    {
        public abstract string ColumnCaption { get; }
        public abstract string FieldName { get; }
        public abstract Type ColumnType { get; }
        public abstract RepositoryItem ColumnEditor { get; }
        public abstract FilterColumnClauseClass ClauseClass { get; }
    }
}
