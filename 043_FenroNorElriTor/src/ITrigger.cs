using System;
namespace FenroNor.ElriTor
{
  /// <summary>
  /// Allows to know different information about a given trigger.
  /// </summary>
  /// <remarks>
  /// The triggers are used to include additional processing when an object is inserted,
  /// updated or deleted. The triggers are defined in the rule file and identified by a
  /// unique name.</remarks>
  public interface ITrigger
  {
    /// <summary>
    /// Trigger names are unique, as the remarks above describe.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// The name of the rule in which the trigger is defined.
    /// </summary>
    string RuleName { get; }

    /// <summary>
    /// The name of the table where the trigger acts.
    /// </summary>
    string TableName { get; }

    /// <summary>
    /// Defines the action that the trigger performs: Update, New or Delete.
    /// </summary>
    TriggerAction Action { get; }

    /// <summary>
    /// Defines the target, this is the affected object by the trigger. It can be:
    /// Rule, Related or Self (or None).
    /// For example, a trigger that is executed when the user inserts a new object but
    /// need to do some action before inserting the object could be defined as follows:
    /// Action="New", Target="Self" 
    /// </summary>
    TriggerTarget Target { get; }
  }
}
