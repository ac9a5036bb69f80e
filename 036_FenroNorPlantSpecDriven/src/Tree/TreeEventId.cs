/*
 * Holds the dialog ids of the project tree's messages as integer constants. Each message has its
 * own value, running without gaps from 1100 to 1110.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
    /// <summary>Dialog ids of the messages that the project tree shows.</summary>
    internal static class TreeEventId
    {
        /// <summary>
        /// A new message would take 1111, the first value after the current range, so that no two
        /// messages share an id.
        /// </summary>
        public const int TreeviewGenericError = 1100;
        public const int TreeeviewBeforeExpandError = 1101;
        public const int TreeviewDoubleClick = 1102;
        public const int TreeviewContextMenuCatalogData = 1103;
        public const int TreeviewContextMenuDelete = 1104;
        public const int TreeviewContextMenuGotoObject = 1105;
        public const int TreeviewContextMenuPlace = 1106;
        public const int TreeviewContextMenuProperties = 1107;
        public const int TreeviewDeleteOrphanNPO = 1108;
        public const int TreeviewIsRefreshing = 1109;
        public const int TreeviewSetFilterError = 1110;
    }
}
