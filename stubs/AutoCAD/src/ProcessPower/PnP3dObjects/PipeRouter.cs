// Stand-in for the CAD host's Plant add-on (Autodesk.ProcessPower.PnP3dObjects): its pipe routing command (PLANTPIPEADD), which the host program runs; a plain replacement so the plug-ins run without the CAD host.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PartsRepository;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>
    /// The PLANTPIPEADD command: routes straight pipes through the points typed at its prompts (an empty line ends it), in
    /// the current spec and size (UISettings), which its options change: an option keyword (with or without the leading
    /// "_" of a global keyword) that names Size or Spec, followed by the value. Each pipe is a part of the spec's Pipe of
    /// that nominal diameter between two points, with its row in the Pipe class of the drawing's project part (the spec
    /// part's values, its Length) linked to it, and related (P3dLineGroupPartRelationship) to the line group of the current
    /// line number (UISettings.CurrentLineNumber), when the piping part has one.
    /// </summary>
    public static class PipeRouter
    {
        public const string CommandName = "PLANTPIPEADD";

        /// <summary>Runs the command in the document; the number of pipes it added.</summary>
        public static int PlantPipeAdd(Document doc)
        {
            var settings = new UISettings();
            var points = new List<Point3d>();
            var tokens = new Queue<string>();
            while (true)
            {
                if (tokens.Count == 0)
                {
                    doc.Editor.WriteMessage(points.Count == 0 ? "\nSpecify start point or [Size/Spec]: " : "\nSpecify next point or [Size/Spec]: ");
                    string line = Editor.ReadInputLine();
                    Editor.Output.WriteLine();
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        break;
                    }

                    foreach (string token in line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        tokens.Enqueue(token);
                    }
                }

                string input = tokens.Dequeue();
                string keyword = input.TrimStart('_');
                if (keyword.IndexOf("Size", StringComparison.OrdinalIgnoreCase) >= 0 || keyword.IndexOf("Spec", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    string value = tokens.Count > 0 ? tokens.Dequeue() : Editor.ReadInputLine()?.Trim();
                    if (keyword.IndexOf("Size", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        settings.CurrentSize = value;
                    }
                    else
                    {
                        settings.CurrentSpec = value;
                    }

                    continue;
                }

                int values = input.Split(',').Length;
                if (values < 2 || values > 3 || !Editor.TryParsePoint(input, out Point3d point))
                {
                    doc.Editor.WriteMessage("\nPoint or option keyword required.");
                    continue;
                }

                points.Add(point);
            }

            if (points.Count < 2)
            {
                return 0;
            }

            NominalDiameter size = NominalDiameter.FromDisplayString(null, settings.CurrentSize)
                ?? throw new InvalidSpecPartException("No pipe size: " + settings.CurrentSize);
            using (SpecPartReader reader = SpecManager.GetSpecManager().SelectParts(settings.CurrentSpec, "Pipe"))
            {
                SpecPart pipe = null;
                while (pipe == null && reader.Next())
                {
                    if (size.Equals(reader.Current.NominalDiameter))
                    {
                        pipe = reader.Current;
                    }
                }

                if (pipe == null)
                {
                    throw new InvalidSpecPartException("No pipe of size " + settings.CurrentSize + " in spec " + settings.CurrentSpec);
                }

                int lineGroupRowId = PnP3dTagFormat.findLineGroupByTagValue(settings.CurrentLineNumber);
                for (int i = 1; i < points.Count; i++)
                {
                    var part = new Pipe { StartPoint = points[i - 1], EndPoint = points[i], Position = points[i - 1] };
                    ObjectId pipeId = SpecPartInserter.Add(doc.Database, settings.CurrentSpec, pipe, part, new Dictionary<string, object> { ["Length"] = points[i - 1].DistanceTo(points[i]) });
                    if (lineGroupRowId > 0)
                    {
                        DataLinksManager dataLinks = DataLinksManager.OfDrawing(doc.Database);
                        dataLinks.Relate("P3dLineGroupPartRelationship", "LineGroup", lineGroupRowId, "Part", dataLinks.ObjectIdToRowId(pipeId));
                    }
                }
            }

            return points.Count - 1;
        }
    }
}
