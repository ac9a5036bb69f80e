// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Styles): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.Styles
{
    /// <summary>Helpers over the symbol and style drawing of a project.</summary>
    public static class ProjectSymbolStyleUtils
    {
        /// <summary>Copies the block definition of that name from one drawing into the other, replacing one of the same name.</summary>
        public static void CopyBlock(string blockName, Database sourceDb, Database targetDb)
        {
            using (Transaction tr = sourceDb.TransactionManager.StartTransaction())
            {
                var blockTable = (BlockTable)tr.GetObject(sourceDb.BlockTableId, OpenMode.ForRead);
                if (!blockTable.Has(blockName))
                    return;
                var ids = new ObjectIdCollection(new[] { blockTable[blockName] });
                sourceDb.WblockCloneObjects(ids, targetDb.BlockTableId, new IdMapping(), DuplicateRecordCloning.Replace, false);
                tr.Commit();
            }
        }
    }
}
