/*
 * Holds the project-level assembly settings and loads them from the project's Assemblies.xml. The
 * constructor localizes the display name and seeds Assemblies with one default item.
 * LoadAssembliesSettings finds the settings file, reading it from the project's zip archive when
 * it is not on disk. On any failure it returns a freshly constructed default object.
 * Deserialization goes through ReadXml, which fills scalar properties by reflection from element
 * names and fills dictionary properties through the dictionary XML extensions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.AssemblyConfig.V1
{
    [XmlRoot("AssembliesSettings")]
    public class AssembliesSettings : IXmlSerializable
    {
        #region Constructors

        public AssembliesSettings()
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // Localize runs before the default item is built, so the item's DisplayName is taken
            // from the localized resource rather than the field initializer.
            Localize();
            AssemblyItem assemblyItem = new AssemblyItem() { Name = AssembliesClassName, DisplayName = AssembliesClassDisplayName, SelectionMode = SelectionMode };
            // The item is keyed by its Name, which is "Assemblies" unless AssembliesClassName has
            // been changed.
            Assemblies.Add(assemblyItem.Name, assemblyItem);
        }

        #endregion
        #region Used Objects

        static ILog Log
        {
            get
            {
                return FenroNor.PlantToolLogger.LogHelper.Log();
            }
        }

        #endregion
        #region Auto Properties

        private string _assembliesClassName = "Assemblies";
        public string AssembliesClassName
        {
            get
            {
                return _assembliesClassName;
            }
            set
            {
                _assembliesClassName = value;
            }
        }

        /// <summary>
        /// This initial value is replaced by the localized resource in the constructor and again on
        /// every language change.
        /// </summary>
        private string _assembliesClassDisplayName = "Assemblies";
        public string AssembliesClassDisplayName
        {
            get
            {
                return _assembliesClassDisplayName;
            }
            set
            {
                _assembliesClassDisplayName = value;
            }
        }
        private bool _updateAssembliesOnDrawingSave = false;
        public bool UpdateAssembliesOnDrawingSave
        {
            get
            {
                return _updateAssembliesOnDrawingSave;
            }
            set
            {
                _updateAssembliesOnDrawingSave = value;
            }
        }

        /// <summary>
        /// Stays at the enum's default value unless ReadXml finds a SelectionMode element.
        /// </summary>
        private AssemblySelectionMode _selectionMode;
        public AssemblySelectionMode SelectionMode
        {
            get
            {
                return _selectionMode;
            }
            set
            {
                _selectionMode = value;
            }
        }

        private bool _automaticallyRelateSymbolsWithAssembliesUponInsertion = true;
        public bool AutomaticallyRelateSymbolsWithAssembliesUponInsertion
        {
            get
            {
                return _automaticallyRelateSymbolsWithAssembliesUponInsertion;
            }
            set
            {
                _automaticallyRelateSymbolsWithAssembliesUponInsertion = value;
            }
        }
        #endregion
        #region Properties
        private Dictionary<string, AssemblyItem> _assemblies = new Dictionary<string, AssemblyItem>();
        public Dictionary<string, AssemblyItem> Assemblies
        {
            get { return _assemblies; }
            set { _assemblies = value; }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Only the field is updated. An AssemblyItem already in Assemblies keeps the DisplayName
        /// string it copied when it was created.
        /// </summary>
        private void Localize()
        {
            _assembliesClassDisplayName = PlantToolResources.Resources.PlantToolsResources.AssembliesClassDisplayName;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Builds &lt;project folder&gt;\ACPlantTools\PlantExpressTools\Assemblies\Assemblies.xml.
        /// Any exception while reading the project folder path yields null, which
        /// LoadAssembliesSettings treats as "use defaults".
        /// </summary>
        internal static string AssemblySettingsFilePath
        {
            get
            {
                try
                {
                    return Path.Combine(AcPlant.Project.PlantProject_.ProjectFolderPath, "ACPlantTools\\PlantExpressTools\\Assemblies\\", "Assemblies.xml");
                }
                catch (Exception)
                {
                    // Invalid project
                }
                return null;
            }
        }

        internal static AssembliesSettings LoadAssembliesSettings()
        {
            string assemblyPath = null;
            try
            {
                assemblyPath = AssemblySettingsFilePath;
                if (!string.IsNullOrEmpty(assemblyPath))
                {
                    string projectFolderPath = PlantProject_.ProjectFolderPath;
                    // The zip fallback is used only when the project folder is known and the file
                    // is missing on disk. Empty zip content gives a default object.
                    if (!string.IsNullOrEmpty(projectFolderPath) && (!File.Exists(assemblyPath)))
                    {
                        PTZipFileManager zipFileManager = new PTZipFileManager(projectFolderPath);
                        string assemblyContent = zipFileManager.ReadFileFromZip(assemblyPath);
                        if (!string.IsNullOrEmpty(assemblyContent))
                        {
                            using (StringReader StrRead = new StringReader(assemblyContent))
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(AssembliesSettings));
                                return (AssembliesSettings)serializer.Deserialize(StrRead);
                            }
                        }
                        else
                        {
                            return new AssembliesSettings();
                        }
                    }
                    // This is reached when the file exists, or when the project folder path is
                    // empty. FromXmlFile's SettingsException is caught below and also turns into
                    // defaults.
                    return FromXmlFile<AssembliesSettings>(assemblyPath);
                }
                else
                {
                    return new AssembliesSettings();
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
                return new AssembliesSettings();
            }
        }

        #endregion
        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Walks every start element and looks up a public property with the same, case-sensitive
        /// name. Elements with no matching property are skipped. Deserializing first runs the
        /// constructor, so the default item it added must be dropped here.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            Assemblies.Clear();

            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    var prop = GetType().GetProperty(reader.Name);
                    if (prop != null)
                    {
                        Type t = prop.PropertyType;
                        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                        {
                            object container = prop.GetValue(this);
                            if (reader.NodeType == System.Xml.XmlNodeType.Element)
                            {
                                // ReadSubtree confines the dictionary reader to this element, so
                                // entries cannot run into the following sibling settings.
                                XmlReader subtree = reader.ReadSubtree();
                                // Calls ReadDictFromXml with the dictionary's own key and value
                                // types. For Assemblies these are string and AssemblyItem.
                                GetType().GetMethod("ReadDictFromXml", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).MakeGenericMethod(t.GetGenericArguments()).Invoke(this, new object[] { container, subtree });
                            }

                            prop.SetValue(this, container);
                        }
                        else
                        {
                            // Moves from the start tag onto its content. For an empty element such
                            // as <AssembliesClassName/>, HasValue is false and the property keeps
                            // its current value.
                            reader.Read();
                            if (reader.HasValue)
                            {
                                object instance = reader.ReadContentAsObject();

                                // Enums are parsed by member name, because ChangeType cannot
                                // convert text to an enum. For example,
                                // <UpdateAssembliesOnDrawingSave>true</UpdateAssembliesOnDrawingSave>
                                // reads as the string "true", and ChangeType turns it into the
                                // bool true.
                                if (prop.PropertyType.IsEnum)
                                {
                                    instance = Enum.Parse(prop.PropertyType, instance.ToString());
                                }
                                else
                                {
                                    instance = Convert.ChangeType(instance, prop.PropertyType);
                                }
                                prop.SetValue(this, instance);
                            }
                        }
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
        }

        #endregion

        /// <summary>
        /// Rejects a null or empty path with ArgumentException. Three failure kinds are turned into
        /// SettingsException with a localized message: IO errors (including a missing file),
        /// permission errors, and the InvalidOperationException that XmlSerializer throws for
        /// malformed XML. Other exceptions propagate unchanged.
        /// </summary>
        public static T FromXmlFile<T>(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(PlantToolResources.Resources.PlantToolsResources.NullOrEmptyParameter, "fileName");
            }

            try
            {
                using (FileStream StrRead = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    //create an xml serializer for the object type
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    T returnValue = (T)serializer.Deserialize(StrRead);
                    StrRead.Close();
                    return returnValue;
                }
            }
            catch (IOException Exc)
            {
                throw new SettingsException(string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_SetupFileNotFound, fileName), Exc);
            }
            catch (System.Security.SecurityException Exc)
            {
                throw new SettingsException(string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_OpenPermissionRequired, fileName), Exc);
            }
            catch (InvalidOperationException Exc)
            {
                throw new SettingsException(string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidSetupFile, fileName), Exc);
            }
        }

        /// <summary>
        /// Wraps the dictionary entries, written by the WriteToXml extension, in one element named
        /// by the name argument.
        /// </summary>
        private void WriteDictToXML<K, V>(string name, IDictionary<K, V> data, XmlWriter writer)
        {
            writer.WriteStartElement(name);
            data.WriteToXml<K, V>(writer);
            writer.WriteEndElement();
        }

        private void ReadDictFromXml<K, V>(IDictionary<K, V> container, XmlReader reader)
        {
            // A fresh subtree reader starts before its root node, so this Read moves it onto the
            // dictionary element before the extension reads the entries.
            reader.Read();
            container.ReadFromXml<K, V>(reader);
        }
    }

    /// <summary>
    /// A plain data holder with public fields. Its Name doubles as the key in
    /// AssembliesSettings.Assemblies.
    /// </summary>
    [XmlRoot("AssemblyItem")]
    public class AssemblyItem
    {
        public string Name;
        public string DisplayName;
        public AssemblySelectionMode SelectionMode;
    }
}
