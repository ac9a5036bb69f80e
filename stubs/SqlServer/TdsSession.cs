// Stand-in for SQL Server: one client connection speaking TDS (PRELOGIN, LOGIN7, SQL batch, RPC, transaction manager, attention).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStub
{
    public class TdsSession
    {
        private const string ServerName = "SQLSTUB";
        private const ushort SpExecuteSqlId = 10;

        private readonly ServerState _state;
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly TdsResponse _response = new TdsResponse();
        private int _packetSize = 4096;
        private string _loginDatabase = "master";
        private long _transactionId;

        public TdsSession(ServerState state, TcpClient client)
        {
            _state = state;
            _client = client;
            _stream = client.GetStream();
        }

        /// <summary>The database that USE chose (the login's at first).</summary>
        public string Database { get; set; } = "master";

        public string User { get; private set; }

        /// <summary>Undo actions of the open transaction, newest last; null outside a transaction.</summary>
        public List<Action> Undo { get; private set; }

        public void Run()
        {
            try
            {
                byte type, status;
                byte[] message;
                while ((message = ReadMessage(out type, out status)) != null)
                {
                    // RESETCONNECTION (or …SKIPTRAN): a pooled connection handed out again.
                    if ((status & 0x18) != 0)
                    {
                        // Only the database and the open transaction are reset here, while SQL
                        // Server's reset also clears other session state such as SET options and
                        // temporary tables.
                        _state.Log("exec sp_reset_connection");
                        Database = _loginDatabase;
                        if ((status & 0x08) != 0)
                        {
                            Rollback();
                        }
                    }
                    try
                    {
                        Answer(type, new TdsPayloadReader(message));
                    }
                    catch (ServerError error)
                    {
                        _state.Log("-- error " + error.Number + ": " + error.Message);
                        _response.Error(error, ServerName);
                        _response.DoneToken(TdsResponse.Done, TdsResponse.DoneError, 0, 0);
                    }
                    _response.Send(_stream, _packetSize);
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                Rollback();
                _client.Close();
            }
        }

        private void Answer(byte type, TdsPayloadReader reader)
        {
            switch (type)
            {
                case 0x12:
                    PreLogin();
                    break;
                case 0x10:
                    Login(reader);
                    break;
                case 0x01:
                    reader.SkipAllHeaders();
                    string batch = reader.Unicode((reader.Length - reader.Position) / 2);
                    _state.Log(batch);
                    new StatementRunner(_state, this, _response).Run(batch, new Dictionary<string, object>(), TdsResponse.Done);
                    break;
                case 0x03:
                    reader.SkipAllHeaders();
                    Rpc(reader);
                    break;
                case 0x0E:
                    reader.SkipAllHeaders();
                    TransactionRequest(reader);
                    break;
                case 0x06:
                    _response.DoneToken(TdsResponse.Done, TdsResponse.DoneAttention, 0, 0);
                    break;
                default:
                    throw new ServerError(4002, string.Format("The message type 0x{0:X2} is not supported by this server.", type));
            }
        }

        /// <summary>VERSION, ENCRYPTION = not supported, INSTOPT, MARS = off.</summary>
        private void PreLogin()
        {
            // The client's own PRELOGIN options are never read, and TLS is never offered, unlike
            // SQL Server, which can encrypt the login or the whole connection.
            _response.Raw(0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF);
            _response.Raw(16, 0, 0x10, 0x00, 0, 0, 0x02, 0x00, 0x00);
        }

        private void Login(TdsPayloadReader reader)
        {
            reader.Position = 4;
            uint tdsVersion = reader.UInt32();
            int packetSize = (int)reader.UInt32();
            User = reader.UnicodeAt(40);
            string database = reader.UnicodeAt(68);
            _state.Log(string.Format("-- login '{0}'{1}", User, database.Length > 0 ? " database " + database : ""));
            // The password is never checked, so any non-empty user name logs in, unlike SQL
            // Server.
            if (User.Length == 0)
            {
                // Only SQL authentication runs here: a login needs a server user.
                throw new ServerError(18456, "Login failed for user ''.");
            }
            if (database.Length > 0)
            {
                lock (_state)
                {
                    if (!_state.Databases.ContainsKey(database))
                    {
                        throw new ServerError(4060, string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", database));
                    }
                }
                _loginDatabase = Database = database;
            }
            _response.EnvChange(1, Database, "master");
            _response.CollationChange();
            _response.EnvChange(4, packetSize.ToString(), _packetSize.ToString());
            _response.LoginAck(tdsVersion);
            _response.DoneToken(TdsResponse.Done, 0, 0, 0);
            if (packetSize >= 512)
            {
                // Any size of 512 or more is taken, while SQL Server caps the packet size at 32767
                // bytes.
                _packetSize = packetSize;
            }
        }

        /// <summary>
        /// sp_executesql (by id or name): @stmt, @params, then the parameters' values. Several
        /// calls may come in one request.
        /// </summary>
        private void Rpc(TdsPayloadReader reader)
        {
            while (!reader.AtEnd)
            {
                ushort nameLength = reader.UInt16();
                string procedure = nameLength == 0xFFFF ? (reader.UInt16() == SpExecuteSqlId ? "sp_executesql" : "?") : reader.Unicode(nameLength);
                reader.UInt16();
                var values = new List<KeyValuePair<string, object>>();
                while (!reader.AtEnd && reader.PeekByte() != 0xFF && reader.PeekByte() != 0x80)
                {
                    string name = reader.Unicode(reader.Byte());
                    // The parameter's status byte is ignored, so output parameters are never sent
                    // back, unlike SQL Server.
                    reader.Byte();
                    values.Add(new KeyValuePair<string, object>(name, reader.TypedValue()));
                }
                bool more = !reader.AtEnd;
                if (more)
                {
                    reader.Byte();
                }
                // Only sp_executesql runs here, and any other procedure is reported as not found,
                // though SQL Server would run it.
                if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || values.Count == 0)
                {
                    throw new ServerError(2812, string.Format("Could not find stored procedure '{0}'.", procedure));
                }
                var parameters = values.Skip(2).ToDictionary(p => p.Key, p => p.Value, StringComparer.OrdinalIgnoreCase);
                string statement = (string)values[0].Value;
                _state.Log(statement + (parameters.Count > 0 ? "  -- " + string.Join(", ", parameters.Select(p => p.Key + " = " + StatementRunner.Literal(p.Value))) : ""));
                new StatementRunner(_state, this, _response).Run(statement, parameters, TdsResponse.DoneInProc);
                _response.ReturnStatus(0);
                _response.DoneToken(TdsResponse.DoneProc, more ? TdsResponse.DoneMore : (ushort)0, 0, 0);
            }
        }

        /// <summary>TM_BEGIN_XACT (5), TM_COMMIT_XACT (7), TM_ROLLBACK_XACT (8).</summary>
        private void TransactionRequest(TdsPayloadReader reader)
        {
            ushort request = reader.UInt16();
            byte[] descriptor = BitConverter.GetBytes(_transactionId);
            switch (request)
            {
                case 5:
                    _state.Log("BEGIN TRANSACTION");
                    Undo = new List<Action>();
                    descriptor = BitConverter.GetBytes(++_transactionId);
                    _response.EnvChange(8, descriptor, new byte[0]);
                    break;
                case 7:
                    _state.Log("COMMIT TRANSACTION");
                    Undo = null;
                    _response.EnvChange(9, new byte[0], descriptor);
                    break;
                case 8:
                    _state.Log("ROLLBACK TRANSACTION");
                    Rollback();
                    _response.EnvChange(10, new byte[0], descriptor);
                    break;
                default:
                    // Other requests, such as TM_PROMOTE_XACT or TM_SAVE_XACT, fail here though
                    // SQL Server supports them, and a begin also ignores the isolation level and
                    // transaction name the client sends.
                    throw new ServerError(3933, string.Format("The transaction request {0} is not supported by this server.", request));
            }
            _response.DoneToken(TdsResponse.Done, 0, 0, 0);
        }

        private void Rollback()
        {
            if (Undo == null)
            {
                return;
            }
            lock (_state)
            {
                for (int i = Undo.Count - 1; i >= 0; i--)
                {
                    Undo[i]();
                }
            }
            Undo = null;
        }

        /// <summary>One client message (its packets up to end-of-message), or null when the client has gone.</summary>
        private byte[] ReadMessage(out byte type, out byte status)
        {
            type = 0;
            status = 0;
            var message = new MemoryStream();
            var header = new byte[8];
            bool first = true;
            while (true)
            {
                if (!ReadFully(header, 8))
                {
                    return null;
                }
                if (first)
                {
                    type = header[0];
                    status = header[1];
                    first = false;
                }
                var body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(body, body.Length))
                {
                    return null;
                }
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                {
                    return message.ToArray();
                }
            }
        }

        private bool ReadFully(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }
    }
}
