/*
 * The type of ITrigger.Action; Update, being first, is what an uninitialized value reads as.
 */
namespace FenroNor.ElriTor
{
  public enum TriggerAction
  {
    Update,
    New,
    Delete
  }
}
