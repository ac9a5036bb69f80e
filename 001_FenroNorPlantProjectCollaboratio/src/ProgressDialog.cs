/*
 * A progress dialog built on the DevExpressUtils base dialog. Two constructors keep a
 * DocumentServer, size the bar to nParts with percentages shown and set Comment from a resource
 * string. The third passes its own texts and options straight to the base.
 */
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectCollaboration
{
    public class ProgressDialog : DevExpressUtils.ProgressDialog
    {
        /// <summary>
        /// This stays null when the dialog is built through the text-only constructor.
        /// </summary>
        private readonly DocumentServer _documentServer;

        /// <summary>
        /// The base receives no header, description or message texts, only the part count and the
        /// percentage flag.
        /// </summary>
        public ProgressDialog(DocumentServer documentServer, int nParts) : base(null, null, null, null, nParts, true)
        {
            _documentServer = documentServer;
            this.Comment = PlantToolsResources.ProgressBar_Comment;
        }

        /// <summary>The base dialog's own texts, with no document server.</summary>
        public ProgressDialog(string header, string description, string progressComment, string progressMessage, int maximum, bool showPercentage)
            : base(header, description, progressComment, progressMessage, maximum, showPercentage)
        {
        }

        /// <summary>
        /// sCaption becomes the base header. The other base texts are null, and Comment is then set
        /// from the resource string.
        /// </summary>
        public ProgressDialog(DocumentServer documentServer, string sCaption, string sMsg, int nParts) : base(sCaption,
            null, null, null, nParts, true)
        {
            _documentServer = documentServer;
            this.Comment = PlantToolsResources.ProgressBar_Comment;
        }
    }
}
