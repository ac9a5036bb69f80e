/*
 * Filters a DataTable with a DevExpress criteria expression that is parsed once in the constructor
 * and reused on every call. On each SelectRows call, the named parameters collected at parse time
 * get current values from the property accessor. If any of those values is null or empty, the
 * criteria tree is rebuilt without the conditions that mention such parameters. The resulting
 * criteria is turned into a DataTable.Select where clause. The rebuild walks the tree through
 * PruneEmptyParameterConditions, which asks ConditionReferencesEmptyParameter, which relies on
 * CollectParameters to find the parameters under each node.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolResources.Resources;
using DevExpress.Data.Filtering;

namespace FenroNor.PluginUtils.PlantLink.DataFilters
{
    public class ComplexDataFilter : IDataFilter
    {
        /// <summary>
        /// Filled by Parse with the operand values found in the expression; SelectRows overwrites
        /// their Value on each call.
        /// </summary>
        private readonly OperandValue[] _parameters;
        private readonly CriteriaOperator _criteriaOperator;

        public ComplexDataFilter(string filterExpression)
        {
            try
            {
                // Any parse error is rethrown with its message formatted into the localized
                // invalid-expression text, so a bad expression fails when the filter is
                // constructed.
                _criteriaOperator = CriteriaOperator.Parse(filterExpression, out _parameters);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(PlantToolsResources.Msg_AdvancedLinkExpressionInvalid, ex.Message));
            }
        }

        public bool RequiresAllLinkedValues => false;

        public DataRow[] SelectRows(DataTable dataTable, IPropertyAccessor parameterValueProvider, bool includeEmptyValuesInFilter = true)
        {
            // Check whether any parameter has an empty value.
            // If so, we prune the filter rather than bypassing it entirely,
            // so conditions that do not reference the empty parameter are still applied.
            var anyParameterEmpty = false;
            foreach (var v in _parameters)
            {
                // Only named parameters are looked up; other operand values in the array keep
                // their parsed values.
                if (v is OperandParameter operandParameter)
                {
                    var newValue = parameterValueProvider[operandParameter.ParameterName];
                    v.Value = newValue;
                    // A value counts as empty when it is null or its ToString() is empty; a
                    // whitespace-only value is not empty.
                    if (newValue == null || string.IsNullOrEmpty(newValue.ToString())) anyParameterEmpty = true;
                }
            }

            var effectiveOperator = _criteriaOperator;
            if (anyParameterEmpty)
            {
                effectiveOperator = PruneEmptyParameterConditions(_criteriaOperator, parameterValueProvider);
                // A null result means nothing of the filter survived pruning, and then no rows are
                // returned rather than the whole table.
                if (effectiveOperator == null)
                    return new List<DataRow>().ToArray();
            }

            var whereClause = CriteriaToWhereClauseHelper.GetDataSetWhere(effectiveOperator);
            return dataTable.Select(whereClause);
        }

        /// <summary>
        /// Recursively removes filter conditions that reference parameters with empty values.
        /// Conditions that do not reference any empty parameters are preserved.
        /// Returns null when the entire filter should be discarded.
        /// </summary>
        private static CriteriaOperator PruneEmptyParameterConditions(CriteriaOperator op, IPropertyAccessor parameterValueProvider)
        {
            if (op == null) return null;

            // Example: with ?b empty, "[A] = ?a And [B] = ?b" prunes to null, so no rows match.
            // "[A] = ?a Or [B] = ?b" keeps only "[A] = ?a". A null from a nested And group
            // likewise removes just that branch from an enclosing Or.
            if (op is GroupOperator group)
            {
                var prunedOperands = new List<CriteriaOperator>();
                foreach (var operand in group.Operands)
                {
                    var pruned = PruneEmptyParameterConditions(operand, parameterValueProvider);
                    if (pruned != null)
                    {
                        prunedOperands.Add(pruned);
                    }
                    else if (group.OperatorType == DevExpress.Data.Filtering.GroupOperatorType.And)
                    {
                        // AND group: drop the whole group
                        return null;
                    }
                    // OR group: skip this branch silently, try remaining branches
                }

                // When every Or branch is dropped, the whole group is discarded. A single survivor
                // is returned bare instead of inside a one-item group.
                if (prunedOperands.Count == 0) return null;
                if (prunedOperands.Count == 1) return prunedOperands[0];
                return new GroupOperator(group.OperatorType, prunedOperands.ToArray());
            }

            // Any non-group node, including a Not or a function wrapping a group, is kept or
            // dropped as a whole.
            return ConditionReferencesEmptyParameter(op, parameterValueProvider) ? null : op;
        }

        private static bool ConditionReferencesEmptyParameter(CriteriaOperator op, IPropertyAccessor parameterValueProvider)
        {
            // Values are read again through the accessor by name rather than from the operand
            // Value set in SelectRows; the same null-or-empty test applies.
            var params_ = new List<OperandParameter>();
            CollectParameters(op, params_);
            foreach (var p in params_)
            {
                var value = parameterValueProvider[p.ParameterName];
                if (value == null || string.IsNullOrEmpty(value.ToString()))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gathers named parameters depth-first through the operator kinds checked below; other
        /// node types, such as property references, add nothing.
        /// </summary>
        private static void CollectParameters(CriteriaOperator op, List<OperandParameter> result)
        {
            if (op == null) return;
            if (op is OperandParameter param) { result.Add(param); return; }
            if (op is GroupOperator group) { foreach (var sub in group.Operands) CollectParameters(sub, result); return; }
            if (op is BinaryOperator binOp) { CollectParameters(binOp.LeftOperand, result); CollectParameters(binOp.RightOperand, result); return; }
            if (op is UnaryOperator unOp) { CollectParameters(unOp.Operand, result); return; }
            if (op is FunctionOperator funcOp) { foreach (var sub in funcOp.Operands) CollectParameters(sub, result); return; }
            if (op is InOperator inOp)
            {
                CollectParameters(inOp.LeftOperand, result);
                foreach (var sub in inOp.Operands) CollectParameters(sub, result);
                return;
            }
            if (op is BetweenOperator betOp)
            {
                CollectParameters(betOp.TestExpression, result);
                CollectParameters(betOp.BeginExpression, result);
                CollectParameters(betOp.EndExpression, result);
            }
        }
    }
}
