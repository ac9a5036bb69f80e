/*
 * Option enumerations for revision reporting: table kind, field selection, which old or new values
 * and which datasets to show, and comparison outcomes.
 */
using System;

namespace FenroNor.PlantReporterCommon.Revisions
{
    public enum ReportTableTypes
    {
        Source = 0,
        Layout = 1,
    }

    public enum FieldsSelectionModes
    {
        FieldsInReport = 0,
        FieldsInQuery = 1
    }

    public enum ValuesShowModes
    {
        ShowOldAndNew = 0,
        ShowOnlyNew = 1,
        ShowOnlyOld = 2
    }

    public enum DatasetsShowModes
    {
        ShowAll = 0,
        ShowOnlyChanges = 1,
        ShowOnlyDeleted = 2,
        ShowOnlyAdded = 3
    }

    /// <summary>
    /// The values are separate bits, so they can be combined: Changes | Additions gives 6, and None
    /// (0) means no bit is set.
    /// </summary>
    [Flags]
    public enum CompareMode
    {
        None = 0,
        NoChanges = 1,
        Changes = 2,
        Additions = 4,
        Deletions = 8
    }
}
