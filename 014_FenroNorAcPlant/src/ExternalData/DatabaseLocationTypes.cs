namespace FenroNor.AcPlant.ExternalData
{
    /// <summary>Kinds of default SQL Server folder: data files, log files, backups.</summary>
    public enum DatabaseLocationTypes
    {
        Data,
        Log,
        Backup
    }
}
