namespace FenroNor.PlantReporter
{
    /// <summary>
    /// Ids of the PlantReporter dialogs shown through GenericDialog (the number is the id the
    /// dialog is known by, e.g. for its "do not show again" flag).
    /// </summary>
    internal static class GenericDialogId
    {
        public const int ID_693 = 693;
        public const int ID_694 = 694;
        public const int ID_695 = 695;
        public const int ID_696 = 696;
        public const int ID_697 = 697;
        public const int ID_698 = 698;
        public const int ID_699 = 699;
        public const int ID_700 = 700;
        public const int ID_701 = 701;
        public const int ID_702 = 702;
        public const int ID_705 = 705;
        public const int ID_706 = 706;
        public const int ID_707 = 707;
        public const int ID_1203 = 1203;
        public const int ID_1263 = 1263;
        public const int ID_1393 = 1393;
        public const int ID_1406 = 1406;
        public const int ID_1414 = 1414;
        public const int ID_1415 = 1415;
        public const int ID_1416 = 1416;
        public const int ID_1424 = 1424;
        public const int ID_1428 = 1428;
    }
}
