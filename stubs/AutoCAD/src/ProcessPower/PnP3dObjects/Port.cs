// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>A connection point of a piping part: its name, position and direction.</summary>
    public class Port
    {
        public Port(string name, Point3d position, Vector3d direction)
        {
            Name = name;
            Position = position;
            Direction = direction;
        }

        public string Name { get; }

        public Point3d Position { get; set; }

        public Vector3d Direction { get; set; }

        public bool IsValid => !string.IsNullOrEmpty(Name);
    }
}
