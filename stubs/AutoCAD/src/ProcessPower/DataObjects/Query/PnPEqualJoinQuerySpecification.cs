// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>Joins two specifications on equal values of their join columns (the n-th left column with the n-th right one).</summary>
    public class PnPEqualJoinQuerySpecification : PnPQuerySpecification
    {
        public PnPQuerySpecification LeftQuerySpecification { get; set; }

        public PnPQuerySpecification RightQuerySpecification { get; set; }

        public StringCollection LeftJoinColumns { get; set; }

        public StringCollection RightJoinColumns { get; set; }

        public JoinType JoinOperation { get; set; }

        internal override IEnumerable<PnPTableQuerySpecification> TableSpecifications =>
            LeftQuerySpecification.TableSpecifications.Concat(RightQuerySpecification.TableSpecifications);

        internal override List<Dictionary<PnPTableQuerySpecification, PnPRow>> Evaluate(PnPDatabase database)
        {
            var leftColumns = LeftJoinColumns.Cast<string>().Select(c => PnPQuery.Resolve(database, LeftQuerySpecification.TableSpecifications, c)).ToList();
            var rightColumns = RightJoinColumns.Cast<string>().Select(c => PnPQuery.Resolve(database, RightQuerySpecification.TableSpecifications, c)).ToList();
            if (leftColumns.Count != rightColumns.Count)
            {
                throw new InvalidOperationException("The join needs as many left as right columns.");
            }

            List<Dictionary<PnPTableQuerySpecification, PnPRow>> right = RightQuerySpecification.Evaluate(database);
            var result = new List<Dictionary<PnPTableQuerySpecification, PnPRow>>();
            foreach (Dictionary<PnPTableQuerySpecification, PnPRow> left in LeftQuerySpecification.Evaluate(database))
            {
                bool matched = false;
                foreach (Dictionary<PnPTableQuerySpecification, PnPRow> candidate in right)
                {
                    if (Enumerable.Range(0, leftColumns.Count).All(i => ValuesEqual(PnPQuery.Value(left, leftColumns[i]), PnPQuery.Value(candidate, rightColumns[i]))))
                    {
                        matched = true;
                        result.Add(left.Concat(candidate).ToDictionary(p => p.Key, p => p.Value));
                    }
                }

                if (!matched && JoinOperation == JoinType.Left)
                {
                    var row = new Dictionary<PnPTableQuerySpecification, PnPRow>(left);
                    foreach (PnPTableQuerySpecification spec in RightQuerySpecification.TableSpecifications)
                    {
                        row[spec] = null;
                    }

                    result.Add(row);
                }
            }

            return result;
        }

        private static bool ValuesEqual(object a, object b)
        {
            if (a == null || b == null || a == DBNull.Value || b == DBNull.Value)
            {
                return false;
            }

            return a.Equals(b) || string.Equals(Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture), Convert.ToString(b, System.Globalization.CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }
    }
}
