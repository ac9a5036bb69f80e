// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>The size properties of a piping part that is not taken from a spec.</summary>
    public class NonSpecPart : Autodesk.ProcessPower.PartsRepository.PartSizeProperties
    {
        public string Name { get; set; }
    }
}
