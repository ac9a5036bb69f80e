/*
 * Holds a private value type inside the main form that pairs two boolean flags, so both can be
 * stored or passed together as one copied value.
 */
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Windows.Forms;

using DevExpress.Printing.Core;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTreeList;

using log4net;
using FenroNor.AC_DCacheLib;
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolsCommon;
using FenroNor.Swp;

using FenroNor.AqaPlantToolResources;
using FenroNor.PlantScriptSteuerung;

namespace FenroNor.PlantDataManager
{
    partial class MainForm : XtraFormWithHelpButton, IPalettesControler
    {
        /// <summary>
        /// Auto layout lets the runtime order the two fields as it likes, so this struct cannot be
        /// passed to unmanaged code through interop marshalling.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct PointBool
        {
            /// <summary>
            /// False in a default or new PointBool, like check.
            /// </summary>
            public bool inverse;
            public bool check;
        }
    }
}
