using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;

namespace FenroNor.PlantReporterCommon.Revisions
{
    /// <summary>
    /// Based on https://sqlite.org/datatype3.html
    /// </summary>
    public class SqliteAffinityHandler
    {
        #region Constants

        private const string AffinityIntegerBase = "INTEGER";
        private const string AffinityInteger = "INT_";
        private const string AffinityNumeric = "NUMERIC_";
        private const string AffinityText = "TEXT_";
        private const string AffinityReal = "REAL_";
        private const string AffinityBlob = "BLOB_";

        #endregion // Constants

        #region Static Utility Methods

        /// <summary>
        /// Builds both lookup maps together: each SQLite name is a .NET type name with an affinity
        /// prefix, so every value is unique and the reverse map can use Add without a duplicate-key
        /// exception.
        /// </summary>
        private static void InitializeAffinityMaps()
        {
            _type2SqliteName = new Dictionary<Type, string>
            {
                { typeof(bool), AffinityInteger + typeof(bool).Name },
                { typeof(byte), AffinityInteger + typeof(byte).Name },
                { typeof(char), AffinityInteger + typeof(char).Name },
                { typeof(DateTime), typeof(DateTime).Name },        // No DateTime support in SQLite - make it string
                { typeof(decimal), AffinityText + typeof(decimal).Name },
                { typeof(double), AffinityReal + typeof(double).Name },
                { typeof(Guid), typeof(Guid).Name },                // No Guid support in SQLite - make it string
                { typeof(short), AffinityInteger + typeof(short).Name },
                { typeof(int), AffinityIntegerBase },
                { typeof(long), AffinityInteger + typeof(long).Name },
                { typeof(sbyte), AffinityInteger + typeof(sbyte).Name },
                { typeof(float), typeof(float).Name },              // Will be stored as double
                { typeof(string), AffinityText + typeof(string).Name },
                { typeof(TimeSpan), AffinityText + typeof(TimeSpan).Name },
                { typeof(ushort), AffinityInteger + typeof(ushort).Name },
                { typeof(uint), AffinityInteger + typeof(uint).Name },
                { typeof(ulong), AffinityInteger + typeof(ulong).Name },
                { typeof(byte[]), AffinityBlob + typeof(byte[]).Name },
                { typeof(object), AffinityBlob + typeof(object).Name }
            };

            // The reverse map is built from the forward map, so a new entry needs only one place.
            // Two types sharing one name would throw here.
            _sqliteName2Type = new Dictionary<string, Type>();
            foreach (KeyValuePair<Type, string> pair in _type2SqliteName)
            {
                _sqliteName2Type.Add(pair.Value, pair.Key);
            }
        }

        private static Dictionary<Type, string> _type2SqliteName; // Real data type -> SQLite type affinity
        private static Dictionary<string, Type> _sqliteName2Type; // "Declared type"

        /// <summary>
        /// Returns null for declared types this handler did not write, such as columns created by
        /// other tools. Callers then treat the column as having no known .NET type.
        /// </summary>
        public static Type GetBuiltInDataType(string sqliteTypeName)
        {
            // Lazy initialization: the maps are built on the first call instead of in a static
            // constructor.
            if (_sqliteName2Type == null)
                InitializeAffinityMaps();
            
            if (!_sqliteName2Type.ContainsKey(sqliteTypeName))
                return null;
            
            return _sqliteName2Type[sqliteTypeName];
        }

        /// <summary>
        /// Returns an empty string for unmapped types, so the column definition has no declared
        /// type and SQLite gives it BLOB affinity.
        /// </summary>
        public static string GetSqliteTypeName(Type dataType)
        {
            if (_type2SqliteName == null)
                InitializeAffinityMaps();
            
            if (!_type2SqliteName.ContainsKey(dataType))
                return string.Empty;
            
            return _type2SqliteName[dataType];
        }

        /// <summary>
        /// Converts the value according to SQLite affinity rules so that to properly store transformed value into the database.
        /// </summary>
        /// <param name="value">Value to be stored into DB.</param>
        /// <returns>Transformed value.</returns>
        public static object PrepareDataForSqlite(object value)
        {
            // A plain null and DBNull are both passed through unchanged, so a NULL column keeps
            // its NULL.
            if (value is null) 
                return null;
            
            if (Convert.IsDBNull(value))
                return DBNull.Value;

