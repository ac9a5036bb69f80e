// Stand-in for SQL Server: one database, with its tables and views.
using System;
using System.Collections.Generic;

namespace SqlServerStub
{
    public class Database
    {
        public Database(string name, int id)
        {
            Name = name;
            Id = id;
        }

        public string Name { get; }

        public int Id { get; }

        public Dictionary<string, Table> Tables { get; } = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);

        /// <summary>View name to its definition (the text after AS).</summary>
        public Dictionary<string, string> Views { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }
}
