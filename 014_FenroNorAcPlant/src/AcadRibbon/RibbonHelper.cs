using System;
using Autodesk.Windows;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.AcPlant.AcadRibbon
{
    /// <summary>Builds a plug-in's ribbon once the host's ribbon is there, and again after each workspace change.</summary>
    public static class RibbonHelper
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Runs <paramref name="setupRibbon"/> on the host's ribbon now, and again whenever the
        /// host's workspace has changed (which rebuilds the ribbon and may drop the tab <paramref name="ribbonTabUid"/>).
        /// </summary>
        public static void OnRibbonFound(Action<RibbonControl> setupRibbon, string menuName, string ribbonTabUid)
        {
            void Setup()
            {
                RibbonControl ribbon = ComponentManager.Ribbon;
                if (ribbon != null)
                {
                    Log.Debug($"[OnRibbonFound] <{menuName}> on tab <{ribbonTabUid}>");
                    setupRibbon(ribbon);
                }
            }

            Setup();

            // The host rebuilds its ribbon for the new workspace; building again replaces the
            // plug-in's panels rather than adding them twice.
            AcadRibbon.WorkspaceChanged += (sender, e) => Setup();
        }
    }
}
