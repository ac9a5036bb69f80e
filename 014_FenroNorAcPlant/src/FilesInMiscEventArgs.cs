using System;
using System.Collections.Generic;

namespace FenroNor.AcPlant
{
    /// <summary>
    /// The files to add to, or (IsRemove) remove from, the project's Misc folder.
    /// </summary>
    public class FilesInMiscEventArgs : EventArgs
    {
        public FilesInMiscEventArgs(List<string> filePaths, bool isRemove)
        {
            FilePaths = filePaths;
            IsRemove = isRemove;
        }

        public List<string> FilePaths { get; }

        public bool IsRemove { get; }
    }
}
