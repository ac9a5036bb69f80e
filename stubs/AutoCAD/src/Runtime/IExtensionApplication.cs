// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Implemented by a plug-in; the host calls Initialize after loading it and Terminate at shutdown.</summary>
    public interface IExtensionApplication
    {
        void Initialize();

        void Terminate();
    }
}
