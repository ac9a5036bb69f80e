namespace FenroNor.ElriTor
{
  /// <summary>A trigger of a project part: when rows of the table change, the named rule runs on the target.</summary>
  public class Trigger : ITrigger
  {
    public Trigger(string name, string ruleName, string tableName, TriggerAction action, TriggerTarget target)
    {
      Name = name;
      RuleName = ruleName;
      TableName = tableName;
      Action = action;
      Target = target;
    }

    public string Name { get; }

    public string RuleName { get; }

    public string TableName { get; }

    public TriggerAction Action { get; }

    public TriggerTarget Target { get; }
  }
}
