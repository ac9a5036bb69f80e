/*
 * Tests objects exposed through ObjectPropertyAccessor against a DevExpress criteria string. The
 * constructor parses the string and remembers the top-level BinaryOperator or GroupOperator. It
 * compiles the result with a private context descriptor that reads values by property path from
 * the accessor. It then rewrites comparisons into calls to the PTNominalDiameterOperator function.
 * If any rewrite happened, it parses and compiles the new text, replacing the operators and the
 * evaluator. Fit runs the compiled evaluator on one accessor.
 */
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
// [region]==[ClassFilterEvaluatorDefinition]
namespace FenroNor.DevExpressUtils;

public class ClassFilterEvaluator
{
    private ExpressionEvaluator? _evaluator;
    private string? _filter;
    private BinaryOperator? _binaryOperator;
    private GroupOperator? _groupOperator;

    /// <summary>
    /// These symbols are used both to rebuild the comparison text that is searched for and as the
    /// quoted operator argument of the rewritten call.
    /// </summary>
    public const string BinaryOperatorType_Equal = "==";
    public const string BinaryOperatorType_NotEqual = "!=";
    public const string BinaryOperatorType_Greater = ">";
    public const string BinaryOperatorType_Less = "<";
    public const string BinaryOperatorType_LessOrEqual = "<=";
    public const string BinaryOperatorType_GreaterOrEqual = ">=";

    /// <summary>
    /// Function name inserted by the rewrite; it takes the left operand, the quoted operator symbol
    /// and the right operand.
    /// </summary>
    public const string SpecialNominalDiameterOperator = "PTNominalDiameterOperator";

    private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

    public ClassFilterEvaluator(string filterExpression)
	{
		// A parse or compile failure is logged and swallowed, leaving fields not yet assigned
		// null; _filter is set first, so it is always kept.
		try {
			_filter = filterExpression;
			var criteriaOperator = CriteriaOperator.Parse(filterExpression);
            // At most one of these is non-null; a top-level criterion of another kind, such as a
            // unary operator, sets neither, and the rewrite step then does nothing.
            _binaryOperator = criteriaOperator as BinaryOperator;
            _groupOperator = criteriaOperator as GroupOperator;
			var evaluatorContextDescriptor = new ObjectEvaluatorContextDescriptor();
			_evaluator = new ExpressionEvaluator(evaluatorContextDescriptor, (CriteriaOperator)criteriaOperator, true);

			SpecialCaseFilterUpdater();
		}
		catch (Exception ex) {
			Log.Error("ClassFilterEvaluator - ex", ex);
		}
	}

	public BinaryOperator Operator => _binaryOperator;
	public GroupOperator Group => _groupOperator;

	public string Filter => _filter;

	public ExpressionEvaluator Evaluator => _evaluator;

	/// <summary>
	/// Returns whether the compiled criterion holds for objData, with property values looked up
	/// through objData's indexer by the descriptor below.
	/// </summary>
	public bool Fit(ObjectPropertyAccessor objData)
	{
		return _evaluator.Fit(objData);
	}

	private void SpecialCaseFilterUpdater()
	{
        // oriFilter collects the rewritten text; each group operand's rewrite is applied to the
        // result of the previous one, so several comparisons can change in one pass.
        var oriFilter = _filter;
        var specialCase = false;

        if(Group != null) {
            // Only direct BinaryOperator operands of the top group are examined; nested groups and
            // other operand kinds are left as they are.
            var criterias = Group.Operands.ToList();
            foreach(var op in criterias) {
                var binOp = op as BinaryOperator;

                if(binOp != null) {
                    // The call comes before || so it runs for every operand even after specialCase
                    // turns true; the reverse order would short-circuit and skip later rewrites.
                    specialCase = SpecialCaseNominalDiameterOperatorFilterUpdaterSingle(binOp, oriFilter, ref oriFilter) || specialCase;
                }
            }
        }
        else if(Operator != null) {
            specialCase = SpecialCaseNominalDiameterOperatorFilterUpdaterSingle(_binaryOperator, _filter, ref oriFilter);
        }

        if(specialCase) {
            // The rewritten text is parsed and compiled again, replacing both operator fields and
            // the evaluator built by the constructor.
            var criteriaOperator = CriteriaOperator.Parse(oriFilter);
            _binaryOperator = criteriaOperator as BinaryOperator;
            _groupOperator = criteriaOperator as GroupOperator;
            var evaluatorContextDescriptor = new ObjectEvaluatorContextDescriptor();
            _evaluator = new ExpressionEvaluator(evaluatorContextDescriptor, (CriteriaOperator)criteriaOperator, true);
        }
	}

