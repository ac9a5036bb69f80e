/*
 * Translates between CLR types and SQL Server type names, and adjusts values written to and read
 * back from a store that returns integers as long and decimals and TimeSpans as strings. Both
 * static maps are built together on the first call to either lookup and then reused. The reverse
 * map is the forward map inverted, so each name maps back to one type. PrepareDataForSqlite turns
 * chars into integers on the way in. RestoreDataFromSqlite converts returned values back to the
 * column's actual type, and CanRestoreDataFromSqlite reports which pairs it handles.
 */
namespace FenroNor.PlantReporter.Revisions
{
    using System;
    using System.Collections.Generic;

    using FenroNor.PlantToolLogger;

    using log4net;

    public class MsSqlAffinityHandler
    {
        private static Dictionary<Type, string> _type2SqliteName;
        private static Dictionary<string, Type> _sqliteName2Type;

        private static void InitializeAffinityMaps()
        {
            // All 14 names are distinct; a duplicate name would make the Add in the inversion loop
            // throw.
            _type2SqliteName = new Dictionary<Type, string> { 
                { typeof(bool),      "bit" }, 
                { typeof(char),      "char(1)" }, 
                { typeof(DateTime),  "datetime" }, 
                { typeof(decimal),   "money" },
                { typeof(double),    "float" },
                { typeof(Guid),      "uniqueidentifier" },
                { typeof(Int16),     "smallint" }, 
                { typeof(Int32),     "int" }, 
                { typeof(Int64),     "bigint" }, 
                { typeof(Byte),      "tinyint" }, 
                { typeof(string),    "varchar(255)" }, 
                { typeof(TimeSpan),  "time" }, 
                { typeof(byte[]),    "binary" },
                { typeof(object),    "sql_variant" }
            };

            _sqliteName2Type = new Dictionary<string, Type>();
            foreach (var pair in _type2SqliteName)
            {
                _sqliteName2Type.Add(pair.Value, pair.Key);
            }
        }

        /// <summary>
        /// Lookup is exact and case-sensitive: 'int' gives typeof(int), but 'INT' or 'varchar(50)'
        /// gives null.
        /// </summary>
        public static Type GetBuiltInDataType(string sqliteTypeName)
        {
            if (_sqliteName2Type == null)
                InitializeAffinityMaps();

            if (!_sqliteName2Type.ContainsKey(sqliteTypeName))
            {
                return null;
            }

            return _sqliteName2Type[sqliteTypeName];
        }

        /// <summary>
        /// A null type throws, because dictionary lookups reject null keys.
        /// </summary>
        public static string GetSqliteTypeName(Type dataType)
        {
            if (_type2SqliteName == null)
                InitializeAffinityMaps();

            if (!_type2SqliteName.ContainsKey(dataType))
            {
                // Unmapped types, such as sbyte or unsigned types, yield an empty string rather
                // than null.
                return String.Empty;
            }

            return _type2SqliteName[dataType];
        }

        /// <summary>
        /// Nulls and DBNull pass through. A char is stored as its UTF-16 code, so 'A' becomes 65L.
        /// Every other value is returned unchanged.
        /// </summary>
        public static object PrepareDataForSqlite(object value)
        {
            if (value == null)
            {
                return null;
            }

            if (Convert.IsDBNull(value))
                return DBNull.Value;

            if (value.GetType().Equals(typeof(char)))
            {
                return Convert.ToInt64(value);
            }

            return value;
        }

        /// <summary>
        /// Returns true exactly for the type pairs RestoreDataFromSqlite converts, plus any pair
        /// whose returned type is object. Unlisted pairs, even identical ones such as long and
        /// long, give false.
        /// </summary>
        public static bool CanRestoreDataFromSqlite(Type returnedType, Type actualType)
        {
            if (returnedType == null || actualType == null)
                return false;

            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(bool)))
                return true;
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(byte)))
                return true;
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(char)))
                return true;
            if (returnedType.Equals(typeof(string)) && actualType.Equals(typeof(decimal)))
                return true;
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(short)))
                return true;
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(int)))
                return true;
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(sbyte)))
                return true;
            if (returnedType.Equals(typeof(string)) && actualType.Equals(typeof(TimeSpan)))
                return true;
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(ushort)))
                return true;
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(uint)))
                return true;
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(ulong)))
                return true;
            if (returnedType.Equals(typeof(object)))
                return true;

            return false;
        }

        public static object RestoreDataFromSqlite(object returnedValue, Type actualType)
        {
            if (returnedValue == null)
            {
                return null;
            }

            if (Convert.IsDBNull(returnedValue))
                return DBNull.Value;

            // A null actualType returns the value as it came back.
            if (actualType == null)
                return returnedValue;

            Type returnedType = returnedValue.GetType();
            // Convert.ToBoolean treats any nonzero long as true, so 2L becomes true.
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(bool)))
                return Convert.ToBoolean(returnedValue);
            // The narrowing Convert calls below throw OverflowException when the long is out of
            // range, for example 300L for byte.
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(byte)))
                return Convert.ToByte(returnedValue);
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(char)))
                return Convert.ToChar(returnedValue);
            // Decimal and TimeSpan text is parsed with the current culture's rules; for example
            // '01:30:00' becomes 1.5 hours.
            if (returnedType.Equals(typeof(string)) && actualType.Equals(typeof(decimal)))
                return Convert.ToDecimal(returnedValue);
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(short)))
                return Convert.ToInt16(returnedValue);
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(int)))
                return Convert.ToInt32(returnedValue);
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(sbyte)))
                return Convert.ToSByte(returnedValue);
            if (returnedType.Equals(typeof(string)) && actualType.Equals(typeof(TimeSpan)))
                return TimeSpan.Parse(returnedValue as string);
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(ushort)))
                return Convert.ToUInt16(returnedValue);
            // These casts skip the range check in the default unchecked context, so -1L becomes
            // 4294967295 as uint and 18446744073709551615 as ulong.
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(uint)))
                return (uint)(Int64)returnedValue;
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(ulong)))
                return (ulong)(Int64)returnedValue;

            // Any other combination, including a value already of the actual type, is returned
            // unchanged.
            return returnedValue;
        }
    }
}
