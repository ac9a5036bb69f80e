// Stand-in for the CAD host's API (Autodesk.AutoCAD.ApplicationServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>Operations on a document, as static methods.</summary>
    public static class DocumentExtension
    {
        public static void CloseAndDiscard(Document document) => document.CloseAndDiscard();
    }
}
