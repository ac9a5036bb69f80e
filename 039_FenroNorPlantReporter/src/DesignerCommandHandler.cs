/*
 * Handles report designer commands for one design panel and stores the report layout as XML in a
 * ReportConfiguration. CanHandleCommand claims the new, new-wizard, save, save-as and close
 * commands, and HandleCommand dispatches them. Save is the shared path for explicit saves and for
 * closing with unsaved changes. It acts only when the panel holds an XtraReportTemplate. For a new
 * configuration, IsCloning stays set only while the layout is assigned.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using log4net;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;


namespace FenroNor.PlantReporter
{
	internal class DesignerCommandHandler : ICommandHandler
	{
		protected readonly XRDesignPanel _panel;
		protected readonly ReportConfiguration _repConfig;

		private static ILog Log
		{
			get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
		}

		public DesignerCommandHandler(XRDesignPanel panel, ReportConfiguration repConfig)
		{
			_panel = panel;
			_repConfig = repConfig;
		}

		public virtual void HandleCommand(ReportCommand command, object[] args)
		{
			switch (command)
			{
				case ReportCommand.CloseReport:
					// A prompt appears only for a changed report; closing an unchanged report does
					// nothing here, and the next handler still runs.
					if (_panel.ReportState == ReportState.Changed)
					{
						string instruction = FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_SaveReportLayout_MainInstruction;

						string content0Line0 = FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_SaveReportLayout_Content0_Line0;
						string content0Line1 = FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_SaveReportLayout_Content0_Line1;
						string content0 = string.Join(Environment.NewLine, new List<string> { content0Line0, content0Line1 });

						string content1 = FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_SaveReportLayout_Content1;

						// The two message blocks are combined with "|" into one content string for
						// the dialog.
						string content = string.Join("|", new List<string> { content0, content1 });

						if (PlantToolsCommon.GenericDialog.ShowYNQuestion(1089, instruction, content) == DialogResult.Yes)
						{
							this.Save();
						}
						else
						{
							// Declining resets the state to Saved, so the discarded edits are no
							// longer flagged as pending.
							_panel.ReportState = ReportState.Saved;
						}
					}					
					break;
				case ReportCommand.SaveFile:
				case ReportCommand.SaveFileAs:
					this.Save();
					break;
				case ReportCommand.NewReport:
					XtraReport newReport = ReportingFacade.CreateNewReport(_panel.Report);
					
					_panel.OpenReport(newReport);
					// A fresh report is marked Changed, so closing it without saving triggers the
					// save prompt.
					_panel.ReportState = ReportState.Changed;

					break;
				case ReportCommand.NewReportWizard:
					XtraReport repot = ReportingFacade.CreateNewReport(_panel.Report);
					_panel.OpenReport(repot);

					CustomWizard wizard = new CustomWizard(_panel.Report);
					// Only an OK result marks the report Changed; CustomWizard returns Cancel, so
					// the opened report keeps whatever state OpenReport gave it.
					if (wizard.Run() == DialogResult.OK)
					{
						_panel.ReportState = ReportState.Changed;
					}
					
					break;
			}

		}

		public virtual bool CanHandleCommand(ReportCommand command, ref bool useNextHandler)
		{
			// Claimed commands other than CloseReport stop further handlers; all others fall through to the next handler.
			useNextHandler = true;
			bool isValid = false;

			isValid = ((command == ReportCommand.NewReportWizard) || (command == ReportCommand.NewReport)
				|| (command == ReportCommand.SaveFile) || (command == ReportCommand.SaveFileAs)
				|| (command == ReportCommand.CloseReport));
			
			if (isValid && command != ReportCommand.CloseReport)
			{
				useNextHandler = false;
			}
			return isValid;
		}

       
		protected virtual void Save()
		{
			XtraReportTemplate report = (_panel.Report as XtraReportTemplate);						

			if (report != null)
			{
				if (_repConfig.IsNew)
				{
					_repConfig.IsCloning = true;
				}
				_repConfig.ReportLayout = report.SaveLayoutAsXml();

				// The state is set to Saved only after the layout has been written, and only for
				// template reports.
				_panel.ReportState = ReportState.Saved;
				
				if (_repConfig.IsNew)
				{
					_repConfig.IsCloning = false;
				}
			}
		}
	}
}
