using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.Drawing;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    /// <summary>
    /// Reads a linetype of a drawing into the palette's linetype property.
    /// </summary>
    public static class LineTypeDefinition
    {
        /// <summary>The linetype behind the id, or null when the id names no linetype.</summary>
        public static PropertyLineType GetLineTypeDefinition(ObjectId lineTypeId)
        {
            if (!lineTypeId.IsValid)
            {
                return null;
            }
            using (Transaction tr = lineTypeId.Database.TransactionManager.StartTransaction())
            {
                return tr.GetObject(lineTypeId, OpenMode.ForRead) is LinetypeTableRecord record
                    ? new PropertyLineType(record.Name, lineTypeId)
                    : null;
            }
        }

        /// <summary>
        /// A preview of the linetype as a bitmap handle (HBITMAP) of the given size: a black line
        /// across a white background, dashed when the linetype has pattern elements.
        /// </summary>
        public static IntPtr DrawLineType(ObjectId lineTypeId, int width, int height)
        {
            int patternElements = 0;
            if (lineTypeId.IsValid)
            {
                using (Transaction tr = lineTypeId.Database.TransactionManager.StartTransaction())
                {
                    patternElements = (tr.GetObject(lineTypeId, OpenMode.ForRead) as LinetypeTableRecord)?.NumberOfPatternElements ?? 0;
                }
            }
            using (var bitmap = new Bitmap(width, height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var pen = new Pen(Color.Black, 1))
            {
                graphics.Clear(Color.White);
                if (patternElements > 0)
                {
                    pen.DashPattern = new float[] { 6, 3 };
                }
                graphics.DrawLine(pen, 1, height / 2, width - 2, height / 2);
                return bitmap.GetHbitmap();
            }
        }
    }
}
