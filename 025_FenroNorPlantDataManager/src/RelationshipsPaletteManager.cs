/*
 * Builds the relationships palette control the first time it is needed, places it inside a
 * DevExpress dock panel, and passes it the current database and a list of object ids. When the
 * panel closes, the control is disposed so that the next show builds a new one. Selections made in
 * the control are passed on through this manager's own event, and a language change localizes the
 * control if one exists. ShowPalette and UpdatePalette share the single control field; ShowPalette
 * also makes the panel visible, while UpdatePalette only refreshes a panel that is already visible
 * and not auto-hidden.
 */
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerCommon;
using System.Collections.Generic;
using System;

namespace FenroNor.PlantDataManager
{
	/// <summary>
	/// Handle the Relationships palette.
	/// </summary>
	class RelationshipsPaletteManager {
		/// <summary>
		/// Null until the first successful show or update, and null again after the panel closes;
		/// each handler checks it before use.
		/// </summary>
		private RelationshipsPaletteControl _relationshipsControl = null;

		private const string HelpButtonTag = "RelationshipsPalette.Help";
		private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

		public RelationshipsPaletteManager() {
			// The event is static, so this subscription keeps the manager reachable for as long as
			// the event source lives.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<FenroNor.PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new EventHandler<FenroNor.PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);
		}

		public event EventHandler<PlantObjectSelectionEventArgs> SelectObjectEvent = null;
        
		public void ShowPalette(DevExpress.XtraBars.Docking.DockPanel dockPanel, ProjectPartManager prjPartMng, FenroNor.ElriTor.IDatabase_ plantDatabase, List<PlantObjectId> objectIds, bool clear, bool focus) {
			if (_relationshipsControl == null) {
				_relationshipsControl = new RelationshipsPaletteControl();
				_relationshipsControl.SelectObjectEvent += new EventHandler<PlantObjectSelectionEventArgs>(OnRelationshipsControl_SelectObjectEvent);
				// Subscribed when the control is created, so closing the panel disposes that
				// control and the next call builds a fresh one.
				dockPanel.ClosingPanel += new DevExpress.XtraBars.Docking.DockPanelCancelEventHandler(OnDockPanel_ClosingPanel);
			}
			// The control is added only if the container does not already hold it, so repeated
			// shows never add it twice; Fill makes it take up the whole panel.
			if (!dockPanel.ControlContainer.Contains(_relationshipsControl)) {
				dockPanel.ControlContainer.Controls.Add(_relationshipsControl);
				_relationshipsControl.Dock = System.Windows.Forms.DockStyle.Fill;
			}
			EnsureHelpButton(dockPanel);
			_relationshipsControl.SetCurrentDatabase(prjPartMng, plantDatabase);
			// With clear, the new ids replace what is listed; otherwise they are added to the
			// current list.
			if (clear) {
				_relationshipsControl.ShowObjectsRelationships(objectIds);
			}
			else {
				_relationshipsControl.AppendObjectsRelationships(objectIds);
			}
			// A panel that is already visible stays where it is and takes focus only on request; a
			// hidden or auto-hidden panel is shown whatever focus says.
			if (dockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible) {
				if (focus) dockPanel.Focus();
			}
			else {
				dockPanel.Show();
			}
		}

		public void UpdatePalette(DevExpress.XtraBars.Docking.DockPanel dockPanel, ProjectPartManager prjPartMng, FenroNor.ElriTor.IDatabase_ plantDatabase, List<PlantObjectId> objectIds) {
			// Refreshes only when the panel's container is visible and docked rather than
			// auto-hidden.
			if (dockPanel.ControlContainer.Visible && dockPanel.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide) { 
				if (_relationshipsControl == null) {
					// With no control yet, a null or empty list returns early, so no control is
					// built with nothing to show; once a control exists, even an empty list is
					// passed on.
					if (objectIds == null || objectIds.Count == 0) {
						return;
					}
					_relationshipsControl = new RelationshipsPaletteControl();
					_relationshipsControl.SelectObjectEvent += new EventHandler<PlantObjectSelectionEventArgs>(OnRelationshipsControl_SelectObjectEvent);
					dockPanel.ClosingPanel += new DevExpress.XtraBars.Docking.DockPanelCancelEventHandler(OnDockPanel_ClosingPanel);
				}
				if (!dockPanel.ControlContainer.Contains(_relationshipsControl)) {
					dockPanel.ControlContainer.Controls.Add(_relationshipsControl);
					_relationshipsControl.Dock = System.Windows.Forms.DockStyle.Fill;
				}
				_relationshipsControl.SetCurrentDatabase(prjPartMng, plantDatabase);
				_relationshipsControl.ShowObjectsRelationships(objectIds);
			}
		}

