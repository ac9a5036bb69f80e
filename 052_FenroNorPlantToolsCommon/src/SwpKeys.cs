namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The symmetric key material of the licence records (file, registry value, export/import
    /// envelope), base64 as <see cref="CryptoHelper"/> and the licence manager read it.
    /// The maker's keys are not part of this source and none is made here: every member is null,
    /// so each licence read or write fails and the licence check answers "not licensed".
    /// </summary>
    public static class SwpKeys
    {
        public const string FileSymKey = null;
        public const string FileSymIV = null;
        public const string RegSymKey = null;
        public const string RegSymIV = null;
        public const string ExportImportSymKey = null;
        public const string ExportImportSymIV = null;
    }
}
