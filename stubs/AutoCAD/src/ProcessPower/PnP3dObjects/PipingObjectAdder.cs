// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnP3dDataLinks;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>Prepares new piping parts for a model drawing: takes the part's size properties from its spec part.</summary>
    public class PipingObjectAdder
    {
        public PipingObjectAdder(DataLinksManager3d dataLinksManager3d, Database database)
        {
            DataLinksManager3d = dataLinksManager3d;
            Database = database;
        }

        public DataLinksManager3d DataLinksManager3d { get; }

        public Database Database { get; }

        public void Add(SpecPart specPart, Part part)
        {
            if (specPart == null) return;
            foreach (string name in specPart.PropNames)
            {
                part.PartSizeProperties.SetPropValue(name, specPart.PropValue(name));
            }
        }

        public void Add(string connectionName, PartSizePropertiesCollection connectionProperties, Connector connector)
        {
            foreach (PartSizeProperties properties in connectionProperties ?? new PartSizePropertiesCollection())
            {
                connector.AddSubPart(new SubPart { PartSizeProperties = properties });
            }
        }
    }
}
