using System.Collections.Generic;

namespace FenroNor.PlantProjectConfig.Utilities
{
    /// <summary>
    /// The setting files that differ between the local project and the collaboration server,
    /// sorted into files missing on the server, missing locally, and updated.
    /// </summary>
    public class ChangedFiles
    {
        public List<ChangedFile> NoServerFiles { get; } = new List<ChangedFile>();

        public List<ChangedFile> NoLocalFiles { get; } = new List<ChangedFile>();

        public List<ChangedFile> UpdatedFiles { get; } = new List<ChangedFile>();

        public void AddNoServerFile(ChangedFile file) => NoServerFiles.Add(file);

        public void AddNoLocalFile(ChangedFile file) => NoLocalFiles.Add(file);

        public void AddUpdatedFile(ChangedFile file) => UpdatedFiles.Add(file);
    }
}
