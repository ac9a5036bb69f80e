// Stand-in for the CAD host's API (Autodesk.AutoCAD.GraphicsInterface): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.GraphicsInterface
{
    /// <summary>A TrueType font of a text style.</summary>
    public struct FontDescriptor
    {
        public FontDescriptor(string typeFace, bool bold, bool italic, int characterSet, int pitchAndFamily)
        {
            TypeFace = typeFace;
            Bold = bold;
            Italic = italic;
            CharacterSet = characterSet;
            PitchAndFamily = pitchAndFamily;
        }

        public string TypeFace { get; }

        public bool Bold { get; }

        public bool Italic { get; }

        public int CharacterSet { get; }

        public int PitchAndFamily { get; }
    }
}
