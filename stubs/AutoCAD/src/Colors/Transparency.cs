// Stand-in for the CAD host's API (Autodesk.AutoCAD.Colors): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Colors
{
    /// <summary>Transparency of an entity: inherited, or an alpha value (255 = opaque).</summary>
    public struct Transparency
    {
        public Transparency(TransparencyMethod method)
        {
            TransparencyMethod = method;
            Alpha = 255;
        }

        public Transparency(byte alpha)
        {
            TransparencyMethod = TransparencyMethod.ByAlpha;
            Alpha = alpha;
        }

        public TransparencyMethod TransparencyMethod { get; }

        public byte Alpha { get; }

        public bool IsByLayer => TransparencyMethod == TransparencyMethod.ByLayer;

        public bool IsByBlock => TransparencyMethod == TransparencyMethod.ByBlock;

        public bool IsByAlpha => TransparencyMethod == TransparencyMethod.ByAlpha;

        public static bool operator ==(Transparency left, Transparency right) => left.TransparencyMethod == right.TransparencyMethod && left.Alpha == right.Alpha;

        public static bool operator !=(Transparency left, Transparency right) => !(left == right);

        public override bool Equals(object obj) => obj is Transparency other && this == other;

        public override int GetHashCode() => ((int)TransparencyMethod << 8) | Alpha;
    }
}
