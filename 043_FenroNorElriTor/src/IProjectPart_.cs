/*
 * Declares one disposable part of a plant project. It links back to its IPlantProject_ and forward
 * to its IDatabase_. It provides drawing and project property lookups, listings of drawings,
 * reports and custom views, and conversions between ids and guids.
 */
using System.Collections.ObjectModel;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor.ACP;

namespace FenroNor.ElriTor
{
	public interface IProjectPart_ : System.IDisposable
	{
		string Name { get; }
		ProjectPartType PartType { get; }
		string Description { get; }
		StandardType ProjectStandard { get; }
		/// <summary>
		/// PlantProject and Database let a caller move from a part up to its project or down to its
		/// data.
		/// </summary>
		IPlantProject_ PlantProject { get; }
		IDatabase_ Database { get; }
		string DataCacheFile { get; }
        INPOUtils NPOxUtils { get; set; }

        CategorizedProperties GetDrawingProperties(string dwgGuid);
		string GetDrawingProperty(string guid, string category, string property);
		string GetProjectProperty(string category, string property);
		string GetDatabaseFile();
		DrawingsAndFoldersProjectItem GetDrawingsAndFolders();
		Collection<DrawingFileProjectItem> GetDrawings();
		Collection<ReportFileProjectItem> GetReports();
		Collection<CustomViewItem> GetCustomViews();

      long GetObjectId(string rowGuid);
      string GetObjectGuid(PlantObjectId plantObjId);
		string GetObjectGuid(int rowId);
		System.Type GetDataType(int rowId, string propertyName);
		/// <summary>
		/// objTypeString is optional here, so a call with only the guid and the out argument
		/// compiles; the int and long overloads are chosen by argument type.
		/// </summary>
		PlantObjectId GetPlantObjectId(string objGuid, out string dwgGuid, string objTypeString = null);
		PlantObjectId GetPlantObjectId(long pnpId, out string dwgGuid, string objTypeString = null);
		PlantObjectId GetPlantObjectId(int pnpId, out string dwgGuid,
        string objTypeString = null);
	}
}
