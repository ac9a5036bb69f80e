using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.ElriTor;

namespace FenroNor.AcPlant.Database
{
    /// <summary>
    /// The properties of one drawing: the columns of its row in PnPDrawings (found by its drawing
    /// guid in the part's database), each named <c>Category_Property</c> (see <see cref="CategorizedPropertyValue.GetCategoryFieldName"/>).
    /// The constructor reads them all; setting a value writes it to the row.
    /// </summary>
    public class DrawingProperties : CategorizedProperties
    {
        private readonly PnPRow _row;
        private readonly Collection<Category> _categories = new Collection<Category>();
        private readonly Collection<CategorizedProperty> _properties = new Collection<CategorizedProperty>();

        public DrawingProperties(IDatabase_ database, string dwgGuid)
            : this((database as PlantDatabase)?.PnPDatabase, dwgGuid)
        {
        }

        public DrawingProperties(PnPDatabase database, string dwgGuid)
        {
            PnPTable drawings = database?.Tables[PnP3dDatabase.PnPDrawings];
            if (drawings == null || string.IsNullOrEmpty(dwgGuid))
            {
                return;
            }

            _row = drawings.Select(PnP3dDatabase.PnPDrawingGuid + " = '" + dwgGuid.Replace("'", "''") + "'").FirstOrDefault();
            foreach (PnPColumn column in drawings.Columns)
            {
                int separator = column.Name.IndexOf('_');
                if (column.IsSystem || column.Name.StartsWith("PnP", StringComparison.Ordinal) || separator <= 0)
                {
                    continue;
                }

                string category = column.Name.Substring(0, separator);
                string name = column.Name.Substring(separator + 1);
                if (_categories.All(c => c.Name != category))
                {
                    _categories.Add(new Category(category, category));
                }

                _properties.Add(new CategorizedProperty(name, name, category, column.Name, column.IsReadOnly));
            }
        }

        public override Collection<Category> GetCategories() => _categories;

        public override Collection<CategorizedProperty> GetProperties() => _properties;

        public override string GetPropertyValue(CategorizedProperty property) => GetPropertyValue(property.ColumnName);

        /// <summary>The value of a column of the drawing's row, or null when the drawing or the column is unknown.</summary>
        public override string GetPropertyValue(string columnName)
        {
            if (_row == null || _properties.All(p => p.ColumnName != columnName))
            {
                return null;
            }

            object value = _row[columnName];
            return value == DBNull.Value ? string.Empty : Convert.ToString(value);
        }

        public override void SetPropertyValue(CategorizedProperty property, string newValue)
        {
            if (_row != null && !property.ReadOnly)
            {
                _row[property.ColumnName] = newValue;
            }
        }

        public override void Dispose()
        {
        }
    }
}
