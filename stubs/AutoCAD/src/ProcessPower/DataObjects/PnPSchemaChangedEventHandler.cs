// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>Handler of <see cref="PnPDatabase.SchemaChanged"/>.</summary>
    public delegate void PnPSchemaChangedEventHandler(object sender, PnPSchemaChangedEventArgs e);
}
