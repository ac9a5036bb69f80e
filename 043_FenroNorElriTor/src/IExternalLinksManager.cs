namespace FenroNor.ElriTor
{
   /// <summary>
   /// Define members to manage external extension links to Excel or Access files.
   /// </summary>
   public interface IExternalLinksManager
   {
      void AddExternalExtensionLink(ExtensionLinkInfo linkInfo);
      void RemoveExternalExtensionLink(string name);
      bool IsExternalExtensionLinkDefined(string name);
      /// <summary>
      /// Returns a nullable bool so the result can also mean "undetermined" when the extension
      /// column is not found.
      /// </summary>
      bool? IsExtensionColumnReadOnly(string className, string columnName);

      /// <summary>
      /// Refresh the contents of an external extension link defined in the database.
      /// </summary>
      void RefreshExternalExtensionLink(string name);

      /// <summary>
      /// Writes a value through the external extension link for the given object and property.
      /// </summary>
      void SetNewValue(PlantObjectId objId, string propertyName, object value);
   }
}
