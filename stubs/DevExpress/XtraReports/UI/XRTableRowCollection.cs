// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraReports.UI
{
    /// <summary>The rows of a XRTable, kept among its controls.</summary>
    public class XRTableRowCollection : IEnumerable<XRTableRow>
    {
        private readonly XRTable _owner;

        internal XRTableRowCollection(XRTable owner)
        {
            _owner = owner;
        }

        public int Count => this.Count();

        public XRTableRow this[int index] => this.ElementAt(index);

        public void Add(XRTableRow item) => _owner.Controls.Add(item);

        public IEnumerator<XRTableRow> GetEnumerator() => _owner.Controls.OfType<XRTableRow>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
