/*
 * Read-only view of one acquisition rule: class, column, flags and operator.
 */
namespace FenroNor.ElriTor
{
  public interface IAcquisitionRule
  {
    string Name { get; }
    string ClassName { get; }
    string ColumnName { get; }
    bool InitializeOnly { get; }
    bool NotOverridable { get; }
		RuleOperator.Operator Operator { get; }
  }
}
