// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.PartsRepository;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>A piping part in a model drawing: its size properties, ports and orientation.</summary>
    public class Part : Entity
    {
        private readonly Dictionary<string, PortProperties> _portProperties = new Dictionary<string, PortProperties>();

        public PartSizeProperties PartSizeProperties { get; set; } = new PartSizeProperties();

        /// <summary>The ports of the part (all kinds).</summary>
        public PortCollection Ports { get; } = new PortCollection();

        /// <summary>The block that draws the part.</summary>
        public ObjectId SymbolId { get; set; }

        public Point3d Position { get; set; }

        public Vector3d XAxis { get; private set; } = Vector3d.XAxis;

        public Vector3d ZAxis { get; private set; } = Vector3d.ZAxis;

        public PortCollection GetPorts(PortType portType) => new PortCollection(Ports.Where(p => p.IsValid));

        public PortProperties PortProperties(string portName)
        {
            if (!_portProperties.TryGetValue(portName ?? string.Empty, out PortProperties properties))
            {
                properties = new PortProperties();
                _portProperties[portName ?? string.Empty] = properties;
            }
            return properties;
        }

        public void SetOrientation(Vector3d xAxis, Vector3d zAxis)
        {
            XAxis = xAxis;
            ZAxis = zAxis;
        }
    }
}
