/*
 * Holds one parameter of a condition: the expression text, its parameter type and the property it
 * refers to. The full constructor also builds DTPropertyFullName from PropertyFullName. The short
 * constructor sets only the expression, the property name and the type, so PropertyFullName,
 * MainName, SubName and DTPropertyFullName stay null.
 */
namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    public class ConditionParameter
    {
        #region Constructors

        public ConditionParameter(string parameterExpression, string propertyFullName, string propertyName, string mainName, string subName, ConditionParameterType paramType)
        {
            this.ParameterExpression = parameterExpression;
            this.ParameterType = paramType;
            this.PropertyFullName = propertyFullName;
            this.PropertyName = propertyName;
            this.SubName = subName;
            this.MainName = mainName;
            // Dots and spaces both become underscores, so "Pipe.Line Number" gives
            // "Pipe_Line_Number". PropertyFullName must not be null here, or the Replace call
            // throws NullReferenceException.
            this.DTPropertyFullName = this.PropertyFullName.Replace('.', '_').Replace(' ', '_');
        }

        /// <summary>
        /// DTPropertyFullName is not derived on this path, so code that reads it must allow for
        /// null.
        /// </summary>
        public ConditionParameter(string parameterExpression, string propertyName, ConditionParameterType paramType)
        {
            this.ParameterExpression = parameterExpression;
            this.ParameterType = paramType;
            this.PropertyName = propertyName;
        }
        #endregion Constructors

        #region Public Properties

        public string ParameterExpression { get; private set; }
        public ConditionParameterType ParameterType { get; private set; }
        public string PropertyName { get; private set; }
        public string PropertyFullName { get; private set; }

        public string MainName { get; set; }
        public string SubName { get; set; }
        #endregion Public Properties

        public string DTPropertyFullName { get; private set; }
    }
}
