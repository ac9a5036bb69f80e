/*
 * Shows a dialog that lists Vault projects and downloads the chosen one into a local working
 * folder. Two factories, Create and CreateInProcess, supply the functions that list and download.
 * Once the form is shown, LoadProjectsAsync calls the listing function and splits its lines. Lines
 * of two parts become header values (server, database, enforced folder), and longer lines become
 * list rows. A double-click or OK runs OpenSelectedAsync, which downloads into "<working
 * folder>\<project name>". On success it stores the project file in ResultingProjectFilePath and
 * closes with OK. Both long steps raise OperationStarted and OperationCompleted in pairs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// Lets the user pick a project of the Vault and a local working folder, downloads the
    /// project there and gives its project file (<see cref="ResultingProjectFilePath"/>). The
    /// list and the download come from the program's cloud console (<see cref="Create"/>) or
    /// from functions of the caller (<see cref="CreateInProcess"/>).
    /// </summary>
    public class OpenVaultProjectDialog : XtraFormWithHelpButton
    {
        #region Constants

        /// <summary>
        /// Keys of the header lines "KEY||value" from the project listing; LoadProjectsAsync keeps
        /// every two-part line but reads only these three keys.
        /// </summary>
        private const string ServerHeader = "SERVER";
        private const string DatabaseHeader = "DATABASE";
        private const string EnforcedWorkingFolderHeader = "ENFORCED_WORKING_FOLDER";
        /// <summary>
        /// Subfolder of My Documents that the constructor uses as the default working folder.
        /// </summary>
        private const string DefaultWorkspaceFolderName = "Vault Projects";

        #endregion

        #region Fields

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Returns the raw listing lines, mixing header lines and project lines; a null result is
        /// read as an empty list.
        /// </summary>
        private readonly Func<Task<string[]>> _getProjects;
        /// <summary>
        /// Takes the project and the local target folder and returns the downloaded project file
        /// path; null or empty counts as a failed download.
        /// </summary>
        private readonly Func<VaultProjectItem, string, Task<string>> _download;
        /// <summary>
        /// With MultiSelect off, SelectedProject sees at most one row; HideSelection off keeps the
        /// row visibly selected while the folder box has focus.
        /// </summary>
        private readonly ListView _projectList = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false, Name = "ProjectList" };
        private readonly Label _serverLabel = new Label { AutoSize = true, Name = "Server" };
        private readonly TextBox _workspaceTextBox = new TextBox { Dock = DockStyle.Fill, Name = "Workspace" };
        private readonly Button _browseButton = new Button { Text = "...", AutoSize = true };
        /// <summary>
        /// Starts disabled and is enabled only by the list's SelectedIndexChanged handler once a
        /// project row is selected.
        /// </summary>
        private readonly Button _okButton = new Button { Text = PlantToolsResources.OKBtn, AutoSize = true, Enabled = false, Name = "OkButton" };
        /// <summary>
        /// Its DialogResult closes the form with Cancel on click, and assigning it as CancelButton
        /// also maps Esc to it.
        /// </summary>
        private readonly Button _cancelButton = new Button { Text = PlantToolsResources.CancelBtn, AutoSize = true, DialogResult = DialogResult.Cancel };

        #endregion

        #region Constructors

        private OpenVaultProjectDialog(Func<Task<string[]>> getProjects, Func<VaultProjectItem, string, Task<string>> download, Icon icon)
        {
            _getProjects = getProjects;
            _download = download;
            Text = PlantToolsResources.PPM_OpenVaultProject;
            if (icon != null)
            {
                Icon = icon;
            }
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(720, 480);
            CancelButton = _cancelButton;
            BuildLayout();
            // Default working folder; LoadProjectsAsync may replace it with an enforced folder and
            // lock it.
            _workspaceTextBox.Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), DefaultWorkspaceFolderName);
            _projectList.SelectedIndexChanged += (s, e) => _okButton.Enabled = SelectedProject != null;
            // Double-click and OK run the same download path, so both are checked by the same
            // selection and folder guard.
            _projectList.DoubleClick += async (s, e) => await OpenSelectedAsync();
            _okButton.Click += async (s, e) => await OpenSelectedAsync();
            _browseButton.Click += (s, e) => BrowseWorkspace();
            // Loading starts only after the form is visible, so the empty dialog appears first and
            // fills when the listing returns.
            Shown += async (s, e) => await LoadProjectsAsync();
        }

        #endregion

        #region Events

        /// <summary>Raised when a long operation (listing, download) starts, with its description.</summary>
        public event EventHandler<string> OperationStarted;

        /// <summary>Raised when the long operation has ended.</summary>
        public event EventHandler<string> OperationCompleted;

        #endregion

        #region Properties

        /// <summary>The project file of the downloaded project; null until one is downloaded.</summary>
        public string ResultingProjectFilePath { get; private set; }

        /// <summary>
        /// Null when nothing is selected or the row's Tag holds no VaultProjectItem; the Tag is set
        /// when rows are added in LoadProjectsAsync.
        /// </summary>
        private VaultProjectItem SelectedProject => _projectList.SelectedItems.Count > 0 ? _projectList.SelectedItems[0].Tag as VaultProjectItem : null;

        #endregion

        #region Public methods

        /// <summary>A dialog that lists and downloads through the cloud console of process <paramref name="pid"/>.</summary>
        public static OpenVaultProjectDialog Create(int pid, AutoCADVersion autoCADVersion, Icon icon)
        {
            // Every listing call first starts the console for the process and then asks it for
            // projects. ConfigureAwait(false) affects only this lambda, because LoadProjectsAsync
            // awaits it without that option and resumes on the UI thread.
            return new OpenVaultProjectDialog(
                async () =>
                {
                    await CloudCliConsole.Start(pid, autoCADVersion).ConfigureAwait(false);
                    return await CloudCliConsole.GetVaultProjects(pid).ConfigureAwait(false);
                },
                (project, folder) => CloudCliConsole.DownloadVaultProject(pid, project.ProjectName, folder, project.VaultFolderPath),
                icon);
        }

        /// <summary>A dialog that lists and downloads with the caller's functions (inside the CAD host).</summary>
        public static OpenVaultProjectDialog CreateInProcess(Func<Task<string[]>> getProjects, Func<VaultProjectItem, string, Task<string>> download, Icon icon)
        {
            // Passes the caller's functions unchanged; error handling and null results are handled
            // inside the dialog.
            return new OpenVaultProjectDialog(getProjects, download, icon);
        }

        #endregion

        #region Private methods

        private void BuildLayout()
        {
            // Column order matches the sub-item order built in LoadProjectsAsync: name,
            // description, info (shown under the last-modified header), then Vault folder.
            _projectList.Columns.Add(PlantToolsResources.PlantCloud_VaultColumn_ProjectName, 180);
            _projectList.Columns.Add(PlantToolsResources.PlantCloud_VaultColumn_ProjectDescription, 200);
            _projectList.Columns.Add(PlantToolsResources.PlantCloud_VaultColumn_LastModified, 160);
            _projectList.Columns.Add(PlantToolsResources.PlantCloud_VaultColumn_VaultFolderPath, 160);

            // The text box column takes all remaining width (100 percent), and the browse button
            // column sizes to the button.
            var workspace = new TableLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, ColumnCount = 2 };
            workspace.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            workspace.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            workspace.Controls.Add(_workspaceTextBox, 0, 0);
            workspace.Controls.Add(_browseButton, 1, 0);

            // Right-to-left flow puts the first added button, Cancel, at the right edge, with OK
            // to its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(_cancelButton);
            buttons.Controls.Add(_okButton);

            // Docked controls are laid out from the last added to the first. So the buttons take
            // the bottom edge, the folder row sits above them, the label takes the top, and the
            // list, added first, fills what is left.
            _serverLabel.Dock = DockStyle.Top;
            Controls.Add(_projectList);
            Controls.Add(_serverLabel);
            Controls.Add(workspace);
            Controls.Add(buttons);
        }

        /// <summary>Fills the list from the project lines (see <see cref="CloudCliConsole.GetVaultProjects"/>).</summary>
        private async Task LoadProjectsAsync()
        {
            string[] lines;
            // OperationCompleted is raised in the finally block, so every OperationStarted is
            // paired with it even when listing fails.
            OperationStarted?.Invoke(this, PlantToolsResources.PlantCloud_LoadingProjects);
            try
            {
                // Awaited without ConfigureAwait, so the code below resumes on the UI thread and
                // may touch the controls.
                lines = await _getProjects() ?? new string[0];
            }
            catch (Exception ex)
            {
                // A failed listing is only logged; the dialog then shows an empty list and no
                // message.
                Log.Error("Vault projects not listed", ex);
                lines = new string[0];
            }
            finally
            {
                OperationCompleted?.Invoke(this, PlantToolsResources.PlantCloud_LoadingProjects);
            }

            // When a header key appears more than once, the last line with that key wins.
            var headers = new Dictionary<string, string>();
            _projectList.Items.Clear();
            foreach (string line in lines)
            {
                // Exactly two parts make a header, e.g. "SERVER||host" stores headers["SERVER"] =
                // "host". Three-part lines are neither headers nor projects (Parse needs four) and
                // are dropped. Lines of five or more parts become projects and their extra parts
                // are ignored.
                string[] parts = line.Split(new[] { "||" }, StringSplitOptions.None);
                if (parts.Length == 2)
                {
                    headers[parts[0]] = parts[1];
                    continue;
                }
                VaultProjectItem project = VaultProjectItem.Parse(line);
                if (project != null)
                {
                    // The Tag carries the parsed item, so SelectedProject can give it back without
                    // parsing the row texts again.
                    _projectList.Items.Add(new ListViewItem(new[] { project.ProjectName, project.Description, project.Info, project.VaultFolderPath }) { Tag = project });
                }
            }
            // A missing header leaves null, which interpolates as empty, so the label reads " / "
            // when neither header is present.
            headers.TryGetValue(ServerHeader, out string server);
            headers.TryGetValue(DatabaseHeader, out string database);
            _serverLabel.Text = $"{server} / {database}";
            // A non-empty enforced folder overrides any default or chosen folder and locks both
            // the text box and the browse button; an empty value changes nothing.
            if (headers.TryGetValue(EnforcedWorkingFolderHeader, out string enforced) && !string.IsNullOrEmpty(enforced))
            {
                _workspaceTextBox.Text = enforced;
                _workspaceTextBox.ReadOnly = true;
                _browseButton.Enabled = false;
            }
        }

        private void BrowseWorkspace()
        {
            // The browser opens at the current text; cancelling it leaves the folder unchanged.
            using (var dialog = new FolderBrowserDialog { SelectedPath = _workspaceTextBox.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _workspaceTextBox.Text = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Downloads the selected project into "&lt;working folder&gt;\&lt;project name&gt;" and closes
        /// with OK when it arrived.
        /// </summary>
        private async Task OpenSelectedAsync()
        {
            VaultProjectItem project = SelectedProject;
            // Does nothing without a selected project or with a blank folder, so neither the
            // download nor the events run.
            if (project == null || string.IsNullOrWhiteSpace(_workspaceTextBox.Text))
            {
                return;
            }
            // Example: folder " C:\Work " and project "Pump" give "C:\Work\Pump"; the trim keeps
            // surrounding spaces out of the path.
            string localFolder = Path.Combine(_workspaceTextBox.Text.Trim(), project.ProjectName);
            string projectFilePath;
            // Disabling the form blocks a second OK or double-click while the download runs; the
            // finally block turns it back on.
            Enabled = false;
            OperationStarted?.Invoke(this, PlantToolsResources.PlantCloud_DownloaingPlantProject);
            try
            {
                projectFilePath = await _download(project, localFolder);
            }
            catch (Exception ex)
            {
                // A thrown download is logged and then handled like a null result, so it reaches
                // the same error message.
                Log.Error($"Vault project <{project.ProjectName}> not downloaded", ex);
                projectFilePath = null;
            }
            finally
            {
                OperationCompleted?.Invoke(this, PlantToolsResources.PlantCloud_DownloaingPlantProject);
                Enabled = true;
            }
            // On failure the error is shown and the dialog stays open, so the user can pick again
            // or cancel.
            if (string.IsNullOrEmpty(projectFilePath))
            {
                GenericDialog.ShowError(1196, this, PlantToolsResources.PPM_OpenVaultProject, PlantToolsResources.PlantCloud_Msg_LoginFailed);
                return;
            }
            // The result is set before DialogResult, so a caller that reads it after ShowDialog
            // returns OK finds the path.
            ResultingProjectFilePath = projectFilePath;
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion
    }
}
