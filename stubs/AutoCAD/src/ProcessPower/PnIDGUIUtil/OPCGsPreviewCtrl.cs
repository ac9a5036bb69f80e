// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDGUIUtil): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.PnIDGUIUtil
{
    /// <summary>
    /// A panel that previews a drawing database. The host renders the drawing's graphics; the
    /// stand-in has no renderer and only keeps what is shown: the database, its block and the
    /// extents zoomed to.
    /// </summary>
    public class OPCGsPreviewCtrl : UserControl
    {
        /// <summary>The current view: the database shown, or null before a view is generated.</summary>
        public object m_View { get; private set; }

        public Document Document { get; private set; }

        public Database Database { get; private set; }

        public string BlockName { get; private set; }

        public Extents3d? ZoomedExtents { get; private set; }

        public void Init(Document document, Database database, bool readOnly)
        {
            Document = document;
            Database = database;
        }

        public void GenerateView(Database database, string blockName)
        {
            Database = database;
            BlockName = blockName;
            m_View = database;
            ZoomedExtents = null;
        }

        public void ZoomToExtent(Extents3d extents) => ZoomedExtents = extents;

        public void ClearView()
        {
            m_View = null;
            ZoomedExtents = null;
        }

        public void ClearAll()
        {
            ClearView();
            Database = null;
            BlockName = null;
        }
    }
}
