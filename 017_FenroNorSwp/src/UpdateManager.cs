/*
 * Drives a two-step software update: a check request to the update server, then a download of the
 * version the license supports, and finally running the downloaded installer through a generated
 * batch file. Each step builds a request, passes the operation a clone of the connection settings
 * and starts an asynchronous operation. The operation's started, completed, failed, canceled and
 * progress events store the response or error and move the State value. Each State change raises
 * StateChangedEvent, and the status bar and UpdateForm read the result back through the two
 * description methods. Download does nothing until a check has found a license-supported new
 * version, and Install acts only in the DownloadCompleted state. ProductNameConverter maps stored
 * product names to the names sent to the server and back to local file names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.Swp
{
    /// <summary>
    /// Holds one update cycle at a time: starting a check, or cancelling, clears the previous
    /// responses, errors and downloaded file through CleanUp. Dispose releases only the form.
    /// </summary>
    public sealed class UpdateManager : IDisposable
    {
        /// <summary>
        /// Current Operation
        /// </summary>
        Operation _currentOperation;

        /// <summary>
        /// The reponse to the check update operation
        /// </summary>
        CheckUpdateServerResponse _checkUpdateServerResponse;

        /// <summary>
        /// Check update error (if happened)
        /// </summary>
        SwpException _checkUpdateError;

        /// <summary>
        /// download response (if no error happened)
        /// </summary>
        DownloadServerResponse _downloadServerResponse;

        /// <summary>
        /// Download error (id happened)
        /// </summary>
        SwpException _downloadError;

        ///Form
        UpdateForm _updateForm;

        #region private members to setup the class
        /// <summary>
        /// Fixed at construction; it selects the plugin wording of the download-completed message
        /// and is exposed through IsPluginUpdater.
        /// </summary>
        private readonly bool _isPluginUpdater;

        /// <summary>
        /// URL Server
        /// </summary>
        private readonly string _serverURL;

        /// <summary>
        /// Serial number
        /// </summary>
        private string _serialNumber;

        /// <summary>
        /// Product name
        /// </summary>
        private readonly string _productName;

        /// <summary>
        /// Current Version
        /// </summary>
        private readonly System.Version _currentVersion;

        /// <summary>
        /// Progress of the current download
        /// </summary>
        private ProgressInfo _downloadProgressInfo;
        #endregion

        #region Events

        /// <summary>
        /// Event fired when the state changes
        /// </summary>
        public event StateChangedEventHandler StateChangedEvent;

        /// <summary>
        /// Event fired before the end of current application
        /// </summary>
        public event AboutToExitApplicationEventHandler AboutToExitApplicationEvent;

        /// <summary>
        /// Event raised when a new version is detected
        /// </summary>
        public event EventHandler NewVersionAvailable;

        #endregion

        #region public Properties

        /// <summary>
        /// State of the manager
        /// </summary>
        StatusCode _state = StatusCode.None;

        /// <summary>
        /// download is completed
        /// </summary>
        private bool _downloadCompleted = false;

        /// <summary>
        /// Guards _connSettings, so the property setter can replace the settings while CheckUpdate
        /// or Download takes a clone for a new operation.
        /// </summary>
        readonly object _connSettingsLocker = new object();
        #endregion


        /// <summary>
        /// Only stores the arguments; nothing is contacted until CheckUpdate runs. Null connection
        /// settings are allowed, and operations then receive null.
        /// </summary>
        public UpdateManager(string serverUrl, string serialNumber, string productName, Version currentVersion, bool isPlugin, ConnectionSettings connectionSettings)
        {
            _serverURL = serverUrl;
            _serialNumber = serialNumber;
            _productName = productName;
            _currentVersion = currentVersion;
            _isPluginUpdater = isPlugin;
            _connSettings = connectionSettings;
        }

        /// <summary>
        /// Connection settings (proxy, user-password, port, ...)
        /// </summary>
        ConnectionSettings _connSettings;

        /// <summary>
        /// Resolved through LogHelper on every access rather than cached in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Replacing the settings affects only operations started afterwards, because each
        /// operation receives a clone taken under the same lock.
        /// </summary>
        public ConnectionSettings ConnectionSettings
        {
            get
            {
                lock (_connSettingsLocker)
                {
                    return _connSettings;
                }
            }
            set
            {
                lock (_connSettingsLocker)
                {
                    _connSettings = value;
                }
            }
        }

        /// <summary>
        /// used by network licenses
        /// </summary>
        public void SetNewSerialNumber(string serialNumber)
        {
            // Read when the next check or download request is built; a request that already exists
            // keeps the string it was created with.
            _serialNumber = serialNumber;
        }

        #region Public Methods

        /// <summary>
        /// Check if there is a newer version to download
        /// </summary>
        public void CheckUpdateAndShowUpdateForm(Form owner)
        {
            // The same form instance is reused across calls until it has been disposed.
            if (_updateForm == null || _updateForm.IsDisposed)
            {
                _updateForm = new UpdateForm(this);
            }
            _updateForm.Localize();
            _updateForm.HideDisableAutomaticUpdateOption();
            // The Shown handler starts the check only once the dialog is on screen, so the form
            // can show the progress states. ShowDialog blocks until the dialog closes, and the
            // handler is then removed so later ShowUpdateForm calls do not start a check.
            _updateForm.Shown += OnUpdateForm_Shown_StartCheckUpdate;
            _updateForm.ShowDialog(owner);
            _updateForm.Shown -= OnUpdateForm_Shown_StartCheckUpdate;
        }

        public void CheckUpdate()
        {
            // Clears the previous cycle first: earlier responses and errors are dropped, a
            // downloaded installer file is deleted and State returns to None.
            CleanUp();
            // ProductName is the converted name, so the request carries the mapped product name
            // rather than the stored one.
            CheckUpdateServerRequest req = new CheckUpdateServerRequest(_serialNumber, ProductName, _currentVersion);
            ConnectionSettings connSettings = null;
            // The operation receives the value Clone returns rather than the shared field, read
            // under the lock so a concurrent setter cannot swap it mid-read.
            lock (_connSettingsLocker)
            {
                if (_connSettings != null)
                {
                    connSettings = _connSettings.Clone();
                }
            }
            CheckUpdateOperation checkOp = new CheckUpdateOperation(_serverURL, connSettings);
            // Recorded before Start so Cancel can reach the operation while it runs.
            _currentOperation = checkOp;
            checkOp.OperationStarted += OnCheckUpdateOperationStarted;
            checkOp.OperationCompleted += OnCheckUpdateOperationCompleted;
            checkOp.OperationFailed += OnCheckUpdateOperationFailed;
            checkOp.OperationCanceled += OnCheckUpdateOperationCanceled;

            _currentOperation.Start(req);
        }

        public void Download()
        {
            //Only make sense if we do have some update from check
            if (_checkUpdateServerResponse == null || _checkUpdateServerResponse.ResponseStatus != CheckUpdateResponseStatus.NewVersionLicenseSupport)
            {
                // The call returns silently unless the last check found a new version covered by
                // the license. That covers no check yet, a failed check, no new version and a
                // version without license support.
                return;
            }
            // Only download results are reset; the check response is kept because the request
            // below and the description methods still read it.
            _downloadServerResponse = null;
            _downloadError = null;
            // A fresh ProgressInfo gives the status text a value before the first progress event
            // arrives.
            _downloadProgressInfo = new ProgressInfo();
            // Requests LastVersionWithLicenseSupport rather than LastVersion, so the download
            // matches what the license covers.
            DownloadServerRequest req = new DownloadServerRequest(_serialNumber, ProductName, _currentVersion, _checkUpdateServerResponse.LastVersionWithLicenseSupport, true);
            ConnectionSettings connSettings = null;
            lock (_connSettingsLocker)
            {
                if (_connSettings != null)
                {
                    connSettings = _connSettings.Clone();
                }
            }
            DownloadOperation dowOp = new DownloadOperation(_serverURL, connSettings, ProductName);
            _currentOperation = dowOp;
            dowOp.OperationStarted += OnDownloadOperationStarted;
            dowOp.OperationCompleted += OnDownloadOperationCompleted;
            dowOp.OperationFailed += OnDownloadOperationFailed;
            dowOp.OperationCanceled += OnDownloadOperationCanceled;
            // Progress events replace _downloadProgressInfo and raise StateChangedEvent without
            // changing State.
            dowOp.OperationProgressEvent += OnDownloadOperationProgressEvent;


            _currentOperation.Start(req);
        }

        public void Cancel()
        {
            // A running operation is asked to cancel, and its canceled handler then runs CleanUp.
            // With nothing running, the state is cleared at once, which also deletes an already
            // downloaded installer.
            if (_currentOperation != null)
            {
                _currentOperation.Cancel();
            }
            else
            {
                CleanUp();
            }
        }

        /// <summary>
        /// start the installation of the downloaded command
        /// </summary>
        public void Install()
        {
            // Runs only while State is DownloadCompleted; the latched _downloadCompleted flag that
            // InstallPlugin also accepts is not enough here.
            if (State != StatusCode.DownloadCompleted)
            {
                return;
            }
            // The batch script is written before anything else; null means none of the tried file
            // names could be created, and the install is abandoned.
            string cmdPath = GetBatFilePath();
            if (cmdPath == null)
            {
                return;
            }

            //Raise event to indicate that application is about to exit
            if (AboutToExitApplicationEvent != null)
            {
                // Raised before the installer starts, because the process ends right after the
                // script is launched.
                AboutToExitApplicationEvent();
            }

            // The script receives only the installer's file name as %1 and runs in the installer's
            // directory, so its CALL and DEL resolve that name relative to it.
            ProcessStartInfo startInfo = new ProcessStartInfo(cmdPath)
            {
                Arguments = Path.GetFileName(_downloadServerResponse.FileName),
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(_downloadServerResponse.FileName), //Run bat file from same directory as the downloaded file
                CreateNoWindow = true
            };
            Process.Start(startInfo);
            // Exits with code 0 right after starting the script, which runs as a separate process
            // that is not waited for.
            Environment.Exit(0);
            //Application is about to exit, we don't need to cleanup
        }

        /// <summary>
        /// start the installation of the downloaded command
        /// </summary>
        public void InstallPlugin()
        {
            // Accepts either the current DownloadCompleted state or the latched _downloadCompleted
            // flag, which stays true after State moves on until CleanUp resets it.
            if (State != StatusCode.DownloadCompleted && !_downloadCompleted)
            {
                return;
            }
            string cmdPath = GetBatFilePath();
            if (cmdPath == null)
            {
                Log.Debug("Bat file null");
                return;
            }

            ProcessStartInfo startInfo = new ProcessStartInfo(cmdPath)
            {
                Arguments = Path.GetFileName(_downloadServerResponse.FileName),
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(_downloadServerResponse.FileName), //Run bat file from same directory as th downloaded file
                CreateNoWindow = true
            };
            // Unlike Install, no exit event is raised and the current process keeps running.
            Process.Start(startInfo);
        }


        public string GetStateDescriptionForStatusBar()
        {
            // While the update form is visible, the status bar shows nothing, since the form
            // displays its own text from GetStateDescriptionForUpdateForm.
            if (_updateForm != null && _updateForm.Visible)
            {
                return String.Empty;
            }
            switch (_state)
            {
                case StatusCode.None: return String.Empty;
                case StatusCode.CheckUpdateStarted: return PlantToolsResources.CheckingForUpdates;
                case StatusCode.CheckUpdateCompleted:
                    // Both new-version statuses report LastVersion here, while the form text names
                    // LastVersionWithLicenseSupport for the supported case. Any other response
                    // status breaks out to the empty string.
                    switch (_checkUpdateServerResponse.ResponseStatus)
                    {
                        case CheckUpdateResponseStatus.NewVersionLicenseSupport:
                        case CheckUpdateResponseStatus.NewVersionNoLicenseSupport: return String.Format(PlantToolsResources.NewVersionAvailable, _checkUpdateServerResponse.LastVersion);
                        case CheckUpdateResponseStatus.NoNewVersion: return PlantToolsResources.NoNewVersionAvailable;
                    }
                    break;
                // Only the top-level message is used here; the form version also lists inner
                // exception messages.
                case StatusCode.CheckUpdateFailed: return _checkUpdateError.Message;
                case StatusCode.DownloadStarted:
                    {
                        string progressMsg = FormatProgressInfo(_downloadProgressInfo);
                        return String.Format(PlantToolsResources.DownloadingProgress, progressMsg);
                    }
                case StatusCode.DownloadCompleted: return PlantToolsResources.DownloadCompletedShortMsg;
                case StatusCode.DownloadFailed: return _downloadError.Message;
                case StatusCode.LicenseDisabled: return PlantToolsResources.Msg_LicenseDisabled;
            }
            return String.Empty;
        }



        public void ShowUpdateForm()
        {
            // Opens the dialog without an owner; unlike CheckUpdateAndShowUpdateForm, it starts no
            // check.
            ShowUpdateForm(null);
        }
        public void ShowUpdateForm(Form owner)
        {
            if (_updateForm == null || _updateForm.IsDisposed)
            {
                _updateForm = new UpdateForm(this);
            }
            _updateForm.Localize();
            _updateForm.HideDisableAutomaticUpdateOption();
            _updateForm.ShowDialog(owner);
        }

        public void ShowUpdateFormWithDisableOption(out bool automaticUpdateDisabled)
        {
            // Shows the dialog with the option to turn off automatic updates and, once the modal
            // dialog closes, reports the user's choice through the out parameter.
            if (_updateForm == null || _updateForm.IsDisposed)
            {
                _updateForm = new UpdateForm(this);
            }
            _updateForm.Localize();
            _updateForm.ShowDisableAutomaticUpdateOption();
            _updateForm.ShowDialog();
            automaticUpdateDisabled = _updateForm.IsAutomaticUpdateDisabled();
        }

        public void ShowUpdateFormWithDisableOption(string title, out bool automaticUpdateDisabled)
        {
            // Same as the overload above, but with a caller-supplied window title set on the form
            // before it opens.
            if (_updateForm == null || _updateForm.IsDisposed)
            {
                _updateForm = new UpdateForm(this);
            }
            _updateForm.Localize();
            _updateForm.Text = title;
            _updateForm.ShowDisableAutomaticUpdateOption();
            _updateForm.ShowDialog();
            automaticUpdateDisabled = _updateForm.IsAutomaticUpdateDisabled();
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Format a progressInfo to show the user
        /// </summary>
        internal static string FormatProgressInfo(ProgressInfo progInfo)
        {
            // Both sizes go through StringUtils.FormatByteSize and are inserted into the
            // ProgressStatus_Size text, downloaded size first and total second.
            string txt;
            String sTotal = StringUtils.FormatByteSize(progInfo.TotalSize);
            String sDownloaded = StringUtils.FormatByteSize(progInfo.DownloadedSize);
            txt = string.Format(PlantToolsResources.ProgressStatus_Size, sDownloaded, sTotal);
            return txt;
        }
        #endregion

        /// <summary>
        /// Progress for the current downloading file download
        /// Useful to show to the user pogress bar
        /// </summary>
        public ProgressInfo DownloadProgressInfo
        {
            // Replaced by a new object at the start of each download and by each progress event's
            // value.
            get { return _downloadProgressInfo; }
        }

        /// <summary>
        /// State of the manager
        /// </summary>
        public StatusCode State
        {
            get
            {
                return _state;
            }
            internal set
            {
                // Assigning the current state again raises no event. Reaching DownloadCompleted
                // also latches _downloadCompleted, which only CleanUp or the internal
                // DownloadCompleted setter clears.
                if (_state != value)
                {
                    if (value == StatusCode.DownloadCompleted)
                    {
                        _downloadCompleted = true;
                    }
                    _state = value;
                    if (StateChangedEvent != null)
                    {
                        StateChangedEvent();
                    }
                }
            }
        }

        /// <summary>
        /// A latched flag that stays true after a completed download regardless of later State
        /// changes, until CleanUp resets it.
        /// </summary>
        public bool DownloadCompleted { get { return _downloadCompleted; } internal set { _downloadCompleted = value; } }

        public bool IsPluginUpdater
        {
            get
            {
                return _isPluginUpdater;
            }
        }

        public bool IsPendingUpdatePresent()
        {
            // Needs both a completed download and the server's response, because installing reads
            // the downloaded file name from that response.
            return (State == StatusCode.DownloadCompleted || _downloadCompleted) && _downloadServerResponse != null;
        }

        /// <summary>
        /// Only a license-supported new version counts; NewVersionNoLicenseSupport yields false
        /// even though a newer version exists.
        /// </summary>
        public bool IsNewVersionAvailable =>
            State == StatusCode.CheckUpdateCompleted &&
            _checkUpdateServerResponse.ResponseStatus == CheckUpdateResponseStatus.NewVersionLicenseSupport;

        public string ProductName
        {
            get
            {
                // Maps the stored name through ProductConvert on every read, so requests and
                // download paths start from the converted name.
                return ProductNameConverter.ProductConvert(_productName);
            }
        }
        internal string GetStateDescriptionForUpdateForm()
        {
            switch (_state)
            {
                case StatusCode.None: return String.Empty;
                case StatusCode.CheckUpdateStarted: return PlantToolsResources.CheckingForUpdates;
                case StatusCode.CheckUpdateCompleted:
                    switch (_checkUpdateServerResponse.ResponseStatus)
                    {
                        // The supported case names the newest licensed version, and the
                        // unsupported case names the newest version overall with its own message.
                        case CheckUpdateResponseStatus.NewVersionLicenseSupport: return String.Format(PlantToolsResources.NewVersionAvailable, _checkUpdateServerResponse.LastVersionWithLicenseSupport);
                        case CheckUpdateResponseStatus.NewVersionNoLicenseSupport: return String.Format(PlantToolsResources.NewVersionAvailableNoSupport, _checkUpdateServerResponse.LastVersion);
                        case CheckUpdateResponseStatus.NoNewVersion: return PlantToolsResources.NoNewVersionAvailable;
                    }
                    break;

                case StatusCode.CheckUpdateFailed:
                    {
                        // With an inner exception, the form lists the inner messages joined by
                        // newlines inside the CheckUpdateErrorWithDetails text; otherwise it shows
                        // the error's own message.
                        if (_checkUpdateError.InnerException != null)
                        {
                            String msg = ExceptionTraceHelper.GetExceptionMessages(_checkUpdateError.InnerException, "\n");
                            return String.Format(PlantToolsResources.CheckUpdateErrorWithDetails, msg);
                        }
                        else
                        {
                            return _checkUpdateError.Message;
                        }
                    }
                case StatusCode.DownloadStarted:
                    {
                        string progressMsg = FormatProgressInfo(_downloadProgressInfo);
                        return String.Format(PlantToolsResources.DownloadingProgress, progressMsg);
                    }
                case StatusCode.DownloadCompleted:
                    {
                        // The plugin wording is picked by the flag given to the constructor.
                        return IsPluginUpdater ? PlantToolsResources.PluginDownloadCompletedLongMsg : PlantToolsResources.DownloadCompletedLongMsg;
                    }
                case StatusCode.DownloadFailed:
                    {
                        // Same detail rule as for check failures, using the
                        // DownloadErrorWithDetails text.
                        if (_downloadError.InnerException != null)
                        {
                            String msg = ExceptionTraceHelper.GetExceptionMessages(_downloadError.InnerException, "\n");
                            return String.Format(PlantToolsResources.DownloadErrorWithDetails, msg);
                        }
                        else
                        {
                            return _downloadError.Message;
                        }
                    }
                case StatusCode.LicenseDisabled: return PlantToolsResources.Msg_LicenseDisabled;
            }
            return String.Empty;
        }

        public void Dispose()
        {
            // Releases only the form; a running operation and a downloaded file are left as they
            // are.
            if (_updateForm != null)
            {
                _updateForm.Dispose();
            }
        }

        #region private methods
        /// <summary>
        /// Returns the manager to its initial state. It deletes the downloaded installer if the
        /// file exists, and setting State to None raises StateChangedEvent unless the state was
        /// already None.
        /// </summary>
        void CleanUp()
        {
            _checkUpdateServerResponse = null;
            _checkUpdateError = null;
            _currentOperation = null;
            if (_downloadServerResponse != null)
            {
                if (File.Exists(_downloadServerResponse.FileName))
                {
                    File.Delete(_downloadServerResponse.FileName);
                }
            }
            _downloadServerResponse = null;
            _downloadError = null;
            // Clearing the latched flag means InstallPlugin and IsPendingUpdatePresent no longer
            // see a pending update.
            _downloadCompleted = false;
            State = StatusCode.None;
        }

        string GetBatFilePath()
        {
            // The script path comes from the expected download path for the product, with the
            // extension swapped for .bat; for example, Downloads\XUpdate.exe becomes
            // Downloads\XUpdate.bat.
            string downloadedFileName = GetDownloadFileName(ProductName);
            string cmdPath = Path.ChangeExtension(downloadedFileName, ".bat");
            int suffix = 0;
            // Makes up to 100 attempts: the plain .bat name first, then XUpdate.000.bat,
            // XUpdate.001.bat and so on. Each name is tried after the previous one could not be
            // opened or written.
            while (suffix < 100)
            { //Try to find an available file name for the bat file
                FileStream fs;
                try
                { //Try to create the file exclusive
                    // FileMode.Create creates or truncates the file. With the default sharing, the
                    // open fails if another process holds the file, and the loop moves to the next
                    // name.
                    fs = File.Open(cmdPath, FileMode.Create);
                }
                catch (Exception)
                {
                    fs = null;
                }
                try
                { //If we have been able to create a file, just write the bat file
                    if (fs != null)
                    {
                        // The probe handle is closed before the StreamWriter reopens the same path
                        // to write the script.
                        fs.Close();

                        // Uses the resource culture if set, otherwise the thread's UI culture.
                        // Only a name exactly equal to de is kept, so any other name, including
                        // de-DE, becomes en.
                        var languageISO = PlantToolsResources.Culture?.Name ?? Thread.CurrentThread.CurrentUICulture.Name;
                        // only support de / en
                        if (String.IsNullOrEmpty(languageISO) || languageISO != "de")
                        {
                            languageISO = "en";
                        }

                        using (StreamWriter stream = new StreamWriter(cmdPath))
                        {
                            var quotedInstallAppPath = "\"%1\"";

                            // The first line runs the installer named by %1 with the language and
                            // update switches, the second deletes the installer, and the third
                            // deletes the script itself. The %1 checks skip the first two lines
                            // when no argument is given.
                            stream.WriteLine($"IF NOT {quotedInstallAppPath} == \"\" CALL {quotedInstallAppPath} /LANG={languageISO} /updatePTs");
                            string _content = "IF NOT \"%1\" == \"\" DEL \"%1\"";
                            stream.WriteLine(_content);
                            string _content1 = "del \"" + cmdPath + "\">NUL";
                            stream.WriteLine(_content1);
                        }
                        return cmdPath;
                    }
                }
                catch (Exception ex) { Log.Error("[GetBatFilePath] - caught away ex", ex); }
                // Reached when the open failed or writing threw, which was logged; the next
                // candidate name is set before the counter advances.
                cmdPath = Path.ChangeExtension(downloadedFileName, $"{suffix:000}.bat");
                ++suffix;
            }
            // Null once all attempts fail; Install and InstallPlugin then return without running
            // anything.
            return null;
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Called when download progress
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">ProgresEventArgs<param>
        void OnDownloadOperationProgressEvent(object sender, ProgressEventArgs e)
        {
            // Progress only replaces the info and notifies listeners; State stays DownloadStarted,
            // and the status text is rebuilt from the new sizes.
            _downloadProgressInfo = e.ProgressInfo;
            if (StateChangedEvent != null)
            {
                StateChangedEvent();
            }
        }
        /// <summary>
        /// Called when update operation is started
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">ProgresEventArgs<param>
        void OnCheckUpdateOperationStarted(object sender, EventArgs e)
        {
            State = StatusCode.CheckUpdateStarted;
        }
        /// <summary>
        /// Called when update operation successfuly completed
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">ProgresEventArgs<param>
        void OnCheckUpdateOperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            // The response is stored and the operation cleared before State changes, so
            // StateChangedEvent listeners already see the result.
            _checkUpdateServerResponse = e.ServerResponse as CheckUpdateServerResponse;
            _currentOperation = null;
            State = StatusCode.CheckUpdateCompleted;
            // NewVersionAvailable is raised after StateChangedEvent, and only for a
            // license-supported new version.
            if (IsNewVersionAvailable)
            {
                if (NewVersionAvailable != null)
                {
                    NewVersionAvailable(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Called when update operation is canceled
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">ProgresEventArgs<param>
        void OnCheckUpdateOperationCanceled(object sender, EventArgs e)
        {
            // Cancelling a check resets everything, just as a fresh check would first.
            CleanUp();
        }
        /// <summary>
        /// Called when update operation failed
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">OperationFailedEventArgs<param>
        void OnCheckUpdateOperationFailed(object sender, OperationFailedEventArgs e)
        {
            // Kept so the description methods can show the failure until the next CleanUp.
            _checkUpdateError = e.Exception;
            _currentOperation = null;
            State = StatusCode.CheckUpdateFailed;
        }


        /// <summary>
        /// Called when download operation is started
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">EventArgs<param>
        void OnDownloadOperationStarted(object sender, EventArgs e)
        {
            State = StatusCode.DownloadStarted;
        }
        /// <summary>
        /// Called when download operation successfuly completed
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">ProgresEventArgs<param>
        void OnDownloadOperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            _downloadServerResponse = e.ServerResponse as DownloadServerResponse;
            _currentOperation = null;
            State = StatusCode.DownloadCompleted;
        }
        /// <summary>
        /// Called when update operation is canceled
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">EventArgs<param>
        void OnDownloadOperationCanceled(object sender, EventArgs e)
        {
            // Cancelling a download also runs CleanUp, which drops the check response, so Download
            // does nothing until a new check completes.
            CleanUp();
        }
        /// <summary>
        /// Called when update operation failed
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">OperationFailedEventArgs<param>
        void OnDownloadOperationFailed(object sender, OperationFailedEventArgs e)
        {
            // Kept for the description methods; the check response stays, so Download can be
            // called again.
            _downloadError = e.Exception;
            _currentOperation = null;
            State = StatusCode.DownloadFailed;
        }

        /// <summary>
        /// Start automatically the Check Update
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">EventArgs<param>
        private void OnUpdateForm_Shown_StartCheckUpdate(object sender, EventArgs e)
        {
            // Runs once the dialog is visible, because CheckUpdateAndShowUpdateForm subscribes it
            // only around ShowDialog.
            CheckUpdate();
        }

        #endregion

        #region Statics methods
        public static string GetDownloadFileName(String productName)
        {
            // Builds a fixed installer path under the user's local application data folder.
            // CreateDirectory creates the Downloads folder if it is missing and does nothing if it
            // exists.
            string userDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string appDirectory = Path.Combine(userDirectory, "welriria", "Downloads");
            //Create directory if it doesn't exist
            Directory.CreateDirectory(appDirectory);
            // The product name goes through ProductRestore before Update.exe is appended, which
            // undoes the conversion done by ProductName.
            String fileName = Path.Combine(appDirectory, productName.ProductRestore() + "Update.exe");
            return fileName;
        }
        #endregion
    }

    /// <summary>
    /// Holds the two-way mapping between stored product names and the names used toward the server.
    /// Two names convert to one shared name, and restoring that shared name returns the first
    /// matching key.
    /// </summary>
    public static class ProductNameConverter
    {
        public static List<string> FreeProduktNames
        {
            get => _freeProduktNames;
        }
        /// <summary>
        /// Unlike FreeProduktNames, this list can be replaced through the setter; both start with
        /// the same three names.
        /// </summary>
        public static List<string> SpecialProductNames { get => _specialProductNames; set => _specialProductNames = value; }

        public const string welririaLicenseManager = "welririaLicenseManager";
        public const string RALDERIOLicenseManager = "RALDERIOLicenseManager";
        public const string PlantLicenseManager = "PlantLicenseManager";

        private static readonly List<string> _freeProduktNames = new List<string>() { welririaLicenseManager, RALDERIOLicenseManager, PlantLicenseManager };

        private static List<string> _specialProductNames = new List<string>() { welririaLicenseManager, RALDERIOLicenseManager, PlantLicenseManager };

        /// <summary>
        /// Keys are stored names and values are converted names; both keys share one value, so the
        /// mapping is not one-to-one.
        /// </summary>
        private static readonly Dictionary<string, string> _productNameConverter = new Dictionary<string, string>()
        {
            { "welririaLicenseManager", "RALDERIOLicenseManager" },
            { "PlantLicenseManager", "RALDERIOLicenseManager" }
        };

        public static string ProductConvert(this string name)
        {
            // Names that are not keys, including already converted names, come back unchanged; a
            // null name makes ContainsKey throw.
            if (_productNameConverter != null && _productNameConverter.ContainsKey(name))
            {
                return _productNameConverter[name];
            }
            else return name;
        }

        public static string ProductRestore(this string name)
        {
            if (_productNameConverter != null && _productNameConverter.ContainsValue(name))
            {
                // The value is shared by both keys, so the result is whichever matching entry the
                // enumeration meets first; unmapped names are returned as they are.
                return _productNameConverter.FirstOrDefault(x => x.Value == name).Key;
            }
            else return name;
        }

        public static string UpdateUrl(this string url)
        {
            if (_productNameConverter != null)
            {
                string toReplace = null;
                string replacementValue = null;
                foreach (var _ in _productNameConverter)
                {
                    // Looks for a converted name as a whole path segment between slashes and stops
                    // at the first match.
                    if (url.Contains("/" + _.Value + "/"))
                    {
                        toReplace = _.Value;
                        replacementValue = _.Key;
                        break;
                    }
                }
                if (!string.IsNullOrWhiteSpace(toReplace) && !string.IsNullOrWhiteSpace(replacementValue))
                {
                    // Replace swaps every occurrence of the converted name in the URL for the key,
                    // not only the matched segment; with no match, the URL is returned unchanged.
                    return url.Replace(toReplace, replacementValue);
                }
            }

            return url;
        }
    }
}
