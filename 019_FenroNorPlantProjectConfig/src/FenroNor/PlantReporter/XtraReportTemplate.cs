/*
 * Provides a report base with report header, page header, detail and page footer bands, plus a
 * parameter subclass that marks project values. Project values come in as string parameters looked
 * up by name, and an existing parameter is updated in place. Layouts travel as XML strings:
 * loading registers the assemblies from SettingsManager before deserializing, then blanks every
 * project parameter, so project values should be set after a layout is loaded. Saving goes through
 * a temporary file.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
namespace FenroNor.PlantReporter
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Text;
    using FenroNor.ElriTor.Enums;

    using FenroNor.PlantProjectConfig.Interfaces;
    using FenroNor.PlantProjectConfig;
    using FenroNor.PlantProjectConfig.Utilities;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources.Resources;


    /// <summary>
    /// A separate type lets ResetProjectParamsValues tell project parameters apart from other
    /// report parameters by comparing exact types.
    /// </summary>
    public class ProjectParameter : Parameter
    {
        public ProjectParameter()
        {
        }
    }

    public class XtraReportTemplate : XtraReport
    {
        private System.ComponentModel.IContainer components;
        public DevExpress.XtraReports.UI.DetailBand Detail;
        public DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        public DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        public DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;

        /// <summary>
        /// The logger is fetched from LogHelper on every access rather than cached.
        /// </summary>
        private static log4net.ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Hidden from the property grid and skipped by the designer serializer, so it is not
        /// written into saved layouts.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsValid { get; set; } = false;

        public XtraReportTemplate()
        {
            // The two settings below are process-wide static designer options, so they affect
            // every report in the process, not just this instance.
            InitializeComponent();
            
            //HINT Damit beim Designer die Bindings auf Expression Bindings geändert werden!
            DevExpress.XtraReports.Configuration.Settings.Default.UserDesignerOptions.ConvertBindingsToExpressions = DevExpress.XtraReports.UI.PromptBoolean.True;
            DevExpress.XtraReports.Configuration.Settings.Default.UserDesignerOptions.DataBindingMode = DataBindingMode.ExpressionsAdvanced;
        }

        /// <summary>
        /// Adds a project parameter to the report or updates an existing one with the same name.
        /// </summary>
        public void AddProjectParameter(string name, string value, string description)
        {
            // Spaces become underscores, e.g. "Project Name" becomes "Project_Name"; the lookup
            // below compares this converted name with exact, case-sensitive equality.
            string paramName = name.Replace(' ', '_');

            //HINT In case there already is a Paramter with the given name...
            foreach (var parameter in this.Parameters)
            {
                if(parameter.Name == paramName)
                {
                    // A matching parameter keeps its existing type and ParameterType; only its
                    // value and description change.
                    parameter.Value = value;
                    parameter.Description = description;
                    return;
                }
            }

            //Create and add parameter
            Parameter param = new ProjectParameter()
            {
                ParameterType = ParameterType.String,
                Name = paramName,
                Value = value,
                Description = description
            };

            this.Parameters.Add(param);
        }
        /// <summary>
        /// Setzt alle Projekt-Parameter der Berichtsvorlage auf einen leeren String.
        /// </summary>
        private void ResetProjectParamsValues()
        {
            foreach (var item in this.Parameters)
            {
                // The exact type comparison skips both ordinary parameters and any subclass of
                // ProjectParameter.
                if (item.GetType() == typeof(ProjectParameter))
                {
                    item.Value = String.Empty;
                }
            }
        }

        /// <summary>Loads layout (.repx) content into this report and registers trusted assemblies.</summary>
        public void LoadLayoutFromString(string layout)
        {
            // An empty layout leaves the current layout unchanged and does not reset parameters.
            if (layout == null || layout == String.Empty)
                return;

            try
            {
                if (SettingsManager.Instance.TrustedAssemblies != null
                    && SettingsManager.Instance.TrustedAssemblies.Count > 0)
                {
                    foreach (var assembly in SettingsManager.Instance.TrustedAssemblies)
                    {
                        DevExpress.Utils.DeserializationSettings.RegisterTrustedAssembly(assembly);
                    }
                }

                // The layout string is encoded as UTF-8 bytes so LoadLayout can read it from a
                // stream.
                var byteArray = Encoding.UTF8.GetBytes(layout ?? "");
                using (Stream stream = new MemoryStream(byteArray))
                {
                    this.LoadLayout(stream);
                }

                // Nach dem Laden des Layouts werden die Parameter aktualisiert, was zu falschen Werten führt.
                ResetProjectParamsValues();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // Any failure, including assembly registration or the parameter reset, is logged
                // and rethrown as PRException with the original as inner exception.
                throw new PRException(PlantToolsResources.Msg_LoadReportLayoutFailed, ex);
            }
        }

        public string SaveLayoutAsXml()
        {
            // SaveLayoutToXml writes to a file path, so a temporary file holds the XML until it is
            // read back into a string.
            var file = System.IO.Path.GetTempFileName();
            this.SaveLayoutToXml(file);
            var layoutXml = File.ReadAllText(file);
            File.Delete(file);
            return layoutXml;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the four bands with fixed heights and zero padding and adds them between
        /// BeginInit and EndInit.
        /// </summary>
        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            //
            // Detail
            //
            this.Detail.Height = 24;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            //
            // PageHeader
            //
            this.PageHeader.Height = 30;
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100);
            this.PageHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            //
            // PageFooter
            //
            this.PageFooter.Height = 30;
            this.PageFooter.Name = "PageFooter";
            this.PageFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100);
            this.PageFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            //
            // ReportHeader
            //
            this.ReportHeader.Height = 82;
            this.ReportHeader.Name = "ReportHeader";
            //
            // XtraReportTemplate
            //
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
                this.Detail,
                this.PageHeader,
                this.PageFooter,
                this.ReportHeader});
            this.Version = "8.3";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
