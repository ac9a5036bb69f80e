// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Marks a method as a command; the host finds it by its global name.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
            : this(globalName, CommandFlags.Modal)
        {
        }

        public CommandMethodAttribute(string globalName, CommandFlags flags)
        {
            GlobalName = globalName;
            Flags = flags;
        }

        public string GlobalName { get; }

        public CommandFlags Flags { get; }
    }
}
