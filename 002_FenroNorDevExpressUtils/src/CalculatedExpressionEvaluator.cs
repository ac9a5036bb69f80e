/*
 * Evaluates a DevExpress expression against a plant object and reports which bracketed fields it
 * names. The class-definition and property-list constructors wrap the properties in a
 * PlantObjectDescriptor and compile the expression against them; the string-only constructor
 * leaves both null. Field extraction strips quoted literals and collects distinct [Name] tokens,
 * and the instance properties lazily map those names onto the descriptor's properties. Evaluate
 * points the descriptor at the current accessor before each run, and an IgnoreException comment
 * inside the expression can turn listed exception types into a null result instead of a rethrow.
 */
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering.Helpers;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
// [region]==[CalculatedExpressionEvaluatorDefinition]
namespace FenroNor.DevExpressUtils;

public class CalculatedExpressionEvaluator
{
    private List<string>? _fieldNamesInExpression;
    private List<CategorizedProperty>? _categorizedPropertiesInExpression;
    private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

// Col Name Reg Exp.
    public static Regex StringInExpressionReg = new Regex("'(?>[^']+|'(?>[^']+|/[^'])*\\*/)*'", RegexOptions.IgnoreCase);
    /// <summary>
    /// Captures the text between square brackets as ColName; it runs on the expression after quoted
    /// literals are removed, so '[x]' inside a string constant is not taken as a field.
    /// </summary>
    public static Regex ColumnInExpressionReg = new Regex("\\[(?<ColName>(?>[^\\]]+|\\[(?>[^*/]+|/[^*])*\\])*)\\]", RegexOptions.IgnoreCase);

    public static string ExceptionsToIgnoreCheckKey { get; } = "exceptions";
    public static Regex ExceptionsToIgnoreCheck { get; } = new Regex(".*/\\*\\s*IgnoreException:\\s*(?<" + ExceptionsToIgnoreCheckKey + ">.*)\\s*\\*/.*");

    public CalculatedExpressionEvaluator(string expression)
    {
        Expression = expression;
        // PlantObject and Evaluator stay null here, and both Evaluate and
        // CategorizedPropertiesInExpression read PlantObject.
        PlantObject = null;
        Evaluator = null;
        _fieldNamesInExpression = null;
        _categorizedPropertiesInExpression = null;
    }
    public CalculatedExpressionEvaluator(IClassDefinition clsDef, string expression)
    {
        Expression = expression;
        PlantObject = new PlantObjectDescriptor(clsDef);
        // The expression is compiled once against the descriptor's property set, and each Evaluate
        // call reuses it with a different accessor.
        Evaluator = new ExpressionEvaluator(PlantObject.GetProperties(), expression);
        _fieldNamesInExpression = null;
        _categorizedPropertiesInExpression = null;
    }
    
    public CalculatedExpressionEvaluator(List<CategorizedProperty> properties, string expression)
    {
        Expression = expression;
        PlantObject = new PlantObjectDescriptor(properties);
        Evaluator = new ExpressionEvaluator(PlantObject.GetProperties(), expression);
        _fieldNamesInExpression = null;
        _categorizedPropertiesInExpression = null;
    }

    public string Expression { get; }
    public ExpressionEvaluator? Evaluator { get; }

    public PlantObjectDescriptor? PlantObject { get; }
    
    /// <summary>
    /// Returns distinct bracketed names in first-seen order, or null when the expression is null or
    /// empty or names no field. Example: "[Size] * 2 + '[x]'" loses '[x]' to StringInExpressionReg,
    /// leaving one match, so the result is ["Size"].
    /// </summary>
    public static List<string>? GetCategorizedPropertiesInExpression(string expression)
    {
        List<string>? fieldNamesInExpression = null;
        
        if (!string.IsNullOrEmpty(expression))
        {
            // An ArgumentException from the regex work is swallowed, and whatever names were
            // collected before it are returned.
            try
            {
                var expressionWithoutStrings = StringInExpressionReg.Replace(expression, string.Empty);
                if (!string.IsNullOrEmpty(expressionWithoutStrings))
                {
                    var matches = ColumnInExpressionReg.Matches(expressionWithoutStrings);
                    foreach (Match match in matches)
                    {
                        var colName = match.Groups["ColName"].Value;
                        // The list is created only on the first match, which keeps null as the
                        // no-field result.
                        if (fieldNamesInExpression == null) fieldNamesInExpression = new List<string>();
                        if (!fieldNamesInExpression.Contains(colName)) fieldNamesInExpression.Add(colName);
                    }
                }
            }
            catch (ArgumentException)
            {
            }
        }

        return fieldNamesInExpression;
    }

