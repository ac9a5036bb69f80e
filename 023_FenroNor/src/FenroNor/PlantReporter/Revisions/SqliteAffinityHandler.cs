/*
 * Converts values between CLR types and the prefixed type-name strings held in two static lookup
 * tables, and between stored and expected value types. The tables are built lazily on the first
 * lookup. PrepareDataForSqlite turns a char into its numeric code before storage.
 * CanRestoreDataFromSqlite and RestoreDataFromSqlite accept the same returned/expected pairs,
 * except that any object-typed column passes the check. MsSqlHelper uses them in that order: it
 * checks a column's pair, then converts each cell.
 */
using System;
using System.Collections.Generic;

namespace FenroNor.PlantReporter.Revisions
{
    /// <summary>
    /// Helper class to handle sqlite data types and sqlite storage class.   
    /// </summary>
    public class SqliteAffinityHandler
    {
        #region Constants

        // type constants
        private const string AffinityInteger = "INT_";
        /// <summary>
        /// The prefixes are prepended to a CLR type's Name to form the lookup strings. For example,
        /// "INT_" plus typeof(int).Name ("Int32") gives "INT_Int32".
        /// </summary>
        private const string AffinityNumeric = "NUMERIC_";
        private const string AffinityText = "TEXT_";
        private const string AffinityReal = "REAL_";
        private const string AffinityBlob = "BLOB_";

        #endregion

        #region Private Members

        /// <summary>
        /// Stays null until GetBuiltInDataType or GetSqliteTypeName first runs
        /// InitializeAffinityMaps.
        /// </summary>
        private static Dictionary<Type, string> _type2SqliteName;
        /// <summary>
        /// The reverse of _type2SqliteName, keyed by its name strings and filled from it in the
        /// same call.
        /// </summary>
        private static Dictionary<string, Type> _sqliteName2Type;
        #endregion
        #region Type and affinity maps

        /// <summary>
        /// Builds both tables in one pass, so a non-null reverse table implies a non-null forward
        /// table.
        /// </summary>
        private static void InitializeAffinityMaps()
        {
            // DateTime, Guid and float carry no prefix, so they map to "DateTime", "Guid" and
            // "Single". byte[] maps to "BLOB_Byte[]".
            _type2SqliteName = new Dictionary<Type, string>
            {
                {typeof(bool), AffinityInteger + typeof(bool).Name},
                {typeof(byte), AffinityInteger + typeof(byte).Name},
                {typeof(char), AffinityInteger + typeof(char).Name},
                {typeof(DateTime), typeof(DateTime).Name},
                {typeof(decimal), AffinityText + typeof(decimal).Name},
                {typeof(double), AffinityReal + typeof(double).Name},
                {typeof(Guid), typeof(Guid).Name},
                {typeof(short), AffinityInteger + typeof(short).Name},
                {typeof(int), AffinityInteger + typeof(int).Name},
                {typeof(long), AffinityInteger + typeof(long).Name},
                {typeof(sbyte), AffinityInteger + typeof(sbyte).Name},
                {typeof(float), typeof(float).Name},
                {typeof(string), AffinityText + typeof(string).Name},
                {typeof(TimeSpan), AffinityText + typeof(TimeSpan).Name},
                {typeof(ushort), AffinityInteger + typeof(ushort).Name},
                {typeof(uint), AffinityInteger + typeof(uint).Name},
                {typeof(ulong), AffinityInteger + typeof(ulong).Name},
                {typeof(byte[]), AffinityBlob + typeof(byte[]).Name},
                {typeof(object), AffinityBlob + typeof(object).Name},
            };
            // Deriving the reverse table from the forward one keeps the two in step.
            // Dictionary.Add throws if two types ever share a name string.
            _sqliteName2Type = new Dictionary<string, Type>();
            foreach (KeyValuePair<Type, string> pair in _type2SqliteName)
            {
                _sqliteName2Type.Add(pair.Value, pair.Key);
            }
        }
        /// <summary>
        /// Gets the built-in data type object of the given sqlite type name.
        /// </summary>
        /// <param name="sqliteTypeName">The sqlite type name.</param>
        /// <returns>The built-in type object or null if the given type name does not exists.</returns>
        public static Type GetBuiltInDataType(string sqliteTypeName)
        {
            // Only the reverse table is tested, because InitializeAffinityMaps always fills both
            // together.
            if (_sqliteName2Type == null)
            {
                InitializeAffinityMaps();
            }
            // A name not in the table, such as a plain server type name like "int", yields null. A
            // null name makes ContainsKey throw ArgumentNullException.
            if (!_sqliteName2Type.ContainsKey(sqliteTypeName))
            {
                return null;
            }
            return _sqliteName2Type[sqliteTypeName];
        }

