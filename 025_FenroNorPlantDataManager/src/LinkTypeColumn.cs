/*
 * Enumerates how a column may be linked; None is the default value.
 */
namespace FenroNor.PlantDataManager;

public enum LinkTypeColumn
{
    None,
    Linked,
    Mapped,
    Extension
}
