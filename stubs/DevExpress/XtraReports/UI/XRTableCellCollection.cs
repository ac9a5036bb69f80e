// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraReports.UI
{
    /// <summary>The cells of a XRTableRow, kept among its controls.</summary>
    public class XRTableCellCollection : IEnumerable<XRTableCell>
    {
        private readonly XRTableRow _owner;

        internal XRTableCellCollection(XRTableRow owner)
        {
            _owner = owner;
        }

        public int Count => this.Count();

        public XRTableCell this[int index] => this.ElementAt(index);

        public void Add(XRTableCell item) => _owner.Controls.Add(item);

        public IEnumerator<XRTableCell> GetEnumerator() => _owner.Controls.OfType<XRTableCell>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