        /// <summary>
        /// Returns the sqlite data type name of the given CLR data type.
        /// </summary>
        /// <param name="dataType">A CLR data type</param>
        /// <returns>The type name or an empty string if the type is not known.</returns>
        public static string GetSqliteTypeName(Type dataType)
        {
            if (_type2SqliteName == null)
            {
                InitializeAffinityMaps();
            }

            // Types absent from the table, including nullable wrappers such as int?, give an empty
            // string. A null type throws from ContainsKey.
            if (!_type2SqliteName.ContainsKey(dataType))
            {
                return string.Empty;
            }
            return _type2SqliteName[dataType];
        }
        #endregion
        #region Data type handling
        /// <summary>
        /// Converts the given value into something that can be safely
        /// inserted into the database.
        /// </summary>
        /// <param name="value">The value to handle.</param>
        /// <returns>A value that can be inserted without problems.</returns>
        public static object PrepareDataForSqlite(object value)
        {
            // Null and DBNull are returned before the type test, so the type test never sees a
            // missing value.
            if (value == null)
            {
                return null;
            }
            if (Convert.IsDBNull(value))
            {
                return DBNull.Value;
            }
            // A char is stored as its numeric code, so 'A' becomes 65L. RestoreDataFromSqlite
            // reverses this with Convert.ToChar.
            if (value.GetType().Equals(typeof(char)))
            {
                return Convert.ToInt64(value);
            }

