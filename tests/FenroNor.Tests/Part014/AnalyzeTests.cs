/*
 * Builds a styles drawing in memory with one asset style and one line style, makes it the P&ID
 * part's symbol and style drawing, runs Analyze.SymbolStyleDb with a memory appender on the root
 * logger, and checks the logged property dumps and that nothing was logged at Error or above.
 */
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.Styles;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolLogger;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using Xunit;

namespace FenroNor.Tests.Part014
{
    /// <summary>
    /// Shares the PlantApplication collection so xUnit does not run it in parallel with other tests
    /// of the open project.
    /// </summary>
    [Collection("PlantApplication")]
    public class AnalyzeTests
    {
        [Fact]
        public void DumpsTheStylesOfTheSymbolAndStyleDrawingToTheLog()
        {
            TestProject.Open(out _, out _);
            var styles = new Database(false, true);
            using (Transaction tr = styles.TransactionManager.StartTransaction())
            {
                // The styles go in a PnP_Styles dictionary under the named objects dictionary,
                // which must be opened for write to add it.
                var nod = (DBDictionary)tr.GetObject(styles.NamedObjectsDictionaryId, OpenMode.ForWrite);
                var dictionary = new DBDictionary();
                nod.SetAt("PnP_Styles", dictionary);
                dictionary.SetAt("Pump", new AssetStyle { Name = "CentrifugalPump", ScaleFactor = 2 });
                dictionary.SetAt("Line", new LineStyle { Name = "PrimaryLine", GapPriority = 3 });
                tr.Commit();
            }

            ProjectUtils.GetCurrentProjectPnIdPart().SymbolAndStyleDwg = styles;

            var hierarchy = (Hierarchy)LogHelper.Log().Logger.Repository;
            var appender = new MemoryAppender();
            Level level = hierarchy.Root.Level;
            hierarchy.Root.AddAppender(appender);
            // Debug is needed for the dumps to reach the appender; the old level is kept so it can
            // be restored.
            hierarchy.Root.Level = Level.Debug;
            hierarchy.Configured = true;
            try
            {
                Analyze.SymbolStyleDb();
            }
            finally
            {
                // Restored in finally so later tests do not inherit the appender, the Debug level
                // or the open project.
                hierarchy.Root.RemoveAppender(appender);
                hierarchy.Root.Level = level;
                PlantApplication.CloseProject();
            }

            string[] lines = appender.GetEvents().Select(e => e.RenderedMessage).ToArray();
            Assert.DoesNotContain(appender.GetEvents(), e => e.Level >= Level.Error);
            Assert.Contains(lines, l => l.Contains("Name: <CentrifugalPump>"));
            Assert.Contains(lines, l => l.Contains("ScaleFactor: <2>"));
            Assert.Contains(lines, l => l.Contains("Name: <PrimaryLine>"));
            Assert.Contains(lines, l => l.Contains("GapPriority: <3>"));
        }
    }
}
