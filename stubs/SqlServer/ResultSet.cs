// Stand-in for SQL Server: the columns and rows a SELECT answers (int and nvarchar columns).
using System.Collections.Generic;

namespace SqlServerStub
{
    public class ResultSet
    {
        /// <summary>A column named "id" or ending in "_id" holds ints, the others strings.</summary>
        public ResultSet(params string[] columns)
        {
            Columns = columns;
        }

        public string[] Columns { get; }

        public List<object[]> Rows { get; } = new List<object[]>();

        public bool IsInt(int column) => Columns[column] == "id" || Columns[column].EndsWith("_id");
    }
}