            // Every other value, including strings and decimals, is passed through unchanged.
            return value;
        }
        /// <summary>
        /// Check if data returned as 'returnedType' can be restored as 'actualType'
        /// </summary>
        /// <param name="returnedType">Data type returned from the database</param>
        /// <param name="actualType">Expected data type</param>
        /// <returns>True if can be stored as the given type.</returns>
        public static bool CanRestoreDataFromSqlite(Type returnedType, Type actualType)
        {
            // The pairs below match the conversions in RestoreDataFromSqlite. A long can narrow to
            // the integer types, bool or char, and a string can parse to decimal or TimeSpan.
            if (returnedType == null || actualType == null)
            {
                return false;
            }

            if (returnedType.Equals(typeof(long))
                && actualType.Equals(typeof(bool)))
            {
                return true;
            }
            if (returnedType.Equals(typeof(long))
                && actualType.Equals(typeof(byte)))
            {
                return true;
            }
            if (returnedType.Equals(typeof(long))
                && actualType.Equals(typeof(char)))
            {
                return true;
            }
            if (returnedType.Equals(typeof(string))
                && actualType.Equals(typeof(decimal)))
            {
                return true;
            }
            if (returnedType.Equals(typeof(long))
                && actualType.Equals(typeof(short)))
            {
                return true;
            }
            if (returnedType.Equals(typeof(long))
                && actualType.Equals(typeof(int)))
            {
                return true;
            }
            if (returnedType.Equals(typeof(long))
                && actualType.Equals(typeof(sbyte)))
            {
                return true;
            }
            if (returnedType.Equals(typeof(string))
                && actualType.Equals(typeof(TimeSpan)))
            {
                return true;
            }
            if (returnedType.Equals(typeof(long))
                && actualType.Equals(typeof(ushort)))
            {
                return true;
            }
            if (returnedType.Equals(typeof(long))
                && actualType.Equals(typeof(uint)))
            {
                return true;
            }
            if (returnedType.Equals(typeof(long))
                && actualType.Equals(typeof(ulong)))
            {
                return true;
            }
            // An object-typed column is accepted for any expected type. Its values are still
            // converted only where their runtime type matches a pair.
            if (returnedType.Equals(typeof(object)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Retrieves the actual value from a returned Sqlite value
        /// according to the expected expressed .NET Type.
        /// </summary>
        /// <param name="returnedValue">The value returned from the sqlite DataReader.</param>
        /// <param name="actualType">The .NET Type expected.</param>
        /// <returns>The typed object.</returns>
        public static object RestoreDataFromSqlite(object returnedValue, Type actualType)
        {
            // Missing values are handled before actualType is checked, so a null or DBNull value
            // keeps its form whatever type is expected.
            if (returnedValue == null)
            {
                return null;
            }
            if (Convert.IsDBNull(returnedValue))
            {
                return DBNull.Value;
            }

            if (actualType == null)
            {
                return returnedValue;
            }
            // The conversion depends on the value's runtime type, not on the column's declared
            // type. An int cell bound for a short column therefore falls through unchanged.
            Type ValueType = returnedValue.GetType();

            if (ValueType.Equals(typeof(long))
                && actualType.Equals(typeof(bool)))
            {
                // Any nonzero value gives true, so both 2L and -1L become true.
                return Convert.ToBoolean(returnedValue);
            }            
            if (ValueType.Equals(typeof(long))
                && actualType.Equals(typeof(byte)))
            {
                // The Convert methods are range-checked, so 300L throws OverflowException here
                // rather than wrapping.
                return Convert.ToByte(returnedValue);                
            }
            if (ValueType.Equals(typeof(long))
                && actualType.Equals(typeof(char)))
            {
                return Convert.ToChar(returnedValue);                
            }
            if (ValueType.Equals(typeof(string))
                && actualType.Equals(typeof(decimal)))
            {
                // Invariant culture makes "1.5" parse as one and a half, whatever the thread's
                // culture.
                return Convert.ToDecimal(returnedValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (ValueType.Equals(typeof(long))
                && actualType.Equals(typeof(short)))
            {
                return Convert.ToInt16(returnedValue);
            }            
            if (ValueType.Equals(typeof(long))
                && actualType.Equals(typeof(int)))
            {
                return Convert.ToInt32(returnedValue);
            }
            if (ValueType.Equals(typeof(long))
                && actualType.Equals(typeof(sbyte)))
            {
                return Convert.ToSByte(returnedValue);                
            }
            if (ValueType.Equals(typeof(string))
                && actualType.Equals(typeof(TimeSpan)))
            {
                // TimeSpan.Parse uses the current culture and throws FormatException on
                // unparseable text. "01:30:00" becomes one hour thirty minutes.
                return TimeSpan.Parse(returnedValue as string);
            }
            if (ValueType.Equals(typeof(long))
                && actualType.Equals(typeof(ushort)))
            {
                return Convert.ToUInt16(returnedValue);
            }
            if (ValueType.Equals(typeof(long))
                && actualType.Equals(typeof(uint)))
            {
                // A plain cast is used here, not Convert. In an unchecked context, -1L becomes
                // 4294967295 instead of throwing.
                return (uint)((long)returnedValue);                
            }
            if (ValueType.Equals(typeof(long))
                && actualType.Equals(typeof(ulong)))
            {
                // Likewise unchecked by default, so -1L becomes 18446744073709551615.
                return (ulong)((long)returnedValue);                
            }
            // Any pair not listed above returns the value as it came from the reader.
            return returnedValue;            
        }

        #endregion
    }
}
