// Stand-in for SQL Server: one table and the rows inserted into it (column name to value).
using System;
using System.Collections.Generic;

namespace SqlServerStub
{
    public class Table
    {
        public Table(string name, string definition)
        {
            Name = name;
            Definition = definition;
        }

        public string Name { get; }

        /// <summary>The column list of its CREATE TABLE, as sent.</summary>
        public string Definition { get; }

        public List<Dictionary<string, object>> Rows { get; } = new List<Dictionary<string, object>>();
    }
}