		/// <summary>
		/// The close is not cancelled here; the control is only released.
		/// </summary>
		private void OnDockPanel_ClosingPanel(object sender, DevExpress.XtraBars.Docking.DockPanelCancelEventArgs e) {
			if (_relationshipsControl != null) {
				_relationshipsControl.Dispose();
				_relationshipsControl = null;
			}
		}

		private void OnCurrentLanguageChanged(object sender, EventArgs e) {
			if (_relationshipsControl != null) {
				_relationshipsControl.Localize();
			}
		}

		private void OnRelationshipsControl_SelectObjectEvent(object sender, PlantObjectSelectionEventArgs e) {
			// Passes the event on with this manager as sender, so subscribers see the manager
			// rather than the control.
			SelectObjectEvent?.Invoke(this, e);
		}

		/// <summary>
		/// Adds the Help icon to the dock panel header if it is not already
		/// present. Safe to call on every panel-show. Tagged so the lookup is
		/// idempotent across multiple show calls.
		/// </summary>
		public void EnsureHelpButton(DevExpress.XtraBars.Docking.DockPanel dockPanel) {
			if (dockPanel == null) return;
			foreach (object btnObj in dockPanel.CustomHeaderButtons) {
				// Matches by tag string rather than by reference, so any header button carrying
				// the same tag counts as present.
				if (btnObj is DevExpress.XtraBars.Docking.CustomHeaderButton btn && btn.Tag as string == HelpButtonTag) {
					return;
				}
			}
			DevExpress.XtraBars.Docking.CustomHeaderButton helpBtn = new DevExpress.XtraBars.Docking.CustomHeaderButton() {
				ImageOptions = { Image = FenroNor.PlantToolResources.Resources.PlantToolsResources.SysIcon_Question_16x16 },
				UseImage = true,
				UseCaption = false,
				Tag = HelpButtonTag,
			};
			dockPanel.CustomHeaderButtons.Add(helpBtn);
			// Removing the handler before adding it keeps one click handler per manager on the
			// panel.
			dockPanel.CustomButtonClick -= OnDockPanel_CustomButtonClick;
			dockPanel.CustomButtonClick += OnDockPanel_CustomButtonClick;
		}

		private void OnDockPanel_CustomButtonClick(object sender, DevExpress.XtraBars.Docking2010.ButtonEventArgs e) {
			// Clicks on other header buttons of the panel end here without action.
			if ((e.Button as DevExpress.XtraBars.Docking.CustomHeaderButton)?.Tag as string != HelpButtonTag) return;
			OpenHelpUrl();
		}

		/// <summary>
		/// Shows the help page computed from the HelpUrl attribute on
		/// RelationshipsPaletteControl in the help viewer, falling back to the
		/// default browser if the viewer fails.
		/// </summary>
		internal static void OpenHelpUrl() {
			// Falls back to the resource string when the computed page URL is null; an empty URL
			// from either source stops here.
			var url = FenroNor.PlantToolsCommon.HelpAuthoring.HelpContextJump.CalcPageUrl(typeof(RelationshipsPaletteControl)) ?? PlantToolResources.Resources.PlantToolsResources.RelationshipsPalette_HelpSource;
			if (string.IsNullOrEmpty(url)) return;
			try {
				// If HelpViewerBase is null, the call is skipped without an error, and the browser
				// fallback runs only when ShowHelp throws.
				FenroNor.PlantToolsCommon.GenericDialog.HelpViewerBase?.ShowHelp(url);
			} catch (Exception ex) {
				Log.Warn($"RelationshipsPaletteManager.OpenHelpUrl internal viewer failed for <{url}>: {ex.Message}");
				try {
					// UseShellExecute lets the shell open the URL with its default handler; a
					// failure here is only logged.
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
				} catch (Exception ex2) {
					Log.Warn($"RelationshipsPaletteManager.OpenHelpUrl browser fallback failed for <{url}>: {ex2.Message}");
				}
			}
		}
	}
}
