namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    /// <summary>
    /// A folder of a project that holds one kind of its files (a page of the project).
    /// </summary>
    public class PlantProjectPage
    {
        public PlantProjectPage(string fullpath)
        {
            Fullpath = fullpath;
        }

        /// <summary>The folder's full path.</summary>
        public string Fullpath { get; }
    }
}
