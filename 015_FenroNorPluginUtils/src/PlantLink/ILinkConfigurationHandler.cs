/*
 * Declares the contract for a link between a plant class and external tabular data. It exposes the
 * config file, class, external and class column lists with their linked pairs, status and user
 * settings. Its operations import an external DataRow into an object, update objects and links by
 * row id, and filter external data as a DataView. It also checks whether an object's linked values
 * are all present or all empty, and it raises an event carrying an ObjecRowIdEventArg.
 */
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;

namespace FenroNor.PluginUtils.PlantLink
{
	public interface ILinkConfigurationHandler : IDisposable
	{
		event EventHandler<ObjecRowIdEventArg> ObjectLinkedPropertiesValueChanged;
		string LinkConfigFileName { get; set; }
		string Name { get; }
		string ClassName { get; }
		ClassType? LinkConfigClassType { get; }
		StringCollection AllExternalColumns { get; }
		StringCollection AllClassColumns { get; }
		StringCollection LinkedExternalColumns { get; }
		StringCollection LinkedClassColumns { get; }
		Dictionary<string, string> LinkedColumns { get; }
		DataLinkStatus LinkStatus { get; }
		LinkConfiguration LinkConfig { get; set; }
		LinkConfigUserSettings UserSettings { get; }
		bool IsAcadPropertiesLink { get; }
		bool IsUsingOnlySimpleEqualOperator { get; }
		PlantProjectConfig.Configs.Enums.LinkConfigType LinkType { get; }
		void Initialize();
		void ReloadLinkConfig(ClassType overrideClassType);
		bool IsClassPropertyLinked(string property);
		bool IsClassPropertyMapped(string property);
		void ImportValues(PlantObjectId objId, DataRow selectedExternalRow);
		void UpdateObject(int rowId, bool isP3D);
		void UpdateLink();
		void UpdateLink(int rowId);
		DataView GetExternalDataView();
		DataView GetExternalDataView(PlantObjectId objId, bool includeEmptyValuesInFilter);
		bool AreAllLinkedValuesPresent(PlantObjectId objId);
		/// <summary>
		/// This overload also returns, through an out list, the empty linked class properties,
		/// named by display name when usePropertiesDisplayNames is true.
		/// </summary>
		bool AreAllLinkedValuesPresent(PlantObjectId objId, out List<string> emptyLinkedClassProperties, bool usePropertiesDisplayNames);
		bool AreAllLinkedValuesEmpty(PlantObjectId objId);
		DataRow GetMappedDataRow(PlantObjectId objId);
		/// <summary>
		/// Same lookup as the overload above, but it takes an explicit IPropertyAccessor.
		/// </summary>
		DataRow GetMappedDataRow(PlantObjectId objId, IPropertyAccessor propertyAccessor);
		bool IsSyncModeUsed(SyncMode syncMode);
		void Validate();
	}
}
