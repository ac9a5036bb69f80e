using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PluginUtils.PropertiesPalette;

namespace FenroNor.PlantDataManager.PropertiesPalette
{
    /// <summary>
    /// Creates property info for the palette; CanCreate accepts every id and property.
    /// </summary>
    internal class ObjectPropertyInfoCreator : IObjectPropertyInfoCreator
    {
        private readonly ProjectPartManager _projectPartManager;

        /// <summary>
        /// With this constructor _projectPartManager stays null, so infos it creates return only a
        /// default PropertyInfo.
        /// </summary>
        public ObjectPropertyInfoCreator()
        {
        }
        public ObjectPropertyInfoCreator(ProjectPartManager projectPartManager)
        {
            _projectPartManager = projectPartManager;
        }
        /// <summary>
        /// Determines whether this creator is asked to create property info objects for the specified property and id.
        /// </summary>
        /// <param name="id">The id of the object.</param>
        /// <param name="propertyName">The name of a property.</param>
        /// <returns><c>true</c> if it is asked to create property info objects for the specified property and id; <c>false</c> otherwise.</returns>
        public bool CanCreate(IObjectId id, string propertyName)
        {
            return true;
        }


        /// <summary>
        /// Creates new instances of <see cref="IObjectPropertyInfo"/> for the corresponding <paramref name="id"/> and <paramref name="propertyName"/>.
        /// </summary>
        /// <param name="id">The id of the object.</param>
        /// <param name="propertyName">The name of a property.</param>
        /// <returns>A new instance of <see cref="IObjectPropertyInfo"/>.</returns>
        public IObjectPropertyInfo Create(IObjectId id, string propertyName)
        {
            // The id must be a PropertiesPaletteObjectId or the cast throws.
            return new ObjectPropertyInfo(((PropertiesPaletteObjectId)id).Id, propertyName, _projectPartManager);
        }
    }
}