    /// <summary>
    /// Returns true and passes the text back through changedFilter when the updater produced
    /// non-blank text; otherwise changedFilter is untouched.
    /// </summary>
    private bool SpecialCaseNominalDiameterOperatorFilterUpdaterSingle(BinaryOperator binaryOperator, string oriFilter, ref string changedFilter)
    {
        bool specialCaseFound = false;
        var updatedFilter = SpecialCaseNominalDiameterOperatorFilterUpdater(binaryOperator, oriFilter);
        if (!string.IsNullOrWhiteSpace(updatedFilter)) {
            changedFilter = updatedFilter;
            specialCaseFound = true;
        }
        
        return specialCaseFound;
    }

    /// <summary>
    /// Builds the comparison's text from the operands' ToString forms and replaces it in baseFilter
    /// with the function form. Example: operands printing as [Size] and 50 with Greater turn
    /// "[Size] &gt; 50" into "PTNominalDiameterOperator([Size], '&gt;', 50)". When baseFilter lacks
    /// that exact text, Replace returns it unchanged, and the caller still counts that as a
    /// rewrite. Returns null for a null operator, for operands that are neither property nor value,
    /// or for an operator type outside the six listed.
    /// </summary>
    private string SpecialCaseNominalDiameterOperatorFilterUpdater(BinaryOperator binOperator, string baseFilter)
    {
        string? isolatedSubFilter = null;
        
        if(binOperator != null) {
            var leftPropOp = binOperator.LeftOperand as OperandProperty;
            var leftOp = binOperator.LeftOperand as OperandValue;
            var operatorType = binOperator.OperatorType;
            var rightPropOp = binOperator.RightOperand as OperandProperty;
            var rightOp = binOperator.RightOperand as OperandValue;
            
            if(leftPropOp != null || leftOp != null) {
                if(rightPropOp != null || rightOp != null) {
                    string operatorAsString = null;
                    
                    switch (operatorType) {
                    case BinaryOperatorType.Equal:
                        operatorAsString = ClassFilterEvaluator.BinaryOperatorType_Equal;
                        break;
                    case BinaryOperatorType.NotEqual:
                        operatorAsString = ClassFilterEvaluator.BinaryOperatorType_NotEqual;
                        break;
                    case BinaryOperatorType.Greater:
                        operatorAsString = ClassFilterEvaluator.BinaryOperatorType_Greater;
                        break;
                    case BinaryOperatorType.Less:
                        operatorAsString = ClassFilterEvaluator.BinaryOperatorType_Less;
                        break;
                    case BinaryOperatorType.GreaterOrEqual:
                        operatorAsString = ClassFilterEvaluator.BinaryOperatorType_GreaterOrEqual;
                        break;
                    case BinaryOperatorType.LessOrEqual:
                        operatorAsString = ClassFilterEvaluator.BinaryOperatorType_LessOrEqual;
                        break;
                    }

                    if(!string.IsNullOrEmpty(operatorAsString)) {
                        var leftOP = leftOp == null ? leftPropOp.ToString() : leftOp.ToString();
                        var rightOP = rightOp == null ? rightPropOp.ToString() : rightOp.ToString();
                        var changeFilterText = ($"{ClassFilterEvaluator.SpecialNominalDiameterOperator}({leftOP}, '{operatorAsString}', {rightOP})");
                        var oriFilterText = ($"{leftOP} {operatorAsString} {rightOP}");

                        isolatedSubFilter = baseFilter.Replace(oriFilterText, changeFilterText);
                    }
                }
            }
        }

        return isolatedSubFilter;
    }

    /// <summary>
    /// Property values come from an ObjectPropertyAccessor source by PropertyPath, and any other
    /// source yields null. Nested and collection contexts are never provided, so only flat property
    /// references can be read.
    /// </summary>
    private class ObjectEvaluatorContextDescriptor : EvaluatorContextDescriptor
    {
        // Methods

        public override object GetPropertyValue(object source, EvaluatorProperty propertyPath)
        {
            ObjectPropertyAccessor propAccessor = source as ObjectPropertyAccessor;
            if (propAccessor == null)
                return null;

            return propAccessor[propertyPath.PropertyPath];
        }

        public override EvaluatorContext GetNestedContext(object source, string propertyPath)
        {
            return null;
        }

        public override System.Collections.IEnumerable GetCollectionContexts(object source, string collectionName)
        {
            return null;
        }
    }
}
// [endregion]
