/*
 * Adapts designer command handling to a revision table subreport. New-report and wizard commands
 * are swallowed, and Save writes RevisionTableLayout instead of ReportLayout. Every other command
 * still goes through the base switch.
 */
using DevExpress.XtraReports.UserDesigner;
using log4net;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;

namespace FenroNor.PlantReporter
{
	internal class RevisionTableDesignerCommandHandler : DesignerCommandHandler
	{	
		public RevisionTableDesignerCommandHandler(XRDesignPanel panel, ReportConfiguration repConfig)
			: base(panel, repConfig)
		{			
		}

		public override void HandleCommand(ReportCommand command, object[] args)
		{
            if (command == ReportCommand.NewReport || command == ReportCommand.NewReportWizard)
            {
                return;
            }

            // An unchanged report whose stored layout is null, empty or whitespace is still saved
            // once on close, which the base handler would skip.
            if (command == ReportCommand.CloseReport && _panel.ReportState != ReportState.Changed)
            {
                if (string.IsNullOrWhiteSpace(_repConfig.RevisionTableLayout))
                {
                    this.Save();
                    return;
                }
            }

			base.HandleCommand(command, args);
		}        

		protected override void Save()
		{
			RevisionTableSubreport report = (_panel.Report as RevisionTableSubreport);
						
			if (report != null)
			{
                if (_repConfig.IsNew)
                {
                    _repConfig.IsCloning = true;
                }

                //save the TableStructure
                var ds = report.DataSource;
                var dm = report.DataMember;
                // The data binding is cleared so the layout is saved with the table structure
                // only. The finally block restores the source and member even if serialization
                // throws.
                report.DataSource = null;
                report.DataMember = null;
                try
                {
                    _repConfig.RevisionTableLayout = report.SaveLayoutAsXml();
                }
                finally
                {
                    report.DataSource = ds;
                    report.DataMember = dm;
                }


				_panel.ReportState = ReportState.Saved;

                if (_repConfig.IsNew)
                {
                    _repConfig.IsCloning = false;
                }
            }
		}
	}
}
