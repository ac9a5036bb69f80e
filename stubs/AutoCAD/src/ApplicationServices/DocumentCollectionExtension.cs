// Stand-in for the CAD host's API (Autodesk.AutoCAD.ApplicationServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>Operations on the document collection, as static methods.</summary>
    public static class DocumentCollectionExtension
    {
        public static Document Open(DocumentCollection documents, string fileName, bool forReadOnly) => documents.Open(fileName, forReadOnly);
    }
}
