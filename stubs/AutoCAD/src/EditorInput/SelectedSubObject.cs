// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>A part of a selected entity that the selection picked (e.g. a port of a 3D part).</summary>
    public class SelectedSubObject
    {
        public SelectedSubObject(FullSubentityPath fullSubentityPath)
        {
            FullSubentityPath = fullSubentityPath;
        }

        public FullSubentityPath FullSubentityPath { get; }
    }
}
