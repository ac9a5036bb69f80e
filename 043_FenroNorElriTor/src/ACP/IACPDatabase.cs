/*
 * Declares a disposable store of plant objects and the relationships between them. It adds to the
 * property and acquisition-mode accessors inherited from IObjectDataAccessor. Most mutating
 * operations come in pairs: a plain method and an _Xml twin with the same parameters. The add
 * methods also come in single and count-taking overloads, which return one id or a list.
 * HasChanges sits beside AcceptChanges and RejectChanges, and each of those two is offered both
 * for the whole store and per drawing guid. The ACPOperation event is declared so that subscribers
 * can observe operations.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using PlantToolsCommon = FenroNor.PlantToolsCommon;

namespace FenroNor.ElriTor.ACP
{
   /// <summary>
   /// Inherits IDisposable, so whoever holds an instance must dispose it. It also inherits
   /// IObjectDataAccessor, which supplies the property readers and writers that are not repeated
   /// here.
   /// </summary>
   public interface IACPDatabase : IDisposable, IObjectDataAccessor
   {
      /// <summary>
      /// Returns the IACPRelationshipTypes object, which has its own HasChanges, Save,
      /// AcceptChanges and RejectChanges, separate from the same-named members of this interface.
      /// </summary>
      IACPRelationshipTypes RelationshipTypes { get; }

      /// <summary>
      /// Uses the standard EventHandler&lt;T&gt; signature, so each handler receives the sender and
      /// an ACPOperationEventArgs instance.
      /// </summary>
      event EventHandler<ACPOperationEventArgs> ACPOperation;

      /// <summary>
      /// Esta función miembro se añadió para resolver problemas cuando dos o más usuarios
      /// trabajando en la misma ACP añadían un objeto, entonces el AddNPO fallaba porque
      /// el nuevo Id era igual al del otro usuario.
      /// </summary>
      void ResetRelationshipTypes();
      bool HasRelationshipTypesDefined { get; }
      bool HasChanges { get; }
      /// <summary>
      /// Settable, unlike most properties here; IDatabase_ declares a property of the same name, so
      /// each contract carries its own setting.
      /// </summary>
      bool UseCacheForRelationships { get; set; }
      /// <summary>
      /// The same settable INPOUtils property is declared on IDatabase_, IPlantProject_ and
      /// IProjectPart_, so each of these can be handed its own instance or a shared one.
      /// </summary>
      INPOUtils NPOxUtils { get; set; }
      /// <summary>
      /// Takes three class definitions, a drawing guid, a graphical flag and a user, and returns
      /// one PlantObjectId.
      /// </summary>
      PlantObjectId AddNPO(IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef,
         string dwgGuid, bool addGraphicalObject, PlantToolsCommon.User user);
      /// <summary>
      /// Same parameters plus a decimal count; this overload returns a List of ids rather than a
      /// single id.
      /// </summary>
      System.Collections.Generic.List<PlantObjectId> AddNPO(IClassDefinition clsDef, IClassDefinition bodyClsDef, 
         IClassDefinition actClsDef, string dwgGuid, bool addGraphicalObject, PlantToolsCommon.User user, decimal count);
      /// <summary>
      /// _Xml twin of AddNPO with identical parameters and return type.
      /// </summary>
      PlantObjectId AddNPO_Xml(IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef,
         string dwgGuid, bool addGraphicalObject, PlantToolsCommon.User user);
      System.Collections.Generic.List<PlantObjectId> AddNPO_Xml(IClassDefinition clsDef, IClassDefinition bodyClsDef, 
         IClassDefinition actClsDef, string dwgGuid, bool addGraphicalObject, PlantToolsCommon.User user, decimal count);
      /// <summary>
      /// The owned variants take an ownerId in place of the dwgGuid parameter; otherwise they
      /// mirror AddNPO, including the count overload and the _Xml twins.
      /// </summary>
      PlantObjectId AddOwnedNPO(PlantObjectId ownerId, IClassDefinition clsDef,
         IClassDefinition bodyClsDef, IClassDefinition actClsDef, bool addGraphicalObject, PlantToolsCommon.User user);
      System.Collections.Generic.List<PlantObjectId> AddOwnedNPO(PlantObjectId ownerId, IClassDefinition clsDef,
         IClassDefinition bodyClsDef, IClassDefinition actClsDef, bool addGraphicalObject, PlantToolsCommon.User user, decimal count);
      PlantObjectId AddOwnedNPO_Xml(PlantObjectId ownerId, IClassDefinition clsDef,
         IClassDefinition bodyClsDef, IClassDefinition actClsDef, bool addGraphicalObject, PlantToolsCommon.User user);
      System.Collections.Generic.List<PlantObjectId> AddOwnedNPO_Xml(PlantObjectId ownerId, IClassDefinition clsDef,
         IClassDefinition bodyClsDef, IClassDefinition actClsDef, bool addGraphicalObject, PlantToolsCommon.User user, decimal count);
      /// <summary>
      /// An object can be deleted by its guid string or by its PlantObjectId; only the
      /// PlantObjectId overloads offer the deleteOwnedObjectsTree choice.
      /// </summary>
      void DeleteNPO(string objGuid);
      void DeleteNPO(PlantObjectId objId);
      void DeleteNPO(PlantObjectId objId, bool deleteOwnedObjectsTree);
      /// <summary>
      /// The batch form takes an acceptChanges flag; its _Xml counterpart takes only the id list.
      /// </summary>
      void DeleteNPOs(System.Collections.Generic.List<PlantObjectId> objIds, bool acceptChanges);

      void DeleteNPO_Xml(PlantObjectId objId);
      void DeleteNPO_Xml(PlantObjectId objId, bool deleteOwnedObjectsTree);
      void DeleteNPOs_Xml(System.Collections.Generic.List<PlantObjectId> objIds);
      void ToggleNPOGraphicalProperty(PlantObjectId objId);
      void ToggleNPOGraphicalProperty_Xml(PlantObjectId objId);
      /// <summary>
      /// The parameterless pair and the dwgGuid pair give whole-store and per-drawing forms of the
      /// same two operations.
      /// </summary>
      void AcceptChanges();
      void RejectChanges();
      void AcceptChanges(string dwgGuid);
      void RejectChanges(string dwgGuid);
      /// <summary>
      /// Looks up the object type by a long row id, or by an untyped row object that accepts any
      /// value at compile time.
      /// </summary>
      PlantObjectType GetObjectType(long rowId);
      PlantObjectType GetObjectType(object rowObj);
      /// <summary>
      /// Returns a bool and, through out parameters, a relationship type and two role names.
      /// Callers who need only the bool can use the two-string overload without outs.
      /// </summary>
      bool CanRelateObjects(PlantObjectId ownerId, PlantObjectId ownedId, out string relationshipType,
        out string role1, out string role2);
      bool CanRelateObjects(string ownerClassName, string ownedClassName);
      bool CanRelateObjects(string ownerClassName, string ownedClassName, out string relationshipType,
        out string role1, out string role2);
      /// <summary>
      /// The plain relationship mutators return bool, while each _Xml twin returns void, so only
      /// the plain forms hand a result back to the caller.
      /// </summary>
      bool ChangeRelationship(PlantObjectId ownedObjId, PlantObjectId oldOwnerObjId, PlantObjectId newOwnerObjId);
      void ChangeRelationship_Xml(PlantObjectId ownedObjId, PlantObjectId oldOwnerObjId, PlantObjectId newOwnerObjId);
      bool AddRelationship(PlantObjectId ownerId, PlantObjectId ownedId);
      void AddRelationship_Xml(PlantObjectId ownerId, PlantObjectId ownedId);
      void DeleteRelationshipBetween(PlantObjectId ownerObjId, PlantObjectId ownedObjId);
      void DeleteRelationshipBetween_Xml(PlantObjectId ownerObjId, PlantObjectId ownedObjId);
      /// <summary>
      /// Returns the non-generic StringCollection, unlike the List&lt;T&gt; results used elsewhere
      /// in this interface.
      /// </summary>
      StringCollection GetOwnerClassTypes(string className);
      bool IsKindOf(string className, string kindOfClassName);
      string GetObjectClassName(long objId);
      /// <summary>
      /// Three overloads take a PlantObjectId, a long row id or an int row id; an int argument
      /// binds to the int overload, not the long one.
      /// </summary>
      string GetObjectDrawingGuid(PlantObjectId plantObjectId);
      string GetObjectDrawingGuid(long objectRowId);
      string GetObjectDrawingGuid(int objectRowId);
      /// <summary>
      /// Returns the drawing name and passes the full drawing path back separately through an out
      /// parameter.
      /// </summary>
      string GetDrawingName(string dwgGuid, out string fullDwgPath);
      string GetDrawingNumber(string dwgGuid);
      /// <summary>
      /// getAll is optional and defaults to false. IDatabase_.GetRelationships has a different
      /// signature, with an optional role and a sort flag.
      /// </summary>
      System.Collections.ObjectModel.ReadOnlyCollection<Relationship> GetRelationships(PlantObjectId objId,
        RelationshipRole objRole, bool getAll = false);
      /// <summary>
      /// Owner and owned lookups each have a bool-filter overload, defaulting to false, and a
      /// class-type string overload; a call with only objId binds to the bool form.
      /// </summary>
      List<PlantObjectId> GetOwners(PlantObjectId objId, bool onlyNotPlacedObjects = false);
      List<PlantObjectId> GetOwners(PlantObjectId objId, string ownerClassType);
      List<PlantObjectId> GetOwnedObjects(PlantObjectId objId, bool onlyNotPlacedObjects = false);
      List<PlantObjectId> GetOwnedObjects(PlantObjectId objId, string ownedClassType);
      List<KeyValuePair<string, object>> GetObjectProperties(PlantObjectId objectId);
      Dictionary<string, PlantObjectId> GetObjectsRegistryTags();
      List<PlantObjectId> GetAllObjects();
      /// <summary>
      /// Builds an id from a numeric row id; the string overload below takes a guid instead.
      /// </summary>
      PlantObjectId GenerateId(long rowId);


      /// <summary>
      /// Generates a PlantObjectId from a Pnid guid which can be an Object guid or a drawing guid. The id is set to -1 if the object
      /// doesn't exist, or there is no object but a drawing guid.
      /// Generates an PlantObjectId from a guid that could be an object guid or a drawing guid.
      /// </summary>
      PlantObjectId GenerateId(string pnpGuid);

      void SyncDrawing(string dwgGuid);
      /// <summary>
      /// Each Handle method takes the drawing guid first, followed by a gnpo id and a po id for
      /// each element involved.
      /// </summary>
      void HandleGNPOPlaced(string dwgGuid, PlantObjectId gnpoObjId, PlantObjectId poObjId);
      /// <summary>
      /// The control-valve form carries two such pairs, one for the valve and one for the actuator.
      /// </summary>
      void HandleGNPOControlValvePlaced(string dwgGuid, PlantObjectId gnpoControlValveObjId,
        PlantObjectId poControlValveObjId, PlantObjectId gnpoActuatorObjId, PlantObjectId poActuatorObjId);
      /// <summary>
      /// The line form adds an isSignalLine flag, plus an old and a new group id, alongside the
      /// gnpo and po pair.
      /// </summary>
      void HandleGNPOLinePlaced(string dwgGuid, bool isSignalLine, PlantObjectId gnpoLineObjId,
        PlantObjectId poLineObjId, PlantObjectId oldGroupObjId, PlantObjectId newGroupObjId);
      void RefreshCachedData();
      bool IsDrawingImported(string dwgGuid);
      List<PlantObjectId> GetObjectsInDrawing(string dwgGuid);
      StringCollection GetObjectDrawingGuids(PlantObjectId objId);
      bool HasClassDefined(string className);
      bool HasClassPropertyDefined(string className, string propertyName);
      /// <summary>
      /// Takes an IDatabase_, which declares the same method taking this same type, so the two
      /// contracts reference each other by part name.
      /// </summary>
      void AttachDatabase(string partName, IDatabase_ db);
      /// <summary>
      /// array is untyped and defaults to null. A string second argument binds to the dwgGuid
      /// overload instead, and so does a literal null, because string is the more specific type.
      /// </summary>
      System.Collections.Generic.List<PlantObjectId> GetObjectsOfClassType(string className, object array = null);
      System.Collections.Generic.List<PlantObjectId> GetObjectsOfClassType(string className, string dwgGuid);
      /// <summary>
      /// Returns an int; it takes a list of class names and the same kind of acceptChanges flag as
      /// DeleteNPOs.
      /// </summary>
      int DeleteOrphanNPOs(List<string> nposClasses, bool acceptChanges);
      void RemoveTagRegistryEntryNow(long rowId);
      /// <summary>
      /// Returns an int row id; through out parameters it also gives a guid and an isNpo flag.
      /// </summary>
      int GetPnIdRowIdFromPlantObjectId(PlantObjectId plantObjectId, out string guid, out bool isNpo);
   }
}
