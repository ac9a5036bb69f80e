// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PartsRepository;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>Helpers of the 3D routing commands.</summary>
    public static class RoutingHelper
    {
        /// <summary>
        /// Replaces the part of an inline asset in place: it takes the new part's size properties,
        /// symbol and ports (the nominal ports of the new symbol), keeping its position.
        /// </summary>
        public static void SubstituteAsset(ObjectId assetId, PartSizeProperties partSizeProperties, PortCollection ports, ObjectId symbolId)
        {
            using (Transaction tr = assetId.Database.TransactionManager.StartTransaction())
            {
                var part = (Part)tr.GetObject(assetId, OpenMode.ForWrite);
                part.PartSizeProperties = partSizeProperties;
                part.SymbolId = symbolId;
                if (ports != null && ports.Count > 0)
                {
                    part.Ports.Clear();
                    foreach (Port port in ports)
                    {
                        part.Ports.Add(port);
                    }
                }
                tr.Commit();
            }
        }
    }
}
