// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Helpers over the drawings of a project.</summary>
    public static class PnPProjectUtils
    {
        /// <summary>The drawing database of a drawing file, read from disk (<paramref name="opened"/>: it was read here); null when it cannot be read.</summary>
        public static Autodesk.AutoCAD.DatabaseServices.Database GetDatabase(string fileName, out bool opened)
        {
            opened = false;
            try
            {
                var database = new Autodesk.AutoCAD.DatabaseServices.Database(false, true);
                database.ReadDwgFile(fileName, System.IO.FileShare.Read, true, null);
                opened = true;
                return database;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
