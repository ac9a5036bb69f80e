using System.Linq;
using System.Windows.Forms;

using log4net;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using acAp = Autodesk.AutoCAD.ApplicationServices.Application;
using PnP = FenroNor.PlantProjectConfig;

namespace FenroNor.PlantProjectSetup.ImportExport
{
    /// <summary>
    /// Import mode
    /// </summary>
    public enum SLImportMode
    {
        /// <summary>
        /// Update the SL when the key fields match
        /// </summary>
        AddUpdate,
        /// <summary>
        /// Import all SL lines from the file
        /// </summary>
        ClearAndImport
    }
}
