// Stand-in for SQL Server: accepts the clients' TCP connections, one session each, all on one state.
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStub
{
    public class TdsListener
    {
        private TcpListener _listener;

        public TdsListener(ServerState state)
        {
            State = state;
        }

        public ServerState State { get; }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        /// <summary>Port 0 takes a free port (read it from Port).</summary>
        public void Start(IPAddress address, int port)
        {
            _listener = new TcpListener(address, port);
            _listener.Start();
            new Thread(AcceptClients) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void AcceptClients()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    new Thread(() => new TdsSession(State, client).Run()) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Stopped.
            }
        }
    }
}
