// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>
    /// The Plant add-on's part in saving and closing a drawing: a drawing of a part of the current
    /// project reports it, with its project drawing id, on that part's <see cref="DataLinksManager"/>.
    /// </summary>
    internal static class PlantDrawingEvents
    {
        /// <summary>Raises the events, in order, when <paramref name="database"/> is a drawing of the current project; else nothing.</summary>
        internal static void Raise(Database database, params DrawingEventType[] types)
        {
            string fileName = database?.Filename;
            if (string.IsNullOrEmpty(fileName) || PlantApplication.CurrentProject == null)
            {
                return;
            }

            foreach (Project part in PlantApplication.CurrentProject.ProjectParts)
            {
                PnPProjectDrawing drawing = part.GetDwgFileByName(fileName);
                if (drawing != null)
                {
                    foreach (DrawingEventType type in types)
                    {
                        part.DataLinksManager.RaiseDrawingEvent(type, drawing.Id);
                    }

                    return;
                }
            }
        }
    }
}
