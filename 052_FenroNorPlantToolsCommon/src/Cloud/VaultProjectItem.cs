namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// One project of a Vault, as <see cref="OpenVaultProjectDialog"/> lists it.
    /// </summary>
    public class VaultProjectItem
    {
        public string ProjectName { get; set; }

        public string Description { get; set; }

        /// <summary>When and by whom the project was last checked in.</summary>
        public string Info { get; set; }

        /// <summary>The project's folder in the Vault.</summary>
        public string VaultFolderPath { get; set; }

        /// <summary>
        /// Reads one project line "name||description||info||vault folder"; null for other lines.
        /// </summary>
        public static VaultProjectItem Parse(string line)
        {
            string[] parts = (line ?? string.Empty).Split(new[] { "||" }, System.StringSplitOptions.None);
            if (parts.Length < 4)
            {
                return null;
            }
            return new VaultProjectItem { ProjectName = parts[0], Description = parts[1], Info = parts[2], VaultFolderPath = parts[3] };
        }
    }
}
