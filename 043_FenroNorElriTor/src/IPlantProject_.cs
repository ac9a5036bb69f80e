/*
 * Declares a disposable project with five dedicated part properties. Parts can also be looked up
 * by ProjectPartType or by name. The project also exposes project-wide properties, localization,
 * the standard and the AutoCAD version, and conversions between object ids and guids.
 */
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ACP;

namespace FenroNor.ElriTor
{
	public interface IPlantProject_ : System.IDisposable
	{
		IProjectPart_ PnIdProjectPart { get; }
		IProjectPart_ PipingProjectPart { get; }
		IProjectPart_ IsoProjectPart { get; }
		IProjectPart_ OrthoProjectPart { get; }
		IProjectPart_ MiscProjectPart { get; }
		string ProjectFolder { get; }
		IProjectLocalizationManager ProjectLocalizationManager { get; }
		string FilePath { get; }
		string Name { get; }
		string Description { get; }
		string Version { get; }
		int ProjectPartsCount { get; }
		StandardType ProjectStandard { get; }
		AutoCADVersion AutoCADVersion { get; }
		INPOUtils NPOxUtils { get; set; }

      /// <summary>
      /// GetProjectPart accepts either the ProjectPartType enum or a part name.
      /// </summary>
      IProjectPart_ GetProjectPart(ProjectPartType partType);
		IProjectPart_ GetProjectPart(string name);
		CategorizedProperties GetProjectProperties();
		long GetObjectId(string rowGuid);
		string GetObjectGuid(PlantObjectId plantObjId);
		string GetObjectGuid(int rowId);
		/// <summary>
		/// Unlike IProjectPart_.GetDataType, this takes an isP3dPart flag as well as the row id and
		/// property name.
		/// </summary>
		System.Type GetDataType(int rowId, string propertyName, bool isP3dPart);
		/// <summary>
		/// objTypeString has no default here, unlike in the IProjectPart_ overloads.
		/// </summary>
		PlantObjectId GetPlantObjectId(string objGuid, out string dwgGuid,
				string objTypeString);
		IClassDefinition GetConfigClassDefinition(ClassType classType,
				string className);
	}
}
