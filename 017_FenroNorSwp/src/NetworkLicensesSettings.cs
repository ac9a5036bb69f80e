/*
 * Holds the network license settings as XML under a Settings root, currently just the server
 * address, and builds the paths of the setup XML file and the license file. Both paths share one
 * folder that is computed on first use and cached in a static field. That folder is a fixed
 * subfolder of the common documents folder, created if it is missing, and the common application
 * data folder is used instead when creating it fails. FromXmlFile loads through BaseSettingsRaw
 * and records the file name on the result.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace FenroNor.Swp
{
    [XmlRoot("Settings")]
    public class NetworkLicensesSettings : PlantToolsCommon.BaseSettings
    {
        public NetworkLicensesSettings()
        {
        }

        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

        #region XML attributes

        /// <summary>
        /// Default server address for a newly constructed instance.
        /// </summary>
        private string _serverAddress = "localhost";
        private const string SetupFileName = "welririaLicenseManager.xml";
        private const string BasePathName = "welriria";
        private const string SubPathName = "welririaLicenseManager";
        private const string LicenseFileName = "license.lic";
        /// <summary>
        /// Once computed, the folder is reused by every caller.
        /// </summary>
        private static string _setupFilePath;

        public string ServerAddress
        {
            get => _serverAddress;
            set => _serverAddress = value;
        }
        #endregion

        public static string NetworkLicensesSettingsPath
        {
            get
            {
                // Computed only while the cached value is empty, so the directory check and
                // creation run on the first access.
                if (string.IsNullOrWhiteSpace(_setupFilePath))
                {
                    // get the document common folder
                    _setupFilePath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
                        BasePathName, SubPathName);

                    // create the directory if it does not exist 
                    // (ensure application can create and write updated settings later)
                    try
                    {
                        if (!Directory.Exists(_setupFilePath))
                        {
                            Directory.CreateDirectory(_setupFilePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("[InitializeLicense] - exception: ", ex);
                        // On failure the fallback folder is used as-is, without the subfolders,
                        // and cached like the normal path, so later calls do not try to create the
                        // directory again.
                        _setupFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                    }

                }
                return _setupFilePath;
            }
        }

        public static string NetworkLicensesSettingsFileName
        {
            get
            {
                // Example: on a default install this gives the common documents folder, then
                // welriria, welririaLicenseManager, then the XML file name.
                string setupFile = Path.Combine(
                    NetworkLicensesSettingsPath, SetupFileName);
                return setupFile;
            }
        }


        public static string NetworkLicensesLicenseFileName
        {
            get
            {
                // The license file sits in the same folder as the setup XML.
                string licFile = Path.Combine(
                    NetworkLicensesSettingsPath, LicenseFileName);
                return licFile;
            }
        }


        /// <summary>
        /// "new" hides the base FromXmlFile so callers get the concrete type; FileName is set after
        /// loading to record where the settings came from.
        /// </summary>
        public static new NetworkLicensesSettings FromXmlFile(string filename)
        {
            var settings = PlantToolsCommon.BaseSettingsRaw.FromXmlFile<NetworkLicensesSettings>(filename);
            settings.FileName = filename;
            return settings;
        }

    }
}
