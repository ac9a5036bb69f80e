// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// The command line of a document. Messages go to the host's console; prompts read the next
    /// line of the host's input (a point as "x,y[,z]", objects as hexadecimal handles separated by
    /// blanks); end of input or an empty line cancels the prompt.
    /// </summary>
    public class Editor
    {
        private static readonly List<string> PendingLines = new List<string>();

        private ObjectId[] _implied = new ObjectId[0];

        internal Editor(Document document)
        {
            Document = document;
        }

        /// <summary>Where prompts read from and messages go; the host program sets them.</summary>
        public static TextReader Input { get; set; } = Console.In;

        public static TextWriter Output { get; set; } = Console.Out;

        public event PromptPointOptionsEventHandler PromptingForPoint;

        public Document Document { get; }

        public ObjectId CurrentViewportObjectId => ObjectId.Null;

        /// <summary>The user coordinate system (world coordinates unless set).</summary>
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;

        /// <summary>The entities of the current space whose extents meet the window spanned by the two corners, filtered by type and layer.</summary>
        public PromptSelectionResult SelectCrossingWindow(Point3d corner1, Point3d corner2, SelectionFilter filter)
        {
            Database db = Document.Database;
            var space = (BlockTableRecord)db.Lookup(db.CurrentSpaceId);
            var ids = new List<ObjectId>();
            foreach (ObjectId id in space)
            {
                var entity = (Entity)db.Lookup(id);
                Extents3d box;
                try
                {
                    box = entity.GeometricExtents;
                }
                catch (Runtime.Exception)
                {
                    continue;
                }

                bool meets = box.MinPoint.X <= Math.Max(corner1.X, corner2.X) && box.MaxPoint.X >= Math.Min(corner1.X, corner2.X)
                    && box.MinPoint.Y <= Math.Max(corner1.Y, corner2.Y) && box.MaxPoint.Y >= Math.Min(corner1.Y, corner2.Y);
                if (meets && (filter == null || filter.Value.All(v => Matches(entity, v))))
                {
                    ids.Add(id);
                }
            }

            return ids.Count == 0
                ? new PromptSelectionResult(PromptStatus.Error, null)
                : new PromptSelectionResult(PromptStatus.OK, new SelectionSet(ids));
        }

        public void WriteMessage(string message, params object[] parameter)
        {
            Output.Write(parameter == null || parameter.Length == 0 ? message : string.Format(message, parameter));
            Output.Flush();
        }

        /// <summary>The objects selected before the command started (the pickfirst set).</summary>
        public PromptSelectionResult SelectImplied()
        {
            ObjectId[] live = _implied.Where(id => !id.IsErased).ToArray();
            return live.Length == 0
                ? new PromptSelectionResult(PromptStatus.Error, null)
                : new PromptSelectionResult(PromptStatus.OK, new SelectionSet(live));
        }

        public void SetImpliedSelection(ObjectId[] selectedObjects)
        {
            _implied = selectedObjects ?? new ObjectId[0];
        }

        public PromptSelectionResult GetSelection(PromptSelectionOptions options)
        {
            string line = Prompt(options.MessageForAdding);
            if (string.IsNullOrEmpty(line))
            {
                return new PromptSelectionResult(PromptStatus.Cancel, null);
            }

            var ids = new List<ObjectId>();
            foreach (string token in line.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                long handle;
                ObjectId id;
                if (long.TryParse(token, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out handle)
                    && Document.Database.TryGetObjectId(new Handle(handle), out id) && !id.IsErased)
                {
                    ids.Add(id);
                }
            }

            if (options.SingleOnly && ids.Count > 1)
            {
                ids.RemoveRange(1, ids.Count - 1);
            }

            return ids.Count == 0
                ? new PromptSelectionResult(PromptStatus.Error, null)
                : new PromptSelectionResult(PromptStatus.OK, new SelectionSet(ids));
        }

        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            PromptingForPoint?.Invoke(this, new PromptPointOptionsEventArgs(options));
            return ReadPoint(options.Message);
        }

        public PromptPointResult GetCorner(PromptCornerOptions options) => ReadPoint(options.Message);

        public PromptIntegerResult GetInteger(PromptIntegerOptions options)
        {
            string line = Prompt(options.Message);
            int value;
            if (line != null && int.TryParse(line.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)
                && (options.AllowZero || value != 0) && (options.AllowNegative || value >= 0))
            {
                return new PromptIntegerResult(PromptStatus.OK, line, value);
            }

            return new PromptIntegerResult(string.IsNullOrEmpty(line) ? PromptStatus.Cancel : PromptStatus.Error, line, 0);
        }

        private static bool Matches(Entity entity, TypedValue condition)
        {
            string wanted = condition.Value as string;
            switch ((DxfCode)condition.TypeCode)
            {
                case DxfCode.Start: return string.Equals(Runtime.RXObject.GetClass(entity.GetType()).DxfName, wanted, StringComparison.OrdinalIgnoreCase);
                case DxfCode.LayerName: return string.Equals(entity.Layer, wanted, StringComparison.OrdinalIgnoreCase);
                default: return true;
            }
        }

        private PromptPointResult ReadPoint(string message)
        {
            string line = Prompt(message);
            if (string.IsNullOrEmpty(line))
            {
                return new PromptPointResult(PromptStatus.Cancel, line, Point3d.Origin);
            }

            return TryParsePoint(line, out Point3d point)
                ? new PromptPointResult(PromptStatus.OK, line, point)
                : new PromptPointResult(PromptStatus.Error, line, Point3d.Origin);
        }

        /// <summary>Reads a point typed as x,y[,z] (further values are ignored); false when a value is no number.</summary>
        internal static bool TryParsePoint(string text, out Point3d point)
        {
            double[] xyz = new double[3];
            string[] parts = text.Split(',');
            point = Point3d.Origin;
            for (int i = 0; i < parts.Length && i < 3; i++)
            {
                if (!double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out xyz[i]))
                {
                    return false;
                }
            }

            point = new Point3d(xyz[0], xyz[1], xyz[2]);
            return true;
        }

        private string Prompt(string message)
        {
            WriteMessage(message ?? string.Empty);
            string line = ReadInputLine();
            Output.WriteLine();
            return line;
        }

        /// <summary>Queues text as if typed (each newline ends a line); it is read before the host's own input.</summary>
        public static void QueueInput(string text)
        {
            string[] lines = text.Split('\n');
            int count = text.EndsWith("\n") ? lines.Length - 1 : lines.Length;
            PendingLines.AddRange(lines.Take(count));
        }

        /// <summary>The next line of input: queued text first, then the host's input; null at its end.</summary>
        public static string ReadInputLine()
        {
            if (PendingLines.Count > 0)
            {
                string line = PendingLines[0];
                PendingLines.RemoveAt(0);
                return line;
            }

            return Input.ReadLine();
        }

        public static bool HasQueuedInput => PendingLines.Count > 0;
    }
}
