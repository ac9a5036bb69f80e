using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig {
    /// <summary>
    ///     Implements the P&amp;ID-3D object link of the Project Queries: every P&amp;ID row is matched
    ///     with the object of the linked 3D project part.
    /// </summary>
    internal sealed class ProjectQueryLinkJoiner : IDisposable {
        // One matched 3D object per P&ID row. ConditionalWeakTable keys on reference identity, so the match
        // disappears together with the P&ID row.
        private static readonly ConditionalWeakTable<DataRow, MatchedLinkRow> Matches =
            new ConditionalWeakTable<DataRow, MatchedLinkRow>();
        private ProjectQueryLinkJoiner(PelberaDataTable p3dSourceTable) {
            _p3dSourceTable = p3dSourceTable;
        }
        private FenroNor.ElriTor.PelberaDataTable _p3dSourceTable;
        private static ILog Log {
            get {
                return LogHelper.Log();
            }
        }
        internal PelberaDataTable P3dSourceTable {
            get {
                return _p3dSourceTable;
            }
        }
        internal static ProjectQueryLinkJoiner Apply(PelberaDataTable pidSource, ProjectQuery query, IDatabase_ linkedDatabase,
            INPOUtils npoUtils, DataViewObjectType objectType, ICollection<string> linkErrors) {
            // A new run drops the matches an earlier run stored for these rows, also when it ends
            // early or a row finds no match now.
            if (pidSource != null) {
                foreach (DataRow pidRow in pidSource.Rows) {
                    Matches.Remove(pidRow);
                }
            }
            List<ProjectQueryClass> linkedClasses = GetLinkedClasses(query);
            // With no linked class or no P&ID rows there is nothing to join. Null here is not an
            // error and nothing is reported.
            if (linkedClasses.Count == 0 || pidSource == null || pidSource.Rows.Count == 0) {
                return null; // no 3D link requested - the P&ID shape stays unchanged
            }
            if (linkedDatabase == null) {
                Report(linkErrors, "P&ID-3D link: the 3D project part is not available; linked columns stay empty");
                return null;
            }
            try {
                ProjectQuery p3dQuery;
                PelberaDataTable p3dTable = BuildP3dSourceTable(query, linkedClasses, linkedDatabase, npoUtils, objectType, linkErrors, out p3dQuery);
                if (p3dTable == null) {
                    return null;
                }
                ProjectQueryLinkJoiner joiner = new ProjectQueryLinkJoiner(p3dTable);
                // The joiner is returned even when matching throws, so the caller still receives
                // the 3D table and disposes it. Matches stored before the failure stay in place.
                try {
                    MatchRows(pidSource, query, p3dTable, p3dQuery, linkedClasses, linkErrors);
                } catch (Exception ex) {
                    Log.Error("P&ID-3D link matching failed", ex);
                    Report(linkErrors, "P&ID-3D link: " + ex.Message);
                }
                return joiner;
            } catch (Exception ex) {
                Log.Error("could not build the 3D side of the P&ID-3D link", ex);
                Report(linkErrors, "P&ID-3D link: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        ///     The 3D object a P&amp;ID row is linked with; false when the row has no link.
        /// </summary>
        internal static bool TryGetMatch(DataRow pidRow, out DataRow p3dRow, out string p3dClassName) {
            p3dRow = null;
            p3dClassName = null;
            MatchedLinkRow match;
            // A null row or a row never matched gives false, and both out values stay null.
            if (pidRow == null || !Matches.TryGetValue(pidRow, out match)) {
                return false;
            }
            p3dRow = match.P3dRow;
            p3dClassName = match.P3dClassName;
            return true;
        }

        public void Dispose() {
            // Disposes the 3D table built for the link. P3dSourceTable is null afterwards, and a
            // second Dispose does nothing.
            _p3dSourceTable?.Dispose();
            _p3dSourceTable = null;
        }

        #region link analysis

        /// <summary>
        ///     The classes of the P&amp;ID query a 3D object is linked with: P&amp;ID mode with a P&amp;ID-3D Link
        ///     definition, a 3D class name and at least one usable condition.
        /// </summary>
        private static List<ProjectQueryClass> GetLinkedClasses(ProjectQuery query) {
            List<ProjectQueryClass> result = new List<ProjectQueryClass>();
            // Links are read only in P&ID mode. A 3D query with link definitions yields no linked
            // classes.
            if (query == null || query.Mode != ProjectQueryClassMode.Pid || query.Classes == null) {
                return result;
            }
            foreach (ProjectQueryClass entry in query.Classes) {
                ProjectQueryLink link = entry?.Link;
                if (link == null || string.IsNullOrEmpty(link.P3dClassName)) {
                    continue;
                }
                // A complex link needs non-blank criterion text. A simple link needs at least one
                // condition naming both properties; other conditions are ignored here and again in
                // LinkMatcher.Create.
                bool hasCondition = link.Mode == ProjectQueryLinkMode.Complex
                    ? !string.IsNullOrWhiteSpace(link.ComplexCondition)
                    : HasUsableCondition(link.Conditions);
                if (hasCondition) {
                    result.Add(entry);
                }
            }
            return result;
        }

        private static bool HasUsableCondition(List<ProjectQueryLinkCondition> conditions) {
            if (conditions == null) {
                return false;
            }
            foreach (ProjectQueryLinkCondition condition in conditions) {
                if (condition != null && !string.IsNullOrEmpty(condition.PidProperty) && !string.IsNullOrEmpty(condition.P3dProperty)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///     Builds the 3D side of the link through the shared merged-table flow: one virtual 3D project query
        ///     with all linked 3D classes is processed like a regular 3D query. The query is not registered in the
        ///     project's query list. p3dQuery is the built query, reused by the matcher for class partitioning.
        /// </summary>
        private static PelberaDataTable BuildP3dSourceTable(ProjectQuery query, List<ProjectQueryClass> linkedClasses,
            IDatabase_ linkedDatabase, INPOUtils npoUtils, DataViewObjectType objectType, ICollection<string> linkErrors, out ProjectQuery p3dQuery) {
            p3dQuery = new ProjectQuery(query.Name + " (3D link)") { Mode = ProjectQueryClassMode.P3d };
            foreach (ProjectQueryClass entry in linkedClasses) {
                string p3dClassName = entry.Link.P3dClassName;
                // Several P&ID classes may link to one 3D class. It is added to the 3D query only
                // once, so its rows are built once and shared.
                if (p3dQuery.ContainsClass(p3dClassName)) {
                    continue;
                }
                // A missing 3D class is reported and skipped; the other linked classes are still
                // built.
                if (GetClassDefinitionSafe(linkedDatabase, p3dClassName) == null) {
                    Report(linkErrors, entry.ClassName + ": linked 3D class <" + p3dClassName + "> was not found in the 3D database");
                    continue;
                }
                p3dQuery.GetOrCreateClass(p3dClassName);
            }
            // When none of the linked 3D classes exists, no table is built and Apply returns null.
            if (!p3dQuery.HasClasses) {
                return null;
            }
            return MergedTableBuilder.BuildSourceTable(p3dQuery, linkedDatabase, npoUtils, true, objectType, null, null, null, null);
        }

        private static IClassDefinition GetClassDefinitionSafe(IDatabase_ database, string className) {
            try {
                return database.GetClassDefinition(className);
            } catch (Exception ex) {
                Log.Warn(ex.Message, ex); // an unknown 3D class is a configuration fact, not an exception
                return null;
            }
        }

        #endregion

        #region matching

        /// <summary>
        ///     Per linked class: the 3D rows are matched against all P&amp;ID rows of that class and the result is
        ///     stored per P&amp;ID row in the <see cref="Matches" /> table. The 3D table is the single
        ///     link target - several P&amp;ID rows may share one 3D object.
        /// </summary>
        private static void MatchRows(PelberaDataTable pidSource, ProjectQuery query, PelberaDataTable p3dTable,
            ProjectQuery p3dQuery, List<ProjectQueryClass> linkedClasses, ICollection<string> linkErrors) {
            Dictionary<string, List<DataRow>> pidRowsByClass = PartitionByClass(pidSource, query);
            Dictionary<string, List<DataRow>> p3dRowsByClass = PartitionByClass(p3dTable, p3dQuery);
            foreach (ProjectQueryClass entry in linkedClasses) {
                List<DataRow> pidRows;
                List<DataRow> p3dRows;
                // A class is skipped when either side has no rows. Its P&ID rows get no match and
                // nothing is reported.
                if (!pidRowsByClass.TryGetValue(entry.ClassName, out pidRows) ||
                    !p3dRowsByClass.TryGetValue(entry.Link.P3dClassName, out p3dRows)) {
                    continue;
                }
                // Null means no usable simple condition or an empty parsed criterion. The class is
                // skipped silently.
                LinkMatcher matcher = LinkMatcher.Create(entry, p3dRows);
                if (matcher == null) {
                    continue;
                }
                // The count is per linked class and is written to the log only; it is not added to
                // linkErrors.
                int ambiguousRows = 0;
                foreach (DataRow pidRow in pidRows) {
                    DataRow p3dRow = matcher.FindFirstMatch(pidRow, ref ambiguousRows);
                    if (p3dRow != null) {
                        // ConditionalWeakTable.Add throws when the key is already present, so an
                        // earlier match of the same row in this run is removed first. The table is
                        // static, so a row keeps its entry until the next Apply on its rows or
                        // until the row is collected.
                        Matches.Remove(pidRow); // drops a stale match of the row
                        Matches.Add(pidRow, new MatchedLinkRow(p3dRow, entry.Link.P3dClassName));
                    }
                }
                if (ambiguousRows > 0) {
                    Log.Info("link " + entry.ClassName + " -> " + entry.Link.P3dClassName + ": " + ambiguousRows +
                        " row(s) matched more than one 3D object; the first match is used");
                }
                if (!string.IsNullOrEmpty(matcher.Error)) {
                    Report(linkErrors, entry.ClassName + ": " + matcher.Error);
                }
            }
        }

        private static Dictionary<string, List<DataRow>> PartitionByClass(PelberaDataTable table, ProjectQuery query) {
            // Class names are compared ordinally, so they must match the configured names exactly,
            // including case.
            Dictionary<string, List<DataRow>> result = new Dictionary<string, List<DataRow>>(StringComparer.Ordinal);
            foreach (DataRow row in table.Rows) {
                // Rows whose class cannot be resolved belong to no partition and never take part
                // in a link.
                string className = MergedTableBuilder.GetSelectedClassName(row, query);
                if (string.IsNullOrEmpty(className)) {
                    continue;
                }
                List<DataRow> rows;
                if (!result.TryGetValue(className, out rows)) {
                    rows = new List<DataRow>();
                    result.Add(className, rows);
                }
                rows.Add(row);
            }
            return result;
        }

        private static void Report(ICollection<string> linkErrors, string message) {
            // Identical messages are added only once. Several classes failing the same way show
            // one entry, and linkErrors must support Contains.
            if (linkErrors != null && !linkErrors.Contains(message)) {
                linkErrors.Add(message);
            }
        }

        /// <summary>
        ///     The first 3D object of a match with its class.
        /// </summary>
        private sealed class MatchedLinkRow {
            public MatchedLinkRow(DataRow p3dRow, string p3dClassName) {
                P3dRow = p3dRow;
                P3dClassName = p3dClassName;
            }

            public DataRow P3dRow { get; }
            public string P3dClassName { get; }
        }

        /// <summary>
        ///     Matches the P&amp;ID rows of one class against its 3D rows. Simple mode is an AND of property
        ///     comparisons; pure equality links use hash buckets of the 3D rows. Complex mode parses the criterion
        ///     once and evaluates it per P&amp;ID row, with the row values as parameters, against the 3D rows.
        ///     Rows with an empty key component never match.
        /// </summary>
        private sealed class LinkMatcher {
            private readonly List<ProjectQueryLinkCondition> _conditions;
            private readonly List<DataRow> _p3dRows;
            private readonly DataRowPropertyAccessor _pidAccessor;
            private readonly DataRowPropertyAccessor _p3dAccessor;
            private readonly Dictionary<string, List<DataRow>> _equalityBuckets;
            private readonly ExpressionEvaluator _complexEvaluator;
            private readonly OperandValue[] _complexParameters;
            private bool _evaluationFailed;
            private LinkMatcher(List<ProjectQueryLinkCondition> conditions, List<DataRow> p3dRows,
                string pidClassName, string p3dClassName, Dictionary<string, List<DataRow>> equalityBuckets,
                ExpressionEvaluator complexEvaluator, OperandValue[] complexParameters) {
                _conditions = conditions;
                _p3dRows = p3dRows;
                _pidAccessor = new DataRowPropertyAccessor(pidClassName);
                _p3dAccessor = new DataRowPropertyAccessor(p3dClassName);
                _equalityBuckets = equalityBuckets;
                _complexEvaluator = complexEvaluator;
                _complexParameters = complexParameters;
            }

            public static LinkMatcher Create(ProjectQueryClass entry, List<DataRow> p3dRows) {
                ProjectQueryLink link = entry.Link;
                if (link.Mode == ProjectQueryLinkMode.Complex) {
                    return CreateComplex(entry, p3dRows);
                }
                List<ProjectQueryLinkCondition> conditions = new List<ProjectQueryLinkCondition>();
                bool allEqual = true;
                foreach (ProjectQueryLinkCondition condition in link.Conditions) {
                    // These are the same conditions HasUsableCondition accepts, so a class that
                    // passed GetLinkedClasses still has at least one condition here.
                    if (condition == null || string.IsNullOrEmpty(condition.PidProperty) || string.IsNullOrEmpty(condition.P3dProperty)) {
                        continue;
                    }
                    conditions.Add(condition);
                    allEqual &= condition.Condition == Operator.Equal;
                }
                if (conditions.Count == 0) {
                    return null;
                }
                // Pure equality links are looked up through hash buckets.
                Dictionary<string, List<DataRow>> buckets = allEqual
                    ? BuildEqualityBuckets(conditions, p3dRows, link.P3dClassName)
                    : null;
                return new LinkMatcher(conditions, p3dRows, entry.ClassName, link.P3dClassName, buckets, null, null);
            }

            private static Dictionary<string, List<DataRow>> BuildEqualityBuckets(List<ProjectQueryLinkCondition> conditions,
                List<DataRow> p3dRows, string p3dClassName) {
                Dictionary<string, List<DataRow>> buckets = new Dictionary<string, List<DataRow>>(StringComparer.Ordinal);
                DataRowPropertyAccessor accessor = new DataRowPropertyAccessor(p3dClassName);
                foreach (DataRow row in p3dRows) {
                    accessor.Row = row;
                    // The 3D key uses the 3D property of each condition in the same order as the
                    // P&ID key, so equal values on both sides give equal keys.
                    string key = BuildKey(accessor, conditions, pidSide: false);
                    if (key == null) {
                        // A missing component makes the whole key null. Such a row is left out of
                        // every bucket, and a P&ID row with an empty component finds no bucket.
                        continue; // a 3D row with an empty key component can never match
                    }
                    List<DataRow> rows;
                    if (!buckets.TryGetValue(key, out rows)) {
                        rows = new List<DataRow>();
                        buckets.Add(key, rows);
                    }
                    rows.Add(row);
                }
                return buckets;
            }

            private static LinkMatcher CreateComplex(ProjectQueryClass entry, List<DataRow> p3dRows) {
                ProjectQueryLink link = entry.Link;
                try {
                    // The criteria is parsed once, the row values bind with OperandParameters,
                    // so one evaluator is reused per row.
                    CriteriaOperator criteria = CriteriaOperator.Parse(link.ComplexCondition, out OperandValue[] parameters);
                    if (criteria == null) {
                        return null;
                    }
                    ExpressionEvaluator evaluator = new ExpressionEvaluator(new PropertyAccessorContextDescriptor(), criteria, true);
                    return new LinkMatcher(null, p3dRows, entry.ClassName, link.P3dClassName, null, evaluator, parameters ?? new OperandValue[0]);
                } catch (Exception ex) {
                    Log.Error("link " + entry.ClassName + " -> " + link.P3dClassName + " - could not parse <" + link.ComplexCondition + ">", ex);
                    // A parse failure still returns a matcher, so the caller can read Error and
                    // report the class; the matcher itself never matches.
                    return new LinkMatcher(null, p3dRows, entry.ClassName, link.P3dClassName, null, null, null) { Error = ex.Message };
                }
            }

            public string Error { get; private set; }

            public DataRow FindFirstMatch(DataRow pidRow, ref int ambiguousRows) {
                // After one evaluation error, every later row of this class returns null without
                // evaluating. A matcher built from an unparseable criterion has neither conditions
                // nor an evaluator, so it also never matches.
                if (_evaluationFailed || (_conditions == null && _complexEvaluator == null)) {
                    return null;
                }
                try {
                    // The P&ID row is set once per lookup; the 3D accessor is moved per candidate.
                    _pidAccessor.Row = pidRow;
                    return _complexEvaluator != null
                        ? FindComplexMatch(ref ambiguousRows)
                        : FindSimpleMatch(ref ambiguousRows);
                } catch (Exception ex) {
                    // The error is kept on the matcher so that MatchRows can report it once for
                    // the class after the loop, instead of once per row.
                    _evaluationFailed = true;
                    Error = ex.Message;
                    Log.Error("link evaluation failed, remaining rows stay unmatched", ex);
                    return null;
                }
            }

            private DataRow FindSimpleMatch(ref int ambiguousRows) {
                if (_equalityBuckets != null) {
                    string key = BuildKey(_pidAccessor, _conditions, pidSide: true);
                    List<DataRow> bucket;
                    if (key == null || !_equalityBuckets.TryGetValue(key, out bucket)) {
                        return null;
                    }
                    // A bucket only narrows the candidates. Normalization can put values into one
                    // bucket that the equality check still tells apart, so each candidate goes
                    // through the same conditions as a full scan, and bucket and scan lookups give
                    // the same result.
                    return VerifyCandidates(bucket, ref ambiguousRows); // full verification keeps bucket semantics identical
                }
                return VerifyCandidates(_p3dRows, ref ambiguousRows);
            }

            /// <summary>
            ///     Evaluates the criterion per P&amp;ID row: the row values are applied to the parameters of the
            ///     parsed criterion, then the 3D rows are scanned.
            /// </summary>
            private DataRow FindComplexMatch(ref int ambiguousRows) {
                // The parameter array belongs to the parsed criterion and is overwritten for each
                // P&ID row, so the evaluator sees the current row's values. A matcher must not
                // evaluate two rows at the same time.
                OperandValue[] parameters = _complexParameters;
                foreach (OperandValue value in parameters) {
                    if (!(value is OperandParameter parameter)) {
                        continue;
                    }
                    object pidValue = _pidAccessor[parameter.ParameterName];
                    // A missing or empty P&ID value for any parameter means no match for the row;
                    // the criterion is not evaluated with a null value.
                    if (pidValue == null || string.IsNullOrEmpty(pidValue.ToString())) {
                        return null;
                    }
                    value.Value = pidValue;
                }
                DataRow first = null;
                foreach (DataRow p3dRow in _p3dRows) {
                    _p3dAccessor.Row = p3dRow;
                    // The scan stops at the second hit. The row then counts as ambiguous once,
                    // however many more 3D objects would also fit, and the first hit in 3D table
                    // order is kept.
                    if (_complexEvaluator.Fit(_p3dAccessor)) {
                        if (first != null) {
                            ambiguousRows++;
                            return first;
                        }
                        first = p3dRow;
                    }
                }
                return first;
            }

            private DataRow VerifyCandidates(List<DataRow> candidates, ref int ambiguousRows) {
                DataRow first = null;
                foreach (DataRow p3dRow in candidates) {
                    if (!MatchesAllConditions(p3dRow)) {
                        continue;
                    }
                    // The second match ends the search: the ambiguity is counted once and the
                    // first candidate in list order is returned.
                    if (first != null) {
                        ambiguousRows++;
                        return first; // first match only
                    }
                    first = p3dRow;
                }
                return first;
            }

            private bool MatchesAllConditions(DataRow p3dRow) {
                _p3dAccessor.Row = p3dRow;
                foreach (ProjectQueryLinkCondition condition in _conditions) {
                    object pidValue = _pidAccessor[condition.PidProperty];
                    // An empty P&ID value rejects the candidate even for NotEqual. Empty never
                    // counts as different from anything.
                    if (pidValue == null || string.IsNullOrEmpty(pidValue.ToString())) {
                        return false; // an empty value never matches
                    }
                    if (!IsMatch(pidValue, _p3dAccessor[condition.P3dProperty], condition.Condition)) {
                        return false;
                    }
                }
                return true;
            }

            private static bool IsMatch(object pidValue, object p3dValue, Operator condition) {
                switch (condition) {
                    case Operator.Equal:
                        return AreValuesEqual(pidValue, p3dValue);
                    case Operator.NotEqual:
                        return !AreValuesEqual(pidValue, p3dValue);
                    case Operator.Greater:
                        // When either side does not parse as a number, every ordering operator is
                        // false. A text value therefore never matches Greater, Less or their
                        // variants.
                        return CompareNumeric(pidValue, p3dValue, out double gLeft, out double gRight) && gLeft > gRight;
                    case Operator.GreaterOrEqual:
                        return CompareNumeric(pidValue, p3dValue, out double geLeft, out double geRight) && geLeft >= geRight;
                    case Operator.Less:
                        return CompareNumeric(pidValue, p3dValue, out double lLeft, out double lRight) && lLeft < lRight;
                    case Operator.LessOrEqual:
                        return CompareNumeric(pidValue, p3dValue, out double leLeft, out double leRight) && leLeft <= leRight;
                }
                // Operators outside the six handled above never match.
                return false;
            }

            // Parseable GUIDs are compared as GUIDs, so letter case, curly brackets and dashes don't matter;
            // everything else keeps the platform value comparison.
            private static bool AreValuesEqual(object left, object right) {
                // GUID comparison applies only when both sides parse. A GUID compared with any
                // other text falls back to the general comparison.
                if (TryParseGuid(left, out Guid leftGuid) && TryParseGuid(right, out Guid rightGuid)) {
                    return leftGuid == rightGuid;
                }
                return PlantToolsCommon.Utils.AreEqual(left, right);
            }

            private static bool TryParseGuid(object value, out Guid guid) {
                guid = Guid.Empty;
                string text = value?.ToString();
                // Surrounding whitespace is trimmed, so a padded GUID still compares as a GUID.
                return !string.IsNullOrWhiteSpace(text) && Guid.TryParse(text.Trim(), out guid);
            }

            private static bool CompareNumeric(object pidValue, object p3dValue, out double left, out double right) {
                left = 0;
                right = 0;
                // Both values are parsed with the current culture, so a decimal separator that
                // differs from the culture's fails the parse and the comparison is false.
                return pidValue != null && p3dValue != null &&
                       double.TryParse(pidValue.ToString(), out left) &&
                       double.TryParse(p3dValue.ToString(), out right);
            }

            private static string BuildKey(DataRowPropertyAccessor accessor, List<ProjectQueryLinkCondition> conditions, bool pidSide) {
                StringBuilder key = new StringBuilder();
                foreach (ProjectQueryLinkCondition condition in conditions) {
                    string component = NormalizeKeyComponent(accessor[pidSide ? condition.PidProperty : condition.P3dProperty]);
                    if (component == null) {
                        return null;
                    }
                    // The separator keeps the component boundaries apart, so the values "ab","c"
                    // and "a","bc" build different keys.
                    key.Append(component).Append('\u0002');
                }
                return key.ToString();
            }

            // GUIDs and numbers are normalized so that different spellings of one value form one key;
            // full verification of the bucket then decides the match.
            private static string NormalizeKeyComponent(object value) {
                string text = value?.ToString();
                if (string.IsNullOrEmpty(text)) {
                    return null;
                }
                if (Guid.TryParse(text.Trim(), out Guid guid)) {
                    return "G:" + guid.ToString("D"); // same normal form as AreValuesEqual
                }
                if (double.TryParse(text, out double number)) {
                    return "N:" + number.ToString("R", CultureInfo.InvariantCulture);
                }
                return "S:" + text;
            }
        }
        #endregion
    }
}
