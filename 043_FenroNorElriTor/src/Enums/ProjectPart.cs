/*
 * Project parts; Unknown is the default projectPart in SetObjectProperty.
 */
namespace FenroNor.ElriTor.Enums
{
    public enum ProjectPart
    {
        PnId,
        Piping,
        Unknown
    }
}
