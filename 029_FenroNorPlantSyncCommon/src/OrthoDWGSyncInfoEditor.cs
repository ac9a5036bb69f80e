/*
 * Shows six overwrite flags of an OrthoDWGSyncInfo as check boxes and writes each box change
 * straight back into that object. SetSyncInfo binds the object and loads the boxes, and each
 * CheckedChanged handler copies its box into the matching property. Captions come from the
 * resource strings and are refreshed whenever the shared language-changed event fires.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraEditors;
using log4net;
using System;

namespace FenroNor.PlantSyncCommon
{
	public partial class OrthoDWGSyncInfoEditor : XtraUserControl
	{
		/// <summary>
		/// The object being edited. It is shared with the caller, so edits land on the caller's
		/// instance with no separate save step. It is null until SetSyncInfo gets a non-null value.
		/// </summary>
		private OrthoDWGSyncInfo _syncInfo;

		private static ILog Log => LogHelper.Log();

		public OrthoDWGSyncInfoEditor()
		{
			// Removing the handler before adding it keeps this control from being subscribed
			// twice. The static event holds a reference to this control, so the Disposed handler
			// unsubscribes it again.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
			Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			InitializeComponent();
			// This must run after InitializeComponent, because the controls must exist first; it
			// replaces the designer's fixed English captions.
			Localize();
		}

		/// <summary>
		/// Passing null disables and unchecks all six boxes; for example, SetSyncInfo(null) leaves
		/// every box showing false.
		/// </summary>
		public void SetSyncInfo(OrthoDWGSyncInfo syncInfo)
		{
			// The object is assigned before the boxes are set. Any CheckedChanged raised below
			// then writes the just-loaded value back unchanged instead of reaching a previously
			// bound object.
			_syncInfo = syncInfo;
			var isSet = _syncInfo != null;

			_chkOverwriteHiddenLines.Enabled = isSet;
			_chkOverwriteHiddenLines.Checked = isSet && _syncInfo.OverwriteHiddenLines;

			_chkOverwriteElbowCenterline.Enabled = isSet;
			_chkOverwriteElbowCenterline.Checked = isSet && _syncInfo.OverwriteElbowCenterline;

			_chkOverwriteOffsetLocation.Enabled = isSet;
			_chkOverwriteOffsetLocation.Checked = isSet && _syncInfo.OverwriteOffsetLocation;

			_chkOverwriteOrthoGeneration.Enabled = isSet;
			_chkOverwriteOrthoGeneration.Checked = isSet && _syncInfo.OverwriteOrthoGeneration;

			_chkOverwriteOrthoBOMConfig.Enabled = isSet;
			_chkOverwriteOrthoBOMConfig.Checked = isSet && _syncInfo.OverwriteOrthoBOMConfig;

			_chkOverwriteOrthoDrawingTemplate.Enabled = isSet;
			_chkOverwriteOrthoDrawingTemplate.Checked = isSet && _syncInfo.OverwriteOrthoDrawingTemplate;
		}

		public void Localize()
		{
			_mainGroupBox.Text = PlantToolsResources.OrthoSyncOptions_MainGroupBox_Text;
			_lblOrthoStyleDefaults.Text = PlantToolsResources.OrthoSyncOptions_LabelOrthoStyleDefaults;
			_chkOverwriteHiddenLines.Properties.Caption = PlantToolsResources.OrthoSyncOptions_OverwriteHiddenLinesChkBox;
			_chkOverwriteElbowCenterline.Properties.Caption = PlantToolsResources.OrthoSyncOptions_OverwriteElbowCenterlineChkBox;
			_chkOverwriteOffsetLocation.Properties.Caption = PlantToolsResources.OrthoSyncOptions_OverwriteOffsetLocationChkBox;
			_chkOverwriteOrthoGeneration.Properties.Caption = PlantToolsResources.OrthoSyncOptions_OverwriteOrthoGenerationChkBox;
			_lblTitleBlockDisplay.Text = PlantToolsResources.OrthoSyncOptions_LabelTitleBlockDisplay;
			_chkOverwriteOrthoBOMConfig.Properties.Caption = PlantToolsResources.OrthoSyncOptions_OverwriteOrthoBOMConfigChkBox;
			_chkOverwriteOrthoDrawingTemplate.Properties.Caption = PlantToolsResources.OrthoSyncOptions_OverwriteOrthoDrawingTemplateChkBox;
		}

		#region Event Handlers
		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		private void OnOverwriteHiddenLines_CheckedChanged(object sender, EventArgs e)
		{
			// The guard skips the write while no object is bound, such as when SetSyncInfo(null)
			// unchecks the boxes.
			if (_syncInfo != null)
			{
				_syncInfo.OverwriteHiddenLines = _chkOverwriteHiddenLines.Checked;
			}
		}

		private void OnOverwriteElbowCenterline_CheckedChanged(object sender, EventArgs e)
		{
			if (_syncInfo != null)
			{
				_syncInfo.OverwriteElbowCenterline = _chkOverwriteElbowCenterline.Checked;
			}
		}

		private void OnOverwriteOffsetLocation_CheckedChanged(object sender, EventArgs e)
		{
			if (_syncInfo != null)
			{
				_syncInfo.OverwriteOffsetLocation = _chkOverwriteOffsetLocation.Checked;
			}
		}

		private void OnOverwriteOrthoGeneration_CheckedChanged(object sender, EventArgs e)
		{
			if (_syncInfo != null)
			{
				_syncInfo.OverwriteOrthoGeneration = _chkOverwriteOrthoGeneration.Checked;
			}
		}

		private void OnOverwriteOrthoBOMConfig_CheckedChanged(object sender, EventArgs e)
		{
			if (_syncInfo != null)
			{
				_syncInfo.OverwriteOrthoBOMConfig = _chkOverwriteOrthoBOMConfig.Checked;
			}
		}

		/// <summary>
		/// Like the other handlers, this maps one box to one property, so a new flag needs its own
		/// box, handler and line in SetSyncInfo.
		/// </summary>
		private void OnOverwriteOrthoDrawingTemplate_CheckedChanged(object sender, EventArgs e)
		{
			if (_syncInfo != null)
			{
				_syncInfo.OverwriteOrthoDrawingTemplate = _chkOverwriteOrthoDrawingTemplate.Checked;
			}
		}
		#endregion
	}
}
