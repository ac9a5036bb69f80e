using System;
using System.Collections.Generic;
using System.Diagnostics;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantCommonUI.AssignTag;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpAuthoring;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Drives the TagConflictsPaletteControl / DockPanel.
    /// Uses FenroNor.ElriTor.Tag.TagConflictInfo instead of PlantDataManagerCommon.TagConflictInfo.
    /// </summary>
    internal class TagConflictsPaletteManager
    {
        #region Privates

        private TagConflictsPaletteControl _control;

        // TH: Custom header button on the TagConflictsPalette DockPanel. Lets the
        //     user open the online help page for the palette without leaving PDMAx.
        // EN: Custom header button on the TagConflictsPalette DockPanel. Lets the
        //     user open the online help page for the palette without leaving PDMAx.
        // DE: Benutzerdefinierte Header-Schaltfl<c3><a4>che am TagConflictsPalette-DockPanel.
        //     Erm<c3><b6>glicht dem Benutzer, die Online-Hilfe zum Palette <c3><b6>ffnen zu k<c3><b6>nnen,
        //     ohne PDMAx verlassen zu m<c3><bc>ssen.
        private const string HelpButtonTag = "TagConflictsPalette.Help";

        #endregion

        #region Builtins

        private static log4net.ILog Log => LogHelper.Log();

        public TagConflictsPaletteManager()
        {
            // Remove before add so that this instance never holds two registrations on the static
            // language event, which would localize twice per change.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
        }

        #endregion

        #region Events

        public event EventHandler RefreshRequested;
        public event EventHandler CancelRequested;
        public event EventHandler<PlantObjectSelectionEventArgs> SelectObjectEvent;

        #endregion

        #region API

        /// <summary>
        /// Shows the palette. If the panel is already visible, it is only focused
        /// when focus == true.
        /// </summary>
        public void ShowPalette(
            DockPanel dockPanel,
            IList<TagConflictInfo> conflicts,
            ITagConflictsTheme theme,
            bool focus)
        {
            EnsureControl(dockPanel);
            _control.SetTheme(theme);
            _control.SetConflicts(conflicts);

            // A visible panel is not shown again, so focus only moves when the caller asks for it.
            if (dockPanel.Visibility == DockVisibility.Visible)
            {
                if (focus) dockPanel.Focus();
            }
            else
            {
                dockPanel.Show();
            }
        }

        /// <summary>Updates the grid without changing visibility or focus.</summary>
        public void UpdatePalette(
            DockPanel dockPanel,
            IList<TagConflictInfo> conflicts,
            ITagConflictsTheme theme)
        {
            // Unlike ShowPalette, a panel that is null or has no container is skipped silently,
            // since this path must not change visibility.
            if (dockPanel?.ControlContainer == null) return;
            EnsureControl(dockPanel);
            _control.SetTheme(theme);
            _control.SetConflicts(conflicts);
        }

        #endregion

        #region Privates

        private void EnsureControl(DockPanel dockPanel)
        {
            if (_control == null)
            {
                _control = new TagConflictsPaletteControl();
                _control.RefreshRequested += OnControl_RefreshRequested;
                _control.CancelRequested += OnControl_CancelRequested;
                _control.SelectObjectEvent += OnControl_SelectObjectEvent;
                dockPanel.ClosingPanel += OnDockPanel_ClosingPanel;
            }

            // The control can exist but not sit in this panel's container, so it is (re)attached
            // here rather than only at creation.
            if (!dockPanel.ControlContainer.Contains(_control))
            {
                dockPanel.ControlContainer.Controls.Add(_control);
                _control.Dock = System.Windows.Forms.DockStyle.Fill;
            }

            // TH: Make sure the help button is present after (re)opening the palette.
            // EN: Make sure the help button is present after (re)opening the palette.
            // DE: Sicherstellen, dass die Hilfe-Schaltfl<c3><a4>che nach dem (erneuten) <c3><96>ffnen vorhanden ist.
            EnsureHelpButton(dockPanel);
        }

        /// <summary>
        /// Adds a "?" button to the palette header (close to the X) that opens the
        /// online help for the TagConflictsPalette. Idempotent.
        /// </summary>
        public void EnsureHelpButton(DockPanel dockPanel)
        {
            if (dockPanel == null) return;

            // The button is found by its Tag rather than by reference, so repeated calls after
            // reopening add only one "?" button.
            foreach (var existing in dockPanel.CustomHeaderButtons)
            {
                if ((existing as CustomHeaderButton)?.Tag as string == HelpButtonTag)
                    return;
            }

            var button = new CustomHeaderButton
            {
                ImageOptions = { Image = PlantToolsResources.SysIcon_Question_16x16 },
                UseImage = true,
                UseCaption = false,
                Tag = HelpButtonTag
            };
            dockPanel.CustomHeaderButtons.Add(button);
            // Remove then add keeps exactly one click handler, however often this method runs for
            // the same panel.
            dockPanel.CustomButtonClick -= OnDockPanel_CustomButtonClick;
            dockPanel.CustomButtonClick += OnDockPanel_CustomButtonClick;
        }

        private void OnDockPanel_CustomButtonClick(object sender, ButtonEventArgs e)
        {
            // Other custom header buttons on the same panel also raise this event, so anything
            // without the help Tag is ignored.
            if ((e.Button as CustomHeaderButton)?.Tag as string != HelpButtonTag) return;
            OpenHelpUrl();
        }

        /// <summary>
        /// Opens the online help for the TagConflictsPalette. The URL is resolved on
        /// demand via HelpContextJump (PlantToolsCommon) from the
        /// <see cref="TagConflictsPaletteControl"/> type and falls back to the
        /// resource entry TagConflictsPalette_HelpSource. If the internal help
        /// viewer fails, the OS default browser is used instead.
        /// </summary>
        internal static void OpenHelpUrl()
        {
            // A null page URL falls back to the resource entry. An empty result from either opens
            // nothing.
            string url = HelpContextJump.CalcPageUrl(typeof(TagConflictsPaletteControl))
                         ?? PlantToolsResources.TagConflictsPalette_HelpSource;
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            try
            {
                // When HelpViewerBase is null nothing opens. Only an exception from the viewer
                // leads to the browser fallback.
                GenericDialog.HelpViewerBase?.ShowHelp(url);
            }
            catch (Exception ex)
            {
                Log.Warn($"TagConflictsPaletteManager.OpenHelpUrl internal viewer failed for <{url}>: {ex.Message}");
                try
                {
                    // UseShellExecute must be true on .NET for a URL to open in the default
                    // browser. With false, Start treats the URL as an executable path.
                    Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                }
                catch (Exception ex2)
                {
                    // The failure is only logged, so a help click never throws into the docking
                    // UI.
                    Log.Warn($"TagConflictsPaletteManager.OpenHelpUrl browser fallback failed for <{url}>: {ex2.Message}");
                }
            }
        }

        private void OnDockPanel_ClosingPanel(object sender, DockPanelCancelEventArgs e)
        {
            if (_control != null)
            {
                // The control is disposed when the panel closes. The next ShowPalette or
                // UpdatePalette builds a fresh one and applies the theme and conflicts to it
                // again.
                _control.Dispose();
                // Nulling the field is what makes EnsureControl create a new control, and makes
                // the forwarding methods below do nothing while the panel is closed.
                _control = null;
            }
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            _control?.Localize();
        }

        private void OnControl_RefreshRequested(object sender, EventArgs e)
        {
            // Re-raised with the manager as sender, so subscribers never see the control instance,
            // which is replaced after each close.
            RefreshRequested?.Invoke(this, e);
        }

        private void OnControl_CancelRequested(object sender, EventArgs e)
        {
            CancelRequested?.Invoke(this, e);
        }

        private void OnControl_SelectObjectEvent(object sender, PlantObjectSelectionEventArgs e)
        {
            SelectObjectEvent?.Invoke(this, e);
        }

        public void SetRefreshEnabled(bool enabled)
        {
            // A null control means the palette is closed, so progress and refresh state calls are
            // dropped rather than queued.
            _control?.SetRefreshEnabled(enabled);
        }

        public void ShowProgress(int current, int total)
        {
            _control?.ShowProgress(current, total);
        }

        public void HideProgress()
        {
            _control?.HideProgress();
        }

        #endregion
    }
}
