/*
 * Adds a stored file name and FileNameProcessed, which the file-based subclasses read: it resolves
 * the name through the project path variables, returns the raw name if that throws, and, being
 * XmlIgnore, is never written by WriteXml.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings.V1
{
  public abstract class FileSLSettings : ASLSettings
  {

    private string _fileName = string.Empty;
    public string FileName
    {
      get { return _fileName; }
      set { _fileName = value; }
    }
    [XmlIgnore]
    public string FileNameProcessed
    {
      get
      {
        string retVal = _fileName;
        try
        {
                    retVal = PathVariablesUtilities.ConvertToProjectPath(_fileName, PathVariablesUtilities.PathVariables);
        }
        catch { }
        return retVal;
      }
    }

  }
}
