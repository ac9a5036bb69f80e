// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PartsRepository.Specification): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Specialized;
using System.IO;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.PartsRepository.Specification
{
    /// <summary>
    /// A spec sheet or catalog: a part database in one file (the database format the stand-in
    /// writes with <see cref="PnPDatabase.SaveAs"/>).
    /// </summary>
    public class PartsRepository : IDisposable
    {
        protected PartsRepository(string fileName)
        {
            FileName = fileName;
            Database = PnPDatabase.Open(fileName);
            string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
            if (File.Exists(Path.Combine(folder, "StringTables.xml")))
            {
                StringTable = new AppStringTableReader(folder);
            }
        }

        /// <summary>The repository of a project part's own database (the piping part's placed parts).</summary>
        protected PartsRepository(PnPDatabase database)
        {
            FileName = database.FileName;
            Database = database;
        }

        /// <summary>The parts repository over a project part's database, attached to it.</summary>
        public static PartsRepository AttachedRepository(PnPDatabase database) => new PartsRepository(database);

        public string FileName { get; }

        /// <summary>The repository's name: its file name without extension.</summary>
        public string Name => Path.GetFileNameWithoutExtension(FileName);

        public PnPDatabase Database { get; }

        /// <summary>The localized names beside the repository, or null.</summary>
        public AppStringTableReader StringTable { get; }

        /// <summary>The catalogs the parts were taken from (the stand-in keeps none).</summary>
        public StringCollection ReferencedCatalogs { get; } = new StringCollection();

        public void AcceptChanges() => Database.AcceptChanges();

        public void Dispose() => Database.Dispose();
    }
}
