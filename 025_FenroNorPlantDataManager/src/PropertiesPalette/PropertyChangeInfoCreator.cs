// ReSharper disable LocalizableElement

using System.Collections.Generic;
using System.Linq;
using System.Data;
using FenroNor.PluginUtils.PropertiesPalette;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

namespace FenroNor.PlantDataManager.PropertiesPalette
{
    /// <summary>
    /// Implements <see cref="IObjectPropertyInfoCreator"/>.
    /// </summary>
    /// <remarks><para>
    /// This implementation always creates an object that can retrieve the information.
    /// </para></remarks>
    internal class PropertyChangeInfoCreator : IPropertyChangeInfoCreator
    {
        /// <summary>
        /// Every member forwards to this provider, after turning each palette id into a row id
        /// string.
        /// </summary>
        private readonly ObjectChangeInfoProvider _provider;

        internal PropertyChangeInfoCreator(ObjectChangeInfoProvider provider)
        {
            _provider = provider;
        }

        public IObjectPropertyInfo Create(IObjectId id, string propertyName)
        {
            return _provider.GetHistoryTabPropertyInfo(PnpId(id), propertyName);
        }

        /// <summary>
        /// Answers true for any id and property name, so callers always go on to Create.
        /// </summary>
        public bool CanCreate(IObjectId id, string propertyName)
        {
            return true;
        }

        public bool IsChangedSinceCreated(IObjectId id, string propertyName, out string propertyValue, out string propertyAcquisitionModeValue)
        {
            return _provider.IsChangedSinceCreated(PnpId(id), propertyName, out propertyValue, out propertyAcquisitionModeValue);
        }

        public DataTable GetPropertyChangeHistory(IObjectId id, string propertyName)
        {
            return _provider.GetPropertyChangeHistory(PnpId(id),
                                               propertyName);
        }

        public string[] GetRowGuidsWithChangeHistory()
        {
            return _provider.GetRowGuidsWithChangeHistory();
        }

        /// <summary>
        /// Ids are converted one by one in their original order before the provider lookup; an
        /// empty array yields an empty array of row ids.
        /// </summary>
        public Dictionary<string, List<PropertyChangeRow>> GetPropertyChangeRows(IObjectId[] ids)
        {
            return _provider.GetPropertyChangeRows(ids.Select(PnpId).ToArray());
        }

        /// <summary>
        /// The cast accepts only PropertiesPaletteObjectId, so any other IObjectId implementation
        /// throws InvalidCastException, and a null id fails on the Id access. The result is the
        /// string form of the wrapped id's RowId.
        /// </summary>
        static string PnpId(IObjectId id)
        {
            var pnpId = ((PropertiesPaletteObjectId)id).Id.RowId;
            return $"{pnpId}";
        }
    }
}
