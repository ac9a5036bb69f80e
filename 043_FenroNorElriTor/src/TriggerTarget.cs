namespace FenroNor.ElriTor
{
  public enum TriggerTarget
  {
    /// <summary>
    /// None is the default value and means the trigger has no target object.
    /// </summary>
    None,
    Related,  // Another plant object
    Self,  // The current plant object
    Rule  // The rule defined in the ACP
  }
}
