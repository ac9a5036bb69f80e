namespace FenroNor.PlantToolsCommon.HelpViewer
{
    /// <summary>
    /// The help viewer a module hands to <see cref="GenericDialog.HelpViewerBase"/>; dialogs
    /// open their help pages through it.
    /// </summary>
    public class HelpViewerBase
    {
        /// <summary>Opens <paramref name="url"/> (see <see cref="HelpViewer.ShowHelp"/>).</summary>
        public virtual void ShowHelp(string url)
        {
            HelpViewer.ShowHelp(url);
        }
    }
}
