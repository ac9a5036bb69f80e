/*
 * Declares a public class with only an empty parameterless constructor; it holds no state or
 * behaviour.
 */
using System.Windows.Forms;
using log4net;
using log4net.Appender;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectSetup
{
    public class PlantProjectSetupMain
    {
        public PlantProjectSetupMain() { }
    }
}
