namespace FenroNor.ElriTor.Enums
{
    public enum ClassType
    {
        None,
        PID,
        P3D,
        ORTHO,
        /// <summary>The drawings' own properties (drawing-property links).</summary>
        Drawing,
        /// <summary>The off-page connector classes (no colour or class symbol default).</summary>
        OPCIP
    }

    /// <summary>
    /// Values are column positions in the revisions table, so reordering them would break index
    /// based reads.
    /// </summary>
    public enum RevisionsTableColumns
    {
        VersionType = 0,
        VersionNumber = 1,
        RcfName = 2,
        DateTime = 3,
        UserName = 4,
        PcName = 5,
        ProjectType = 6,
        PnPDrawingGuid = 7,
        ChangeDescription = 8,
        Guid = 9,
        ParentGuid = 10,
        PTStatus = 11
    }
}
