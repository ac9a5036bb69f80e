// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A list of typed values (extended data and the like).</summary>
    public class ResultBuffer : IEnumerable<TypedValue>
    {
        private readonly List<TypedValue> _values = new List<TypedValue>();

        public ResultBuffer(params TypedValue[] values)
        {
            _values.AddRange(values);
        }

        public void Add(TypedValue value)
        {
            _values.Add(value);
        }

        public TypedValue[] AsArray() => _values.ToArray();

        public List<TypedValue>.Enumerator GetEnumerator() => _values.GetEnumerator();

        IEnumerator<TypedValue> IEnumerable<TypedValue>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => string.Join(",", _values);
    }
}
