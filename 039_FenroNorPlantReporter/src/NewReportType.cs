using DevExpress.XtraReports.UI;
using DevExpress.XtraUserDesigner;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantTools;
using FenroNor.PlantTools.Helpers;
using DevExpress.UserSkins;
using DevExpress.XtraBars;
using DevExpress.LookAndFeel;
using FenroNor.PlantReporter.Designer;
using FenroNor.PlantToolsCommon.Configuration;
using FenroNor.PlantToolsCommon.Forms;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.Data.Browsing;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantReporter.SQLDump;
using System.Data.SqlClient;
using Excel;
using System.Data.OleDb;
using SqlDataSource = FenroNor.PlantReporter.SQLDump.SqlDataSource;
using System.Collections.Concurrent;
using System.Data.SQLite;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.ConnectionDefinitions;
using FenroNor.PlantProjectConfig.Utils;

namespace FenroNor.PlantReporter
{   
    /// <summary>
    /// Whether a new report starts empty or from a template.
    /// </summary>
    internal enum NewReportType
    {
        Blank,
        Template
    }
}
