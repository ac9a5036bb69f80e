namespace FenroNor.ElriTor
{
  /// <summary>
  /// UI theme choices. None is 0 so it is the default value.
  /// </summary>
  public enum ColorScheme
  {
    None = 0,
    Dark,
    Light,
    Dark2020,

    DevExpressLight,
    DevExpressDark,

    // The collaboration tree (001) colours its nodes for a medium-dark scheme too.
    Mid,
  }
}
