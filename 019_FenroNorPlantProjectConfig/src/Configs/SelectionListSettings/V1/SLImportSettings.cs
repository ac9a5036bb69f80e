using System;
using System.Xml.Serialization;

using FenroNor.PlantProjectConfig.Utilities;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Reflection;
using FenroNor.ElriTor.Enums;

using Autodesk.ProcessPower.PlantInstance;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings.V1
{
  

  /// <summary>
  /// Binds one selection list to its source settings, saved to the project folder as an XML file
  /// with custom element handling.
  /// </summary>
  [Serializable]
  public class SLImportSettings : IXmlSerializable
  {
    #region Data members
    private ProjectPart _prjPart;
    private SLImportMode _importMode;
    private string _slName;
    private ASLSettings _settings;
    private bool _isActive = true;

    private string _fileName = String.Empty;
    #endregion

    #region Properties
    public string SlName
    {
      get { return _slName; }
      set { _slName = value; }
    }

    public ASLSettings Settings
    {
      get { return _settings; }
      set { _settings = value; }
    }

    public ProjectPart PrjPart
    {
      get { return _prjPart; }
      set { _prjPart = value; }
    }

    public SLImportMode ImportMode
    {
      get { return _importMode; }
      set { _importMode = value; }
    }

    public bool IsActive
    {
      get { return _isActive; }
      set { _isActive = value; }
    }

    public string FileName
    {
      get { return _fileName; }
      set { _fileName = value; }
    }
    #endregion

    // The prefix of the setting file.
    public const string SETTINGS_FOLDER = "ACPlantTools\\PlantExpressTools\\SelectionLists\\";

    // The file extension of the setting file.
    public const string FILE_EXTENSION = "slcf";

    #region Methods

    /// <summary>
    /// To the XML file.
    /// </summary>
    internal void ToXmlFile()
    {
      PETHelper.ToXmlFileInternal(this, GetFileName(0), true);
    }

    /// <summary>
    /// Gets the name of the configuration file.
    /// </summary>
    /// <returns></returns>
    internal string GetFileName(int cnt = 0)
    {
      //Set path to settings file
      var fileName = Path.Combine(PlantApplication.CurrentProject.ProjectFolderPath, SETTINGS_FOLDER, FileName);
      var existingFile = false;

      //Create new file name if no valid name given
      if (String.IsNullOrEmpty(FileName))
      {
        // A counter suffix is added until no existing file matches; for example, Pumps_Add.slcf,
        // then Pumps_Add[1].slcf.
        do
        {
          //Create the counter suffix
          var extension = (cnt == 0 ? String.Empty : $"[{cnt}]");

          //Create new file name
          FileName = String.Format("{0}_{1}{3}.{2}", SlName, ImportMode, FILE_EXTENSION, extension);

          //Set path to settings file
          fileName = Path.Combine(PlantApplication.CurrentProject.ProjectFolderPath, SETTINGS_FOLDER, FileName);
          cnt++;

          existingFile = File.Exists(fileName);
        } while (existingFile);//If file already exist, increase the counter and retry
      }
      return fileName;
    }
    #endregion

    #region IXmlSerializable Members

    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      //Move to body of xmlNode
      reader.Read();
      // Elements are matched to properties by name; elements that are empty or unknown are stepped
      // over.
      while (reader.IsStartElement() || reader.Read())
      {
        //Get element name
        if (reader.IsStartElement() && !reader.IsEmptyElement)
        {
          //Get property by name element 
          var pi = GetType().GetProperty(reader.Name);

          //Check if related property info exists on this type
          if (pi != null)
          {
            //Get type of nested setting object
            var t = pi.PropertyType;

            if (t == typeof(ASLSettings))
            {
              // The type attribute gives the settings class name in the ASLSettings namespace, so
              // a name that does not resolve gives a null type and the serializer throws.
              var typeName = reader.GetAttribute("type");
              // ReadOuterXml moves the reader past this element, so the loop goes on with the next
              // sibling.
              var outerXml = reader.ReadOuterXml();
              var type = Type.GetType(t.Namespace + "." + typeName);

              XmlRootAttribute xmlRoot = new XmlRootAttribute() { ElementName = pi.Name, IsNullable = true };
              var xmlSerializer = new XmlSerializer(type, xmlRoot);
              using (TextReader sr = new StringReader(outerXml))
              {
                var setting = xmlSerializer.Deserialize(sr);
                pi.SetValue(this, setting);
              }
            }
            else
            {
              //Move toi first child which is needed to read value
              reader.Read();

              //If element has value, set the property
              if (reader.HasValue)
              {
                //Read object
                object value = reader.ReadContentAsObject();

                //Performdow type convertion
                if (pi.PropertyType.IsEnum)
                  value = Enum.Parse(pi.PropertyType, value.ToString());
                else
                  value = Convert.ChangeType(value, pi.PropertyType);

                //Assign property from element
                pi.SetValue(this, value);
              }
            }
          }
          else
          {
            //Move toi first child which is needed to read value
            reader.Read();
          }
        }
        else if (reader.IsStartElement())
        {
          //Step over the empty element
          reader.Read();
        }
      }
    }

    public void WriteXml(XmlWriter writer)
    {
      PropertyInfo[] properties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
      foreach (PropertyInfo prop in properties)
      {
        object[] xmlIgnores = prop.GetCustomAttributes(typeof(XmlIgnoreAttribute), true);
        if (xmlIgnores.Length == 0)
        {
          object value = prop.GetValue(this);
          // A null property value is skipped, because its runtime type is needed to build the
          // serializer.
          if (value == null)
            continue;
          XmlSerializer serializer = new XmlSerializer(value.GetType(), new XmlRootAttribute(prop.Name));

          serializer.Serialize(writer, value);
        }
      }
    }


    #endregion
  }
}
