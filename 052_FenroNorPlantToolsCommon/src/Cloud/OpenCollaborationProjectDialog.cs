/*
 * A WinForms dialog leads the user down three lists, each read through the cloud console of a
 * given process. The hubs load once the form is shown, a hub's projects load when a hub is picked,
 * and a project's Plant projects load when a project is picked. Picking higher in the chain clears
 * the lists below it, and the OK button is enabled only while a Plant project is selected.
 * LoadAsync runs each request between the two events and turns a failure into an empty list, and
 * Fill puts the result into its list.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// Lets the user pick a Plant project on the cloud: first the hub (account), then the hub's
    /// project, then the Plant project in it, each list read through the program's cloud
    /// console. The choice is in <see cref="A360HubName"/>, <see cref="A360ProjectName"/> and
    /// <see cref="DocProjectName"/>; the caller downloads it.
    /// </summary>
    public class OpenCollaborationProjectDialog : XtraFormWithHelpButton
    {
        #region Fields

        private static ILog Log => LogHelper.Log();

        private readonly int _pid;
        private readonly AutoCADVersion _autoCADVersion;
        /// <summary>
        /// With IntegralHeight off, each list fills its table cell exactly instead of shrinking to
        /// whole item rows.
        /// </summary>
        private readonly ListBox _hubList = new ListBox { Dock = DockStyle.Fill, Name = "Hubs", IntegralHeight = false };
        private readonly ListBox _projectList = new ListBox { Dock = DockStyle.Fill, Name = "Projects", IntegralHeight = false };
        private readonly ListBox _docProjectList = new ListBox { Dock = DockStyle.Fill, Name = "PlantProjects", IntegralHeight = false };
        /// <summary>
        /// Disabled until a Plant project is selected; clicking it closes the form with the OK
        /// result.
        /// </summary>
        private readonly Button _okButton = new Button { Text = PlantToolsResources.PlantCloud_CollabDialog_OpenProject, AutoSize = true, Enabled = false, Name = "OkButton", DialogResult = DialogResult.OK };
        private readonly Button _cancelButton = new Button { Text = PlantToolsResources.CancelBtn, AutoSize = true, DialogResult = DialogResult.Cancel };

        #endregion

        #region Constructors

        private OpenCollaborationProjectDialog(int pid, AutoCADVersion autoCADVersion)
        {
            _pid = pid;
            _autoCADVersion = autoCADVersion;
            Text = PlantToolsResources.PlantCloud_CollabDialog_Title;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(760, 420);
            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            BuildLayout();
            // The async handlers start on the UI thread, and the awaits in LoadAsync keep that
            // context, so Fill runs on the UI thread and may change the lists.
            _hubList.SelectedIndexChanged += async (s, e) => await OnHubSelectedAsync();
            _projectList.SelectedIndexChanged += async (s, e) => await OnProjectSelectedAsync();
            _docProjectList.SelectedIndexChanged += (s, e) => _okButton.Enabled = _docProjectList.SelectedItem != null;
            // Hubs load on Shown rather than in the constructor, so the form is already visible
            // while the console starts.
            Shown += async (s, e) => await LoadHubsAsync();
        }

        #endregion

        #region Events

        /// <summary>Raised when a list starts loading, with its description.</summary>
        public event EventHandler<string> OperationStarted;

        /// <summary>Raised when the list has loaded.</summary>
        public event EventHandler<string> OperationCompleted;

        #endregion

        #region Properties

        public string A360HubName => _hubList.SelectedItem as string;

        public string A360ProjectName => _projectList.SelectedItem as string;

        public string DocProjectName => _docProjectList.SelectedItem as string;

        #endregion

        #region Public methods

        /// <summary>A dialog that reads the lists through the cloud console of process <paramref name="pid"/>.</summary>
        public static OpenCollaborationProjectDialog Create(int pid, AutoCADVersion autoCADVersion)
        {
            return new OpenCollaborationProjectDialog(pid, autoCADVersion);
        }

        #endregion

        #region Private methods

        private void BuildLayout()
        {
            var lists = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 2 };
            for (int i = 0; i < 3; i++)
            {
                // Three equal columns; the label row takes its natural height and the list row
                // takes the rest.
                lists.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
            }
            lists.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            lists.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            lists.Controls.Add(new Label { AutoSize = true, Text = PlantToolsResources.PlantCloud_CollabDialog_SelectAccount }, 0, 0);
            lists.Controls.Add(new Label { AutoSize = true, Text = PlantToolsResources.PlantCloud_CollabDialog_SelectProject }, 1, 0);
            lists.Controls.Add(new Label { AutoSize = true, Text = PlantToolsResources.PlantCloud_PlantProjects }, 2, 0);
            lists.Controls.Add(_hubList, 0, 1);
            lists.Controls.Add(_projectList, 1, 1);
            lists.Controls.Add(_docProjectList, 2, 1);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            // With right-to-left flow the first control added sits rightmost, so OK appears to the
            // left of Cancel.
            buttons.Controls.Add(_cancelButton);
            buttons.Controls.Add(_okButton);
            Controls.Add(lists);
            // The bottom-docked buttons are added after the fill-docked table, so they are laid
            // out first and the table fills only the space above them.
            Controls.Add(buttons);
        }

        private async Task LoadHubsAsync()
        {
            string[] hubs = await LoadAsync(PlantToolsResources.PlantCloud_LoadingProjects, async () =>
            {
                // The console is started before the first list request; the later requests do not
                // start it.
                await CloudCliConsole.Start(_pid, _autoCADVersion).ConfigureAwait(false);
                return await CloudCliConsole.GetA360Hubs(_pid).ConfigureAwait(false);
            });
            Fill(_hubList, hubs);
        }

        private async Task OnHubSelectedAsync()
        {
            // Both lower lists are cleared before the request, so old entries do not stay while it
            // runs. When clearing drops a selection, the project handler runs with no project and
            // only clears.
            Fill(_projectList, null);
            Fill(_docProjectList, null);
            string hub = A360HubName;
            if (hub != null)
            {
                Fill(_projectList, await LoadAsync(PlantToolsResources.PlantCloud_LoadingProjects, () => CloudCliConsole.GetA360Projects(_pid, hub)));
            }
        }

        private async Task OnProjectSelectedAsync()
        {
            Fill(_docProjectList, null);
            string hub = A360HubName;
            string project = A360ProjectName;
            // Both names are needed. Clearing the project list can call this handler with no
            // project, and then it only clears.
            if (hub != null && project != null)
            {
                Fill(_docProjectList, await LoadAsync(PlantToolsResources.PlantCloud_LoadingPlantProjects, () => CloudCliConsole.GetDocProjects(_pid, hub, project)));
            }
        }

        /// <summary>Runs one list request between <see cref="OperationStarted"/> and <see cref="OperationCompleted"/>; a failure gives an empty list.</summary>
        private async Task<string[]> LoadAsync(string operation, Func<Task<string[]>> load)
        {
            OperationStarted?.Invoke(this, operation);
            try
            {
                // The await applies before ??, so a null array from the request also becomes an
                // empty list.
                return await load() ?? new string[0];
            }
            catch (Exception ex)
            {
                Log.Error($"Cloud list not read ({operation})", ex);
                return new string[0];
            }
            finally
            {
                // Raised in finally, so every OperationStarted is followed by its
                // OperationCompleted, even after a failure.
                OperationCompleted?.Invoke(this, operation);
            }
        }

        private void Fill(ListBox list, string[] items)
        {
            // BeginUpdate and EndUpdate hold back repainting while the items are replaced.
            list.BeginUpdate();
            list.Items.Clear();
            if (items != null)
            {
                list.Items.AddRange(items);
            }
            list.EndUpdate();
            // Refilling can drop the Plant project selection, so the OK state is worked out again
            // here, and not only in that list's selection handler.
            _okButton.Enabled = _docProjectList.SelectedItem != null;
        }

        #endregion
    }
}
