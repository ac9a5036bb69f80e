// Stand-in for SQL Server: an error the server reports to the client (an ERROR token), with its number.
using System;

namespace SqlServerStub
{
    public class ServerError : Exception
    {
        public ServerError(int number, string message) : base(message)
        {
            Number = number;
        }

        public int Number { get; }
    }
}
