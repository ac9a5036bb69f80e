/*
 * Kinds of class definition; None is the zero default.
 */
namespace FenroNor.ElriTor
{
  public enum ClassDefinitionType
  {
    None,
    P3dClass,
    PIdClass,
    CustomClass,
    CustomFolder
  }
}
