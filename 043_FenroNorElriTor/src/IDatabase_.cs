/*
 * Declares the data contract that IProjectPart_.Database returns for a project part. It covers
 * class definitions and their properties, plant object lookups by row id, guid or PlantObjectId,
 * relationships, tag formats, picklists and drawing links. It builds on IObjectDataAccessor for
 * property reads and writes, and on IDisposable. The related IACPDatabase is reached through
 * ACPDatabase, and CreateACPDatabase is declared alongside it. AttachDatabase links one IDatabase_
 * to another by part name, and IACPDatabase declares a method with the same signature.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor.StyleDefinition;
using FenroNor.ElriTor.SymbolImage;

namespace FenroNor.ElriTor
{
   public interface IDatabase_ : IDisposable, IObjectDataAccessor
   {
      IProjectLocalizationManager ProjectLocalizationManager { get; }
      TagEditingStatus TagEditingStatus { get; }
      /// <summary>
      /// Both this interface and IACPDatabase inherit IObjectDataAccessor, so object properties can
      /// be read or written through either one.
      /// </summary>
      IACPDatabase ACPDatabase { get; }
      INPOUtils NPOxUtils { get; set; }
      bool IsPiping { get; }
      ProjectPartRules ProjectRules { get; }
      IExternalLinksManager ExternalLinksManager { get; }
      /// <summary>
      /// Determinates if the edit or view Database class is using the core objects cache to 
      /// improve performance. The edit database will make final this property because
      /// always should use the cache.
      /// </summary>
      bool UseCacheForRelationships { get; set; }

      /// <summary>
      /// Four overloads test graphical status: by a list of ids, by a single id, by class
      /// definition, or by class name together with a graphical style name.
      /// </summary>
      bool IsGraphicalClass(List<PlantObjectId> plantObjectIdCollection);
      bool IsGraphicalClass(PlantObjectId plantObjectId);
      bool IsGraphicalClass(IClassDefinition clsDef);
      bool IsGraphicalClass(string className, string graphicalStyleName);
      PIDStyleDefinitions PIDStyleDefinitions { get; }
      PIDSymbolImages PIDSymbolImages { get; }
		/// <summary>
		/// The class-name lookup overloads take a long, an int or a PlantObjectId; an int argument
		/// binds to the int form.
		/// </summary>
		string GetObjectClassName(long rowId);
      string GetObjectClassName(int rowId);
      string GetObjectClassName(PlantObjectId objId);
      IClassDefinition GetObjectClass(PlantObjectId objId);
      bool HasClassDefinition(string className);
      IClassDefinition GetClassDefinition(string className);
      IClassDefinition GetRootClassDefinition();
      /// <summary>
      /// This member has a different name from GetRootClassDefinition, so it is a separate member
      /// rather than an overload; it adds a reloadClasses flag.
      /// </summary>
      IClassDefinition GetRootClassDefiniton(bool reloadClasses);
      IClassDefinition GetDrawingsClassDefinition();
      /// <summary>
      /// Maps a drawing guid to an int row id.
      /// </summary>
      int GetDrawingRowId(string dwgGuid);
      bool IsAcquisitionProperty(string className, string propertyName);
      /// <summary>
      /// The out overload also gives back an IAcquisitionRule.
      /// </summary>
      bool IsAcquisitionProperty(string className, string propertyName, out IAcquisitionRule rule);
      /// <summary>
      /// Both trailing parameters are optional: the role defaults to Any and sort to false. In
      /// IACPDatabase.GetRelationships the role is required and the flag is getAll.
      /// </summary>
      System.Collections.ObjectModel.ReadOnlyCollection<Relationship> GetRelationships(PlantObjectId objId,
                     RelationshipRole objIdRole = RelationshipRole.Any, bool sort = false);
      bool AreClassesRelated(string baseClass, string derivedClass);
      StringCollection GetObjectDrawingGuids(PlantObjectId objId);
      bool IsClassPropertyDefined(string className, string propertyName);
      string GetTagTableName(string className);
      bool IsClassTagColumnEnlisted(string className);
      bool IsNozzle(PlantObjectId objectId);
      /// <summary>
      /// The nozzle and line-group helpers come in pairs: a bool test and an owner lookup that
      /// returns a PlantObjectId.
      /// </summary>
      PlantObjectId GetNozzleOwner(PlantObjectId nozzleId);
      bool IsLineSegment(PlantObjectId objectId);
      bool IsLineGroup(PlantObjectId objectId);
      PlantObjectId GetLineGroupOwner(PlantObjectId segmentId);
      /// <summary>
      /// Keyed by a string, with the same dictionary shape as IACPDatabase.GetObjectsRegistryTags.
      /// </summary>
      Dictionary<string, PlantObjectId> GetPlacedObjectsRegistryTags();
      bool IsObjectOfClassType(PlantObjectId objId, string className);
      /// <summary>
      /// Gets the tag format configured for the plant object.
      /// </summary>
      TagFormat GetObjectTagFormat(PlantObjectId plantObjectId);
      /// <summary>
      /// Takes a class definition rather than an object id.
      /// </summary>
      TagFormat GetClassTagFormat(IClassDefinition clsDef);
      List<PlantObjectId> GetObjectsOfClassType(string className);
      List<string> GetObjectDrawingNumbers(PlantObjectId objId);
      List<int> GetObjectDrawingIds(PlantObjectId objId);
      string GetLocalizedClassDisplayName(string className);
      string GetLocalizedClassPropertyDisplayName(string className, string propertyName);
      PlantObjectId GetRelatedObjectOfType(PlantObjectId objId, string className);
      bool IsObjectValid(PlantObjectId objectId);
      /// <summary>
      /// Takes a project path and a relationship-types template string, and returns nothing.
      /// </summary>
      void CreateACPDatabase(string projectPath, string relationshipTypesTemplate);
      /// <summary>
      /// Returns only a bool, whereas IACPDatabase also offers forms that return a relationship
      /// type and role names through out parameters.
      /// </summary>
      bool CanRelateObjects(PlantObjectId ownerId, PlantObjectId ownedId);
      DateTime GetLastWriteTime();
      /// <summary>
      /// Takes an int row id and a StringCollection of property names, and returns an untyped
      /// Collection&lt;object&gt;.
      /// </summary>
      System.Collections.ObjectModel.Collection<object> GetProperties(int rowId, StringCollection pnames);
      void RefreshCachedData();
      void RefreshClassHierarchy();
      PicklistItemCollection GetPickListValues(string className, string propertyName);
      bool IsPicklistProperty(string className, string propertyName);
      string GetClassGraphicalSymbol(string className);
      bool IsClassDefined(string className);
      /// <summary>
      /// A class definition can be removed by table name or by IClassDefinition instance; both
      /// forms return a bool.
      /// </summary>
      bool RemoveClassDefinition(string tableName);
      bool RemoveClassDefinition(IClassDefinition clsDef);
      bool IsHandValvesClass(string className);
      StringCollection GetControlValveBodyTypes();
      bool IsSymbolLineInUse(string symbolName);
      bool IsAnnotationInUse(string annotationName);
      bool IsValidFilter(string className, string filter);
      void AttachDatabase(string partName, IDatabase_ db);
      bool IsTagInUse(string tagName);
      bool IsExtensionColumn(string className, string propertyName);
      Type GetClassPropertyDataType(string className, string propertyName);
      Type GetObjectPropertyDataType(PlantObjectId plantObjectId, string propertyName);
      /// <summary>
      /// Also returns an int rowId through an out parameter; ITagManager.IsTagUnique has the same
      /// first two parameters without it.
      /// </summary>
      bool IsTagUnique(PlantObjectId objId, string tagValue, out int rowId);
      List<TagFormat> GetAllTagFormatsInUse();
      List<string> GetTagFormatNamesForClassHierarchy(IClassDefinition classDefinition);
      TagFormat GetTagFormatByName(string tagFormatName);

      /// <summary>
      /// Gets a collection for objects (tuples of PlantObjectId and value) that have a not empty value for a class property.
      /// </summary>
      /// <param name="includeACP"> A boolean indicating if the objects configured in an ACP must be included on the result.</param>
      List<(PlantObjectId plantObjectId, string propertyValue)> GetAllNonEmptyValuesInClassColumn(string className, string propertyName, bool includeACP);
      /// <summary>
      /// Gets a dictionary with not empty values for a column, the key in the dictionary is the rowId and the value the column value.
      /// </summary>
      Dictionary<int, string> GetNonEmptyColumnValuesByRowId(string tableName, string propertyName);
      void AttachPartsRepository();
      bool IsPropertyReadOnly(string className, string propertyName);
      bool IsPropertyUserVisible(string className, string propertyName);
      bool IsSystemProperty(string className, string propertyName);
      bool IsObjectPropertyReadOnly(PlantObjectId plantObjectId, string propertyName);
      /// <summary>
      /// GetObjectId returns a long from a row guid, while the GetObjectGuid and GetPetGuid
      /// overloads here take an int row id.
      /// </summary>
      long GetObjectId(string rowGuid);
      long GetObjectIdByLegacyGuid(string petGuid);
      string GetObjectGuid(PlantObjectId plantObjId);
      string GetObjectGuid(int rowId);
      string GetPetGuid(int rowId);
      /// <summary>
      /// Three overloads take a guid, an int or a long. Here objTypeString is required, whereas the
      /// IProjectPart_ overloads give it a null default.
      /// </summary>
      PlantObjectId GetPlantObjectId(string objGuid, out string dwgGuid,
        string objTypeString);
      PlantObjectId GetPlantObjectId(int pnpId, out string dwgGuid,
        string objTypeString);
      PlantObjectId GetPlantObjectId(long pnpId, out string dwgGuid,
        string objTypeString);
      bool RowExists(int rowId);
      /// <summary>
      /// Runs the given command text and returns nothing.
      /// </summary>
      void ExecuteNonQuery(string cmdText);
      /// <summary>
      /// Lets callers branch on the database provider.
      /// </summary>
      bool IsSQLite();
   }
}
