using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.DataLinks;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;

namespace FenroNor.PlantLink
{
    /// <summary>
    /// Zooms the active drawing to the objects of a row, keeping the view it had, and goes back to
    /// that view afterwards.
    /// </summary>
    internal class ZoomObject : IZoomObject
    {
        private readonly DataLinksManager _dlm;

        public ZoomObject(DataLinksManager dlm)
        {
            _dlm = dlm;
        }

        public void Zoom(int rowId)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            PpObjectIdArray ppObjIds = _dlm?.FindAcPpObjectIds(rowId);
            if (doc == null || ppObjIds == null || ppObjIds.Count == 0)
            {
                return;
            }

            ProjectUtils.ZoomToObject(doc, _dlm.MakeAcDbObjectId(ppObjIds.First.Value), true, true, -1, true);
        }

        public void RestoreView(int rowId) => ProjectUtils.RestoreView(Application.DocumentManager.MdiActiveDocument);
    }
}
