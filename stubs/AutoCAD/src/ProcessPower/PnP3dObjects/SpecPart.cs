// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Specialized;
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>
    /// A part of a spec: its property values are the columns of its row. The stand-in's parts
    /// have one port, whose properties are the part's.
    /// </summary>
    public class SpecPart
    {
        private readonly PnPRow _row;

        internal SpecPart(PnPRow row)
        {
            _row = row;
        }

        public StringCollection PropNames
        {
            get
            {
                var names = new StringCollection();
                foreach (PnPColumn column in _row.Table.AllColumns)
                {
                    names.Add(column.Name);
                }
                return names;
            }
        }

        public object PropValue(string name) => _row[name];

        public SpecPart PrincipalPort => this;
    }
}
