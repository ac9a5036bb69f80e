/*
 * Holds one plant reporter configuration (output and target choices, export path, query and
 * layout) and serializes it to XML under the root "ReportConfiguration". A static Instance holds
 * the current configuration, and FromXmlFile replaces it with each configuration it reads. Load
 * works out a path, reads that file if it exists, and otherwise creates and saves a fresh
 * configuration there. Reading goes through a zip in the project folder when the shared settings
 * place report files in the project, and through the base class's generic reader otherwise.
 * Equality covers only the persisted report settings, not the name, path or revisions.
 */
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using System;
using System.IO;
using System.Xml.Serialization;
using static FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query.QueryDefinitionV2;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig
{
	[XmlRoot("ReportConfiguration")]
	public class ReportConfigurationV2 : BaseSettingsRaw
	{
		#region Fields

		private const string SetupFileName = "xxxxxxxxxxxxxxxxxx.xml";

		public static readonly int _settingsVersion = 2;
		public static readonly Guid SettingsId = new Guid("44E5FDD3-B177-48F4-9B3C-40825883D5AD");

		public const string FileExtension = ".rcf";
        private static ReportConfigurationV2 _instance;
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();
        private string _exportFilePath;
        /// <summary>
        /// CalcFileName falls back to this folder under common application data whenever FilePath
        /// is blank.
        /// </summary>
        private static string AppDataPath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "FenroNor", "PlantTools", "PlantReporter", "ReportFiles");

        #endregion Fields

        #region Constructors

        public ReportConfigurationV2()
        {
            // The serializer calls this constructor first, so a file that stores its own Version
            // overwrites this value of 2.
            Version = _settingsVersion;
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Creates an empty configuration on first read, and FromXmlFile then replaces it; the
        /// internal setter lets this assembly swap it directly.
        /// </summary>
        public static ReportConfigurationV2 Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ReportConfigurationV2();

                return _instance;
            }
            internal set { _instance = value; }
        }

        /// <summary>
        /// It starts true, is not persisted, and nothing in this class changes it.
        /// </summary>
        [XmlIgnore]
        public bool IsNew { get; set; } = true;
        public int Version { get; set; }


        [XmlElement(ElementName = "OutputType")]
        public OutputType OutputType { get; set; } = OutputType.OneReportPerProject;

        [XmlElement(ElementName = "TargetType")]
        public TargetType TargetType { get; set; }

        [XmlElement(ElementName = "ExportFileOverwrite")]
        public bool ExportFileOverwrite { get; set; }

        [XmlElement(ElementName = "AllInOne")]
        public bool AllInOne { get; set; }

        [XmlElement(ElementName = "ShowPrintOptions")]
        public bool ShowPrintOptions { get; set; } = true;

        [XmlElement(ElementName = "ExportFilePath")]
        public string ExportFilePath
        {
            get => _exportFilePath;

            set
            {
                // Assigns when exactly one of the old and new values is null or empty, or when
                // both are set and differ ignoring case; so a value that differs only in case is
                // dropped, and "C:\Out" stays when "c:\out" is assigned.
                if ((string.IsNullOrEmpty(_exportFilePath) && !string.IsNullOrEmpty(value)) || (!string.IsNullOrEmpty(_exportFilePath) && string.IsNullOrEmpty(value)))
                {
                    _exportFilePath = value;
                }
                else if (!string.IsNullOrEmpty(_exportFilePath) && !string.Equals(_exportFilePath, value, StringComparison.InvariantCultureIgnoreCase))
                {
                    _exportFilePath = value;
                }
            }
        }

        [XmlElement(ElementName = "Query")]
        public Query.QueryDefinitionV2 Query { get; set; }

        public string ReportLayout { get; set; }

        /// <summary>
        /// Revisions are neither persisted nor compared.
        /// </summary>
        [XmlIgnore]
        public Revisions.RevisionV2 Revision1 { get; set; }

        [XmlIgnore]
        public Revisions.RevisionV2 Revision2 { get; set; }

        [XmlIgnore]
        public bool IsLoading { get; set; }

        [XmlIgnore]
        public bool IsCloning { get; set; }

        /// <summary>
        /// True while either a load or a clone is in progress.
        /// </summary>
        [XmlIgnore]
        public bool IsLoadingOrCloning => IsLoading || IsCloning;

        #endregion Properties

        public override string ToString()
        {
            return base.ToString() + " <" + Name + "> (V2)>";
        }

        #region Comparison

        /// <summary>
        /// Checks the eight persisted settings; ExportFilePath uses case-sensitive ==, and Query's
        /// result depends on QueryDefinitionV2's own != operator.
        /// </summary>
        public bool Compare(ReportConfigurationV2 second)
        {
            if (second == null)
                return false;

            if (OutputType != second.OutputType ||
                TargetType != second.TargetType ||
                ExportFileOverwrite != second.ExportFileOverwrite ||
                ShowPrintOptions != second.ShowPrintOptions ||
                AllInOne != second.AllInOne ||
				ExportFilePath != second.ExportFilePath ||
                Query != second.Query ||
                ReportLayout != second.ReportLayout
                )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The parameters are typed object, so these null checks do not re-enter the overloaded
        /// operators that call this method; two nulls are equal, one null is not, and otherwise
        /// both values are cast, which throws if either is not a ReportConfigurationV2.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            switch (first)
            {
                case null when second == null:
                    return true;
                case null:
                    return false;
            }

            if (second == null)
                return false;

            return ((ReportConfigurationV2)first).Compare((ReportConfigurationV2)second);
        }

        public override bool
            Equals(object second)

        {
            if (second == null)
                return false;

            var o = second as ReportConfigurationV2;
            // o != null goes through the overloaded operator, which gives true for any non-null o
            // because the static Equals returns false against null.
            return o != null && Compare(o);
        }

        public static bool operator ==(ReportConfigurationV2 first, ReportConfigurationV2 second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ReportConfigurationV2 first, ReportConfigurationV2 second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Starts at 21, then for each field Compare checks, XORs in the field's hash and
            // multiplies by 3; the int arithmetic wraps on overflow in the default unchecked
            // context.
            var retValue = 7 * 3;

            #region Hashable properties

            retValue ^= OutputType.GetHashCode();
            retValue = retValue * 3;
            retValue ^= TargetType.GetHashCode();
            retValue = retValue * 3;
            retValue ^= ExportFileOverwrite.GetHashCode();
            retValue = retValue * 3;
            retValue ^= ShowPrintOptions.GetHashCode();
            retValue = retValue * 3;
            retValue ^= AllInOne.GetHashCode();
            retValue = retValue * 3;
            retValue = (retValue ^ ExportFilePath?.GetHashCode()) ?? 0;
            retValue = retValue * 3;
            retValue = (retValue ^ Query?.GetHashCode()) ?? 0;
            retValue = retValue * 3;
            retValue = (retValue ^ ReportLayout?.GetHashCode()) ?? 0;

            #endregion Hashable properties

            return retValue;
        }
		#endregion Comparison
		/// <summary>
		/// The path comes from this instance's FilePath and Name, so set them before calling; a
		/// configuration created here is saved but not made the shared Instance.
		/// </summary>
		public ReportConfigurationV2 Load()
		{
            ReportConfigurationV2 result = null;
            var calcFileName = CalcFileName;
            if (File.Exists(calcFileName))
            {
                result = FromXmlFile(calcFileName);
            }
            else
            {
                result = new ReportConfigurationV2 { FileName = calcFileName };
                result.Save();
            }
            return result;
		}
        /// <summary>
        /// Same as Load() but with a caller-supplied path.
        /// </summary>
        public ReportConfigurationV2 Load(string fileName)
        {
            ReportConfigurationV2 result = null;
            var calcFileName = fileName;
            if (File.Exists(calcFileName))
            {
                result = FromXmlFile(calcFileName);
            }
            else
            {
                result = new ReportConfigurationV2 { FileName = calcFileName };
                result.Save();
            }
            return result;
        }
		public ReportConfigurationV2 FromXmlFile(string fileName)
        {
            ReportConfigurationV2 result = null;
            // This flags the instance that does the reading, not the result; the finally clause
            // clears it even if reading throws.
            IsLoading = true;
            try
            {
                if (SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType == LocationType.Project)
                {
                    // Project-located report files are read out of the zip kept in the project
                    // folder.
                    var ptZip = new PTZipFileManager(PlantProject_.ProjectFolderPath);
                    result = ptZip.ReadXmlFromZip<ReportConfigurationV2>(fileName);
                }
                else
                {
                    result = FromXmlFile<ReportConfigurationV2>(fileName);
                }
                result.FileName = fileName;
                // For example, "C:\Reports\Pumps.rcf" gives Name "Pumps" and FilePath
                // "C:\Reports".
                result.Name = Path.GetFileNameWithoutExtension(fileName);
                result.FilePath = Path.GetDirectoryName(fileName);

                // Every successful read becomes the shared Instance.
                _instance = result;
                result.IsLoading = false;
                return result;
            }
            finally
            {
                IsLoading = false;
            }
        }

        [XmlIgnore]
        public string FilePath { get; set; }

        [XmlIgnore]
        public string Name { get; set; }

        /// <summary>
        /// With a blank FilePath and Name "Pumps", this gives AppDataPath\Pumps.rcf, and a null
        /// Name gives just ".rcf".
        /// </summary>
        public string CalcFileName => Path.Combine(string.IsNullOrWhiteSpace(FilePath) ? AppDataPath : FilePath, Name + FileExtension);
    }

}
