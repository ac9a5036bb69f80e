/*
 * Maps .NET types to MSSQL column type names and back, and converts values on their way into and
 * out of the database. Both lookup tables are static and built lazily by whichever lookup method
 * runs first, with the name-to-type table derived from the type-to-name table.
 * PrepareDataForSqlite changes a value before it is stored. CanRestoreDataFromSqlite and
 * RestoreDataFromSqlite recognize the same pairs of returned and expected types, and the second
 * one narrows or parses the stored value back to the expected type.
 */
using System;
using System.Collections.Generic;

namespace FenroNor.PlantReporterCommon.Revisions
{
    public class MsSqlAffinityHandler
    {
        /// <summary>
        /// Stays null until InitializeAffinityMaps runs, which is the state the lookup methods test
        /// for.
        /// </summary>
        private static Dictionary<Type, string> _type2SqliteName;
        private static Dictionary<string,Type> _sqliteName2Type;
        

        private static void InitializeAffinityMaps()
        {
            // Initialize Type to MSSQL Affinity conversion table
            _type2SqliteName = new Dictionary<Type, string> 
            {
                {typeof(Boolean), "bit"},
                {typeof(Char), "char(1)"},
                {typeof(DateTime), "datetime"},
                {typeof(Decimal), "money"},
                {typeof(Double), "float"},
                {typeof(Guid), "uniqueidentifier"},
                {typeof(Int16), "smallint"},
                {typeof(Int32), "int"},
                {typeof(Int64), "bigint"},
                {typeof(Byte), "tinyint"},
                {typeof(String), "varchar(max)"},
                {typeof(TimeSpan), "time"},
                {typeof(Byte[]), "binary"},
                {typeof(Object), "sql_variant"}
            };

            // Initialize type name to Type conversion table
            _sqliteName2Type = new Dictionary<string, Type>();
            // The reverse table inverts the forward one, and Dictionary.Add throws
            // ArgumentException on a repeated key. A new type mapped to a name already used, such
            // as "int", would therefore make the first lookup fail.
            foreach (var item in _type2SqliteName)
            {
                _sqliteName2Type.Add(item.Value, item.Key);
            }
        }

        public static System.Type GetBuiltInDataType(string sqliteTypeName)
        {
            // Both tables are assigned in the same call, so testing one of them covers both.
            if (_sqliteName2Type == null)
                InitializeAffinityMaps();

            // The default string comparer matches exact, case-sensitive names. "varchar(max)"
            // gives String, but "VARCHAR(MAX)" or "varchar(50)" gives null.
            if (!_sqliteName2Type.ContainsKey(sqliteTypeName))
                return null;

            return _sqliteName2Type[sqliteTypeName];
        }

        public static string GetSqliteTypeName(Type dataType)
        {
            // Lazy initialization, as in GetBuiltInDataType, so either method may be called first.
            if (_type2SqliteName == null)
                InitializeAffinityMaps();

            // Unmapped types such as SByte, UInt32 or nullable types give an empty string instead
            // of failing.
            if (!_type2SqliteName.ContainsKey(dataType))
                return String.Empty;

            return _type2SqliteName[dataType];
        }

        public static object PrepareDataForSqlite(object value)
        {
            // Null is returned as null and DBNull is returned as DBNull.Value. A Char becomes its
            // code as an Int64, so 'A' becomes 65L, and any other value passes through unchanged.
            if (value == null)
                return null;
            else if (Convert.IsDBNull(value))
                return DBNull.Value;
            else if (value.GetType().Equals(typeof(Char)))
                return Convert.ToInt64(value);
            else return value;
        }

        /// <summary>
        /// A null type on either side gives false. An Object returned type accepts every expected
        /// type, and RestoreDataFromSqlite then returns such a value unchanged.
        /// </summary>
        public static bool CanRestoreDataFromSqlite(Type returnedType, Type actualType)
        {
            if ((returnedType == null) || (actualType == null))
                return false;
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(Boolean)))
                return true;
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(Byte)))
                return true;
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(Char)))
                return true;
            else if (returnedType.Equals(typeof(String)) && actualType.Equals(typeof(Decimal)))
                return true;
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(Int16)))
                return true;
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(Int32)))
                return true;
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(SByte)))
                return true;
            else if (returnedType.Equals(typeof(String)) && actualType.Equals(typeof(TimeSpan)))
                return true;
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(UInt16)))
                return true;
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(UInt32)))
                return true;
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(UInt64)))
                return true;
            else if (returnedType.Equals(typeof(Object)))
                return true;
            else
                return false;
        }

        public static object RestoreDataFromSqlite(object returnedValue, Type actualType)
        {
            // Null and DBNull are returned before actualType is checked. A null actualType returns
            // the value as it came back.
            if (returnedValue == null)
                return null;
            else if (Convert.IsDBNull(returnedValue))
                return DBNull.Value;
            else if (actualType == null)
                return returnedValue;

            // Branching uses the runtime type of the returned value, not the declared column type,
            // so an Int32 that comes back for a Boolean matches no branch and is returned
            // unchanged.
            Type returnedType = returnedValue.GetType();

            // The Convert calls throw OverflowException when the value is out of range, for
            // example 300L to Byte, and ToBoolean gives true for any nonzero value. The UInt32 and
            // UInt64 branches cast directly, so in an unchecked context -1L becomes 4294967295.
            // Strings are parsed for Decimal and TimeSpan, where "01:30:00" gives 1 hour 30
            // minutes.
            if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(Boolean)))
                return Convert.ToBoolean(returnedValue);
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(Byte)))
                return Convert.ToByte(returnedValue);
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(Char)))
                return Convert.ToChar(returnedValue);
            else if (returnedType.Equals(typeof(String)) && actualType.Equals(typeof(Decimal)))
                return Convert.ToDecimal(returnedValue);
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(Int16)))
                return Convert.ToInt16(returnedValue);
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(Int32)))
                return Convert.ToInt32(returnedValue);
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(SByte)))
                return Convert.ToSByte(returnedValue);
            else if (returnedType.Equals(typeof(String)) && actualType.Equals(typeof(TimeSpan)))
                return TimeSpan.Parse(returnedValue as string);
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(UInt16)))
                return Convert.ToUInt16(returnedValue);
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(UInt32)))
                return (UInt32)(Int64)returnedValue;
            else if (returnedType.Equals(typeof(Int64)) && actualType.Equals(typeof(UInt64)))
                return (UInt64)(Int64)returnedValue;
            else
                return returnedValue;
        }
    }
}
