namespace FenroNor.ElriTor
{
  /// <summary>
  /// A property acquisition rule of a project part: the class and column whose value is taken
  /// from where the operator points.
  /// </summary>
  public class AcquisitionRule : IAcquisitionRule
  {
    public AcquisitionRule(string name, string className, string columnName, bool initializeOnly, bool notOverridable, RuleOperator.Operator oper)
    {
      Name = name;
      ClassName = className;
      ColumnName = columnName;
      InitializeOnly = initializeOnly;
      NotOverridable = notOverridable;
      Operator = oper;
    }

    public string Name { get; }

    public string ClassName { get; }

    public string ColumnName { get; }

    public bool InitializeOnly { get; }

    public bool NotOverridable { get; }

    public RuleOperator.Operator Operator { get; }
  }
}
