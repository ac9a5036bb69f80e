// Stand-in for SQL Server: the program a user starts (mono bin/SqlServer.Stub.exe PORT [LOG]).
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace SqlServerStub
{
    /// <summary>
    /// SqlServer.Stub PORT [LOG]: listens on 127.0.0.1:PORT until it is stopped, writing each
    /// statement it receives to LOG (or to the console).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: SqlServer.Stub PORT [LOG]");
                return 2;
            }
            TextWriter log = args.Length > 1 ? new StreamWriter(args[1], true) { AutoFlush = true } : Console.Out;
            var listener = new TdsListener(new ServerState(log));
            listener.Start(IPAddress.Loopback, port);
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + listener.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
