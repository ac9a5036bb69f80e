// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>An object and its copy made by cloning.</summary>
    public struct IdPair
    {
        public IdPair(ObjectId key, ObjectId value, bool isCloned)
        {
            Key = key;
            Value = value;
            IsCloned = isCloned;
        }

        public ObjectId Key { get; }

        public ObjectId Value { get; }

        public bool IsCloned { get; }
    }
}
