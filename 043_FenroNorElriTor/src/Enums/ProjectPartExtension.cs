/*
 * Maps ProjectPart to ProjectPartType and to and from the names "PnId" and "Piping". Every other
 * value gives Unknown or null instead of throwing.
 */
namespace FenroNor.ElriTor.Enums
{
  public static class ProjectPartExtension
  {
    public static ProjectPartType AsProjectPartType(this ProjectPart projectPart)
    {
      switch (projectPart)
      {
        case ProjectPart.PnId:
          return ProjectPartType.PnId;
        case ProjectPart.Piping:
          return ProjectPartType.Piping;
        default:
          return ProjectPartType.Unknown;
      }
    }

    /// <summary>
    /// Calling projectPart.ToString() on a value runs the enum's own ToString, because instance
    /// methods win over extension methods. This method runs only when called statically as
    /// ProjectPartExtension.ToString(part).
    /// </summary>
    public static string ToString(this ProjectPart projectPart)
    {
      switch (projectPart)
      {
        case ProjectPart.PnId:
          return "PnId";
        case ProjectPart.Piping:
          return "Piping";
        default:
          return null;
      }
    }

    public static ProjectPart ToProjectPart(this string projectPart)
    {
      // Matching is case-sensitive, so "pnid" gives Unknown. A null string also falls to the
      // default and gives Unknown.
      switch (projectPart)
      {
        case "PnId":
          return ProjectPart.PnId;
        case "Piping":
          return ProjectPart.Piping;
        default:
          return ProjectPart.Unknown;
      }
    }
  }
}
