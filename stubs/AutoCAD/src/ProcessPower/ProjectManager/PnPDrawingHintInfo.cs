// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>The Plant hint record of a drawing: when the project last touched it.</summary>
    public class PnPDrawingHintInfo
    {
        private static readonly ConditionalWeakTable<Database, StrongBox<string>> TimeStamps = new ConditionalWeakTable<Database, StrongBox<string>>();
        private readonly Database _database;

        public PnPDrawingHintInfo(Transaction transaction, Database database)
        {
            _database = database;
        }

        /// <summary>The time stamp kept with the drawing; setting it marks the drawing changed.</summary>
        public string TimeStamp
        {
            get => TimeStamps.TryGetValue(_database, out StrongBox<string> box) ? box.Value : null;
            set
            {
                TimeStamps.GetOrCreateValue(_database).Value = value;
                _database.DbMod++;
            }
        }
    }
}
