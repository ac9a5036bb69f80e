// Stand-in for SQL Server: the server's databases, shared by all connections, and its statement log.
using System;
using System.Collections.Generic;
using System.IO;

namespace SqlServerStub
{
    public class ServerState
    {
        private readonly TextWriter _log;

        public ServerState(TextWriter log)
        {
            _log = log;
            Databases["master"] = new Database("master", 1);
        }

        /// <summary>Lock this object while reading or changing the databases.</summary>
        public Dictionary<string, Database> Databases { get; } = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);

        public int NextDatabaseId { get; set; } = 5;

        public void Log(string line)
        {
            lock (_log)
            {
                _log.WriteLine(line);
                _log.Flush();
            }
        }
    }
}
