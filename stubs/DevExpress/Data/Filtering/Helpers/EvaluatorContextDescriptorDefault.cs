// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Data.Filtering.Helpers
{
    /// <summary>Reads properties through property descriptors (the given ones, or the source's own), by name ignoring case; DataRow and DataRowView columns too.</summary>
    public class EvaluatorContextDescriptorDefault : EvaluatorContextDescriptor
    {
        private readonly PropertyDescriptorCollection _properties;
        public EvaluatorContextDescriptorDefault(PropertyDescriptorCollection properties) { _properties = properties; }
        public EvaluatorContextDescriptorDefault(Type type) { _properties = TypeDescriptor.GetProperties(type); }
        public override object GetPropertyValue(object source, EvaluatorProperty propertyPath)
        {
            if (source == null) return null;
            string name = propertyPath.PropertyPath;
            if (source is System.Data.DataRowView drv) source = drv.Row;
            if (source is System.Data.DataRow row)
            {
                var col = row.Table.Columns[name];
                if (col == null) throw new DevExpress.Data.Filtering.Exceptions.InvalidPropertyPathException("Can't find property '" + name + "'");
                var v = row[col];
                return v == DBNull.Value ? null : v;
            }
            var pd = (_properties ?? TypeDescriptor.GetProperties(source)).Find(name, true);
            if (pd == null) throw new DevExpress.Data.Filtering.Exceptions.InvalidPropertyPathException("Can't find property '" + name + "'");
            var value = pd.GetValue(source);
            return value == DBNull.Value ? null : value;
        }
        public override EvaluatorContext GetNestedContext(object source, string propertyPath) => null;
        public override IEnumerable GetCollectionContexts(object source, string collectionName) => null;
    }
}
