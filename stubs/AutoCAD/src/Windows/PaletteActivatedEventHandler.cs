// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Windows
{
    public delegate void PaletteActivatedEventHandler(object sender, PaletteActivatedEventArgs e);
}
