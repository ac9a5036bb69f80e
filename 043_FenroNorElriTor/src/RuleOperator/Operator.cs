namespace FenroNor.ElriTor.RuleOperator
{
    /// <summary>
    /// Base class for Query operators.
    /// </summary>
    public abstract class Operator
    {
        /// <summary>
        /// Carries no state; subclasses hold only the names they reference.
        /// </summary>
        protected Operator()
        {
        }
    }
}
