using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.ElriTor;

namespace FenroNor.AcPlant.Project
{
    /// <summary>
    /// The project properties of a project part (its categories and their properties), each
    /// column named <c>Category_Property</c> (see <see cref="CategorizedPropertyValue.GetCategoryFieldName"/>).
    /// A program reads them; they are edited in the project setup, so they are read-only here.
    /// </summary>
    public class ProjectProperties : CategorizedProperties
    {
        private readonly Autodesk.ProcessPower.ProjectManager.Project _part;
        private readonly Collection<Category> _categories = new Collection<Category>();
        private readonly Collection<CategorizedProperty> _properties = new Collection<CategorizedProperty>();

        /// <summary>The project properties of the current project's part whose database is <paramref name="database"/> (a <see cref="FenroNor.AcPlant.Database.PlantDatabase"/>).</summary>
        public ProjectProperties(IDatabase_ database)
            : this(ProjectUtils.GetCurrentPlantProject().ProjectParts.First(part => part.DataLinksManager.GetPnPDatabase() == ((FenroNor.AcPlant.Database.PlantDatabase)database).PnPDatabase))
        {
        }

        public ProjectProperties(Autodesk.ProcessPower.ProjectManager.Project part)
        {
            _part = part;
            foreach (ProjectCategory category in part.GetProjectCategoryMetadata())
            {
                _categories.Add(new Category(category.Name, category.DisplayName ?? category.Name));
                foreach (ProjectProperty property in part.GetProjectPropertyMetadata(category.Name))
                {
                    _properties.Add(new CategorizedProperty(property.Name, property.DisplayName ?? property.Name, category.Name,
                        CategorizedPropertyValue.GetCategoryFieldName(category.Name, property.Name), true));
                }
            }
        }

        public override Collection<Category> GetCategories() => _categories;

        public override Collection<CategorizedProperty> GetProperties() => _properties;

        public override string GetPropertyValue(CategorizedProperty property) =>
            property == null ? null : _part.GetProjectPropertyValue(_part.GetProjectPropertyMetadata(property.Category, property.Name));

        /// <summary>The value of the property of this column name, or null when there is none.</summary>
        public override string GetPropertyValue(string columnName) =>
            GetPropertyValue(_properties.FirstOrDefault(p => p.ColumnName == columnName));

        public override void SetPropertyValue(CategorizedProperty property, string newValue)
        {
        }

        public override void Dispose()
        {
        }
    }
}
