/*
 * Event data reporting that a link configuration handler was added, removed or updated, carrying
 * the handler and the kind of change; both properties stay settable after construction.
 */
using System;

namespace FenroNor.PluginUtils.PlantLink
{
    public class LinkConfigurationEventEventArgs : EventArgs
    {
        public enum ChangeMode
        {
            Added,
            Removed,
            Updated
        }

        #region Constructor

        public LinkConfigurationEventEventArgs(ILinkConfigurationHandler linkHandler, ChangeMode changeAction)
        {
            LinkHandler = linkHandler;
            ChangeAction = changeAction;
        }
        #endregion
        public ILinkConfigurationHandler LinkHandler { get; set; }
        public ChangeMode ChangeAction { get; set; }
    }
}
