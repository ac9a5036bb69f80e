using System.Collections.Generic;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// Walks a project part's item tree.
    /// </summary>
    internal static class ProjectItemsExtensions
    {
        /// <summary>
        /// The given items and, depth first, everything inside their folders.
        /// </summary>
        internal static IEnumerable<PnPProjectItem> CollectAllItems(this IEnumerable<PnPProjectItem> items)
        {
            if (items == null) yield break;
            foreach (PnPProjectItem item in items)
            {
                yield return item;
                if (item is PnPProjectFolder folder)
                {
                    foreach (PnPProjectItem child in folder.Children.CollectAllItems())
                    {
                        yield return child;
                    }
                }
            }
        }
    }
}
