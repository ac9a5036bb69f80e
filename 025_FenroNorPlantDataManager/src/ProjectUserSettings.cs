/*
 * Holds per-user display settings for data views and persists them as XML. A ProjectUserSettings
 * keeps ViewSettings entries keyed by project part name and view name, and each entry holds
 * ViewNodeSettings with a node name, a path and column widths. The set and remove methods find the
 * entry first, create it when setting and drop it once its last node setting is removed.
 * FromXmlFile and ToXmlFile read and write the whole object through XmlSerializer, logging and
 * rethrowing any failure.
 */
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Name and Width are serialized as XML attributes, so each column becomes a single element
    /// carrying both values.
    /// </summary>
    public class ColumnSettings
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while
        /// deserializing.
        /// </summary>
        public ColumnSettings()
        {
        }

        public ColumnSettings(string name, int width)
        {
            Name = name;
            Width = width;
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int Width { get; set; }
    }

    /// <summary>
    /// Object capable of holding settings for datalistview & persists on file.
    ///
    /// ProjectUserSettings objectModel
    ///   + ViewSettings               (collection of ViewSettings)
    ///      Name			          (cached datalistview properties)
    ///      NodeSettings[]	          (collection of <NODE> settings)
    ///         name		 	          (node corresponding to a non-leaf datalistview node)
    ///         path		 	          (path corresponding to active datalistview node )
    ///         columnsSettings[]		  (collection of column settings)
    ///            name	              (column for corresponding datalistview node)
    ///            width 	              (width of corresponding datalistview column)
    /// </summary>
    public class ProjectUserSettings
    {
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// HasSettings treats both a null list and an empty list as having no settings.
        /// </summary>
        private List<ViewSettings> m_viewsSettings = new List<ViewSettings>();

        public List<ViewSettings> ViewsSettings
        {
            get { return m_viewsSettings; }
            set { m_viewsSettings = value; }
        }

        public bool HasSettings => m_viewsSettings != null && m_viewsSettings.Count > 0;

        /// <summary>
        /// Reads with the system default encoding, matching ToXmlFile. Returns null if the root is
        /// not a ProjectUserSettings, while a missing file or bad XML is logged and rethrown.
        /// Errors while closing are only logged, so they neither replace the result nor hide the
        /// original exception.
        /// </summary>
        public static ProjectUserSettings FromXmlFile(string fileName)
        {
            FileStream stream = null;
            StreamReader reader = null;
            try
            {
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                reader = new StreamReader(stream, Encoding.Default);
                XmlSerializer ser = new XmlSerializer(typeof(ProjectUserSettings));
                return ser.Deserialize(reader) as ProjectUserSettings;
            }
            catch (Exception ex)
            {
                Log.Error($"[FromXmlFile] - exception", ex);
                throw;
            }
            finally
            {
                try
                {
                    if (reader != null)
                        reader.Close();
                    if (stream != null)
                        stream.Close();
                }
                catch (Exception ex)
                {
                    Log.Error("[FromXmlFile] - caught away exception", ex);
                }
            }
        }

        /// <summary>
        /// Finds the entry for the part and view, creating and appending one if absent, then sets
        /// or adds the node settings on it.
        /// </summary>
        public void SetViewSettings(string projectPartName, string viewName, ViewNodeSettings viewNodeSettings)
        {
            ViewSettings viewSettings = GetViewSettings(projectPartName, viewName);
            if (viewSettings == null)
            {
                viewSettings = new ViewSettings { Name = viewName, ProjectPart = projectPartName };
                m_viewsSettings.Add(viewSettings);
            }
            viewSettings.SetAddNodeSettings(viewNodeSettings);
        }

        public void RemoveViewNodeSettings(string projectPartName, string viewName, string viewNodeName)
        {
            ViewSettings viewSettings = GetViewSettings(projectPartName, viewName);
            if (viewSettings != null)
            {
                viewSettings.RemoveViewNodeSettings(viewNodeName);
                // An entry left with no node settings is removed, so empty entries are not saved.
                if (!viewSettings.HasNodeSettings)
                    m_viewsSettings.Remove(viewSettings);
            }
        }

        public void RemoveViewSettings(string projectPartName, string viewName)
        {
            ViewSettings viewSettings = GetViewSettings(projectPartName, viewName);
            if (viewSettings != null)
            {
                m_viewsSettings.Remove(viewSettings);
            }
        }

        public void RemoveSubNodesSettings(string projectPartName, string viewName, string viewNodePath)
        {
            ViewSettings viewSettings = GetViewSettings(projectPartName, viewName);
            if (viewSettings != null)
            {
                viewSettings.RemoveViewNodesSettingsUnderPath(viewNodePath);
            }
        }

        /// <summary>
        /// Returns null when the view has no entry; otherwise returns whatever the entry holds for
        /// that node name.
        /// </summary>
        public ViewNodeSettings GetViewNodeColumnsSettings(string projectPartName, string viewName, string viewNodeName)
        {
            ViewSettings viewSettings = GetViewSettings(projectPartName, viewName);
            return viewSettings == null ? null : viewSettings.GetNodeSettings(viewNodeName);
        }

        public void ToXmlFile(string fileName)
        {
            FileStream stream = null;
            StreamWriter writer = null;
            try
            {
                // Creates the target folder first; an existing file is truncated so bytes left
                // from a longer earlier file do not trail the new XML.
                PathHelper.AssurePathExist(Path.GetDirectoryName(fileName));
                FileMode fileMode = File.Exists(fileName) ? FileMode.Truncate : FileMode.Create;
                stream = new FileStream(fileName, fileMode, FileAccess.Write);
                writer = new StreamWriter(stream, Encoding.Default);
                // GetType() serializes the runtime type, so an instance of a derived class is
                // written as that class.
                XmlSerializer ser = new XmlSerializer(GetType());
                ser.Serialize(writer, this);
            }
            catch (Exception ex)
            {
                Log.Error($"[ToXmlFile] - exception", ex);
                throw;
            }
            finally
            {
                try
                {
                    if (writer != null)
                        writer.Close();
                    if (stream != null)
                        stream.Close();
                }
                catch (Exception ex)
                {
                    Log.Error("[ToXmlFile] - caught away exception", ex);
                }
            }
        }

        /// <summary>
        /// View names compare exactly, but part names compare ignoring case under the invariant
        /// culture; part "Piping" matches a stored "piping", while view "Project" does not match
        /// "project".
        /// </summary>
        private ViewSettings GetViewSettings(string projectPartName, string viewName)
        {
            foreach (ViewSettings viewSettings in m_viewsSettings)
            {
                if (viewSettings.Name == viewName && viewSettings.ProjectPart.Equals(projectPartName, StringComparison.InvariantCultureIgnoreCase))
                    return viewSettings;
            }
            return null;
        }
    }

    /// <summary>
    /// Object holds settings for the view nodes.
    /// </summary>
    public class ViewNodeSettings:IDisposable
    {
        #region Member Variables

        private string m_name;
        private string m_path;

        /// <summary>
        /// Excluded from the XML; Dispose releases this stream.
        /// </summary>
        [XmlIgnore]
        public MemoryStream DataSettings { get; set; }

        private List<ColumnSettings> m_columnsSettings = new List<ColumnSettings>();

        #endregion

        #region CTors
        /// <summary>
        /// Required by XmlSerializer for deserialization.
        /// </summary>
        public ViewNodeSettings() 
        { 
        }

        public ViewNodeSettings(string name, string path) 
        { 
            m_name = name;
            m_path = path;
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Represents the tree node name (display name) corresponding to this data row (for the contained <see cref="ColumnSettings"/>)
        /// </summary>
        [XmlAttribute]
        public string Name { get { return m_name; } set { m_name = value; } }

        /// <summary>
        /// when Serialized, the parent view node path
        /// </summary>
        public string Path { get { return m_path; } set { m_path = value; } }

        public List<ColumnSettings> ColumnsSettings { get { return m_columnsSettings; } set { m_columnsSettings = value; } }

        #endregion

        #region Dispose

        /// <summary>
        /// Only DataSettings holds a resource to release; the name, path and column list need no
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            DataSettings?.Dispose();
        }

        #endregion
    }
}