    public List<CategorizedProperty>? CategorizedPropertiesInExpression
    {
        get
        {
            // The cache counts as filled only when both fields are set; an expression with no
            // fields leaves both null, so the extraction runs again on every access.
            if(_fieldNamesInExpression == null || _categorizedPropertiesInExpression == null) 
            {
                var fieldNamesInExpression = GetCategorizedPropertiesInExpression(Expression);
                if(fieldNamesInExpression != null && fieldNamesInExpression.Count > 0)
                {
                    _fieldNamesInExpression = new List<string>();
                    _categorizedPropertiesInExpression = null;
                    
                    var properties = PlantObject.GetProperties();
                    
                    foreach(var propInExpr in fieldNamesInExpression)
                    {
                        if (!_fieldNamesInExpression.Contains(propInExpr))
                        {
                            _fieldNamesInExpression.Add(propInExpr);

                            if (_categorizedPropertiesInExpression == null)
                                _categorizedPropertiesInExpression = new();

                            // Each entry copies name, display name, category, read-only flag and
                            // type from the descriptor found by name, passing null for the fourth
                            // constructor argument.
                            var pd = properties[propInExpr]!;
                            _categorizedPropertiesInExpression.Add(new(
                                pd.Name,
                                pd.DisplayName,
                                pd.Category,
                                null,
                                pd.IsReadOnly,
                                pd.PropertyType
                            ));
                        }
                    }
                }
            }
            
            return _categorizedPropertiesInExpression;
        }
    }

    public List<string>? FieldNamesInExpression
    {
        get
        {
            if(_fieldNamesInExpression == null)
            {
                // The getter fills _fieldNamesInExpression as a side effect; its return value is
                // not needed here.
                var p = CategorizedPropertiesInExpression;
            }
            
            return _fieldNamesInExpression;
        }
    }

    public object? Evaluate(IPropertyAccessor propAccessor)
    {
        // The accessor must be set before evaluation, because the compiled expression reads its
        // fields from PlantObject.
        PlantObject.SetCurrentPropertyAccessor(propAccessor);

        object? evaluationRes = null;
        // Cleared on each call so a message from an earlier failure does not outlive a successful
        // evaluation.
        ExceptionMessage = null;

        try
        {
            evaluationRes = Evaluator.Evaluate(PlantObject);
        }
        catch (Exception ex)
        {
            // The full type name, such as System.DivideByZeroException, is what IgnoreException
            // entries are compared against, case-insensitively.
            var exceptionException = ex.GetType().FullName;
            ExceptionMessage = exceptionException + ": " + ex.Message;
                
            string? exceptionsToIgnoreCheck = null;

            var matches = ExceptionsToIgnoreCheck.Matches(Expression);

            foreach(Match match in matches)
            {
                var group = match.Groups[ExceptionsToIgnoreCheckKey];

                if (group.Success)
                {
                    exceptionsToIgnoreCheck = group.Value;
                    if (!string.IsNullOrEmpty(exceptionsToIgnoreCheck))
                    {
                        var exceptionsToCheck = exceptionsToIgnoreCheck.Split(',');
                        foreach (var exceptionToCheck in exceptionsToCheck)
                        {
                            if (exceptionToCheck.Trim().Equals(exceptionException, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // evaluationRes is still null here because the assignment never
                                // completed.
                                return evaluationRes;
                            }
                        }
                    }
                }
            }
            // No listed type matched, so the original exception propagates with its stack trace
            // while ExceptionMessage stays set.
            throw;
        }
        
        return evaluationRes;
    }
    
    /// <summary>
    /// Holds "FullTypeName: message" from the last failed Evaluate, ignored failures included, or
    /// null after a successful one.
    /// </summary>
    public string? ExceptionMessage { get; set; }
}
// [endregion]
