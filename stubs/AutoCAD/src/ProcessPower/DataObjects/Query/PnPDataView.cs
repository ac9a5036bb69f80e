// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The result of a query, read row by row.</summary>
    public class PnPDataView : IDisposable
    {
        private readonly PnPQuery _query;
        private readonly List<KeyValuePair<PnPTableQuerySpecification, PnPResultColumn>> _columns;
        private readonly List<KeyValuePair<int, object[]>> _rows;
        private readonly Dictionary<string, int> _index = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public PnPDataView(PnPQuery query)
        {
            _query = query;
            query.Run(out _columns, out _rows);
            for (int i = 0; i < _columns.Count; i++)
            {
                if (!_index.ContainsKey(_columns[i].Value.Name))
                {
                    _index[_columns[i].Value.Name] = i;
                }
            }
        }

        public int Count => _rows.Count;

        public PnPRowView this[int index] => new PnPRowView(_rows[index].Key, _rows[index].Value, _index);

        /// <summary>Each result column with the table specification it was read from.</summary>
        public IEnumerable<KeyValuePair<PnPTableQuerySpecification, PnPResultColumn>> DescribeResults() => _columns;

        /// <summary>The name of the list: the first table of the query.</summary>
        public string GetListName(object[] listAccessors)
        {
            foreach (PnPTableQuerySpecification spec in _query.Definition.QuerySpecification.TableSpecifications)
            {
                return spec.Name;
            }

            return null;
        }

        public void Dispose()
        {
            _query.Dispose();
        }
    }
}
