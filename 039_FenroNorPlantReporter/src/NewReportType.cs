/*
 * Declares the internal NewReportType enum with two values, Blank and Template; neither has an
 * explicit number, so Blank is 0 and Template is 1.
 */
using DevExpress.XtraReports.UI;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantTools;
using DevExpress.UserSkins;
using DevExpress.XtraBars;
using DevExpress.LookAndFeel;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections.Concurrent;
using System.Data.SQLite;
using FenroNor.PlantProjectConfig;

namespace FenroNor.PlantReporter
{   
    internal enum NewReportType
    {
        Blank,
        Template
    }
}
