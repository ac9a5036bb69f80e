/*
 * Identifies the kind of project part; Unknown, being first, is what an uninitialized value reads
 * as.
 */
namespace FenroNor.ElriTor
{
  public enum ProjectPartType
  {
    Unknown,
    PnId,
    Piping,
    Iso,
    Ortho,
    Misc
  }
}
