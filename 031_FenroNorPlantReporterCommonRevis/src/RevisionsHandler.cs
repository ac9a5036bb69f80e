/*
 * Keeps a per-project revision store of report snapshots: a ReportRevisions table holds one
 * metadata record per revision, and per-report source and layout tables hold the snapshot rows,
 * tagged with revision type, number and optional entity and record GUIDs. The DbProcessor property
 * lazily opens the store, either as an MS SQL data link or as a SQLite file, and replaces an
 * unusable file only in narrow cases; the query and write members all go through it.
 * LoadRevisionsDatabase has to run before writing, because it creates the database and table,
 * brings the schema in line with the RevisionFields configuration and offers to drop, hide or
 * restore unknown columns. Date/time values are written as ISO-8601 UTC text and turned back into
 * local or UTC values on read. A cache of physical column names is shared by the schema-aware
 * reads and writes and is dropped after every schema change.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums;
using FenroNor.PlantProjectConfig.Configs.RevisionFieldsPropertyConfig;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Sort;
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;


namespace FenroNor.PlantReporterCommon.Revisions
{
    /// <summary>
    /// One instance serves one revisions database file. The constructor subscribes it to the static
    /// RevisionFields modification event, and a static event keeps its subscribers reachable, so
    /// Dispose has to be called to detach the instance and stop it from reacting to later
    /// configuration changes.
    /// </summary>
    public class RevisionsHandler
    {
        /// <summary>
        /// Always ACProject.db inside the revisions database folder. Despite the extension, the
        /// file may hold either an XML data link that points to MS SQL or a SQLite database, and
        /// DbProcessor decides which when it opens the file.
        /// </summary>
        private readonly string _revisionsDatabaseFilePath;
        private readonly string _revisionsDatabaseFolder;
        private readonly string _revisionsSettingsFolder;
        private readonly string _projectFolderPath;
        /// <summary>
        /// _user and _password are only passed to MsSqlHelper when the file opens as a data link;
        /// the SQLite path does not use them.
        /// </summary>
        private readonly string _user;
        private readonly string _password;


        /// <summary>
        /// Combined with the settings folder in the constructor. When that folder is empty, no path
        /// is built and RevisionsHandlerInit skips loading the pre-print settings.
        /// </summary>
        private const string PrePrintSettingsFileName = "RevisionSettings.xml";
        private const string RevisionsTableName = "ReportRevisions";
        /// <summary>
        /// For a report named Pumps these formats give RCFData_Pumps for the source copy and
        /// RCFData_Pumps_Layout for the layout copy; GetReportTableName picks one by table type.
        /// </summary>
        private const string SourceTableNameFormat = "RCFData_{0}";
        private const string LayoutTableNameFormat = "RCFData_{0}_Layout";
        /// <summary>
        /// Null when no settings folder was given; SettingsFileIsInProjectZip then reports false.
        /// </summary>
        private readonly string _prePrintSettingsFilePath;

        /// <summary>
        /// Stays null until RevisionsHandlerInit runs LoadPrePrintSettings or a caller assigns
        /// PrePrintSettings. RevisionsHandlerInit runs only from the configuration-modified
        /// handler, so readers must cope with null.
        /// </summary>
        private PrePrintSettings _prePrintSettings;
        /// <summary>
        /// Re-entry guard for RevisionsHandlerInit. It is set for the length of one run and cleared
        /// in that run's finally block.
        /// </summary>
        private bool _revisionsHandlerInitRunning = false;
        /// <summary>
        /// Filled lazily from SettingsManager by the RevisionFields property, and replaced by the
        /// event handler with the configuration carried by the event.
        /// </summary>
        private RevisionFields _revisionFields = null;
        /// <summary>
        /// Backing field of DbProcessor. Null means not opened yet; LoadRevisionsDatabase closes
        /// and nulls it so that the next access opens the store afresh.
        /// </summary>
        private IDataHelper _dbProcessor;

        /// <summary>
        /// Legacy project type values that UpdateProjectTypeColumnValues rewrites: Pid becomes PnId
        /// and P3d becomes Piping.
        /// </summary>
        private const string ProjectTypePid = "Pid";
        private const string ProjectTypeP3d = "P3d";

        /// <summary>
        /// Extra columns in the per-report source and layout tables, not in ReportRevisions. They
        /// tie each data row to an entity and to its ReportRevisions record, and the
        /// GetRevisionData overloads strip them again before returning rows.
        /// </summary>
        private const string RevisionEntityGuidColumnName = "ACP_RevisionEntityGuid";
        private const string RevisionRecordGuidColumnName = "ACP_RevisionRecordGuid";

        /// <summary>
        /// Cache for SortNaturalCompare that maps each compared string to its split into text and
        /// number pieces. Entries are only ever added, so it grows with every distinct string
        /// compared during the instance's life.
        /// </summary>
        private readonly Dictionary<string, string[]> _sortNaturalCompareTable = new Dictionary<string, string[]>();

        // Lokaler Cache der physisch in der Tabelle "ReportRevisions" vorhandenen Spaltennamen. Wird
        // beim Laden der Datenbank und nach dem Anlegen einer Spalte verworfen.
        private HashSet<string> _physicalRevisionsTableColumns = null;

        /// <summary>
        /// Resolved through LogHelper on every access instead of being stored in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #region Construction
        /// <summary>
        /// Only stores paths and credentials, hooks the configuration event and loads the
        /// RevisionFields configuration. It neither opens the database nor reads pre-print
        /// settings; those happen in LoadRevisionsDatabase and RevisionsHandlerInit.
        /// </summary>
        public RevisionsHandler(string revisionsDatabaseFolder, string revisionsSettingsFolder, string projectFolder, string user, string password)
        {
            try
            {
                this._revisionsDatabaseFolder = revisionsDatabaseFolder;
                this._revisionsSettingsFolder = revisionsSettingsFolder;
                this._projectFolderPath = projectFolder;
                this._user = user;
                this._password = password;

                this._revisionsDatabaseFilePath = Path.Combine(revisionsDatabaseFolder, "ACProject.db");

                if (!string.IsNullOrEmpty(revisionsSettingsFolder))
                {
                    _prePrintSettingsFilePath = Path.Combine(revisionsSettingsFolder, PrePrintSettingsFileName);
                }

                // For a new instance the removal is a no-op. Removing before adding keeps at most
                // one subscription of this handler.
                FenroNor.PlantProjectConfig.Configs.RevisionFieldsPropertyConfig.RevisionFields.RevisionFieldsPropertyConfigModified -= OnRevisionFields_RevisionFieldsPropertyConfigModified;
                FenroNor.PlantProjectConfig.Configs.RevisionFieldsPropertyConfig.RevisionFields.RevisionFieldsPropertyConfigModified += OnRevisionFields_RevisionFieldsPropertyConfigModified;
                // Reading the property forces the lazy load from SettingsManager now, so a failure
                // is caught by the catch below, logged and rethrown to the creator.
                _ = RevisionFields;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Runs on a configuration change. It creates the database folder if it is missing, reloads
        /// pre-print settings when a settings folder exists, then reloads and reconciles the
        /// database through LoadRevisionsDatabase.
        /// </summary>
        private void RevisionsHandlerInit()
        {
            // A nested call made while a run is still in progress returns at once instead of
            // starting a second load on top of the first.
            if (_revisionsHandlerInitRunning)
            {
                return;
            }

            _revisionsHandlerInitRunning = true;
            try
            {
                if (!Directory.Exists(_revisionsDatabaseFolder))
                {
                    Directory.CreateDirectory(_revisionsDatabaseFolder);
                }

                if (!string.IsNullOrEmpty(_revisionsSettingsFolder))
                {
                    LoadPrePrintSettings();
                }

                LoadRevisionsDatabase();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
            finally
            {
                // Cleared in finally so that a failed run, whose exception is rethrown above, does
                // not block later runs.
                _revisionsHandlerInitRunning = false;
            }
        }

        /// <summary>
        /// Detaches from the static event and closes the connection. Every exception is swallowed,
        /// so Dispose does not throw.
        /// </summary>
        public void Dispose()
        {
            try
            {
                FenroNor.PlantProjectConfig.Configs.RevisionFieldsPropertyConfig.RevisionFields.RevisionFieldsPropertyConfigModified -= OnRevisionFields_RevisionFieldsPropertyConfigModified;

                if (DbProcessor != null)
                {
                    CloseConnection();
                }

                // With the field cleared, any later use of this instance goes through the lazy
                // getter and opens a new processor.
                DbProcessor = null;
            }
            catch
            {
                // ignored
            }
        }
        #endregion Construction

        #region Revision Fields
        /// <summary>
        /// Lazy accessor. The first read takes SettingsManager.Instance.RevisionFields; later reads
        /// return the cached object until the event handler assigns the configuration delivered by
        /// the event.
        /// </summary>
        private RevisionFields RevisionFields
        {
            get
            {
                if (_revisionFields == null)
                {
                    _revisionFields = SettingsManager.Instance.RevisionFields;
                }

                return _revisionFields;
            }
            set
            {
                _revisionFields = value;
            }
        }

        /// <summary>
        /// Decides whether a RevisionFields change belongs to this handler's project. It compares
        /// the loaded configuration file with the file RevisionFields.xml under
        /// ACPlantTools\PluginUtils in the project folder.
        /// </summary>
        private bool IsRevisionFieldsConfigOfThisProject()
        {
            try
            {
                var loadedFilePath = RevisionFields.FileName;

                // A missing project folder or a missing file name counts as a match, so the change
                // is applied.
                if (string.IsNullOrEmpty(_projectFolderPath) || string.IsNullOrEmpty(loadedFilePath))
                {
                    return true;
                }

                var projectFilePath = Path.Combine(_projectFolderPath, "ACPlantTools\\PluginUtils", "RevisionFields.xml");
                // Both paths are made absolute, trailing separators are removed, and the texts are
                // compared without regard to case. A relative and an absolute path to the same
                // file therefore match, while another project's PluginUtils file does not.
                return string.Equals(Path.GetFullPath(loadedFilePath).TrimEnd(Path.DirectorySeparatorChar), Path.GetFullPath(projectFilePath).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                // Any path error also counts as a match, so the change is applied instead of
                // silently dropped.
                return true;
            }
        }

        /// <summary>
        /// Applies a configuration change to this handler. It adopts the RevisionFields from the
        /// event and reruns the full init, which may show the unknown-column dialog of
        /// CleanDefaultRevisionsTable.
        /// </summary>
        private void OnRevisionFields_RevisionFieldsPropertyConfigModified(object sender, RevisionFieldsPropertyConfigModifiedArgs e)
        {
            try
            {
                // The check reads the file name of the configuration held before the assignment
                // below, not the name of the one carried by the event.
                if (!IsRevisionFieldsConfigOfThisProject())
                {
                    Log.Info($"RevisionsHandler: ignoring RevisionFields change of another project (<{RevisionFields.FileName}>, this handler: <{_projectFolderPath}>)");
                    return;
                }

                // The new configuration has to be set before init, because the schema update and
                // the cleanup both read RevisionFields.
                RevisionFields = e.RevisionFields;
                RevisionsHandlerInit();
            }
            catch (Exception excp)
            {
                Log.Error(excp.Message, excp);
                throw;
            }
        }

        #endregion Revision Fields

        #region Database
        /// <summary>
        /// Opens the revisions store lazily. The first pass tries an MS SQL data link. If that
        /// fails, the file must look like SQLite or the error is rethrown, and then SQLite is
        /// tried. If SQLite also fails and replacing is allowed, the file is saved aside, deleted
        /// and re-created from the project's ProcessPower.dcf, and a second pass runs against the
        /// new file. Any failure in the second pass is rethrown.
        /// </summary>
        private IDataHelper DbProcessor
        {
            get
            {
                if (_dbProcessor == null)
                {
                    // At most two passes. The loop also ends as soon as a processor exists, so a
                    // successful first pass never starts the second.
                    for (var attemptCount = 0; attemptCount < 2 && _dbProcessor == null; attemptCount++)
                    {
                        // Zuerst als MS SQL Datalink öffnen, danach als SQLite-Datei und erst wenn
                        // das ebenfalls nicht funktioniert, diese als beschädigt betrachten und ersetzen.
                        try
                        {
                            // Parsing the file as a data link is the test. If the parse or the
                            // MsSqlHelper constructor throws, control moves to the SQLite branch.
                            DataLink.FromXmlFile(_revisionsDatabaseFilePath);
                            _dbProcessor = new MsSqlHelper(_revisionsDatabaseFilePath, _user, _password);
                        }
                        catch (Exception msSqlException)
                        {
                            // A file that is not missing, not empty and does not start with the
                            // SQLite header is never handed to SqliteHelper.
                            if (!IsSqliteCompatible(_revisionsDatabaseFilePath))
                            {
                                Log.Error("Revisions database <" + _revisionsDatabaseFilePath + "> is not a Sqlite database and could not be opened as MS SQL data link: " + msSqlException.Message, msSqlException);

                                if (!IsDataLinkFile(_revisionsDatabaseFilePath))
                                {
                                    // Weder Datalink noch gültiges SQLite: die Datei wird nicht ersetzt.
                                    throw new InvalidDataException("<" + _revisionsDatabaseFilePath + "> is not a valid revisions database: the file is neither a Sqlite database nor an MS SQL data link.", msSqlException);
                                }

                                // Reached when the file parses as a data link but MsSqlHelper
                                // failed. The original MS SQL exception is rethrown and the file
                                // is kept as it is.
                                throw;
                            }

                            try
                            {
                                _dbProcessor = new SqliteHelper(_revisionsDatabaseFilePath);
                            }
                            catch (Exception sqLiteException)
                            {
                                Log.Error("Revisions database <" + _revisionsDatabaseFilePath + "> could not be opened as MS SQL data link: " + msSqlException.Message, msSqlException);
                                Log.Error("Revisions database <" + _revisionsDatabaseFilePath + "> could not be opened as Sqlite database: " + sqLiteException.Message, sqLiteException);

                                // Replacing happens only on the first pass, and only if
                                // MayReplaceDatabaseDefinition allows it. Together with the header
                                // test above, that leaves a missing or zero-length file. A file
                                // with a valid SQLite header that still fails to open, or a file
                                // that cannot be inspected, is kept, and the SQLite exception is
                                // rethrown.
                                if (attemptCount > 0 || !MayReplaceDatabaseDefinition(_revisionsDatabaseFilePath))
                                {
                                    throw;
                                }

                                // die beschädigte Datei kann ersetzt werden
                                CreateDbFileCopy(_projectFolderPath, _revisionsDatabaseFilePath, failedProcess: true);
                            }
                        }
                    }
                }

                // Non-null on return, because every failing path in the loop throws.
                return _dbProcessor;
            }
            set
            {
                _dbProcessor = value;
            }
        }

        /// <summary>
        /// Die ersten 16 Bytes einer Sqlite3-Datenbankdatei. <see href="https://www.sqlite.org/fileformat2.html"/>
        /// </summary>
        private static readonly byte[] SqliteFileHeader = Encoding.ASCII.GetBytes("SQLite format 3\0");

        /// <summary>
        /// Prüft ob es sich bei der Datei um eine SQLite Datenbank handeln kann:
        /// entweder fehlt die Datei (oder ist leer) oder die Datei beginnt mit dem Sqlite3
        /// Datenbankheader.
        /// </summary>
        private static bool IsSqliteCompatible(string filePath)
        {
            // A missing file counts as compatible, so the SQLite branch is still tried.
            if (!File.Exists(filePath))
            {
                return true;
            }

            try
            {
                var header = new byte[SqliteFileHeader.Length];
                // FileShare.ReadWrite lets the header be read even while another handle has the
                // file open for writing.
                using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var read = fileStream.Read(header, 0, header.Length);
                    // Zero bytes read means an empty file, which is treated like a missing one.
                    if (read == 0)
                    {
                        return true;
                    }

                    // A non-empty file shorter than the 16-byte header, for example 10 bytes,
                    // cannot be SQLite.
                    if (read < header.Length)
                    {
                        return false;
                    }
                }

                // At least 16 bytes were read; they are compared byte for byte with the expected
                // header.
                return header.SequenceEqual(SqliteFileHeader);
            }
            catch (Exception e)
            {
                Log.Error("Revisions database <" + filePath + "> could not be inspected: " + e.Message, e);
                // nicht untersuchbar: auf Versuch "alles" ankommen lassen
                return true;
            }
        }

        /// <summary>
        /// Prüft, ob die Datei als DataLink (XML-Datei) gelesen werden kann.
        /// </summary>
        private static bool IsDataLinkFile(string filePath)
        {
            try
            {
                // Any parse error yields false, whatever its cause; the parsed object itself is
                // discarded.
                DataLink.FromXmlFile(filePath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Eine vorhandene Datei darf nur dann ersetzt werden, wenn sie weder eine MS SQL
        /// Datalink noch eine gültige SQLite Datenbank ist.
        /// </summary>
        internal static bool MayReplaceDatabaseDefinition(string filePath)
        {
            // A missing file has nothing to lose, so it may be written.
            if (!File.Exists(filePath))
            {
                return true;
            }

            try
            {
                // A readable data link is a valid definition and must be kept.
                DataLink.FromXmlFile(filePath);
                return false;
            }
            catch (Exception)
            {
                // DataLink nicht lesbar: noch nicht entscheiden, Prüfung auf SQLite Header
            }

            try
            {
                var header = new byte[SqliteFileHeader.Length];
                using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // Fewer than 16 bytes, including an empty file, cannot be a SQLite database,
                    // so the file may be replaced.
                    if (fileStream.Read(header, 0, header.Length) < header.Length)
                    {
                        return true;
                    }
                }

                // With 16 or more bytes, the file may be replaced only when they differ from the
                // SQLite header.
                return !header.SequenceEqual(SqliteFileHeader);
            }
            catch (Exception e)
            {
                Log.Error("Revisions database <" + filePath + "> could not be inspected, keeping it: " + e.Message, e);
                // nicht untersuchbar: nicht ersetzen
                return false;
            }

        }

        #endregion Database

        #region Pre Print Settings
        /// <summary>
        /// Exposes the field directly. It is null until loaded, and whatever is assigned here is
        /// what SavePrePrintSettings writes.
        /// </summary>
        public PrePrintSettings PrePrintSettings
        {
            get
            {
                return _prePrintSettings;
            }
            set
            {
                _prePrintSettings = value;
            }
        }

        /// <summary>
        /// Prüft ob die Settings-Datei in der ZIP-Datei des aktuellen Projekts lebt,
        /// sodass sie dort gelesen/geschrieben werden muss.
        /// </summary>
        private bool SettingsFileIsInProjectZip()
        {
            // A plain text-prefix test without regard to case. For a project folder X\Proj, a
            // settings path X\Proj\Cfg\RevisionSettings.xml counts as inside the project.
            return !string.IsNullOrEmpty(_projectFolderPath)
                && !string.IsNullOrEmpty(_prePrintSettingsFilePath)
                && _prePrintSettingsFilePath.StartsWith(_projectFolderPath, StringComparison.OrdinalIgnoreCase);
        }

        private void LoadPrePrintSettings()
        {
            try
            {
                // The zip branch is taken whenever the path lies under the project folder, even if
                // a loose file exists at that path.
                if (SettingsFileIsInProjectZip())
                {
                    // Die Settings-Datei lebt im ZIP-Archiv des Projekts
                    var zipManager = new PTZipFileManager(_projectFolderPath);
                    _prePrintSettings = zipManager.ReadXmlFromZip<PrePrintSettings>(_prePrintSettingsFilePath);
                }
                else if (File.Exists(_prePrintSettingsFilePath))
                {
                    _prePrintSettings = PrePrintSettings.LoadFromXml(_prePrintSettingsFilePath);
                }

                // A null result from either branch gets a default instance. When neither branch
                // applies, an instance already held is kept, and only a missing one is replaced by
                // defaults.
                if (_prePrintSettings == null)
                {
                    _prePrintSettings = new PrePrintSettings();
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }
        #endregion Pre Print Settings

        #region Database Helpers
        /// <summary>
        /// Reopens the store and reconciles its schema. It makes sure a definition file exists,
        /// drops the current processor and the column cache, and creates the database if needed. It
        /// then either creates ReportRevisions from the configuration, or adds missing configured
        /// columns and runs the unknown-column cleanup. SetDrawingRemovedStatus and
        /// UpdateDrawingRevisionsName call it again before they write.
        /// </summary>
        public void LoadRevisionsDatabase()
        {
            try
            {

                // Without failedProcess an existing file is left alone; only a missing file gets a
                // data link written from the project's ProcessPower.dcf.
                CreateDbFileCopy(_projectFolderPath, _revisionsDatabaseFilePath);

                // The old connection is closed before the field is nulled. The next DbProcessor
                // access opens a new connection, and that access may take the replace-and-retry
                // path.
                _dbProcessor?.CloseConnection();
                _dbProcessor = null;
                // The table may change below, so the cached column names are dropped first.
                _physicalRevisionsTableColumns = null;

                if (!DbProcessor.IsDBExists())
                {
                    DbProcessor.CreateDataBase();
                }

                DataTable dt;
                if (!DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    // A new table is built in memory from the configuration, without hidden
                    // properties, and created with those columns.
                    dt = CreateDefaultRevisionsTable();
                    DbProcessor.CreateAndInsertTable(dt, false);
                }
                else
                {
                    // The returned table feeds the cleanup, which compares its columns with the
                    // configuration.
                    dt = UpdateDefaultRevisionsTable();
                    CleanDefaultRevisionsTable(dt);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Makes sure a revisions definition file exists at destination. With failedProcess set, an
        /// existing file is first saved aside through FileUtils.MakeSaveCopy, deleted and reported
        /// in a warning dialog. Then, whenever the file is missing, the project's ProcessPower.dcf
        /// data link is copied there with its Initial Catalog adjusted.
        /// </summary>
        public static void CreateDbFileCopy(string projectFolder, string destination, bool failedProcess = false)
        {
            try
            {
                if (File.Exists(destination))
                {
                    // Normal loads keep any existing file, whatever it contains.
                    if (!failedProcess)
                    {
                        return;
                    }

                    // The backup path returned here is formatted into the dialog text below.
                    var backupPath = PlantToolsCommon.FileUtils.MakeSaveCopy(destination);

                    File.Delete(destination);

                    // draw TaskDialog with info
                    var title = PlantToolResources.Resources.PlantToolsResources.Msg_DbConnectFailed;
                    var tasks = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_DbConnectFailed_Long1, destination);
                    var instructions = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_DbConnectFailed_Long2, backupPath);
                    var notes = string.Empty;
                    var hints = PlantToolResources.Resources.PlantToolsResources.Msg_DbConnectFailed_Long3;

                    // Four text blocks joined by newlines; the empty notes block leaves a blank
                    // line between the instructions and the hints.
                    var content = string.Join(Environment.NewLine, new List<string> { tasks, instructions, notes, hints });
                    var buttons = string.Join("|", new List<string> { content });
                    PlantToolsCommon.GenericDialog.ShowWarning(357, null, title, buttons);
                }

                var processPowerDcfFile = Path.Combine(projectFolder, "ProcessPower.dcf");
                // Failure in this block is swallowed. Without a readable ProcessPower.dcf nothing
                // is written, and DbProcessor later finds the file missing and takes the SQLite
                // branch.
                try
                {
                    var cfg = DataLink.FromXmlFile(processPowerDcfFile);
                    var cc = cfg.GetParameter("Initial Catalog").ToString();
                    // Every occurrence of PnId in the catalog name is replaced by the
                    // destination's file name without extension. For example, a catalog Proj_PnId
                    // with destination ACProject.db becomes Proj_ACProject.
                    cc = cc.Replace("PnId", Path.GetFileNameWithoutExtension(destination));
                    cfg.SetParameter("Initial Catalog", cc);

                    // The adjusted data link is written as the new revisions definition file.
                    cfg.ToXmlFile(destination);
                }
                catch (Exception) { }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Normalises a DateTime or a persisted date/time string to the universal
        /// storage format (ISO-8601, indicated as UTC). Values which can not be
        /// interpreted as date/time are returned unchanged. A null, DBNull or blank value
        /// results in null.
        /// </summary>
        private static string? ToUtcStorageString(object? value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }

            // A typed DateTime is converted according to its Kind: Local and Unspecified are
            // treated as local time, and Utc stays as it is. For example, local 10:00 at UTC+1
            // gives the round-trip text for 09:00 with a trailing Z.
            if (value is DateTime)
            {
                var dateTime = (DateTime)value;
                return dateTime.ToUniversalTime().ToString("o");
            }

            var text = value.ToString();
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            // Text that parses as UTC under round-trip rules, such as text ending in Z, is
            // returned exactly as stored. Normalising an already normalised value therefore does
            // not change it.
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var parsedRoundtrip)
                && parsedRoundtrip.Kind == DateTimeKind.Utc)
            {
                return text;
            }

            // Other text is read as local time, first with the current culture and then with the
            // invariant culture. For example, 14:30 written on a UTC+2 machine becomes the
            // round-trip text for 12:30Z. An explicit offset such as +01:00 is honoured by the
            // parse before the conversion.
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var parsedLocal)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedLocal))
            {
                return parsedLocal.ToUniversalTime().ToString("o");
            }

            // Text that parses under neither culture, for example n/a, is kept as it is instead of
            // being dropped.
            return text;
        }

        /// <summary>
        /// Maskiert einen in eine SQL Anweisung eingefügten Textwert.
        /// </summary>
        private static string EscapeQueryValue(string? value)
        {
            // Null becomes an empty string and each single quote is doubled, so a'b becomes a''b
            // and the value can sit inside a quoted SQL literal.
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Liefert jene Spalten des ReportRevisions-Datensatzes, die als DateTime interpretiert
        /// werden müssen. Die fixe Spalte RevevisionDateTime ist unabhängig von der Konfiguration immer
        /// enthalten.
        /// </summary>
        private HashSet<string> GetDateTimeColumnNames()
        {
            // Case-insensitive, like the physical column cache, so configured and stored names
            // match regardless of letter case.
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // The timestamp column's name may be overridden by configuration;
            // GetRevisionsTableColumnKey returns the configured name or the default.
            var timestampColumnName = GetRevisionsTableColumnKey(RevisionsTableColumns.DateTime);
            if (!string.IsNullOrEmpty(timestampColumnName))
            {
                names.Add(timestampColumnName);
            }

            foreach (var revisionFieldsProperty in RevisionFields.Properties)
            {
                // Configured date/time properties are included even when hidden; the callers skip
                // names that the loaded table does not have.
                if (revisionFieldsProperty.IsDateTimeType && !string.IsNullOrEmpty(revisionFieldsProperty.Name))
                {
                    names.Add(revisionFieldsProperty.Name);
                }
            }

            return names;
        }

        /// <summary>
        /// Prüft, ob der Wert einer als DateTime zu interpretierenden Spalte NICHT in der
        /// universalen Speicherform vorliegt (ein Wert, der bereits normalisiert wurde, ergibt
        /// beim erneuten Normalisieren dasselbe Ergebnis).
        /// </summary>
        private static bool CellNeedsUtcConversion(object? value)
        {
            // Null and DBNull need no conversion.
            if (value == null || value == DBNull.Value)
            {
                return false;
            }

            // A typed DateTime always needs converting, because storage is text.
            if (value is DateTime)
            {
                return true;
            }

            var text = value.ToString();
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            // Conversion is needed when normalising would change the text. A Z-suffixed value
            // comes back unchanged and gives false, a local 14:30 becomes ISO text and gives true,
            // and unparseable text comes back unchanged and gives false.
            return !string.Equals(ToUtcStorageString(value), text, StringComparison.Ordinal);
        }

        /// <summary>
        /// Prüft, ob die Datenbank Datumswerte in einer lokalisierungsabhängigen
        /// Darstellung enthält, welche noch in das global einheitliche Format (ISO-8601, in UTC)
        /// umgewandelt werden muss.
        /// </summary>
        public bool NeedsDateTimeConversion()
        {
            try
            {
                // A database without the table has nothing to convert.
                if (!DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    return false;
                }

                // Loads the whole table and stops at the first cell that would change, so the cost
                // depends on where the first local value appears.
                var dt = DbProcessor.GetTableFromDatabase(RevisionsTableName);
                var dateTimeColumnNames = GetDateTimeColumnNames();

                foreach (DataRow row in dt.Rows)
                {
                    foreach (var columnName in dateTimeColumnNames)
                    {
                        if (!dt.Columns.Contains(columnName))
                        {
                            continue;
                        }

                        if (CellNeedsUtcConversion(row[columnName]))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                // Errors are logged and reported as no conversion needed, so a read failure does
                // not stop the caller.
                return false;
            }
        }

        /// <summary>
        /// Wandelt die lokalisierungsabhängig gespeicherten Datumswerte der ReportRevisions Datenbank
        /// in das global einheitliche Format (ISO-8601, in UTC) um.
        /// </summary>
        public void ConvertDateTimesToUtc()
        {
            try
            {
                var dt = DbProcessor.GetTableFromDatabase(RevisionsTableName);
                var dateTimeColumnNames = GetDateTimeColumnNames();

                // The rows are copied into a fresh table built from the configuration plus the
                // existing columns, and the whole table is rewritten with CreateAndInsertTable.
                var newDt = CreateDefaultRevisionsTable();
                // Database-only columns, hidden ones included, are added to the fresh table so
                // that ImportRow keeps their values.
                AddMissingColumns(dt, newDt);

                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    var row = dt.Rows[i];
                    // newDt starts empty and receives one row per source row, so row i of both
                    // tables is the same record.
                    newDt.ImportRow(row);
                    var newRow = newDt.Rows[i];

                    foreach (var columnName in dateTimeColumnNames)
                    {
                        if (!dt.Columns.Contains(columnName))
                        {
                            continue;
                        }

                        // ToUtcStorageString returns null for null, DBNull and blank text; that
                        // null is stored as DBNull.
                        var utcValue = ToUtcStorageString(row[columnName]);
                        newRow[columnName] = utcValue != null ? utcValue : DBNull.Value;
                    }
                }

                DbProcessor.CreateAndInsertTable(newDt, true);
                // The rewrite may change the schema, so the cached column names are dropped.
                _physicalRevisionsTableColumns = null;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Migrates legacy project type values in ReportRevisions: Pid becomes PnId, P3d becomes
        /// Piping, and other values are copied unchanged. A first pass only looks for a legacy
        /// value, so a table without one is not rewritten. Otherwise the whole table is rebuilt
        /// from configured plus existing columns, the same way ConvertDateTimesToUtc does it.
        /// </summary>
        private void UpdateProjectTypeColumnValues()
        {
            try
            {
                var dt = DbProcessor.GetTableFromDatabase(RevisionsTableName);

                var projectTypeColumnName = GetRevisionsTableColumnKey(RevisionsTableColumns.ProjectType);
                var projectTypeColumn = dt.Columns[projectTypeColumnName];

                var needsUpdate = false;
                foreach (DataRow dataRow in dt.Rows)
                {
                    // The as cast gives null for DBNull or non-string cells; null matches neither
                    // legacy value, so such rows are skipped.
                    var projectTypeValue = dataRow[projectTypeColumn] as string;

                    if (projectTypeValue != ProjectTypePid && projectTypeValue != ProjectTypeP3d)
                    {
                        continue;
                    }

                    needsUpdate = true;
                    break;
                }

                if (!needsUpdate)
                {
                    return;
                }

                // Same rebuild pattern as ConvertDateTimesToUtc: configured columns plus
                // database-only ones, and row i of the copy matches row i of the original.
                var newDt = CreateDefaultRevisionsTable();
                AddMissingColumns(dt, newDt);
                var newProjectTypeColumn = newDt.Columns[projectTypeColumnName];

                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    var dataRow = dt.Rows[i];
                    newDt.ImportRow(dataRow);
                    var projectTypeValue = dataRow[projectTypeColumn] as string;

                    if (projectTypeValue == ProjectTypePid)
                    {
                        projectTypeValue = "PnId";
                    }
                    else if (projectTypeValue == ProjectTypeP3d)
                    {
                        projectTypeValue = "Piping";
                    }

                    newDt.Rows[i][newProjectTypeColumn] = projectTypeValue;
                }

                DbProcessor.CreateAndInsertTable(newDt, true);
                _physicalRevisionsTableColumns = null;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Adds each source column the target lacks, with name and data type only. MaxLength,
        /// AllowDBNull and caption are not copied, and a column the target already has keeps its
        /// own type even if the source type differs.
        /// </summary>
        private static void AddMissingColumns(DataTable source, DataTable target)
        {
            foreach (DataColumn column in source.Columns)
            {
                if (!target.Columns.Contains(column.ColumnName))
                {
                    target.Columns.Add(column.ColumnName, column.DataType);
                }
            }
        }

        /// <summary>
        /// Any table type other than Source is treated as Layout.
        /// </summary>
        private static string GetReportTableName(string reportName, ReportTableTypes tableType)
        {
            string tableName = null;
            try
            {
                if (tableType == ReportTableTypes.Source)
                {
                    // sourceTable
                    tableName = string.Format(SourceTableNameFormat, reportName);
                }
                else
                {
                    // layoutTable
                    tableName = string.Format(LayoutTableNameFormat, reportName);
                }

                return tableName;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Falls back to ??? when the machine name cannot be read.
        /// </summary>
        private static string GetComputerName()
        {
            string computerName = null;
            const string unknownValue = "???";

            try
            {
                computerName = Environment.MachineName;
            }
            catch
            {
                computerName = unknownValue;
            }

            return computerName;
        }

        /// <summary>
        /// Falls back to ??? when the user name cannot be read; anything the outer catch sees is
        /// logged and rethrown.
        /// </summary>
        private static string GetUserName()
        {
            string userName = null;

            try
            {
                const string unknownValue = "???";

                try
                {
                    userName = Environment.UserName;
                }
                catch
                {
                    userName = unknownValue;
                }

                return userName;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Stores one revision of a report. Inputs are checked in order, and the first failing
        /// check shows an error dialog, is logged and returns false. Otherwise the ReportRevisions
        /// record and merged copies of the source and layout tables are written in one transaction.
        /// Only the query table is checked for content; the layout table is passed on as given.
        /// </summary>
        public bool AddRevision(string revisionType, string revisionNumber, string reportName, DataTable queryTable, DataTable layoutTable)
        {
            var result = true;

            try
            {
                // If there isn't a revisionheader code then don't insert report
                if (string.IsNullOrWhiteSpace(revisionType))
                {
                    const int gdKey350 = 349;
                    var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                    var text = PlantToolResources.Resources.PlantToolsResources.Msg_EmptyVersionRevisionType;
                    GenericDialog.ShowError(gdKey350, title, text);
                    Log.Error(PlantToolResources.Resources.PlantToolsResources.Msg_EmptyVersionRevisionType);
                    result = false;
                }
                else if (string.IsNullOrWhiteSpace(revisionNumber))
                {
                    const int gdKey351 = 350;
                    var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                    var text = PlantToolResources.Resources.PlantToolsResources.Msg_EmptyVersionRevisionNumber;
                    GenericDialog.ShowError(gdKey351, title, text); // Empty Version / Revision number! Aborts!
                    Log.Error(PlantToolResources.Resources.PlantToolsResources.Msg_EmptyVersionRevisionNumber);
                    return false;
                }
                else if (string.IsNullOrWhiteSpace(reportName))
                {
                    const int gdKey352 = 351;
                    var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                    var text = PlantToolResources.Resources.PlantToolsResources.Msg_EmptyReportName;
                    GenericDialog.ShowError(gdKey352, title, text); // Empty Report Name! Aborts!
                    Log.Error(PlantToolResources.Resources.PlantToolsResources.Msg_EmptyReportName);
                    result = false;
                }
                else if (queryTable == null || queryTable.Rows.Count == 0 || queryTable.Columns.Count == 0)
                {
                    const int gdKey353 = 352;
                    var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                    var text = PlantToolResources.Resources.PlantToolsResources.Msg_QueryTableNoData;
                    GenericDialog.ShowError(gdKey353, title, text); // Query Table contains no Data or Columns! Aborts!
                    Log.Error(PlantToolResources.Resources.PlantToolsResources.Msg_QueryTableNoData);
                    result = false;
                }
                else
                {
                    // alle Anweisungen werden in einer Transaktion ausgeführt
                    var resultList = new List<DbCommand>();

                    // The record command comes first, then the source table commands, then the
                    // layout table commands; ExecuteNonQueryTransaction receives them in that
                    // order.
                    resultList.AddRange(AddRevisionRecordCommand(revisionType, revisionNumber, reportName));
                    resultList.AddRange(AddRevisionTableCommands(revisionType, revisionNumber, reportName, queryTable, ReportTableTypes.Source));
                    resultList.AddRange(AddRevisionTableCommands(revisionType, revisionNumber, reportName, layoutTable, ReportTableTypes.Layout));

                    DbProcessor.ExecuteNonQueryTransaction(resultList);
                }

                // True unless a validation failed; a database failure throws instead of returning
                // false.
                return result;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Erstellt die Anweisungen für einen neuen Datensatz der Tabelle ReportRevisions.
        /// </summary>
        private List<DbCommand> AddRevisionRecordCommand(string revisionType, string revisionNumber, string reportName)
        {
            try
            {
                var schema = CreateDefaultRevisionsTable(true
                                                         /* Nur die physisch in der Datenbank vorhandenen
                                                            Spalten erlauben. */);

                // The row supplies the parameter values. SetRevisionRecordSystemValues fills only
                // the system columns that exist in the physical schema, and all other columns stay
                // empty.
                var @record = schema.NewRow();
                SetRevisionRecordSystemValues(@record, revisionType, revisionNumber, reportName);
                schema.Rows.Add(@record);

                // define insert query
                var insertString = new StringBuilder();
                var paramIdentifiers = new List<string>();
                insertString.Append($"INSERT INTO {DbProcessor.DecorateNameForSqlQuery(schema.TableName)} (");

                var columnCount = schema.Columns.Count;

                // Builds INSERT INTO T (a, b, c) VALUES (@p0, @p1, @p2); with one parameter per
                // schema column in column order, each name passed through DecorateNameForSqlQuery.
                // The first loop writes names and collects identifiers, and the second writes the
                // identifiers.
                for (var i = 0; i < columnCount; i++)
                {
                    var fieldName = DbProcessor.DecorateNameForSqlQuery(schema.Columns[i].ColumnName);

                    if (i == columnCount - 1)
                    {
                        insertString.Append($"{fieldName}) VALUES (");
                    }
                    else
                    {
                        insertString.Append($"{fieldName}, ");
                    }

                    paramIdentifiers.Add($"@p{i}");
                }

                for (var i = 0; i < columnCount; i++)
                {
                    if (i == columnCount - 1)
                    {
                        insertString.Append($"{paramIdentifiers[i]});");
                    }
                    else
                    {
                        insertString.Append($"{paramIdentifiers[i]}, ");
                    }
                }

                var insertStatement = insertString.ToString();
                Console.WriteLine("\nInsert Statement = " + insertStatement + "\n");
                // InsertTableCommands receives the schema with its single row plus the statement
                // and the identifiers in column order; the returned list joins the caller's
                // transaction.
                return DbProcessor.InsertTableCommands(schema, insertStatement, paramIdentifiers);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Builds commands that write the full report table, meaning the existing rows plus the new
        /// snapshot, for the source or layout copy. The existing table is loaded whole, or started
        /// with only the type and number columns when it does not exist yet. The new rows are then
        /// merged in and tagged with type and number.
        /// </summary>
        private List<DbCommand> AddRevisionTableCommands(string revisionType, string versionNumber, string reportName, DataTable table, ReportTableTypes tableType)
        {
            try
            {
                DataTable newDt;
                var revisionTypeColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionType);
                var revisionTypeColumnType = GetRevisionsTableColumnType(RevisionsTableColumns.VersionType);

                var revisionNumberColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionNumber);
                var revisionNumberColumnType = GetRevisionsTableColumnType(RevisionsTableColumns.VersionNumber);

                var tableName = GetReportTableName(reportName, tableType);

                if (DbProcessor.TableOrViewExists(tableName))
                {
                    newDt = DbProcessor.GetTableFromDatabase(tableName);
                }
                else
                {
                    newDt = new DataTable();
                    newDt.Columns.Add(revisionTypeColumn, revisionTypeColumnType);
                    newDt.Columns.Add(revisionNumberColumn, revisionNumberColumnType);
                }

                var oldRowCount = newDt.Rows.Count;
                // The loop below tags rows from the old row count onward, so it needs the existing
                // rows first in the merged table. With 5 stored rows and 3 new ones, rows 5 to 7
                // get the type and number.
                newDt = RevisionDatabaseUtil.MergeDataTables(new List<DataTable> { newDt, table });

                for (var i = oldRowCount; i < newDt.Rows.Count; i++)
                {
                    newDt.Rows[i][revisionTypeColumn] = revisionType;
                    newDt.Rows[i][revisionNumberColumn] = versionNumber;
                }

                newDt.TableName = tableName;
                // The commands write the whole merged table under the report table name, not only
                // the new rows.
                return DbProcessor.CreateAndInsertTableCommands(newDt, true);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Creates default RevisionsTable with the configured RevisionFields columns.
        /// </summary>
        /// <returns>new DataTable including configured columns.</returns>
        private DataTable CreateDefaultRevisionsTable(bool physicalColumnsOnly = false)
        {
            var dataTable = new DataTable(RevisionsTableName);

            try
            {
                // Für die Erstellung von Datensätzen (physicalColumnsOnly) werden nur die schon
                // tatsächlich in der Datenbank vorhandenen Spalten verwendet.
                var physicalColumns = physicalColumnsOnly ? GetPhysicalRevisionsTableColumns() : null;

                // Column order follows the configured property order, and hidden properties are
                // left out.
                foreach (var revisionFieldsProperty in RevisionFields.Properties)
                {
                    if (RevisionFields.HasHiddenProperties && RevisionFields.HiddenProperties.Contains(revisionFieldsProperty.Name))
                    {
                        continue;
                    }

                    // When the physical column set is unknown (null), no filter applies and all
                    // visible configured columns are used.
                    if (physicalColumns != null && !physicalColumns.Contains(revisionFieldsProperty.Name))
                    {
                        continue;
                    }

                    // Added to the in-memory table only (direct), never as a database column here.
                    _ = AddColumnToDefaultRevisionsTable(dataTable, revisionFieldsProperty, true);
                }

                return dataTable;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Prüft ob die Revisions Datenbank veränderbar ist. Nur eine schreibgeschützte
        /// Sqlite Datei gilt als nicht veränderbar.
        /// </summary>
        private bool RevisionsDbIsWritable()
        {
            try
            {
                // Only a SQLite file can be judged by its attributes; any other processor counts
                // as writable.
                if (DbProcessor is not SqliteHelper)
                {
                    return true;
                }

                if (!File.Exists(_revisionsDatabaseFilePath))
                {
                    return true;
                }

                // The read-only attribute decides. Any error counts as not writable, which skips
                // schema changes and cleanup.
                return (File.GetAttributes(_revisionsDatabaseFilePath) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                return false;
            }
        }

        /// <summary>
        /// Updates default RevisionsTable checking for any missed columns.
        /// </summary>
        /// <returns>new DataTable including added missing configured columns.</returns>
        /// <remarks>Always an DataTable will be returned to be evaluated to perform Clean DataTable</remarks>
        private DataTable UpdateDefaultRevisionsTable()
        {
            DataTable result = null;
            try
            {
                // The full table, rows included, is loaded because the cleanup later checks which
                // unknown columns hold data.
                result = DbProcessor.GetTableFromDatabase(RevisionsTableName);

                var canWrite = RevisionsDbIsWritable();
                foreach (var revisionFieldsProperty in RevisionFields.Properties)
                {
                    if (RevisionFields.HasHiddenProperties && RevisionFields.HiddenProperties.Contains(revisionFieldsProperty.Name))
                    {
                        continue;
                    }

                    // Bei schreibgeschützter Datenbank werden fehlende Spalten nur im Speicher ergänzt.
                    _ = AddColumnToDefaultRevisionsTable(result, revisionFieldsProperty, direct: !canWrite);
                }

                // The project-type migration runs only on a writable store, and its errors are
                // logged without stopping the load.
                if (canWrite)
                {
                    try
                    {
                        UpdateProjectTypeColumnValues();
                    }
                    catch (Exception e)
                    {
                        Log.Error(e.Message, e);
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Finds ReportRevisions columns that the configuration neither defines nor hides and lets
        /// the user decide. When none of them holds data they are dropped without asking. Otherwise
        /// the user can remove them all, hide the ones with data, restore those as configured
        /// properties, or cancel. Columns without data are dropped for every choice except cancel,
        /// and a changed configuration is saved at the end.
        /// </summary>
        private DataTable CleanDefaultRevisionsTable(DataTable dt)
        {
            try
            {
                // Eine schreibgeschützte Datenbank wird nicht bereinigt.
                if (!RevisionsDbIsWritable())
                {
                    return dt;
                }

                var cancelData = false;
                var columns = dt.Columns;
                // Candidates are keyed by name, and each keeps its DataColumn, because restore
                // needs the column's type, size and position.
                var columnsForDelete = new Dictionary<string, DataColumn>();
                var columnsForDeleteWithData = new List<string>();

                foreach (DataColumn column in columns)
                {
                    var columnName = column.ColumnName;
                    // The match against configured property names is case-sensitive.
                    var isUnknown = !RevisionFields.Properties.Any(o => columnName.Equals(o.Name));

                    if (isUnknown)
                    {
                        if (RevisionFields.HiddenProperties != null)
                        {
                            // o.k. study hidden properties
                            isUnknown = !RevisionFields.HiddenProperties.Contains(columnName);
                        }

                        if (isUnknown)
                        {
                            columnsForDelete[columnName] = column;

                            // A column counts as holding data if any row has a non-null value.
                            if (dt.Rows.Cast<DataRow>().Any(row => !row.IsNull(column)))
                            {
                                columnsForDeleteWithData.Add(columnName);
                            }
                        }
                    }
                }

                // The dialog helper returns false when the caller must act, including the silent
                // drop, and true when there is nothing to do or the user cancelled. Hide and
                // restore only affect the columns that hold data.
                if (!CleanDefaultRevisionsTable_TaskDialog(ref columnsForDelete, ref columnsForDeleteWithData, out var hide, out var restore))
                {
                    if (hide || restore)
                    {
                        foreach (var columnName in columnsForDeleteWithData)
                        {
                            if (hide)
                            {
                                cancelData = CleanDefaultRevisionsTable_Hide(columnName, cancelData);
                            }
                            else
                            {
                                cancelData = CleanDefaultRevisionsTable_Restore(columnsForDelete[columnName], cancelData);
                            }
                            // Kept columns leave the delete set, so only the empty columns are
                            // deleted below.
                            _ = columnsForDelete.Remove(columnName);
                        }
                    }

                    foreach (var keyValuePair in columnsForDelete)
                    {
                        // Each deletion changes the schema, so the column cache is dropped each
                        // time.
                        DbProcessor.DeleteColumnFromTable(dt, keyValuePair.Value);
                        _physicalRevisionsTableColumns = null;
                    }
                }

                // cancelData is set by the hide and restore helpers when they change
                // RevisionFields; only then is the configuration saved.
                if (cancelData)
                {
                    RevisionFields.Save(false, true);
                }
                return dt;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Adds the column name to HiddenProperties once, creating the list when it is null. It
        /// returns true when it added the name and otherwise passes on the incoming flag, so the
        /// flag accumulates across columns; blank names are ignored.
        /// </summary>
        private bool CleanDefaultRevisionsTable_Hide(string propertyName, bool revisionFieldsNeedSave)
        {
            bool revisionFieldsNeedSaveChanged = revisionFieldsNeedSave;
            try
            {
                if (!string.IsNullOrWhiteSpace(propertyName))
                {
                    if (RevisionFields.HiddenProperties == null)
                    {
                        RevisionFields.HiddenProperties = new List<string>();
                    }

                    if (!RevisionFields.HiddenProperties.Contains(propertyName))
                    {
                        RevisionFields.HiddenProperties.Add(propertyName);
                        revisionFieldsNeedSaveChanged = true;
                    }
                }
                return revisionFieldsNeedSaveChanged;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Turns a database column back into a configured property, using its name, type, MaxLength
        /// and AllowDBNull, and inserts it at the column's position in the loaded table. A null
        /// column leaves the flag unchanged.
        /// </summary>
        private bool CleanDefaultRevisionsTable_Restore(DataColumn? dataColumn, bool revisionFieldsNeedSave)
        {
            bool revisionFieldsNeedSaveChanged = revisionFieldsNeedSave;
            try
            {
                if (dataColumn != null)
                {
                    var revisionFieldProperty = new RevisionFieldsProperty(dataColumn.ColumnName, null, null, dataColumn.DataType, dataColumn.MaxLength, dataColumn.AllowDBNull, false);
                    RevisionFields.Add(dataColumn.Ordinal, revisionFieldProperty);
                    revisionFieldsNeedSaveChanged = true;
                }
                return revisionFieldsNeedSaveChanged;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Returns false when the caller must act and true when nothing is to be done. With
        /// candidates but none holding data, it returns false without asking. With candidates that
        /// hold data, it shows the four-button dialog and maps the answer to remove (which clears
        /// the with-data list), hide, restore or cancel. A result outside 0 to 3 leaves the initial
        /// true, so nothing changes.
        /// </summary>
        private bool CleanDefaultRevisionsTable_TaskDialog(ref Dictionary<string, DataColumn> columnsForDelete, ref List<string> columnsForDeleteWithData, out bool hide, out bool restore)
        {
            hide = false;
            restore = false;
            bool continueWithoutAsk = true;

            try
            {
                if (columnsForDelete?.Count > 0)
                {
                    if (columnsForDeleteWithData == null || columnsForDeleteWithData.Count == 0)
                    {
                        continueWithoutAsk = false;
                    }
                }

                if (columnsForDelete?.Count > 0)
                {
                    if (columnsForDeleteWithData?.Count > 0)
                    {
                        var columnsForDeleteList = new List<string>();
                        foreach (var columnName in columnsForDelete.Keys)
                        {
                            // Names are wrapped in bold tags for the dialog text before they are
                            // sorted.
                            columnsForDeleteList.Add("<b>" + columnName + "</b>");
                        }

                        // SortNaturalCompare orders embedded numbers by value, so Col9 sorts
                        // before Col10 even inside the tags.
                        columnsForDeleteList.Sort(SortNaturalCompare);

                        var columnANamesForDeleteString = columnsForDeleteList[0];
                        if (columnsForDeleteList.Count > 1)
                        {
                            // For three names this gives the first two joined by a comma, then the
                            // resource separator word, then the last; a single name is used alone.
                            columnANamesForDeleteString = string.Join(", ", columnsForDeleteList.Take(columnsForDeleteList.Count - 1)) + " " + PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Content_NotFound_MultiEndSeperator + " " + columnsForDeleteList.LastOrDefault();
                        }

                        var columnsForDeleteListWithData = new List<string>();
                        foreach (var columnName in columnsForDeleteWithData)
                        {
                            columnsForDeleteListWithData.Add("<b>" + columnName + "</b>");
                        }

                        columnsForDeleteListWithData.Sort(SortNaturalCompare);

                        var columnBNamesForDeleteString = columnsForDeleteListWithData[0];
                        if (columnsForDeleteListWithData.Count > 1)
                        {
                            columnBNamesForDeleteString = string.Join(", ", columnsForDeleteListWithData.Take(columnsForDeleteListWithData.Count - 1)) + " " + PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Content_NotFound_MultiEndSeperator + " " + columnsForDeleteListWithData.LastOrDefault();
                        }

                        // Singular or plural wording is chosen from each list's own count, so the
                        // two lists can differ in number.
                        var notFoundKeyA = columnsForDelete.Count > 1 ? PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Content_NotFoundKeyMultiple : PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Content_NotFoundKeySingle;
                        var notFoundKeyB = columnsForDeleteWithData.Count > 1 ? PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Content_NotFoundKeyMultiple : PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Content_NotFoundKeySingle;
                        var notFoundNotNeededKey = columnsForDelete.Count > 1 ? PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Content_NotNeededKeyMultiple : PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Content_NotNeededKeySingle;
                        var content = string.Format(PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Content, notFoundKeyA, columnANamesForDeleteString, notFoundKeyB, columnBNamesForDeleteString, notFoundNotNeededKey);
                        var genericDialogIcon = GenericDialogIcons.Error;
                        var taskRemoveContent = PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Remove;
                        var taskHideContent = PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Hide;
                        var taskRestoreContent = PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Restore;
                        var taskCancelContent = PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Task_Cancel;
                        string buttons = string.Join("|", new List<string> { taskRemoveContent, taskHideContent, taskRestoreContent, taskCancelContent });
                        int defaultButtonIndex = 0;

                        // Button order is Remove, Hide, Restore, Cancel; default index 0 is
                        // Remove, and the returned index follows the same order.
                        var result = GenericDialog.ShowTaskBox(1390, -1, null, null,
                                                        PlantToolResources.Resources.PlantToolsResources.CleanRevisionsTable_TaskDialog_Header,
                                                        content, genericDialogIcon, null, null,
                                                        GenericDialogIcons.Warning, false,
                                                        buttons, defaultButtonIndex, false, 0, false, null, true);

                        switch (result)
                        {
                            case 0:
                                // Remove
                                columnsForDeleteWithData.Clear();
                                continueWithoutAsk = false;
                                break;
                            case 1:
                                // Hide
                                hide = true;
                                continueWithoutAsk = false;
                                break;
                            case 2:
                                // Restore
                                restore = true;
                                continueWithoutAsk = false;
                                break;
                            case 3:
                                // Cancel
                                continueWithoutAsk = true;
                                break;
                        }
                    }
                }
                return continueWithoutAsk;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private bool SortDescending { get; set; }

        /// <summary>
        /// Compares two strings piece by piece after removing spaces, splitting each into text and
        /// number runs. The first differing piece decides, with numbers compared by value, and the
        /// result is negated when SortDescending is set. The splits are cached per input string.
        /// </summary>
        private int SortNaturalCompare(string firstString, string secondString)
        {
            if (firstString == secondString)
            {
                return 0;
            }

            if (!_sortNaturalCompareTable.TryGetValue(firstString, out var firstParts))
            {
                // The capturing group keeps the digit runs in the split result. A tag-wrapped
                // Col10 splits into the opening tag plus Col, then 10, then the closing tag, and
                // Col9 splits the same way with 9; comparing the middle piece as numbers puts Col9
                // first.
                firstParts = Regex.Split(firstString.Replace(" ", ""), "([0-9]+)");
                _sortNaturalCompareTable.Add(firstString, firstParts);
            }

            if (!_sortNaturalCompareTable.TryGetValue(secondString, out var secondParts))
            {
                secondParts = Regex.Split(secondString.Replace(" ", ""), "([0-9]+)");
                _sortNaturalCompareTable.Add(secondString, secondParts);
            }

            int compare;
            for (var i = 0; i < firstParts.Length && i < secondParts.Length; i++)
            {
                // Equal pieces are skipped. Spaces were removed before splitting, so A 1 and A1
                // yield the same pieces.
                if (firstParts[i] != secondParts[i])
                {
                    compare = SortNaturalComparePart(firstParts[i], secondParts[i]);
                    return SortDescending ? -compare : compare;
                }
            }

            if (secondParts.Length > firstParts.Length)
            {
                compare = 1;
            }
            else if (firstParts.Length > secondParts.Length)
            {
                compare = -1;
            }
            else
            {
                compare = 0;
            }

            return SortDescending ? -compare : compare;
        }

        /// <summary>
        /// Compares by number only when both pieces parse as int, otherwise by culture-sensitive
        /// string comparison. A digit run too long for int, for example 12 digits, fails to parse
        /// and falls back to string comparison.
        /// </summary>
        private static int SortNaturalComparePart(string firstString, string secondString)
        {
            if (!int.TryParse(firstString, out var first))
            {
                return firstString.CompareTo(secondString);
            }

            if (!int.TryParse(secondString, out var second))
            {
                return firstString.CompareTo(secondString);
            }

            return first.CompareTo(second);
        }

        /// <summary>
        /// Creates the DataColumn for a configured property, unless the table already has that
        /// name, in which case it returns null. Array and date/time properties are stored as text,
        /// date/time with MaxLength 255, and other size-related types get their configured size
        /// when it is positive. With direct the column only goes into the in-memory table;
        /// otherwise DbProcessor.AddColumnToTable receives it and the column cache is dropped.
        /// </summary>
        private DataColumn? AddColumnToDefaultRevisionsTable(DataTable dataTable, RevisionFieldsProperty revisionFieldsProperty, bool direct)
        {
            DataColumn? dataColumn = null;
            try
            {
                if (dataTable != null && revisionFieldsProperty != null)
                {
                    var columnName = revisionFieldsProperty.Name;

                    if (!dataTable.Columns.Contains(columnName))
                    {
                        var type = revisionFieldsProperty.Type;
                        if (revisionFieldsProperty.Type == typeof(Array) || revisionFieldsProperty.IsDateTimeType)
                        {
                            type = typeof(string);
                        }

                        dataColumn = new DataColumn(revisionFieldsProperty.Name, type)
                        {
                            AllowDBNull = revisionFieldsProperty.AllowDbNull
                        };
                        if (revisionFieldsProperty.IsSizeRelatedType || revisionFieldsProperty.IsDateTimeType)
                        {
                            // A date/time property gets 255 whatever its configured size. A
                            // size-related property with size 0 keeps the DataColumn default
                            // MaxLength of -1, which means no limit.
                            var size = revisionFieldsProperty.IsDateTimeType ? 255 : revisionFieldsProperty.Size;
                            if (size > 0)
                            {
                                dataColumn.MaxLength = size;
                            }
                        }

                        dataColumn.Caption = revisionFieldsProperty.DisplayName;

                        if (direct)
                        {
                            dataTable.Columns.Add(dataColumn);
                        }
                        else
                        {
                            DbProcessor.AddColumnToTable(dataTable, dataColumn);
                            _physicalRevisionsTableColumns = null;
                        }

                    }
                }
                return dataColumn;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Erstellt die Anweisungen für einen neuen Datensatz der Tabelle ReportRevisions inklusive
        /// Entitäts GUID, Datensatz GUID, übergeordneter GUID und weiterer Feldwerte.
        /// </summary>
        private List<DbCommand> AddRevisionRecordCommand(string revisionType, string revisionNumber, string reportName, string pnpDrawingGuid, Dictionary<string, object>? customFieldValues = null, string? recordGuid = null, string? parentGuid = null)
        {
            // Only physical columns are used, so every parameter in the INSERT names an existing
            // column.
            var schema = CreateDefaultRevisionsTable(true);
            var @record = schema.NewRow();
            SetRevisionRecordSystemValues(@record, revisionType, revisionNumber, reportName);
            schema.Rows.Add(@record);

            // Each optional value below is written only when its column exists in the physical
            // schema; missing columns are skipped without error.
            if (!string.IsNullOrEmpty(pnpDrawingGuid))
            {
                var pnpDrawingGuidColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.PnPDrawingGuid);
                if (schema.Columns.Contains(pnpDrawingGuidColumn))
                {
                    @record[pnpDrawingGuidColumn] = pnpDrawingGuid;
                }
            }

            var recordGuidColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.Guid);
            if (schema.Columns.Contains(recordGuidColumn))
            {
                // An empty recordGuid gets a fresh GUID in the braces format B, the same format
                // AddRevisionUnitsBatch assigns.
                @record[recordGuidColumn] = string.IsNullOrEmpty(recordGuid) ? Guid.NewGuid().ToString("B") : recordGuid;
            }

            if (!string.IsNullOrEmpty(parentGuid))
            {
                var parentGuidColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.ParentGuid);
                if (schema.Columns.Contains(parentGuidColumn))
                {
                    @record[parentGuidColumn] = parentGuid;
                }
            }

            // Custom values are applied last, so they overwrite system values in the same column.
            // Date/time columns are normalised to UTC text, null becomes DBNull, and keys that are
            // empty or not in the schema are ignored.
            if (customFieldValues != null)
            {
                var dateTimeColumnNames = GetDateTimeColumnNames();
                foreach (var customFieldValue in customFieldValues)
                {
                    if (string.IsNullOrEmpty(customFieldValue.Key) || !schema.Columns.Contains(customFieldValue.Key))
                    {
                        continue;
                    }

                    object? value = dateTimeColumnNames.Contains(customFieldValue.Key) ? ToUtcStorageString(customFieldValue.Value) : customFieldValue.Value;
                    @record[customFieldValue.Key] = value ?? DBNull.Value;
                }
            }

            // define insert query
            var fieldNames = new List<string>();
            var paramIdentifiers = new List<string>();
            for (var i = 0; i < schema.Columns.Count; i++)
            {
                fieldNames.Add(DbProcessor.DecorateNameForSqlQuery(schema.Columns[i].ColumnName));
                paramIdentifiers.Add($"@p{i}");
            }

            // Same statement shape as the three-argument overload: INSERT INTO T (a, b) VALUES
            // (@p0, @p1); with names decorated and parameters in column order.
            var insertStatement = $"INSERT INTO {DbProcessor.DecorateNameForSqlQuery(schema.TableName)} ({string.Join(", ", fieldNames)}) VALUES ({string.Join(", ", paramIdentifiers)});";

            return DbProcessor.InsertTableCommands(schema, insertStatement, paramIdentifiers);
        }

        /// <summary>
        /// Baut die neuen Zeilen der Quell- bzw. Layout-Tabelle eines Reports für mehrere Revisionseinheiten
        /// in einer gemeinsamen Tabelle zusammen.
        /// </summary>
        private DataTable BuildRevisionNewRows(string reportName, IList<RevisionCreationUnit> units, ReportTableTypes tableType)
        {
            var revisionTypeColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionType);
            var revisionTypeColumnType = GetRevisionsTableColumnType(RevisionsTableColumns.VersionType);
            var revisionNumberColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionNumber);
            var revisionNumberColumnType = GetRevisionsTableColumnType(RevisionsTableColumns.VersionNumber);
            var tableName = GetReportTableName(reportName, tableType);

            // Type and number columns come first, then the two GUID columns, then the union of all
            // units' columns in unit order.
            var newRows = new DataTable();
            newRows.Columns.Add(revisionTypeColumn, revisionTypeColumnType);
            newRows.Columns.Add(revisionNumberColumn, revisionNumberColumnType);
            EnsureEntityGuidColumn(newRows);
            EnsureRecordGuidColumn(newRows);

            // Spalten aller Einheiten zusammenführen
            foreach (var unit in units)
            {
                // Units without the requested table contribute neither columns nor rows.
                var sourceTable = tableType == ReportTableTypes.Source ? unit.QueryTable : unit.LayoutTable;
                if (sourceTable == null)
                {
                    continue;
                }

                AddMissingColumns(sourceTable, newRows);
            }

            var revisionTypeIndex = newRows.Columns.IndexOf(revisionTypeColumn);
            var revisionNumberIndex = newRows.Columns.IndexOf(revisionNumberColumn);
            var entityGuidIndex = newRows.Columns.IndexOf(RevisionEntityGuidColumnName);
            var recordGuidIndex = newRows.Columns.IndexOf(RevisionRecordGuidColumnName);
            var columnCount = newRows.Columns.Count;

            // BeginLoadData suspends notifications, index maintenance and constraints while rows
            // are added; EndLoadData in finally turns them back on even when adding fails.
            newRows.BeginLoadData();
            try
            {
                foreach (var unit in units)
                {
                    var sourceTable = tableType == ReportTableTypes.Source ? unit.QueryTable : unit.LayoutTable;
                    if (sourceTable == null)
                    {
                        continue;
                    }

                    var sourceColumnCount = sourceTable.Columns.Count;
                    // Maps each source column position to its target position by name. The map is
                    // built once per unit instead of once per row.
                    var columnMap = new int[sourceColumnCount];
                    for (var i = 0; i < sourceColumnCount; i++)
                    {
                        columnMap[i] = newRows.Columns.IndexOf(sourceTable.Columns[i].ColumnName);
                    }

                    var revisionTypeName = RevisonTypesExtension.Name(unit.RevisionType);
                    var entityGuid = string.IsNullOrEmpty(unit.PnPDrawingGuid) ? null : unit.PnPDrawingGuid;
                    var recordGuid = string.IsNullOrEmpty(unit.RecordGuid) ? null : unit.RecordGuid;

                    foreach (DataRow sourceRow in sourceTable.Rows)
                    {
                        var sourceValues = sourceRow.ItemArray;
                        // Cells not set from the unit stay empty, so a column a unit lacks is
                        // empty in that unit's rows.
                        var values = new object?[columnCount];
                        for (var i = 0; i < sourceColumnCount; i++)
                        {
                            var targetIndex = columnMap[i];
                            if (targetIndex >= 0)
                            {
                                values[targetIndex] = sourceValues[i];
                            }
                        }

                        // Type and number always overwrite any same-named value coming from the
                        // source table.
                        values[revisionTypeIndex] = revisionTypeName;
                        values[revisionNumberIndex] = unit.Number;

                        // GUID columns are only filled when the unit has a value; an empty GUID
                        // leaves the cell empty.
                        if (entityGuid != null && entityGuidIndex >= 0)
                        {
                            values[entityGuidIndex] = entityGuid;
                        }

                        if (recordGuid != null && recordGuidIndex >= 0)
                        {
                            values[recordGuidIndex] = recordGuid;
                        }

                        newRows.Rows.Add(values);
                    }
                }
            }
            finally
            {
                newRows.EndLoadData();
            }

            // The name is the target report table, for example RCFData_Pumps or
            // RCFData_Pumps_Layout.
            newRows.TableName = tableName;
            return newRows;
        }

        private static void EnsureEntityGuidColumn(DataTable table)
        {
            // Adds a nullable string column only when it is absent, so a second call on the same
            // table has no effect.
            if (table != null && !table.Columns.Contains(RevisionEntityGuidColumnName))
            {
                var column = new DataColumn(RevisionEntityGuidColumnName, typeof(string))
                {
                    AllowDBNull = true
                };
                table.Columns.Add(column);
            }
        }

        private static void EnsureRecordGuidColumn(DataTable table)
        {
            if (table != null && !table.Columns.Contains(RevisionRecordGuidColumnName))
            {
                var column = new DataColumn(RevisionRecordGuidColumnName, typeof(string))
                {
                    AllowDBNull = true
                };
                table.Columns.Add(column);
            }
        }

        /// <summary>
        /// Legt für alle Einheiten eine Revision desselben Revisionstyps an.
        /// </summary>
        public bool AddRevisionBatch(string revisionType, string reportName, IList<RevisionCreationUnit> units, out string? failedUnitName, Action<int>? rowProgress = null)
        {
            failedUnitName = null;
            // A blank type or no units returns false without touching the database.
            if (string.IsNullOrWhiteSpace(revisionType) || units == null || units.Count == 0)
            {
                return false;
            }

            // The type is resolved once and written into every unit, so the caller's unit objects
            // carry it afterwards.
            var type = RevisonTypesExtension.GetRevisionType(revisionType);
            foreach (var unit in units)
            {
                unit.RevisionType = type;
            }

            return AddRevisionUnitsBatch(reportName, units, out failedUnitName, rowProgress);
        }

        /// <summary>
        /// Legt die Revisionen aller Einheiten eines Reports in einer gemeinsamen Transaktion an.
        /// </summary>
        public bool AddRevisionUnitsBatch(string reportName, IList<RevisionCreationUnit> units, out string? failedUnitName, Action<int>? rowProgress = null)
        {
            failedUnitName = null;
            if (string.IsNullOrWhiteSpace(reportName) || units == null || units.Count == 0)
            {
                return false;
            }

            RevisionCreationUnit? currentUnit = null;
            try
            {
                // Configured columns missing from ReportRevisions are created first and the cache
                // is dropped, so the record inserts below can include them.
                EnsureRevisionFieldColumns();

                foreach (var unit in units)
                {
                    // Record GUIDs are fixed before any command is built, so a unit's
                    // ReportRevisions record and its data rows carry the same GUID.
                    if (string.IsNullOrEmpty(unit.RecordGuid))
                    {
                        unit.RecordGuid = Guid.NewGuid().ToString("B");
                    }
                }

                var recordCommands = new List<DbCommand>();
                foreach (var unit in units)
                {
                    currentUnit = unit;
                    recordCommands.AddRange(AddRevisionRecordCommand(RevisonTypesExtension.Name(unit.RevisionType), unit.Number, reportName, unit.PnPDrawingGuid, unit.CustomFieldValues, unit.RecordGuid, unit.ParentGuid));
                }

                var sourceRows = BuildRevisionNewRows(reportName, units, ReportTableTypes.Source);
                var layoutRows = BuildRevisionNewRows(reportName, units, ReportTableTypes.Layout);

                // The record commands and both new-row tables go into one call; rowProgress is
                // passed along unchanged.
                DbProcessor.AppendRevisionTransaction(recordCommands, new DataTable[] { sourceRows, layoutRows }, rowProgress);
                return true;
            }
            catch (Exception e)
            {
                // Errors are not rethrown. The method returns false and reports the unit last
                // processed in the record loop, or the report name when no unit was reached.
                failedUnitName = currentUnit != null ? currentUnit.Name : reportName;
                Log.Error($"[AddRevisionUnitsBatch] Failed to create revisions for report <{reportName}> (entity <{failedUnitName}>): {e.Message}", e);
                return false;
            }
        }

        /// <summary>
        /// Liefert die Revisionen eines Reports für eine bestimmte Entität (PnP Zeichnung) inklusive
        /// Datensatz GUID, übergeordneter GUID und Feldwerten.
        /// </summary>
        public List<Revision> GetRevisionsByGuid(string reportName, string pnpDrawingGuid)
        {
            var revisions = new List<Revision>();

            var reportTableName = GetReportTableName(reportName, ReportTableTypes.Source);
            // Without a source table the report has no stored revisions, so an empty list is
            // returned without querying ReportRevisions.
            if (!DbProcessor.TableOrViewExists(reportTableName))
            {
                return revisions;
            }

            var columnNameRevisionType = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionType);
            var columnNameRevisionNumber = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionNumber);
            var columnNameRevisionDateTime = GetRevisionsTableColumnKey(RevisionsTableColumns.DateTime);
            var columnNameRevisionUser = GetRevisionsTableColumnKey(RevisionsTableColumns.UserName);
            var columnNameReportName = GetRevisionsTableColumnKey(RevisionsTableColumns.RcfName);
            var columnNamePnPDrawingGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.PnPDrawingGuid);
            var columnNameRecordGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.Guid);
            var columnNameParentGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.ParentGuid);

            var decoratedPnPDrawingGuid = DbProcessor.DecorateNameForSqlQuery(columnNamePnPDrawingGuid);
            // An empty drawing GUID matches records whose GUID is NULL or empty text.
            var pnpDrawingGuidCondition = string.IsNullOrEmpty(pnpDrawingGuid)
                ? $"({decoratedPnPDrawingGuid} IS NULL OR {decoratedPnPDrawingGuid} = '')"
                : $"{decoratedPnPDrawingGuid} = '{EscapeQueryValue(pnpDrawingGuid)}'";

            // DISTINCT collapses identical records; the six selected columns are read back by
            // position 0 to 5.
            var query = $"SELECT DISTINCT {DbProcessor.DecorateNameForSqlQuery(columnNameRevisionType)},{DbProcessor.DecorateNameForSqlQuery(columnNameRevisionNumber)},{DbProcessor.DecorateNameForSqlQuery(columnNameRevisionDateTime)},{DbProcessor.DecorateNameForSqlQuery(columnNameRevisionUser)},{DbProcessor.DecorateNameForSqlQuery(columnNameRecordGuid)},{DbProcessor.DecorateNameForSqlQuery(columnNameParentGuid)} FROM {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)} WHERE {DbProcessor.DecorateNameForSqlQuery(columnNameReportName)} = '{EscapeQueryValue(reportName)}' AND {pnpDrawingGuidCondition}";

            foreach (DataRow row in DbProcessor.GetData(query).Rows)
            {
                var revision = new Revision(RevisonTypesExtension.GetRevisionType((string)row[0]), (string)row[1]);

                // Parsed with the current culture. Stored Z-suffixed ISO text comes back as local
                // time, and text that does not parse gives DateTime.MinValue.
                if (DateTime.TryParse((string)row[2], out var value))
                {
                    revision.DateTime = value;
                }
                else
                {
                    revision.DateTime = DateTime.MinValue;
                }
                revision.UserName = (string)row[3];
                revision.RecordGuid = row[4] == DBNull.Value ? null : (string)row[4];
                revision.ParentGuid = row[5] == DBNull.Value ? null : (string)row[5];

                revisions.Add(revision);
            }

            // Field values are attached afterwards by record GUID, from a second query over all
            // records of the report.
            PopulateRevisionFieldValues(reportName, revisions);
            return revisions;
        }

        /// <summary>
        /// Liefert die Feldwerte der Revisionsdatensätze eines Reports, zugeordnet über die Datensatz GUID.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> GetRevisionFieldValuesByRecordGuid(string reportName)
        {
            // Keyed without regard to case, so GUID text that differs only in letter case maps to
            // the same entry.
            var fieldValuesByRecordGuid = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

            // Null when ReportRevisions does not exist or no properties are configured.
            var revisionData = GetReportRevisionData(reportName);
            if (revisionData == null)
            {
                return fieldValuesByRecordGuid;
            }

            var columnNameRecordGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.Guid);
            if (!revisionData.Columns.Contains(columnNameRecordGuid))
            {
                return fieldValuesByRecordGuid;
            }

            foreach (DataRow row in revisionData.Rows)
            {
                var recordGuidValue = row[columnNameRecordGuid];
                if (recordGuidValue == null || recordGuidValue == DBNull.Value)
                {
                    continue;
                }

                var recordGuid = recordGuidValue.ToString();
                if (string.IsNullOrWhiteSpace(recordGuid))
                {
                    continue;
                }

                var fieldValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (DataColumn column in revisionData.Columns)
                {
                    fieldValues[column.ColumnName] = row[column];
                }

                // Each record's values are keyed by column name; when two rows share a GUID, the
                // later row wins.
                fieldValuesByRecordGuid[recordGuid] = fieldValues;
            }

            return fieldValuesByRecordGuid;
        }

        /// <summary>
        /// Attaches to each revision the column values of the ReportRevisions record with the same
        /// record GUID. Revisions without a GUID, or without a matching record, keep FieldValues as
        /// they were.
        /// </summary>
        private void PopulateRevisionFieldValues(string reportName, List<Revision> revisions)
        {
            if (revisions == null || revisions.Count == 0)
            {
                return;
            }

            var fieldValuesByRecordGuid = GetRevisionFieldValuesByRecordGuid(reportName);
            if (fieldValuesByRecordGuid.Count == 0)
            {
                return;
            }

            foreach (var revision in revisions)
            {
                if (revision == null || string.IsNullOrWhiteSpace(revision.RecordGuid))
                {
                    continue;
                }

                if (fieldValuesByRecordGuid.TryGetValue(revision.RecordGuid, out var fieldValues))
                {
                    revision.FieldValues = fieldValues;
                }
            }
        }

        /// <summary>
        /// Convenience overload in which a blank name means no exclusion; the explicit cast selects
        /// the list overload instead of this one.
        /// </summary>
        private string GetSelectColumns(string ignoreColumn
                                        , bool decorateNameForSqlQuery = true)
        {
            string selectColumns = null;

            try
            {
                if (string.IsNullOrWhiteSpace(ignoreColumn))
                {
                    selectColumns = GetSelectColumns((List<string>?)null, decorateNameForSqlQuery);
                }
                else
                {
                    selectColumns = GetSelectColumns(new List<string> { ignoreColumn }, decorateNameForSqlQuery);
                }

                return selectColumns;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Builds the SELECT column list from configured properties in configured order, skipping
        /// hidden ones, ones missing from the physical table and excluded names, and returns * when
        /// none is left. For example, properties A, B, C and D, with C hidden, D absent from the
        /// table and A excluded, give just B (decorated).
        /// </summary>
        private string GetSelectColumns(List<string>? ignoreColumns = null
                                        , bool decorateNameForSqlQuery = true)
        {
            var selectColumns = "*";

            try
            {
                var columnNamesTable = new List<string>();

                var physicalRevisionsTableColumns = GetPhysicalRevisionsTableColumns();

                foreach (var revisionFieldsProperty in RevisionFields.Properties)
                {
                    if (RevisionFields.HasHiddenProperties && RevisionFields.HiddenProperties.Contains(revisionFieldsProperty.Name))
                    {
                        continue;
                    }

                    // A null physical set, meaning the table is missing or unreadable, turns this
                    // filter off.
                    if (physicalRevisionsTableColumns != null && !physicalRevisionsTableColumns.Contains(revisionFieldsProperty.Name))
                    {
                        continue;
                    }

                    if (ignoreColumns != null && ignoreColumns.Contains(revisionFieldsProperty.Name))
                    {
                        continue;
                    }

                    if (decorateNameForSqlQuery)
                    {
                        columnNamesTable.Add(DbProcessor.DecorateNameForSqlQuery(revisionFieldsProperty.Name));
                    }
                    else
                    {
                        columnNamesTable.Add(revisionFieldsProperty.Name);
                    }
                }

                if (columnNamesTable.Count > 0)
                {
                    selectColumns = string.Join(", ", columnNamesTable);
                }

                return selectColumns;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Gets all revisions of a PlantReporter report according to the reportname
        /// </summary>
        /// <param name="reportName"></param>
        /// <returns>List<Revision></returns>
        public List<Revision> GetAllRevisions(string reportName)
        {
            var revisions = new List<Revision>();

            try
            {
                var reportTableName = GetReportTableName(reportName, ReportTableTypes.Source);

                // Unlike GetRevisionsByGuid, neither record GUIDs nor field values are read here,
                // and records of every drawing of the report are included.
                if (DbProcessor.TableOrViewExists(reportTableName))
                {
                    var columnNameRevisionType = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionType);
                    var columnNameRevisionNumber = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionNumber);
                    var columnNameRevisionDateTime = GetRevisionsTableColumnKey(RevisionsTableColumns.DateTime);
                    var columnNameRevisionUser = GetRevisionsTableColumnKey(RevisionsTableColumns.UserName);
                    var columnNameReportName = GetRevisionsTableColumnKey(RevisionsTableColumns.RcfName);

                    var query = $"SELECT DISTINCT {DbProcessor.DecorateNameForSqlQuery(columnNameRevisionType)},{DbProcessor.DecorateNameForSqlQuery(columnNameRevisionNumber)},{DbProcessor.DecorateNameForSqlQuery(columnNameRevisionDateTime)},{DbProcessor.DecorateNameForSqlQuery(columnNameRevisionUser)} FROM {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)} WHERE {DbProcessor.DecorateNameForSqlQuery(columnNameReportName)} = '{EscapeQueryValue(reportName)}'";
                    var dataTable = DbProcessor.GetData(query);

                    foreach (DataRow row in dataTable.Rows)
                    {
                        var revision = new Revision(RevisonTypesExtension.GetRevisionType((string)row[0]), (string)row[1]);

                        // Current-culture parse; DateTime.MinValue when the stored text does not
                        // parse.
                        if (DateTime.TryParse((string)row[2], out var value))
                        {
                            revision.DateTime = value;
                        }
                        else
                        {
                            revision.DateTime = DateTime.MinValue;
                        }
                        revision.UserName = (string)row[3];

                        revisions.Add(revision);
                    }
                }

                return revisions;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Fetches all stored table rows of a report according to the specified revision type and number.
        /// </summary>
        /// <param name="reportName">The name of the report.</param>
        /// <param name="revisionType">Type of the revision.</param>
        /// <param name="revisionNumber">The revision number.</param>
        /// <param name="tableType">Type of the table.</param>
        /// <returns>All stored table rows of source or layout copy according to the specified revision type and number as well as report name.</returns>
        public DataTable GetRevisionData(string reportName, RevisionTypes revisionType, string revisionNumber, ReportTableTypes tableType)
        {
            DataTable resultDataTable = null;
            try
            {
                var columnNameRevisionType = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionType);
                var columnNameRevisionNumber = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionNumber);
                var reportTableName = GetReportTableName(reportName, tableType);

                // Rows must match both the type name and the number.
                var query = $"SELECT * FROM {DbProcessor.DecorateNameForSqlQuery(reportTableName)} WHERE {DbProcessor.DecorateNameForSqlQuery(columnNameRevisionType)} = '{RevisonTypesExtension.Name(revisionType)}' AND {DbProcessor.DecorateNameForSqlQuery(columnNameRevisionNumber)} = '{EscapeQueryValue(revisionNumber)}'";
                resultDataTable = DbProcessor.GetData(query);
                resultDataTable = DbProcessor.CorrectDataTableTypes(resultDataTable, reportTableName);
                // Type and number columns are removed; the GUID columns are removed only if
                // present, so the caller sees only the report's own columns.
                resultDataTable.Columns.Remove(columnNameRevisionType);
                resultDataTable.Columns.Remove(columnNameRevisionNumber);
                if (resultDataTable.Columns.Contains(RevisionEntityGuidColumnName))
                {
                    resultDataTable.Columns.Remove(RevisionEntityGuidColumnName);
                }
                if (resultDataTable.Columns.Contains(RevisionRecordGuidColumnName))
                {
                    resultDataTable.Columns.Remove(RevisionRecordGuidColumnName);
                }

                return resultDataTable;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Liefert die Revisionsdaten eines Reports zu einer Datensatz GUID. Fehlt die GUID oder besitzt
        /// die Tabelle keine Datensatz GUID Spalte, wird über Revisionstyp, Nummer und Entitäts GUID gesucht.
        /// </summary>
        /// <param name="reportName">Name des Reports.</param>
        /// <param name="revisionType">Die Revisionstype des Reports.</param>
        /// <param name="revisionNumber">Die Revisionsnummer des Reports.</param>
        /// <param name="tableType">Quell- oder Layout-Tabelle.</param>
        /// <param name="pnpDrawingGuid">GUID der Entität (PnP Zeichnung).</param>
        /// <param name="recordGuid">GUID des Revisionsdatensatzes.</param>
        /// <returns></returns>
        public DataTable GetRevisionData(string reportName, RevisionTypes revisionType, string revisionNumber, ReportTableTypes tableType, string pnpDrawingGuid, string recordGuid)
        {
            var tableName = GetReportTableName(reportName, tableType);
            // With a record GUID and a table that has the record GUID column, rows are found by
            // that GUID alone. Otherwise the five-argument overload searches by type, number and
            // entity GUID.
            if (string.IsNullOrEmpty(recordGuid) || !TableHasColumn(tableName, RevisionRecordGuidColumnName))
            {
                return GetRevisionData(reportName, revisionType, revisionNumber, tableType, pnpDrawingGuid);
            }

            var columnNameRevisionType = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionType);
            var columnNameRevisionNumber = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionNumber);

            var recordGuidCondition = $"{DbProcessor.DecorateNameForSqlQuery(RevisionRecordGuidColumnName)} = '{EscapeQueryValue(recordGuid)}'";

            // Type and number are not part of this filter; the record GUID alone selects the rows.
            var query = $"SELECT * FROM {DbProcessor.DecorateNameForSqlQuery(tableName)} WHERE {recordGuidCondition}";
            var resultDataTable = DbProcessor.GetData(query);
            resultDataTable = DbProcessor.CorrectDataTableTypes(resultDataTable, tableName);
            RemoveRevisionMetaColumns(resultDataTable, columnNameRevisionType, columnNameRevisionNumber);

            return resultDataTable;
        }

        /// <summary>
        /// Fetches all stored table rows of a report according to the specified revision type and number.
        /// </summary>
        /// <param name="reportName">The name of the report.</param>
        /// <param name="revisionType">Type of the revision.</param>
        /// <param name="revisionNumber">The revision number.</param>
        /// <param name="tableType">Type of the table.</param>
        /// <param name="pnpDrawingGuid">GUID der Entität (PnP Zeichnung).</param>
        /// <returns>All stored table rows of source or layout copy according to the specified revision type and number as well as report name.</returns>
        public DataTable GetRevisionData(string reportName, RevisionTypes revisionType, string revisionNumber, ReportTableTypes tableType, string pnpDrawingGuid)
        {
            var columnNameRevisionType = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionType);
            var columnNameRevisionNumber = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionNumber);
            var tableName = GetReportTableName(reportName, tableType);
            // The table's columns are probed with an empty query, because a table without the
            // entity GUID column cannot be filtered by entity.
            var hasEntityGuidColumn = TableHasColumn(tableName, RevisionEntityGuidColumnName);

            string? pnpDrawingGuidCondition = null;
            if (hasEntityGuidColumn)
            {
                var entityGuidColumn = DbProcessor.DecorateNameForSqlQuery(RevisionEntityGuidColumnName);
                // An empty drawing GUID selects rows whose entity GUID is NULL or empty.
                pnpDrawingGuidCondition = string.IsNullOrEmpty(pnpDrawingGuid)
                    ? $"({entityGuidColumn} IS NULL OR {entityGuidColumn} = '')"
                    : $"{entityGuidColumn} = '{EscapeQueryValue(pnpDrawingGuid)}'";
            }
            else if (!string.IsNullOrEmpty(pnpDrawingGuid))
            {
                // ohne Entitäts GUID Spalte kann keine Zeile der Entität zugeordnet werden: nur das Schema liefern
                var emptyTable = DbProcessor.GetData($"SELECT * FROM {DbProcessor.DecorateNameForSqlQuery(tableName)} WHERE 1 = 0");
                // The schema-only result gets the same type correction and meta-column removal as
                // a real result, so the caller sees the usual shape with zero rows.
                emptyTable = DbProcessor.CorrectDataTableTypes(emptyTable, tableName);
                RemoveRevisionMetaColumns(emptyTable, columnNameRevisionType, columnNameRevisionNumber);
                return emptyTable;
            }

            // Without the entity column and with an empty drawing GUID, only type and number
            // filter the rows.
            var typeAndNumberCondition = $"{DbProcessor.DecorateNameForSqlQuery(columnNameRevisionType)} = '{RevisonTypesExtension.Name(revisionType)}' AND {DbProcessor.DecorateNameForSqlQuery(columnNameRevisionNumber)} = '{EscapeQueryValue(revisionNumber)}'";
            if (pnpDrawingGuidCondition != null)
            {
                typeAndNumberCondition = $"{typeAndNumberCondition} AND {pnpDrawingGuidCondition}";
            }

            var query = $"SELECT * FROM {DbProcessor.DecorateNameForSqlQuery(tableName)} WHERE {typeAndNumberCondition}";

            var resultDataTable = DbProcessor.GetData(query);
            resultDataTable = DbProcessor.CorrectDataTableTypes(resultDataTable, tableName);
            RemoveRevisionMetaColumns(resultDataTable, columnNameRevisionType, columnNameRevisionNumber);
            return resultDataTable;
        }

        /// <summary>
        /// Entfernt die Revisions Metadaten Spalten (Typ, Nummer, Entitäts GUID, Datensatz GUID) aus den Revisionsdaten.
        /// </summary>
        private static void RemoveRevisionMetaColumns(DataTable dataTable, string versionTypeName, string versionNumberName)
        {
            // A null table is ignored.
            if (dataTable == null)
            {
                return;
            }

            // Each meta column is removed only when present, so this works on tables of any shape.
            if (dataTable.Columns.Contains(versionTypeName))
            {
                dataTable.Columns.Remove(versionTypeName);
            }
            if (dataTable.Columns.Contains(versionNumberName))
            {
                dataTable.Columns.Remove(versionNumberName);
            }
            if (dataTable.Columns.Contains(RevisionEntityGuidColumnName))
            {
                dataTable.Columns.Remove(RevisionEntityGuidColumnName);
            }
            if (dataTable.Columns.Contains(RevisionRecordGuidColumnName))
            {
                dataTable.Columns.Remove(RevisionRecordGuidColumnName);
            }
        }

        /// <summary>
        /// Prüft ob eine Revisions Tabelle eine bestimmte Spalte besitzt.
        /// </summary>
        /// <param name="tableName">Die zu prüfende Revisions (Daten) Tabelle</param>
        /// <param name="columnName">Der Name der zu prüfenden Spalte</param>
        /// <returns>true, wenn die Spalte existiert.</returns>
        private bool TableHasColumn(string tableName, string columnName)
        {
            try
            {
                // WHERE 1 = 0 fetches the column list without reading any rows.
                var query = $"SELECT * FROM {DbProcessor.DecorateNameForSqlQuery(tableName)} WHERE 1 = 0";
                var dataTable = DbProcessor.GetData(query);

                return dataTable != null && dataTable.Columns.Contains(columnName);
            }
            catch (Exception)
            {
                // A missing table or any other query error yields false.
                return false;
            }
        }

        /// <summary>
        /// Gets all revisions from Revision Table
        /// </summary>
        /// <returns>Complete Database for RevisionsTable.</returns>
        public DataTable GetRevisionsTable()
        {
            try
            {
                return DbProcessor.GetTableFromDatabase(RevisionsTableName);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Gets all revisions from Revision Table
        /// </summary>
        /// <returns>Complete Database for RevisionsTable.</returns>
        public DataTable GetRevisionsTable(List<ColumnInfo> columnInfoList)
        {
            DataTable dt = null;
            try
            {
                // Without column info the whole table is returned, all columns and no filter.
                if (columnInfoList == null || columnInfoList.Count == 0)
                {
                    dt = GetRevisionsTable();
                }
                else
                {
                    var whereClause = new StringBuilder();
                    var sortClause = new StringBuilder();
                    var filterCount = 0;
                    var sortCount = 0;

                    // Only query columns that physically exist in the database.
                    var physicalRevisionsTableColumns = GetPhysicalRevisionsTableColumns();

                    foreach (var columnInfo in columnInfoList)
                    {
                        // A column missing from the physical table gets neither a filter nor a
                        // sort term.
                        if (physicalRevisionsTableColumns != null && !physicalRevisionsTableColumns.Contains(columnInfo.ColumnName))
                        {
                            continue;
                        }

                        var columnName = DbProcessor.DecorateNameForSqlQuery(columnInfo.ColumnName);

                        var filter = columnInfo.Filter;
                        // The filter text is appended after the column name as given. A column
                        // Status with filter = 'Open' gives where Status = 'Open', and each
                        // further filter adds an and term.
                        if (!string.IsNullOrWhiteSpace(filter))
                        {
                            ++filterCount;
                            if (filterCount == 1)
                            {
                                _ = whereClause.AppendFormat(" where {0} {1}", columnName, filter);
                            }
                            else
                            {
                                _ = whereClause.AppendFormat(" and {0} {1}", columnName, filter);
                            }
                        }

                        string? order = null;

                        // Sort terms follow the order of the list; Ascending on A, then Descending
                        // on B, gives order by A asc, B desc.
                        if (columnInfo.SortOrder == SortOrderType.Ascending)
                        {
                            order = "asc";
                        }
                        else if (columnInfo.SortOrder == SortOrderType.Descending)
                        {
                            order = "desc";
                        }

                        // A column without a sort order takes part only through its filter.
                        if (order == null)
                        {
                            continue;
                        }

                        ++sortCount;

                        if (sortCount == 1)
                        {
                            _ = sortClause.AppendFormat(" order by {0} {1}", columnName, order);
                        }
                        else
                        {
                            _ = sortClause.AppendFormat(", {0} {1}", columnName, order);
                        }
                    }

                    var tableName = DbProcessor.DecorateNameForSqlQuery(RevisionsTableName);

                    // The selected columns come from the configuration, not from the column info
                    // list.
                    var query = $"select {GetSelectColumns((List<string>?)null, decorateNameForSqlQuery: true)} from {tableName}{whereClause.ToString()}{sortClause.ToString()}";
                    dt = DbProcessor.GetData(query);
                }

                return dt;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Liefert die in der Tabelle "ReportRevisions" physisch vorhandenen Spaltennamen. Das Ergebnis
        /// wird zwischengespeichert, bis der Cache nach Änderungen am Tabellen Schema verworfen wird.
        /// </summary>
        /// <returns>
        /// Die Menge der vorhandenen Spaltennamen - oder <c>null</c>, wenn das Schema nicht geprüft
        /// werden kann.
        /// </returns>
        private HashSet<string>? GetPhysicalRevisionsTableColumns()
        {
            // A cached set is reused until one of the schema-changing paths nulls the field.
            if (_physicalRevisionsTableColumns != null)
            {
                return _physicalRevisionsTableColumns;
            }

            try
            {
                if (!DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    // A null result is not cached, so the next call checks again.
                    return null;
                }

                var dataTable = DbProcessor.GetData($"SELECT * FROM {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)} WHERE 1 = 0");
                if (dataTable == null)
                {
                    return null;
                }

                // Case-insensitive, so configured names match physical ones regardless of letter
                // case.
                var columnNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (DataColumn column in dataTable.Columns)
                {
                    columnNames.Add(column.ColumnName);
                }

                _physicalRevisionsTableColumns = columnNames;
                return _physicalRevisionsTableColumns;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Legt alle in der Konfiguration vorhandenen, aber in der Datenbank noch fehlenden Spalten
        /// der Tabelle "ReportRevisions" an.
        /// </summary>
        private void EnsureRevisionFieldColumns()
        {
            try
            {
                // Read-only stores and stores without the table are left unchanged.
                if (!DbProcessor.TableOrViewExists(RevisionsTableName) || !RevisionsDbIsWritable())
                {
                    return;
                }

                var physicalRevisionsTableColumns = GetPhysicalRevisionsTableColumns();
                if (physicalRevisionsTableColumns == null)
                {
                    return;
                }

                DataTable? currentSchemaDt = null;
                foreach (var revisionFieldsProperty in RevisionFields.Properties)
                {
                    if (RevisionFields.HasHiddenProperties && RevisionFields.HiddenProperties.Contains(revisionFieldsProperty.Name))
                    {
                        continue;
                    }

                    if (physicalRevisionsTableColumns.Contains(revisionFieldsProperty.Name))
                    {
                        continue;
                    }

                    // The full table is fetched only when the first missing column is found, and
                    // is reused for the rest.
                    currentSchemaDt ??= DbProcessor.GetTableFromDatabase(RevisionsTableName);
                    _ = AddColumnToDefaultRevisionsTable(currentSchemaDt, revisionFieldsProperty, direct: false);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so callers go on with whatever columns
                // exist.
                Log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Setzt die Basis Metadaten (Revisionstyp, Nummer, Reportname, Zeitstempel, Benutzer und Rechnername)
        /// in einem Datensatz der Tabelle "ReportRevisions".
        /// </summary>
        /// <param name="row">Datensatz (DataRow) der Tabelle "ReportRevisions".</param>
        /// <param name="revisionType">Revisionstyp</param>
        /// <param name="revisionNumber">Revisionsnummer</param>
        /// <param name="reportName">Name des Reports</param>
        private void SetRevisionRecordSystemValues(DataRow row, string revisionType, string revisionNumber, string reportName)
        {
            SetRevisionRecordValue(row, RevisionsTableColumns.VersionType, revisionType);
            SetRevisionRecordValue(row, RevisionsTableColumns.VersionNumber, revisionNumber);
            SetRevisionRecordValue(row, RevisionsTableColumns.RcfName, reportName);
            // The time of the call is stored as ISO-8601 UTC text, so local 10:00 at UTC+1 is
            // stored as 09:00 with Z.
            SetRevisionRecordValue(row, RevisionsTableColumns.DateTime, ToUtcStorageString(DateTime.Now));
            SetRevisionRecordValue(row, RevisionsTableColumns.UserName, GetUserName());
            SetRevisionRecordValue(row, RevisionsTableColumns.PcName, GetComputerName());
        }

        /// <summary>
        /// Setzt einen Wert in einem Datensatz (DataRow) der Tabelle "ReportRevisions".
        /// Existiert die Spalte nicht im Datensatz, wird der Vorgang ohne Fehler abgebrochen.
        /// </summary>
        /// <param name="row">Datensatz (DataRow) der Tabelle "ReportRevisions".</param>
        /// <param name="column">Spalte in der der Wert gespeichert wird.</param>
        /// <param name="value">Der zu speichernde Wert.</param>
        private void SetRevisionRecordValue(DataRow row, RevisionsTableColumns column, object? value)
        {
            // The configured column name is used when the configuration defines one for this
            // column.
            var columnName = GetRevisionsTableColumnKey(column);

            if (!string.IsNullOrEmpty(columnName) && row.Table.Columns.Contains(columnName))
            {
                row[columnName] = value ?? DBNull.Value;
            }
        }

        /// <summary>
        /// Liefert den Spaltennamen der angegebenen Revisions Tabellen Spalte - aus der Konfiguration,
        /// falls dort vorhanden, sonst den Standardnamen.
        /// </summary>
        /// <param name="revisionsTableColumn">RevisionsTableColumns enumerant</param>
        /// <returns>Name der durch den RevisionsTableColumns enumerant bestimmten Datenbank Spalte</returns>
        public string GetRevisionsTableColumnKey(RevisionsTableColumns revisionsTableColumn)
        {
            // Starts with the enum's default name; a configuration entry for the column replaces
            // it with its own name.
            var columnName = revisionsTableColumn.Name();
            var revisionsTableFieldDefaultKey = RevisionFields[revisionsTableColumn];
            if (revisionsTableFieldDefaultKey != null)
            {
                columnName = revisionsTableFieldDefaultKey.Name;
            }

            return columnName;
        }

        /// <summary>
        /// Liefert den Spaltentyp der angegebenen Revisions Tabellen Spalte.
        /// </summary>
        /// <param name="revisionsTableColumn">RevisionsTableColumns enumerant</param>
        /// <returns>Type der durch den RevisionsTableColumns enumerant bestimmten Datenbank Spalte</returns>
        private Type GetRevisionsTableColumnType(RevisionsTableColumns revisionsTableColumn)
        {
            // Same pattern for the column type: the enum default, replaced by the configured type
            // when an entry exists.
            var columnType = revisionsTableColumn.DbType();
            var revisionsTableFieldDefaultKey = RevisionFields[revisionsTableColumn];
            if (revisionsTableFieldDefaultKey != null)
            {
                columnType = revisionsTableFieldDefaultKey.Type;
            }
            return columnType;
        }

        /// <summary>
        /// Liefert die Größe der angegebenen Revisions Tabellen Spalte.
        /// </summary>
        /// <param name="revisionsTableColumn">RevisionsTableColumns enumerant</param>
        /// <returns>Größe der durch den RevisionsTableColumns enumerant bestimmten Datenbank Spalte</returns>
        private int GetRevisionsTableColumnSize(RevisionsTableColumns revisionsTableColumn)
        {
            // Same pattern for the column size: the enum default, replaced by the configured size
            // when an entry exists.
            var columnSize = revisionsTableColumn.Size();
            var revisionsTableFieldDefaultKey = RevisionFields[revisionsTableColumn];
            if (revisionsTableFieldDefaultKey != null)
            {
                columnSize = revisionsTableFieldDefaultKey.Size;
            }
            return columnSize;
        }

        /// <summary>
        /// Liefert AllowDbNull der angegebenen Revisions Tabellen Spalte.
        /// </summary>
        /// <param name="revisionsTableColumn">RevisionsTableColumns enumerant</param>
        /// <returns>AllowDbNull der durch den RevisionsTableColumns enumerant bestimmten Datenbank Spalte</returns>
        private bool GetRevisionsTableColumnAllowDbNull(RevisionsTableColumns revisionsTableColumn)
        {
            // Same pattern for AllowDBNull: the enum default, replaced by the configured setting
            // when an entry exists.
            var columnAllowDbNull = revisionsTableColumn.AllowDBNull();
            var revisionsTableFieldDefaultKey = RevisionFields[revisionsTableColumn];
            if (revisionsTableFieldDefaultKey != null)
            {
                columnAllowDbNull = revisionsTableFieldDefaultKey.AllowDbNull;
            }
            return columnAllowDbNull;
        }

        /// <summary>
        /// Markiert die Revisionsdatensätze einer Zeichnung als entfernt.
        /// </summary>
        /// <param name="pnpDrawingGuid">GUID der Zeichnung</param>
        public void SetDrawingRemovedStatus(string pnpDrawingGuid)
        {
            try
            {
                // A blank GUID has nothing to mark.
                if (string.IsNullOrWhiteSpace(pnpDrawingGuid))
                {
                    return;
                }

                // Erneut die Revisions Datenbank laden
                LoadRevisionsDatabase();

                // The reload above brings the schema in line before writing and may show the
                // unknown-column dialog.
                var columnNamePTStatus = GetRevisionsTableColumnKey(RevisionsTableColumns.PTStatus);
                var columnNamePnPDrawingGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.PnPDrawingGuid);

                // The status text is the resource pattern filled with the current UTC time in
                // round-trip format.
                var ptStatus = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.RevisionsTable_PTStatus_Removed, DateTime.Now.ToUniversalTime().ToString("o"));
                var queryTemplate = $"UPDATE {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)} " +
                                    $"SET {DbProcessor.DecorateNameForSqlQuery(columnNamePTStatus)} = @p0 " +
                                    $"WHERE {DbProcessor.DecorateNameForSqlQuery(columnNamePnPDrawingGuid)} = @p1";

                // Datenbasis der Änderungen
                var updates = new DataTable(RevisionsTableName);
                // Columns p0 and p1 hold the values bound to @p0 and @p1. The single row marks
                // every record of the drawing, whatever its type or report.
                updates.Columns.Add("p0", typeof(string));
                updates.Columns.Add("p1", typeof(string));

                updates.Rows.Add(new object[]
                {
                    ptStatus, pnpDrawingGuid
                });

                DbProcessor.ExecuteSql(updates, queryTemplate, new List<string> { "@p0", "@p1" });
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Erstellt die Anweisungen für einen neuen Revisionsdatensatz einer Zeichnung in der Tabelle ReportRevisions.
        /// </summary>
        /// <param name="pnpDrawingGuid">GUID der Zeichnung</param>
        /// <param name="drawingName">Name der Zeichnung</param>
        /// <param name="revisionUser">Benutzer der Revision; leer: angemeldeter Benutzer</param>
        /// <param name="revisionType">Name des Revisionstyps</param>
        /// <param name="revisionNumber">Revisionsnummer</param>
        private List<DbCommand> AddDrawingRevisionRecordCommand(string pnpDrawingGuid, string drawingName, string projectType, string revisionType, string revisionNumber, string revisionUser, string description, string timestamp, Dictionary<string, object> revisionDictionary, string? guid = null, string? parent = null)
        {
            try
            {
                var columnNameRevisionType = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionType);
                var columnNameRevisionNumber = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionNumber);
                var columnNameRevisionDrawingName = GetRevisionsTableColumnKey(RevisionsTableColumns.RcfName);
                var columnNameRevisionDateTime = GetRevisionsTableColumnKey(RevisionsTableColumns.DateTime);
                var columnNameRevisionUser = GetRevisionsTableColumnKey(RevisionsTableColumns.UserName);
                var columnNameRevisionComputer = GetRevisionsTableColumnKey(RevisionsTableColumns.PcName);
                var columnNameRevisionProjectType = GetRevisionsTableColumnKey(RevisionsTableColumns.ProjectType);
                var columnNameRevisionPnPDrawingGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.PnPDrawingGuid);
                var columnNameRevisionDescription = GetRevisionsTableColumnKey(RevisionsTableColumns.ChangeDescription);
                var columnNameRevisionRecordGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.Guid);
                var columnNameRevisionParentGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.ParentGuid);

                var schema = CreateDefaultRevisionsTable(true
                                                         /* Erstellung von Datensätzen - nur die physisch
                                                            in der Datenbank vorhandenen Spalten erlauben. */);

                var @record = schema.NewRow();

                // Dictionary values are applied first, so the fixed fields set below win for the
                // same column. Each key is looked up in the configuration held by SettingsManager.
                // Date/time properties are normalised to UTC text and other values are stored
                // through ToString; keys without a configuration entry, or with a null value, get
                // null.
                if (revisionDictionary is not null)
                {
                    foreach (var kv in revisionDictionary)
                    {
                        string columnKey = kv.Key;
                        object? obj = kv.Value;

                        RevisionFieldsProperty revisionFieldsProperty = SettingsManager.Instance.RevisionFields[columnKey];
                        String? value = null;
                        if (obj is not null && revisionFieldsProperty is not null)
                        {
                            if (revisionFieldsProperty.IsDateTimeType)
                            {
                                value = ToUtcStorageString(obj);
                            }
                            else
                            {
                                value = obj.ToString();
                            }
                        }

                        // Keys that are not physical columns are ignored.
                        if (@record.Table.Columns.Contains(columnKey))
                        {
                            @record[columnKey] = value;
                        }
                    }
                }

                // Revisionstyp
                @record[columnNameRevisionType] = revisionType;

                // Revisionsnummer
                @record[columnNameRevisionNumber] = revisionNumber;

                // Name der Zeichnung
                @record[columnNameRevisionDrawingName] = drawingName;

                // Zeitpunkt der Revision
                @record[columnNameRevisionDateTime] = timestamp;

                // Benutzer der Revision, ohne Angabe der angemeldete Benutzer
                @record[columnNameRevisionUser] = string.IsNullOrWhiteSpace(revisionUser) ? GetUserName() : revisionUser;

                // Rechnername
                @record[columnNameRevisionComputer] = GetComputerName();

                // Projekttyp
                @record[columnNameRevisionProjectType] = projectType;

                // GUID der Zeichnung
                @record[columnNameRevisionPnPDrawingGuid] = pnpDrawingGuid;

                // Revisionshinweis
                @record[columnNameRevisionDescription] = description != null ? description : DBNull.Value;

                // GUID dieses Revisionsdatensatzes
                @record[columnNameRevisionRecordGuid] = string.IsNullOrEmpty(guid) ? Guid.NewGuid().ToString("B") : guid;

                // GUID des übergeordneten Revisionsdatensatzes
                @record[columnNameRevisionParentGuid] = parent;

                // The row is added after all values are set; its values become the parameters of
                // the INSERT built below.
                schema.Rows.Add(@record);

                // define insert query
                var insertString = new StringBuilder();
                var paramIdentifiers = new List<string>();
                insertString.Append($"INSERT INTO {DbProcessor.DecorateNameForSqlQuery(schema.TableName)} (");

                var columnCount = schema.Columns.Count;

                // Same INSERT shape as in AddRevisionRecordCommand: decorated column names in
                // schema order, then @p0 to @pN-1 in the same order.
                for (var i = 0; i < columnCount; i++)
                {
                    var fieldName = DbProcessor.DecorateNameForSqlQuery(schema.Columns[i].ColumnName);

                    if (i == columnCount - 1)
                    {
                        insertString.Append($"{fieldName}) VALUES (");
                    }
                    else
                    {
                        insertString.Append($"{fieldName}, ");
                    }

                    paramIdentifiers.Add($"@p{i}");
                }

                for (var i = 0; i < columnCount; i++)
                {
                    if (i == columnCount - 1)
                    {
                        insertString.Append($"{paramIdentifiers[i]});");
                    }
                    else
                    {
                        insertString.Append($"{paramIdentifiers[i]}, ");
                    }
                }

                var insertStatement = insertString.ToString();

                return DbProcessor.InsertTableCommands(schema, insertStatement, paramIdentifiers);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Writes the specified drawing revision to the database.
        /// </summary>
        /// <param name="pnpDrawingGuid">GUID der Zeichnung</param>
        /// <param name="drawingName">Name der Zeichnung</param>
        /// <param name="revisionUser">Benutzer der Revision; leer: angemeldeter Benutzer</param>
        /// <param name="revisionType">Revisionstyp</param>
        /// <param name="revisionNumber">Revisionsnummer</param>
        /// <param name="guid">GUID des neu angelegten Revisionsdatensatzes</param>
        public bool AddDrawingRevision(string pnpDrawingGuid, string drawingName, string projectType, RevisionTypes revisionType, string revisionNumber, string revisionUser, string description, DateTime dateTime, Dictionary<string, object>? revisionDictionary, out string? guid, string? parent = null)
        {
            guid = null;
            bool result = true;

            try
            {
                if (string.IsNullOrWhiteSpace(revisionNumber))
                {
                    const int gdKey354 = 353;
                    var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                    var text = PlantToolResources.Resources.PlantToolsResources.Msg_EmptyVersionRevisionNumber;
                    GenericDialog.ShowError(gdKey354, title, text); // Missing version data!? Aborting.
                    Log.Error(PlantToolResources.Resources.PlantToolsResources.Msg_EmptyVersionRevisionNumber);
                    result = false;
                }
                else
                {
                    // Configured columns missing from the database are added before the record is
                    // built, so every configured field can be written.
                    EnsureRevisionFieldColumns();

                    var resultList = new List<DbCommand>();

                    // A new braces-format GUID identifies the record and is returned through guid;
                    // guid stays null when validation fails.
                    guid = Guid.NewGuid().ToString("B");
                    // dateTime is stored as UTC round-trip text, and an Unspecified kind is
                    // treated as local time.
                    var timestamp = dateTime.ToUniversalTime().ToString("o");
                    // Records of type Revision are stored without a parent; other types keep the
                    // given parent GUID.
                    if (revisionType == RevisionTypes.Revision)
                    {
                        parent = null;
                    }
                    resultList.AddRange(AddDrawingRevisionRecordCommand(pnpDrawingGuid, drawingName, projectType, RevisonTypesExtension.Name(revisionType), revisionNumber, revisionUser, description, timestamp, revisionDictionary, guid, parent));

                    DbProcessor.ExecuteNonQueryTransaction(resultList);
                }

                return result;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Aktualisiert die Revisionsdaten.
        /// </summary>
        /// <param name="guid">GUID des zu aktualisierenden Revisionsdatensatzes.</param>
        /// <param name="row">Aktualisierter Datensatz der Revisionsdaten.</param>
        public bool UpdateDrawingRevisionData(string guid, DataRow row)
        {
            bool result = true;

            try
            {
                if (row == null)
                {
                    result = false;
                }
                else if (!DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    result = false;
                }
                else
                {
                    EnsureRevisionFieldColumns();

                    // Nur die physisch vorhandenen Spalten verwenden.
                    var schema = CreateDefaultRevisionsTable(true);

                    // add new record
                    var @record = schema.NewRow();
                    // Every physical configured column is written. Values are taken from row by
                    // column name, and columns the row lacks are set to DBNull, so a partial row
                    // clears the fields it does not carry.
                    foreach (DataColumn column in schema.Columns)
                    {
                        object body = row.Table.Columns.Contains(column.ColumnName) ? row[column.ColumnName] : DBNull.Value;
                        RevisionFieldsProperty revisionFieldsProperty = SettingsManager.Instance.RevisionFields[column.ColumnName];
                        // Date/time properties are normalised to UTC text, and a blank result
                        // becomes DBNull.
                        if (revisionFieldsProperty != null && revisionFieldsProperty.IsDateTimeType && body != null && body != DBNull.Value)
                        {
                            var dateTimeUtc = ToUtcStorageString(body);
                            body = !string.IsNullOrWhiteSpace(dateTimeUtc) ? dateTimeUtc : DBNull.Value;
                        }
                        @record[column.ColumnName] = body;
                    }
                    schema.Rows.Add(@record);

                    // define update query
                    var updateQuery = new StringBuilder();
                    var paramIdentifiers = new List<string>();
                    updateQuery.Append($"UPDATE {DbProcessor.DecorateNameForSqlQuery(schema.TableName)} SET ");

                    var columnCount = schema.Columns.Count;
                    for (var i = 0; i < columnCount; i++)
                    {
                        var paramIdentifier = $"@p{i}";
                        var fieldName = DbProcessor.DecorateNameForSqlQuery(schema.Columns[i].ColumnName);

                        if (i == columnCount - 1)
                        {
                            updateQuery.Append($"{fieldName} = {paramIdentifier}");
                        }
                        else
                        {
                            updateQuery.Append($"{fieldName} = {paramIdentifier}, ");
                        }

                        paramIdentifiers.Add(paramIdentifier);
                    }

                    var recordGuidColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.Guid);

                    // Every record with the given record GUID is updated; no other condition
                    // applies.
                    updateQuery.Append($" WHERE ({DbProcessor.DecorateNameForSqlQuery(recordGuidColumn)} = '{EscapeQueryValue(guid)}')");
                    var updateStatement = updateQuery.ToString();

                    DbProcessor.ExecuteSql(schema, updateStatement, paramIdentifiers);
                }

                return result;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Aktualisiert den Zeichnungsnamen (Reportname) aller Revisionsdatensätze einer Zeichnung.
        /// </summary>
        /// <param name="pnpDrawingGuid">GUID der Zeichnung, deren Revisionsdaten aktualisiert werden sollen.</param>
        /// <param name="newDrawingName">Neuer Zeichnungsname.</param>
        public bool UpdateDrawingRevisionsName(string pnpDrawingGuid, string newDrawingName)
        {
            try
            {
                // Blank inputs return false without touching the database.
                if (string.IsNullOrWhiteSpace(pnpDrawingGuid) || string.IsNullOrWhiteSpace(newDrawingName))
                {
                    return false;
                }

                // Revisions Datenbank laden
                LoadRevisionsDatabase();

                if (!DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    return false;
                }

                var columnNameReportName = GetRevisionsTableColumnKey(RevisionsTableColumns.RcfName);
                var columnNamePnPDrawingGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.PnPDrawingGuid);

                // SQL Anweisung
                var sqlQuery = $"UPDATE {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)} SET {DbProcessor.DecorateNameForSqlQuery(columnNameReportName)} = '{newDrawingName.Replace("'", "''")}' WHERE {DbProcessor.DecorateNameForSqlQuery(columnNamePnPDrawingGuid)} = '{EscapeQueryValue(pnpDrawingGuid)}'";

                // Renames every record of the drawing. Errors are logged and reported as false,
                // not thrown.
                DbProcessor.ExecuteSql(sqlQuery);
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                return false;
            }
        }

        /// <summary>
        /// Liefert den String-Wert einer Spalte eines Datensatzes der Revisionsdatenbank.
        /// Fehlt die Spalte oder besitzt sie den Wert DBNull, wird ein leerer String zurückgeliefert.
        /// </summary>
        private static string GetRowStringValue(DataRow row, string? columnName)
        {
            // A missing row, name or column yields empty text, and so does DBNull.
            if (row == null || string.IsNullOrEmpty(columnName) || !row.Table.Columns.Contains(columnName))
            {
                return string.Empty;
            }

            var value = row[columnName];
            return value != null && value != DBNull.Value ? value.ToString() ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// Aktualisiert einen Revisionsdatensatz der ReportRevisions, Identifikation erfolgt über
        /// die im Datensatz gelieferte Datensatz GUID.
        /// </summary>
        public bool UpdateReportRevisionData(DataRow row)
        {
            bool result = true;

            try
            {
                if (row == null)
                {
                    result = false;
                }
                else if (!DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    result = false;
                }
                else
                {
                    // Die zu aktualisierenden Spalten müssen am Schema vorhanden sein.
                    EnsureRevisionFieldColumns();

                    var schema = CreateDefaultRevisionsTable(true);

                    var @record = schema.NewRow();
                    // Same value copy as in UpdateDrawingRevisionData: columns missing from row
                    // are cleared to DBNull, and date/time values become UTC text.
                    foreach (DataColumn column in schema.Columns)
                    {
                        object body = row.Table.Columns.Contains(column.ColumnName) ? row[column.ColumnName] : DBNull.Value;
                        var revisionFieldsProperty = SettingsManager.Instance.RevisionFields[column.ColumnName];
                        if (revisionFieldsProperty != null && revisionFieldsProperty.IsDateTimeType && body != null && body != DBNull.Value)
                        {
                            var dateTimeUtc = ToUtcStorageString(body);
                            body = !string.IsNullOrWhiteSpace(dateTimeUtc) ? dateTimeUtc : DBNull.Value;
                        }
                        @record[column.ColumnName] = body;
                    }
                    schema.Rows.Add(@record);

                    // define update query
                    var updateQuery = new StringBuilder();
                    var paramIdentifiers = new List<string>();
                    updateQuery.Append($"UPDATE {DbProcessor.DecorateNameForSqlQuery(schema.TableName)} SET ");

                    var columnCount = schema.Columns.Count;
                    for (var i = 0; i < columnCount; i++)
                    {
                        var paramIdentifier = $"@p{i}";
                        var fieldName = DbProcessor.DecorateNameForSqlQuery(schema.Columns[i].ColumnName);

                        updateQuery.Append(i == columnCount - 1 ? $"{fieldName} = {paramIdentifier}" : $"{fieldName} = {paramIdentifier}, ");

                        paramIdentifiers.Add(paramIdentifier);
                    }

                    var recordGuidColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.Guid);
                    var recordGuidValue = GetRowStringValue(row, recordGuidColumn);

                    // The record GUID is taken from the row itself; when present, it alone selects
                    // the record.
                    if (!string.IsNullOrWhiteSpace(recordGuidValue))
                    {
                        updateQuery.Append($" WHERE ({DbProcessor.DecorateNameForSqlQuery(recordGuidColumn)} = '{recordGuidValue.Replace("'", "''")}')");
                    }
                    else
                    {
                        // Fallback für Revisionsdaten ohne Datensatz GUID
                        var nameColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.RcfName);
                        var revisionTypeColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionType);
                        var revisionNumberColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionNumber);
                        var pnpDrawingGuidColumn = GetRevisionsTableColumnKey(RevisionsTableColumns.PnPDrawingGuid);

                        var nameValue = GetRowStringValue(row, nameColumn).Replace("'", "''");
                        var revisionTypeValue = GetRowStringValue(row, revisionTypeColumn).Replace("'", "''");
                        var revisionNumberValue = GetRowStringValue(row, revisionNumberColumn).Replace("'", "''");
                        var pnpDrawingGuidValue = GetRowStringValue(row, pnpDrawingGuidColumn);

                        // The fallback matches report name, type and number, plus the drawing
                        // GUID, or NULL or empty when the GUID is blank. A row with name P1, type
                        // Version, number 2 and no GUID therefore updates every matching record
                        // that has no drawing GUID.
                        updateQuery.Append($" WHERE ({DbProcessor.DecorateNameForSqlQuery(nameColumn)} = '{nameValue}')");
                        updateQuery.Append($" AND ({DbProcessor.DecorateNameForSqlQuery(revisionTypeColumn)} = '{revisionTypeValue}')");
                        updateQuery.Append($" AND ({DbProcessor.DecorateNameForSqlQuery(revisionNumberColumn)} = '{revisionNumberValue}')");

                        if (string.IsNullOrWhiteSpace(pnpDrawingGuidValue))
                        {
                            updateQuery.Append($" AND ({DbProcessor.DecorateNameForSqlQuery(pnpDrawingGuidColumn)} IS NULL OR {DbProcessor.DecorateNameForSqlQuery(pnpDrawingGuidColumn)} = '')");
                        }
                        else
                        {
                            updateQuery.Append($" AND ({DbProcessor.DecorateNameForSqlQuery(pnpDrawingGuidColumn)} = '{pnpDrawingGuidValue.Replace("'", "''")}')");
                        }
                    }

                    DbProcessor.ExecuteSql(schema, updateQuery.ToString(), paramIdentifiers);
                }

                return result;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Gibt die Revisionsdaten zu der angegebenen Zeichnung (pnpDrawingGuid) zurück.
        /// </summary>
        /// <param name="pnpDrawingGuid">GUID der Zeichnung</param>
        /// <returns>Revisionsdaten</returns>
        public DataTable GetDrawingRevisionData(string pnpDrawingGuid)
        {
            // Starts as an empty table, which is returned when ReportRevisions is missing or no
            // properties are configured.
            var dt = new DataTable();

            try
            {
                if (DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    var columnNameRecordGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.Guid);
                    // The record GUID is selected first and then the configured columns without
                    // it, so it appears only once.
                    var query = $"SELECT {DbProcessor.DecorateNameForSqlQuery(columnNameRecordGuid)}";
                    query = $"{query}, {GetSelectColumns(columnNameRecordGuid)}";
                    query = $"{query} FROM {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)}";

                    var columnNamePnPDrawingGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.PnPDrawingGuid);
                    query = $"{query} WHERE ({DbProcessor.DecorateNameForSqlQuery(columnNamePnPDrawingGuid)} = '{EscapeQueryValue(pnpDrawingGuid)}')";
                    var queryDataTable = DbProcessor.GetData(query);

                    // Only configured properties found in the result are copied, in configuration
                    // order. Date/time values become local text in the current culture.
                    var revisionFields = SettingsManager.Instance.RevisionFields;
                    if (queryDataTable != null && revisionFields != null && revisionFields.HasProperties)
                    {
                        dt = new DataTable();
                        foreach (var revisionFieldsProperty in revisionFields.Properties)
                        {
                            CopyDrawingRevisionDataColumn(queryDataTable, dt, revisionFieldsProperty.Name, revisionFieldsProperty.IsDateTimeType);
                        }
                    }
                }
                return dt;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Gibt die Revisionsdaten zu dem angegebenen Report zurück.
        /// </summary>
        /// <param name="reportName">Name des Reports</param>
        /// <returns>Revisionsdaten</returns>
        public DataTable GetReportRevisionData(string reportName)
        {
            // Starts as null, so a missing ReportRevisions table or an empty configuration gives
            // null instead of an empty table.
            DataTable dt = null;

            try
            {
                if (DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    var columnNameRecordGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.Guid);
                    var query = $"SELECT {DbProcessor.DecorateNameForSqlQuery(columnNameRecordGuid)}";
                    query = $"{query}, {GetSelectColumns(columnNameRecordGuid)}";
                    query = $"{query} FROM {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)}";

                    var columnNameReportName = GetRevisionsTableColumnKey(RevisionsTableColumns.RcfName);
                    // All records of the report are returned, whatever drawing they belong to.
                    query = $"{query} WHERE ({DbProcessor.DecorateNameForSqlQuery(columnNameReportName)} = '{EscapeQueryValue(reportName)}')";
                    var queryDataTable = DbProcessor.GetData(query);

                    var revisionFields = SettingsManager.Instance.RevisionFields;
                    if (queryDataTable != null && revisionFields != null && revisionFields.HasProperties)
                    {
                        dt = new DataTable();
                        foreach (var revisionFieldsProperty in revisionFields.Properties)
                        {
                            CopyDrawingRevisionDataColumn(queryDataTable, dt, revisionFieldsProperty.Name, revisionFieldsProperty.IsDateTimeType);
                        }
                    }
                }
                return dt;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Liefert die Namen aller in ReportRevisions befindlichen Reports.
        /// </summary>
        public List<string> GetReportNamesWithRevisions()
        {
            var reports = new List<string>();

            try
            {
                if (DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    var columnNameReportName = GetRevisionsTableColumnKey(RevisionsTableColumns.RcfName);
                    var query = $"SELECT DISTINCT {DbProcessor.DecorateNameForSqlQuery(columnNameReportName)}";
                    query = $"{query} FROM {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)}";

                    var queryDataTable = DbProcessor.GetData(query);

                    if (queryDataTable != null)
                    {
                        foreach (DataRow row in queryDataTable.Rows)
                        {
                            var value = row[0];
                            // NULL and blank names are left out of the list.
                            if (value == null || value == DBNull.Value)
                            {
                                continue;
                            }

                            var name = value.ToString();
                            if (!string.IsNullOrWhiteSpace(name))
                            {
                                reports.Add(name);
                            }
                        }
                    }
                }

                return reports;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Liefert die unterschiedlichen Entitäts GUIDs aller zum Report abgespeicherten Revisionen.
        /// </summary>
        public List<string> GetReportEntityGuids(string reportName)
        {
            var guids = new List<string>();

            try
            {
                if (DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    var columnNameReportName = GetRevisionsTableColumnKey(RevisionsTableColumns.RcfName);
                    var columnNameEntityGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.PnPDrawingGuid);
                    var safeReportName = (reportName ?? string.Empty).Replace("'", "''");

                    var query = $"SELECT DISTINCT {DbProcessor.DecorateNameForSqlQuery(columnNameEntityGuid)}";
                    query = $"{query} FROM {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)}";
                    query = $"{query} WHERE ({DbProcessor.DecorateNameForSqlQuery(columnNameReportName)} = '{safeReportName}')";

                    var queryDataTable = DbProcessor.GetData(query);

                    if (queryDataTable != null)
                    {
                        foreach (DataRow row in queryDataTable.Rows)
                        {
                            var value = row[0];
                            // NULL GUIDs come back as empty text, so a stored NULL and a stored
                            // empty value both appear as empty strings.
                            guids.Add(value == null || value == DBNull.Value ? string.Empty : value.ToString());
                        }
                    }
                }

                return guids;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Gibt die Revisionsdaten zu dem angegebenen Report und der angegebenen
        /// Liste von Entitäts GUIDs zurück.
        /// </summary>
        /// <param name="reportName">Name des Reports</param>
        /// <param name="pnpDrawingGuids">Liste von Entitäts GUIDs</param>
        /// <returns>Revisionsdaten der Einträge des angegebenen Reports.</returns>
        public DataTable GetReportRevisionData(string reportName, IList<string> pnpDrawingGuids)
        {
            // Date/time columns come back as local text, not as DateTime values.
            return GetReportRevisionData(reportName, pnpDrawingGuids, false);
        }

        /// <summary>
        /// Gibt die Revisionsdaten zu dem angegebenen Report und der angegebenen
        /// Liste von Entitäts GUIDs zurück. Bei dateTimeAsRealType werden die DateTime Spalten
        /// als DateTime Type (Lokalzeit) geliefert.
        /// </summary>
        /// <param name="reportName">Name des Reports</param>
        /// <param name="pnpDrawingGuids">Liste von Entitäts GUIDs</param>
        /// <returns>Revisionsdaten der Einträge des angegebenen Reports.</returns>
        public DataTable GetReportRevisionData(string reportName, IList<string> pnpDrawingGuids, Boolean dateTimeAsRealType)
        {
            DataTable dt = null;

            try
            {
                if (DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    var columnNameRecordGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.Guid);
                    var columnNameReportName = GetRevisionsTableColumnKey(RevisionsTableColumns.RcfName);
                    var columnNameEntityGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.PnPDrawingGuid);

                    var query = $"SELECT {DbProcessor.DecorateNameForSqlQuery(columnNameRecordGuid)}";
                    query = $"{query}, {GetSelectColumns(columnNameRecordGuid)}";
                    query = $"{query} FROM {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)}";

                    var safeReportName = (reportName ?? string.Empty).Replace("'", "''");
                    query = $"{query} WHERE ({DbProcessor.DecorateNameForSqlQuery(columnNameReportName)} = '{safeReportName}')";

                    var safeNameEntityGuid = DbProcessor.DecorateNameForSqlQuery(columnNameEntityGuid);
                    var pnpTableConditions = new List<string>();
                    if (pnpDrawingGuids != null)
                    {
                        foreach (var pnpDrawingGuid in pnpDrawingGuids)
                        {
                            // ein Report Entwurf muss nicht zwangsläufig an eine PnP Zeichnung gebunden sein
                            if (string.IsNullOrEmpty(pnpDrawingGuid))
                            {
                                pnpTableConditions.Add($"({safeNameEntityGuid} IS NULL OR {safeNameEntityGuid} = '')");
                                continue;
                            }
                            // ansonsten wird eine konkrete PnP Zeichnung überprüft
                            pnpTableConditions.Add($"{safeNameEntityGuid} = '{pnpDrawingGuid.Replace("'", "''")}'");
                        }
                    }

                    // Without GUIDs, from a null or empty list, no entity condition is added and
                    // every record of the report is returned. With the GUIDs {A} and an empty one,
                    // the filter becomes AND (X = '{A}' OR (X IS NULL OR X = '')).
                    if (pnpTableConditions.Count > 0)
                    {
                        query = $"{query} AND ({string.Join(" OR ", pnpTableConditions)})";
                    }

                    var queryDataTable = DbProcessor.GetData(query);

                    var revisionFields = SettingsManager.Instance.RevisionFields;
                    if (queryDataTable != null && revisionFields != null && revisionFields.HasProperties)
                    {
                        dt = new DataTable();
                        foreach (var revisionFieldsProperty in revisionFields.Properties)
                        {
                            // toUniversalTime stays false, so date/time values are local: text in
                            // the current culture, or DateTime values when dateTimeAsRealType is
                            // set.
                            CopyDrawingRevisionDataColumn(queryDataTable, dt, revisionFieldsProperty.Name, revisionFieldsProperty.IsDateTimeType, false, dateTimeAsRealType);
                        }
                    }
                }
                return dt;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Copies one named column from source into destination, row by row. Rows are matched by
        /// index, so repeated calls over the same source line up into complete records, and the
        /// destination is padded with empty rows up to the source's row count. Date/time values
        /// come out as round-trip UTC text, local text in the current culture, or DateTime values.
        /// A column missing from source is skipped.
        /// </summary>
        private void CopyDrawingRevisionDataColumn(DataTable source, DataTable destination, string columnName, Boolean isDateTimeType = false, Boolean toUniversalTime = false, Boolean dateTimeAsRealType = false)
        {
            try
            {
                if (source.Columns.Contains(columnName))
                {
                    var sourceCol = source.Columns[columnName];
                    if (!destination.Columns.Contains(columnName))
                    {
                        // keep columnName/DataType types
                        var type = isDateTimeType & dateTimeAsRealType ? typeof(DateTime) : sourceCol.DataType;
                        destination.Columns.Add(new DataColumn(sourceCol.ColumnName, type));
                    }
                    // Only pads; a destination that already has more rows keeps them.
                    while (destination.Rows.Count < source.Rows.Count)
                    {
                        destination.Rows.Add(destination.NewRow());
                    }
                    for (int i = 0; i < source.Rows.Count; i++)
                    {
                        var value = source.Rows[i][columnName];
                        if (isDateTimeType)
                        {
                            // DateTime Werte werden aus dem global einheitlichen Speicherformat
                            // (ISO-8601, in UTC) gelesen.
                            DateTime? dateTime = null;
                            if (value != null && value != DBNull.Value)
                            {
                                var txt = value.ToString();
                                if (!string.IsNullOrWhiteSpace(txt))
                                {
                                    // Parsing assumes stored UTC ISO-8601 text; e.g.
                                    // "2024-01-01T10:00:00.0000000Z" becomes 11:00 local time at UTC+1.
                                    // An unparsable value is kept as it is, or left empty where a
                                    // real DateTime is asked for.
                                    if (DateTime.TryParse(txt, out var utcDateTime))
                                    {
                                        // TryParse turns Z-suffixed text into local time;
                                        // ToUniversalTime converts it back for UTC output.
                                        dateTime = toUniversalTime ? utcDateTime.ToUniversalTime() : utcDateTime.ToLocalTime();
                                    }
                                }
                            }
                            if (dateTimeAsRealType)
                            {
                                value = dateTime.HasValue ? dateTime.Value : DBNull.Value;
                            }
                            else if (dateTime.HasValue)
                            {
                                // UTC output uses the round-trip form, and local output uses the
                                // general G pattern of the current culture.
                                value = toUniversalTime ? dateTime.Value.ToString("o") : dateTime.Value.ToString("G", System.Globalization.CultureInfo.CurrentCulture);
                            }
                        }
                        destination.Rows[i][columnName] = value;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Gibt die aktuellste Revision des angegebenen Typs zu der angegebenen Zeichnung zurück.
        /// </summary>
        /// <param name="guid">[ref] Bei CreateNew die übergeordnete GUID; liefert die GUID des gefundenen Revisionsdatensatzes.</param>
        /// <param name="versionsType">Revisionstyp</param>
        /// <param name="pnpDrawingGuid">GUID der Zeichnung</param>
        /// <returns>Die Revisionsnummer der aktuellsten Revision.</returns>
        public string GetHighestDrawingRevisionOrVersion(RevisionTypes versionsType, string pnpDrawingGuid, ref string guid)
        {
            string result = null;

            try
            {
                var columnNameRevisionType = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionType);
                var columnNameRevisionNumber = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionNumber);
                var columnNameRevisionDateTime = GetRevisionsTableColumnKey(RevisionsTableColumns.DateTime);
                var columnNameRevisionRecordGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.Guid);
                var columnNameRevisionPnPDrawingGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.PnPDrawingGuid);
                var columnNameParentGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.ParentGuid);

                // Remembers whether a GUID was passed in, because guid is overwritten below and
                // the fallback depends on the value the caller gave.
                var guidNotEmpty = !string.IsNullOrEmpty(guid);

                if (DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    var typeAndPnPDrawingGuidCondition = $"({DbProcessor.DecorateNameForSqlQuery(columnNameRevisionType)} = '{RevisonTypesExtension.Name(versionsType)}') and ({DbProcessor.DecorateNameForSqlQuery(columnNameRevisionPnPDrawingGuid)} = '{EscapeQueryValue(pnpDrawingGuid)}')";
                    // For type Revision, a given GUID limits the search to records whose parent is
                    // that GUID.
                    if (versionsType == RevisionTypes.Revision && !string.IsNullOrEmpty(guid))
                    {
                        typeAndPnPDrawingGuidCondition += $" and ({DbProcessor.DecorateNameForSqlQuery(columnNameParentGuid)} = '{EscapeQueryValue(guid)}')";
                    }
                    // Selects the records whose timestamp equals the maximum within the same
                    // condition. The maximum is taken over stored text, and ISO-8601 UTC strings
                    // of the same form sort in time order, so a value ending T09:00 and Z sorts
                    // after one ending T08:59 and Z on the same day.
                    var query = $"SELECT {DbProcessor.DecorateNameForSqlQuery(columnNameRevisionRecordGuid)}, {GetSelectColumns(columnNameRevisionRecordGuid)} FROM {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)} WHERE {typeAndPnPDrawingGuidCondition} and {DbProcessor.DecorateNameForSqlQuery(columnNameRevisionDateTime)} = (SELECT MAX({DbProcessor.DecorateNameForSqlQuery(columnNameRevisionDateTime)}) FROM {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)} WHERE {typeAndPnPDrawingGuidCondition})";
                    try
                    {
                        var table = DbProcessor.GetData(query);
                        // When several records share the latest timestamp, the first row returned
                        // is used.
                        if (table.Rows.Count > 0)
                        {
                            var row = table.Rows[0];
                            var recordGuid = row[RevisionsTableColumns.Guid.Name()];
                            if (recordGuid != null && recordGuid != DBNull.Value)
                            {
                                // guid is replaced by the found record's GUID; a NULL GUID value
                                // keeps the caller's value.
                                guid = recordGuid.ToString();
                            }
                            result = row[columnNameRevisionNumber].ToString();
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error($"The highest {RevisonTypesExtension.Name(versionsType)} of <{pnpDrawingGuid}> could not be read: {e.Message}", e);
                        // A failed read clears guid and leaves the result null.
                        guid = null;
                    }

                    // When a GUID was given but nothing was found, the search runs once more with
                    // guid cleared, which drops the parent filter for type Revision. The nested
                    // call starts with an empty guid, so it does not recurse again.
                    if (guidNotEmpty && string.IsNullOrWhiteSpace(result))
                    {
                        guid = null;
                        try
                        {
                            result = GetHighestDrawingRevisionOrVersion(versionsType, pnpDrawingGuid, ref guid);
                        }
                        catch (Exception)
                        {
                            guid = null;
                        }
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Gibt die aktuellste Revision zu der angegebenen Zeichnung zurück.
        /// </summary>
        /// <param name="pnpDrawingGuid">GUID der Zeichnung</param>
        /// <param name="getType">true: Revisionstyp statt Revisionsnummer liefern.</param>
        /// <returns>Revisionsnummer bzw. Revisionstyp der aktuellsten Revision der Zeichnung.</returns>
        public string GetHighestDrawingRevisionOrVersion(string pnpDrawingGuid, bool getType = false)
        {
            string result = null;

            try
            {
                var columnNameRevisionNumber = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionNumber);
                var columnNameRevisionType = GetRevisionsTableColumnKey(RevisionsTableColumns.VersionType);
                var columnNameRevisionDateTime = GetRevisionsTableColumnKey(RevisionsTableColumns.DateTime);
                var columnNameRevisionPnPDrawingGuid = GetRevisionsTableColumnKey(RevisionsTableColumns.PnPDrawingGuid);

                if (DbProcessor.TableOrViewExists(RevisionsTableName))
                {
                    // Considers every revision type of the drawing; getType picks the type column
                    // instead of the number.
                    var highestRevWherePnPDrawingGuidCondition = $"({DbProcessor.DecorateNameForSqlQuery(columnNameRevisionPnPDrawingGuid)} = '{EscapeQueryValue(pnpDrawingGuid)}')";
                    var highestRevWhere = $"SELECT {GetSelectColumns()} FROM {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)} WHERE {highestRevWherePnPDrawingGuidCondition} and {DbProcessor.DecorateNameForSqlQuery(columnNameRevisionDateTime)} = (SELECT MAX({DbProcessor.DecorateNameForSqlQuery(columnNameRevisionDateTime)}) FROM {DbProcessor.DecorateNameForSqlQuery(RevisionsTableName)} WHERE {highestRevWherePnPDrawingGuidCondition})";

                    DataTable dt = DbProcessor.GetData(highestRevWhere);
                    if (dt.Rows.Count > 0)
                    {
                        // When several records share the latest timestamp, the first row decides.
                        result = dt.Rows[0][getType ? columnNameRevisionType : columnNameRevisionNumber].ToString();
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Close database connection.
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                DbProcessor.CloseConnection();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Saves the pre print configuration to the file.
        /// </summary>
        public void SavePrePrintSettings()
        {
            // Lebt die Settings-Datei im ZIP-Archiv des Projekts, muss dieses zum Schreiben geöffnet sein.
            bool closeZipFileAfterWrite = false;
            try
            {
                // In the zip case the archive is opened for writing if it is not open yet. When
                // that fails, the save is skipped with a warning and nothing is thrown.
                if (SettingsFileIsInProjectZip())
                {
                    if (!SettingsManager.Instance.IsZipFileOpened)
                    {
                        if (!SettingsManager.Instance.OpenZipFile(true))
                        {
                            Log.Warn($"Skipping save of PrePrint settings to zip - zip not available for checkout (collaboration project, read-only). ({_prePrintSettingsFilePath})");
                            return;
                        }
                        // Remembered so that finally closes only an archive this method opened and
                        // leaves one opened elsewhere open.
                        closeZipFileAfterWrite = true;
                    }
                    var zipManager = new PTZipFileManager(_projectFolderPath);
                    // Zip content is reported as modified only when the write reports success.
                    if (zipManager.WriteXmlToZip(_prePrintSettingsFilePath, _prePrintSettings))
                    {
                        SettingsManager.Instance.NotifyZipContentModified();
                    }
                }
                else
                {
                    // In the file case, a missing target folder is created before writing.
                    var dir = Path.GetDirectoryName(_prePrintSettingsFilePath);
                    if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    PrePrintSettings.SaveToXml(_prePrintSettingsFilePath, _prePrintSettings);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
            finally
            {
                if (closeZipFileAfterWrite)
                {
                    SettingsManager.Instance.CloseZipFile();
                }
            }
        }

        /// <summary>
        /// Gibt die Namen aller konfigurierten Revisions Tabellenspalten zurück.
        /// </summary>
        /// <returns>Alle in RevisionFields definierten Spaltennamen.</returns>
        public List<string> GetRevisionTableColumnNames()
        {
            try
            {
                // Returns every configured name, hidden ones included, regardless of which columns
                // exist in the database.
                return RevisionFields.Properties.Select(o => o.Name).ToList();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;

            }
        }
        #endregion Database Helpers

    }
}
