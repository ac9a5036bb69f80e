/*
 * Declares an editable set of relationship types for one project part, with its own change
 * tracking, saving and refresh. The calculation file name is exposed as a settable property.
 */
using System.Collections.Generic;

namespace FenroNor.ElriTor.ACP
{
   public interface IACPRelationshipTypes
   {
      ProjectPartType PartType { get; set; }
      List<ACPRelationshipType> RelationshipTypes { get; }
      bool HasRelationshipTypes { get; }
      bool HasChanges();
      string CalcFileName { get; set; }
      /// <summary>
      /// forceSave is optional and defaults to false.
      /// </summary>
      bool Save(bool forceSave = false);
      bool AcceptChanges();
      void RejectChanges();
      void Refresh();
      bool IsRelationshipTypeDefined(string ownerClass, string ownedClass);
      ACPRelationshipType AddRelationshipType(string ownerClass, string ownedClass, bool readOnly);
      void RemoveRelationshipType(string ownerClass, string ownedClass);
      /// <summary>
      /// relType is passed by ref, so an implementation may replace the caller's reference with a
      /// different ACPRelationshipType instance.
      /// </summary>
      void EditRelationshipType(ref ACPRelationshipType relType, string newOwnerClass, string newOwnedClass);
   }
}
