// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PartsRepository;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>
    /// Hands out the symbol (a block of the drawing) of a part size: one block per part family
    /// (its PartGuid, else spec and type), created in the drawing on first use.
    /// </summary>
    public class ContentManager
    {
        private static readonly ContentManager _instance = new ContentManager();

        public static ContentManager GetContentManager() => _instance;

        public ObjectId GetSymbol(PartSizeProperties properties, Database database) => GetSymbol(properties, database, null);

        public ObjectId GetSymbol(PartSizeProperties properties, Database database, string linearUnit)
        {
            string name = "PnP3dSymbol_" + (properties?.PartGuid ?? ((properties?.Spec ?? "") + "_" + (properties?.Type ?? "")));
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                var blockTable = (BlockTable)tr.GetObject(database.BlockTableId, OpenMode.ForRead);
                ObjectId id;
                if (blockTable.Has(name))
                {
                    id = blockTable[name];
                }
                else
                {
                    blockTable.UpgradeOpen();
                    id = blockTable.Add(new BlockTableRecord { Name = name });
                }
                tr.Commit();
                return id;
            }
        }

        public ObjectId GetSymbol(SpecPart specPart, Database database)
        {
            var properties = new PartSizeProperties();
            foreach (string name in specPart.PropNames)
            {
                properties.SetPropValue(name, specPart.PropValue(name));
            }
            properties.PartGuid = specPart.PropNames.Contains("PartFamilyId") ? specPart.PropValue("PartFamilyId")?.ToString() : properties.PropValue("PartGuid")?.ToString();
            return GetSymbol(properties, database);
        }
    }
}
