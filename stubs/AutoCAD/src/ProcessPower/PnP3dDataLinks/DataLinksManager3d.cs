// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dDataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.PnP3dDataLinks
{
    /// <summary>The piping part's data links: its line groups are the rows of its P3dLineGroup table.</summary>
    public class DataLinksManager3d
    {
        private readonly PnPDatabase _database;

        internal DataLinksManager3d(PnPDatabase database)
        {
            _database = database;
        }

        /// <summary>The 3D data links manager of a part's data links manager (its database).</summary>
        public static DataLinksManager3d Get3dManager(Autodesk.ProcessPower.DataLinks.DataLinksManager dlm) => new DataLinksManager3d(dlm.GetPnPDatabase());

        /// <summary>The database of the piping part.</summary>
        public PnPDatabase Database => _database;

        /// <summary>The line groups, by their LineNumberTag (rows without one left out unless <paramref name="includeEmpty"/>).</summary>
        public PipeLineGroupData[] GetLineGroups(bool includeEmpty)
        {
            var result = new List<PipeLineGroupData>();
            PnPTable table = _database?.Tables["P3dLineGroup"];
            if (table == null || !table.Columns.Contains("LineNumberTag"))
            {
                return result.ToArray();
            }

            foreach (PnPRow row in table.Select())
            {
                string number = row["LineNumberTag"]?.ToString();
                if (!string.IsNullOrEmpty(number) || includeEmpty)
                {
                    result.Add(new PipeLineGroupData { Number = number ?? string.Empty });
                }
            }

            return result.ToArray();
        }
    }
}