            // A char is stored as its code point. For example, 'A' is stored as 65 and restored
            // through Convert.ToChar.
            if (value.GetType().Equals(typeof(char)))
                return Convert.ToInt64(value);

            return value;
        }

        /// <summary>
        /// Returns true only for storage and target type pairs that RestoreDataFromSqlite knows how
        /// to convert, so the two methods must be kept in step.
        /// </summary>
        public static bool CanRestoreDataFromSqlite(Type returnedType, Type actualType)
        {
            if (returnedType == null || actualType == null)
                return false;

            // DataTables cannot have bool columns - convert any integer data into bool
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(bool)))
                return true;

            // DataTables cannot have byte columns - convert any integer data into byte
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(byte)))
                return true;

            // DataTables cannot have char columns - convert any integer data into char
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(char)))
                return true;

            // DataTables cannot have Decimal columns - convert any string data into decimal
            if (returnedType.Equals(typeof(string)) && actualType.Equals(typeof(decimal)))
                return true;
            
            // DataTables cannot have short columns - convert any integer data into short
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(short)))
                return true;

            // DataTables cannot have int columns - convert any integer data into int
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(int)))
                return true;
            
            // DataTables cannot have sbyte columns - convert any integer data into sbyte
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(sbyte)))
                return true;

            // DataTables cannot have TimeSpan columns - convert any string data into TimeSpan
            if (returnedType.Equals(typeof(string)) && actualType.Equals(typeof(TimeSpan)))
                return true;

            // DataTables cannot have ushort columns - convert any integer data into ushort
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(ushort)))
                return true;
            
            // DataTables cannot have uint columns - convert any integer data into uint
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(uint)))
                return true;

            // DataTables cannot have ulong columns - convert any integer data into ulong
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(ulong)))
                return true;

            // Not all data can be stored in the database, ex. System.Drawing.Color
            // DataTable represent such column as object
            if (returnedType.Equals(typeof(object)))
                return true;

            // Any other pair, including a returned double with a float target, is left with the
            // type the reader reports.
            return false;
        }

        /// <summary>
        /// Converts the value read from the database to the actual type.
        /// </summary>
        /// <returns> Transformed value read from DB. </returns>
        public static object RestoreDataFromSqlite(object returnedValue, Type actualType)
        {
            // Null, DBNull and an unknown target type are all returned unchanged.
            if (returnedValue is null) 
                return null;
            
            if (Convert.IsDBNull(returnedValue))
                return DBNull.Value;
            
            if (actualType is null)
                return returnedValue;

            // The dispatch uses the runtime type of the value, not the column type. A value stored
            // with a different storage class, such as text in an INTEGER column, falls through
            // unchanged.
            var returnedType = returnedValue.GetType();

            // Convert.ToBoolean maps zero to false and any other integer to true.
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(bool)))
                return Convert.ToBoolean(returnedValue);
            
            // The checked Convert.ToXxx calls throw OverflowException when the stored integer is
            // out of range for the target type.
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(byte)))
                return Convert.ToByte(returnedValue);
            
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(char)))
                return Convert.ToChar(returnedValue);
            
            if (returnedType.Equals(typeof(string)) && actualType.Equals(typeof(decimal)))
                return Convert.ToDecimal(returnedValue, CultureInfo.InvariantCulture);

            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(short)))
                return Convert.ToInt16(returnedValue);
            
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(int)))
                return Convert.ToInt32(returnedValue);
            
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(sbyte)))
                return Convert.ToSByte(returnedValue);

            // TimeSpan.Parse throws FormatException if the stored text is not in a TimeSpan
            // format.
            if (returnedType.Equals(typeof(string)) && actualType.Equals(typeof(TimeSpan)))
                return TimeSpan.Parse(returnedValue as string);

            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(ushort)))
                return Convert.ToUInt16(returnedValue);
            
            // uint default type is long (INT_uint)
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(uint)))
                return (uint)((long)returnedValue);
            
            // Large ulong values come back as negative longs; this unchecked cast restores the
            // original bit pattern. For example, -1 becomes 18446744073709551615.
            if (returnedType.Equals(typeof(long)) && actualType.Equals(typeof(ulong)))
                return (ulong)((long)returnedValue);

            return returnedValue;
        }

        #endregion // Static Utility Methods
    }
}
