/*
 * Kinds of data source entity, plus None and All as extra choices.
 */
namespace FenroNor.ElriTor.Enums
{
    public enum DataSourceEntityType
    {
        None,
        All,
        Table,
        View,
        Trigger,
        StoredProcedure
    }
}
