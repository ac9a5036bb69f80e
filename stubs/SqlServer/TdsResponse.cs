// Stand-in for SQL Server: the tokens of a server's TDS answer (ENVCHANGE, LOGINACK, ERROR, COLMETADATA, ROW, DONE), sent as packets.
using System;
using System.IO;
using System.Text;

namespace SqlServerStub
{
    public class TdsResponse
    {
        public const byte Done = 0xFD;
        public const byte DoneProc = 0xFE;
        public const byte DoneInProc = 0xFF;
        public const ushort DoneMore = 0x01;
        public const ushort DoneError = 0x02;
        public const ushort DoneCount = 0x10;
        public const ushort DoneAttention = 0x20;

        /// <summary>SQL_Latin1_General_CP1_CI_AS.</summary>
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly MemoryStream _tokens = new MemoryStream();

        public void Raw(params byte[] bytes) => _tokens.Write(bytes, 0, bytes.Length);

        private void UInt16(int value) => Raw((byte)value, (byte)(value >> 8));

        private void Int32(int value) => Raw(BitConverter.GetBytes(value));

        private void BVarChar(string value)
        {
            Raw((byte)value.Length);
            Raw(Encoding.Unicode.GetBytes(value));
        }

        /// <summary>An ENVCHANGE with old and new values as B_VARCHAR (database, packet size).</summary>
        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Raw(0xE3);
            UInt16(3 + 2 * (newValue.Length + oldValue.Length));
            Raw(type);
            BVarChar(newValue);
            BVarChar(oldValue);
        }

        /// <summary>An ENVCHANGE with old and new values as B_VARBYTE (collation, transactions).</summary>
        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            Raw(0xE3);
            UInt16(3 + newValue.Length + oldValue.Length);
            Raw(type, (byte)newValue.Length);
            Raw(newValue);
            Raw((byte)oldValue.Length);
            Raw(oldValue);
        }

        public void CollationChange() => EnvChange(7, Collation, new byte[0]);

        /// <summary>LOGINACK for the TDS version the client asked for.</summary>
        public void LoginAck(uint tdsVersion)
        {
            const string program = "Microsoft SQL Server";
            Raw(0xAD);
            UInt16(1 + 4 + 1 + 2 * program.Length + 4);
            Raw(1, (byte)(tdsVersion >> 24), (byte)(tdsVersion >> 16), (byte)(tdsVersion >> 8), (byte)tdsVersion);
            BVarChar(program);
            // The program name and this server version are fixed, and the TDS version is echoed
            // from the login; SQL Server reports its own build and the TDS version it agrees to.
            Raw(16, 0, 0x10, 0x00);
        }

        public void Error(ServerError error, string serverName)
        {
            string message = error.Message;
            Raw(0xAA);
            UInt16(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * serverName.Length + 1 + 4);
            Int32(error.Number);
            // The class is always 16 and the state 1, no procedure name follows and the line
            // number is always 1, where SQL Server sends the real severity, state, procedure and
            // line.
            Raw(1, 16);
            UInt16(message.Length);
            Raw(Encoding.Unicode.GetBytes(message));
            BVarChar(serverName);
            Raw(0);
            Int32(1);
        }

        public void DoneToken(byte token, ushort status, ushort command, long count)
        {
            Raw(token);
            UInt16(status);
            UInt16(command);
            Raw(BitConverter.GetBytes(count));
        }

        public void ReturnStatus(int value)
        {
            Raw(0x79);
            Int32(value);
        }

        /// <summary>COLMETADATA and one ROW per row: int columns as INTN(4), the others as nvarchar(128).</summary>
        public void Rows(ResultSet result)
        {
            Raw(0x81);
            UInt16(result.Columns.Length);
            for (int i = 0; i < result.Columns.Length; i++)
            {
                Raw(0, 0, 0, 0, 0x01, 0x00);
                if (result.IsInt(i))
                {
                    Raw(0x26, 4);
                }
                else
                {
                    Raw(0xE7);
                    UInt16(256);
                    Raw(Collation);
                }
                BVarChar(result.Columns[i]);
            }
            foreach (object[] row in result.Rows)
            {
                Raw(0xD1);
                for (int i = 0; i < row.Length; i++)
                {
                    if (result.IsInt(i))
                    {
                        Raw(4);
                        Int32((int)row[i]);
                    }
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes((string)row[i]);
                        UInt16(text.Length);
                        Raw(text);
                    }
                }
            }
        }

        /// <summary>Sends the tokens written so far as one message of tabular-result packets.</summary>
        public void Send(Stream stream, int packetSize)
        {
            byte[] payload = _tokens.ToArray();
            int chunk = packetSize - 8;
            byte packetId = 1;
            int offset = 0;
            do
            {
                int length = Math.Min(chunk, payload.Length - offset);
                bool last = offset + length >= payload.Length;
                // The SPID field holds the same fixed value for every session, while SQL Server
                // puts the session's own id there.
                var header = new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0x33, packetId++, 0 };
                stream.Write(header, 0, 8);
                stream.Write(payload, offset, length);
                offset += length;
            }
            while (offset < payload.Length);
            stream.Flush();
            _tokens.SetLength(0);
        }
    }
}
