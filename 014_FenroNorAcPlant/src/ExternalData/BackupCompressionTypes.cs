namespace FenroNor.AcPlant.ExternalData
{
    /// <summary>Compression of a SQL Server backup: the server's default, compressed, or not compressed.</summary>
    public enum BackupCompressionTypes
    {
        DefaultSettings,
        Compress,
        DoNotCompress
    }
}
