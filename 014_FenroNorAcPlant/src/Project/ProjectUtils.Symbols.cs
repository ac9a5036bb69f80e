using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PnIDGUIUtil;
using Autodesk.ProcessPower.Styles;
using FenroNor.ElriTor;

namespace FenroNor.AcPlant.Project
{
    /// <summary>The symbol styles of the drawings (kept per drawing and name until the cache is cleared) and the 3D line groups.</summary>
    public static partial class ProjectUtils
    {
        private static readonly Dictionary<(Autodesk.AutoCAD.DatabaseServices.Database, string), SymbolInfo> _symbolInfoCache = new Dictionary<(Autodesk.AutoCAD.DatabaseServices.Database, string), SymbolInfo>();

        /// <summary>Forgets the symbol styles read so far (they are read again on the next request).</summary>
        public static void SymbolInfoCacheClear() => _symbolInfoCache.Clear();

        /// <summary>The information of the symbol style of that name in the drawing; false when the drawing has no such style.</summary>
        public static bool GetSymbolInfo(Document doc, string symbolName, ref SymbolInfo symbolInfo)
        {
            if (doc == null || string.IsNullOrEmpty(symbolName)) return false;
            var key = (doc.Database, symbolName);
            if (!_symbolInfoCache.TryGetValue(key, out SymbolInfo info))
            {
                info = ReadSymbolInfo(doc, symbolName);
                if (info == null) return false;
                _symbolInfoCache[key] = info;
            }

            symbolInfo = info;
            return true;
        }

        /// <summary>Whether the symbol is scaled on insert, and its class; false when the drawing has no such style.</summary>
        public static bool GetSymbolInfo(Document doc, string symbolName, out bool scaleOnInsert, out string className)
        {
            SymbolInfo info = null;
            bool found = GetSymbolInfo(doc, symbolName, ref info);
            scaleOnInsert = found && info.ScaleOnInsert;
            className = found ? info.ClassName : null;
            return found;
        }

        /// <summary>Where a line starts on the symbol (its first connection point, else its base), its insertion base and whether it is scaled on insert.</summary>
        public static bool GetSymbolInfo(Document doc, string symbolName, ref Point3d lineStart, ref Point3d insertBase, ref bool scaleOnInsert)
        {
            SymbolInfo info = null;
            if (!GetSymbolInfo(doc, symbolName, ref info)) return false;
            insertBase = info.InsertBase;
            lineStart = info.InsertBase;
            foreach (int number in info.ConnectionPointNumbers)
            {
                Point2d first = info.ConnectionPoints[number];
                lineStart = new Point3d(first.X, first.Y, info.InsertBase.Z);
                break;
            }

            scaleOnInsert = info.ScaleOnInsert;
            return true;
        }

        private static SymbolInfo ReadSymbolInfo(Document doc, string symbolName)
        {
            Autodesk.AutoCAD.DatabaseServices.Database previous = HostApplicationServices.WorkingDatabase;
            try
            {
                HostApplicationServices.WorkingDatabase = doc.Database;
                ObjectId styleId = StyleUtil.GetStyleIdFromName(symbolName, StyleType.GraphicalStyle);
                if (styleId.IsNull) return null;
                using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var style = (Style)tr.GetObject(styleId, OpenMode.ForRead);
                    var info = new SymbolInfo
                    {
                        SymbolName = symbolName,
                        ClassName = style.ClassName,
                        ScaleOnInsert = (style as AssetStyle)?.ScaleOnInsert ?? false,
                    };
                    tr.Commit();
                    return info;
                }
            }
            finally
            {
                HostApplicationServices.WorkingDatabase = previous;
            }
        }

        /// <summary>Row id of the 3D line group the piping part belongs to; -1 when it belongs to none.</summary>
        public static int GetLineGroupRowId(PlantObjectId p3dPlantObjectId)
        {
            var dlm = PlantApplication.ProjectPart("Piping")?.DataLinksManager;
            if (dlm == null) return -1;
            foreach (int rowId in dlm.GetRelatedRowIds("P3dLineGroupPartRelationship", "Part", (int)p3dPlantObjectId.RowId, "LineGroup"))
            {
                return rowId;
            }

            return -1;
        }
    }
}
