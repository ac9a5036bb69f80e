// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Names the IExtensionApplication class of the assembly, so the host need not search for it.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ExtensionApplicationAttribute : Attribute
    {
        public ExtensionApplicationAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }
}
