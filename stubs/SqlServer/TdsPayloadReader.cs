// Stand-in for SQL Server: reads the fields of a client's TDS message (LOGIN7, RPC parameters and their typed values).
using System;
using System.Text;

namespace SqlServerStub
{
    public class TdsPayloadReader
    {
        private static readonly DateTime Epoch1900 = new DateTime(1900, 1, 1);
        private readonly byte[] _data;

        public TdsPayloadReader(byte[] data)
        {
            _data = data;
        }

        public int Position { get; set; }

        public int Length => _data.Length;

        public bool AtEnd => Position >= _data.Length;

        public byte PeekByte() => _data[Position];

        public byte Byte() => _data[Position++];

        public ushort UInt16()
        {
            ushort value = BitConverter.ToUInt16(_data, Position);
            Position += 2;
            return value;
        }

        public uint UInt32()
        {
            uint value = BitConverter.ToUInt32(_data, Position);
            Position += 4;
            return value;
        }

        public byte[] Bytes(int count)
        {
            var bytes = new byte[count];
            Array.Copy(_data, Position, bytes, 0, count);
            Position += count;
            return bytes;
        }

        public string Unicode(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

        /// <summary>A UCS-2 string at an offset and length (in characters) given at position at.</summary>
        public string UnicodeAt(int at)
        {
            int offset = BitConverter.ToUInt16(_data, at);
            int chars = BitConverter.ToUInt16(_data, at + 2);
            return Encoding.Unicode.GetString(_data, offset, chars * 2);
        }

        /// <summary>Skips the ALL_HEADERS that batches, RPCs and transaction requests begin with.</summary>
        public void SkipAllHeaders()
        {
            int start = Position;
            Position = start + (int)UInt32();
        }

        /// <summary>A TYPE_INFO followed by its value, as an RPC parameter carries it.</summary>
        public object TypedValue()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x1F: return null;                                   // NULL
                case 0x30: return Byte();                                 // TINYINT
                case 0x32: return Byte() != 0;                            // BIT
                case 0x34: return (short)UInt16();                        // SMALLINT
                case 0x38: return (int)UInt32();                          // INT
                case 0x7F: return BitConverter.ToInt64(Bytes(8), 0);      // BIGINT
                case 0x3B: return BitConverter.ToSingle(Bytes(4), 0);     // REAL
                case 0x3E: return BitConverter.ToDouble(Bytes(8), 0);     // FLOAT
                case 0x3D: return DateTimeValue(8);                       // DATETIME
                case 0x26:                                                 // INTN
                case 0x68:                                                 // BITN
                case 0x6D:                                                 // FLTN
                case 0x6F:                                                 // DATETIMN
                case 0x6E:                                                 // MONEYN
                case 0x24:                                                 // GUID
                    Byte();
                    return NullableFixed(type, Byte());
                case 0x6A:                                                 // DECIMALN
                case 0x6C:                                                 // NUMERICN
                    Byte();
                    Byte();
                    return DecimalValue(Byte());
                case 0xE7:                                                 // NVARCHAR
                case 0xEF:                                                 // NCHAR
                case 0xA7:                                                 // VARCHAR
                case 0xAF:                                                 // CHAR
                case 0xA5:                                                 // VARBINARY
                case 0xAD:                                                 // BINARY
                    bool text = type != 0xA5 && type != 0xAD;
                    ushort maxLength = UInt16();
                    if (text)
                    {
                        // The collation is skipped, and VARCHAR and CHAR are always decoded as
                        // ISO-8859-1 below, whereas SQL Server decodes them with the code page of
                        // the collation sent.
                        Bytes(5);
                    }
                    byte[] bytes = maxLength == 0xFFFF ? PartiallyLengthPrefixed() : Counted();
                    if (bytes == null || !text)
                    {
                        return bytes;
                    }
                    return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(bytes) : Encoding.GetEncoding("iso-8859-1").GetString(bytes);
                default:
                    // Any other type, such as DATEN, TIME, DATETIME2, XML or NTEXT, fails with
                    // this error here, while SQL Server accepts such parameters.
                    throw new ServerError(8009, string.Format("The parameter type 0x{0:X2} is not supported by this server.", type));
            }
        }

        private byte[] Counted()
        {
            ushort length = UInt16();
            return length == 0xFFFF ? null : Bytes(length);
        }

        private byte[] PartiallyLengthPrefixed()
        {
            ulong total = BitConverter.ToUInt64(Bytes(8), 0);
            if (total == ulong.MaxValue)
            {
                return null;
            }
            var bytes = new System.Collections.Generic.List<byte>();
            for (uint chunk = UInt32(); chunk != 0; chunk = UInt32())
            {
                bytes.AddRange(Bytes((int)chunk));
            }
            return bytes.ToArray();
        }

        private object NullableFixed(byte type, int length)
        {
            if (length == 0)
            {
                return null;
            }
            switch (type)
            {
                case 0x26:
                    return length == 1 ? Byte() : length == 2 ? (short)UInt16() : length == 4 ? (object)(int)UInt32() : BitConverter.ToInt64(Bytes(8), 0);
                case 0x68:
                    return Byte() != 0;
                case 0x6D:
                    return length == 4 ? (object)BitConverter.ToSingle(Bytes(4), 0) : BitConverter.ToDouble(Bytes(8), 0);
                case 0x6F:
                    return DateTimeValue(length);
                case 0x6E:
                    if (length == 4)
                    {
                        return (int)UInt32() / 10000m;
                    }
                    long high = (int)UInt32();
                    return ((high << 32) | UInt32()) / 10000m;
                default:
                    return new Guid(Bytes(16));
            }
        }

        private DateTime DateTimeValue(int length)
        {
            if (length == 4)
            {
                int days = UInt16();
                return Epoch1900.AddDays(days).AddMinutes(UInt16());
            }
            int day = (int)UInt32();
            uint ticks = UInt32();
            return Epoch1900.AddDays(day).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
        }

        private object DecimalValue(int scale)
        {
            int length = Byte();
            if (length == 0)
            {
                return null;
            }
            bool positive = Byte() == 1;
            byte[] magnitude = new byte[16];
            Array.Copy(Bytes(length - 1), magnitude, length - 1);
            return new decimal(BitConverter.ToInt32(magnitude, 0), BitConverter.ToInt32(magnitude, 4), BitConverter.ToInt32(magnitude, 8), !positive, (byte)scale);
        }
    }
}
