// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Concurrent;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Runtime class of a host object; the stand-in keeps one per .NET type.</summary>
    public sealed class RXClass : RXObject
    {
        private static readonly ConcurrentDictionary<Type, RXClass> Classes = new ConcurrentDictionary<Type, RXClass>();

        private RXClass(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        public string Name => Type.Name;

        public string DxfName => Type.Name.ToUpperInvariant();

        internal static RXClass For(Type type) => Classes.GetOrAdd(type, t => new RXClass(t));

        public bool IsDerivedFrom(RXClass other) => other != null && other.Type.IsAssignableFrom(Type);

        public override string ToString() => Name;
    }
}
