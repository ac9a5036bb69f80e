using FenroNor.PlantProjectConfig.Utilities;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
  /// <summary>
  /// Base for settings read from a single file; keeps a stored file name and an internal form kept
  /// in step by SetFileNameFormats.
  /// </summary>
  public abstract class FileSLSettings : ASLSettings
  {
    #region data members
        private string _fileName = string.Empty;
        private string _fileNameInternal;
        #endregion

    #region properties
    /// <summary>
    /// Setting either name runs SetFileNameFormats, which rewrites both backing fields together.
    /// </summary>
    public string FileName
    {
          get { return GetFileNameFormats(_fileName, false); }
          set { SetFileNameFormats(value, false, out _fileName, out _fileNameInternal); }
    }

        /// <summary>
        /// File name with date and revision variables
        /// </summary>
        [XmlIgnore]
        public string FileNameInternal
        {
            get { return _fileNameInternal; }
            // The true flag marks the value as the internal form, which is the form holding date
            // and revision variables.
            set { SetFileNameFormats(value, true, out _fileName, out _fileNameInternal); }
        }

    /// <summary>
    /// the path to the file useable
    /// </summary>
        [XmlIgnore]
        public string FileNameProcessed
        {
            get
            {
                // Initialize local return string variable with file name (including path variable).
                string returnValue = _fileName;

                // When path variables cannot be expanded, the unexpanded name is returned instead
                // of throwing.
                try
                {
                    // converts path variables to physical file names.
                    returnValue = PathVariablesUtilities.ConvertToProjectPath(_fileName, PathVariablesUtilities.PathVariables);
                }
                catch
                { }

                return returnValue;
            }
        }
        #endregion
    }
}
