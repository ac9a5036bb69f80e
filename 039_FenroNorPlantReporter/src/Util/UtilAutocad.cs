using System.Xml;

namespace FenroNor.PlantReporter.Util
{
    public static class UtilAutocad
    {
        /// <summary>
        /// Gets the name of the autocad project from a project file.
        /// </summary>
        /// <param name="projectFilePath">The project file path.</param>
        /// <returns></returns>
        public static string GetAutocadProjectName(string projectFilePath)
        {
            // XmlResolver is cleared so DTDs and external entities named in the project file are
            // not fetched while loading.
            var xmldoc = new XmlDocument();
            var reader = new XmlTextReader(projectFilePath) { XmlResolver = null };
            xmldoc.Load(reader);
            // Only a direct ProjectName child of the root element is read; if there is none, this
            // throws instead of returning null.
            return xmldoc.DocumentElement.SelectNodes("./ProjectName")[0].InnerText;
        }

        /// <summary>
        /// Gets the autocad project version from a project file.
        /// </summary>
        /// <param name="projectFilePath">The project file path.</param>
        /// <returns></returns>
        public static string GetAutocadProjectVersion(string projectFilePath)
        {
            var xmldoc = new XmlDocument();
            var reader = new XmlTextReader(projectFilePath) { XmlResolver = null };
            xmldoc.Load(reader);
            // Same rule as for ProjectName: a missing direct ProjectVersion child makes this
            // throw.
            return xmldoc.DocumentElement.SelectNodes("./ProjectVersion")[0].InnerText;
        }
    }
}
