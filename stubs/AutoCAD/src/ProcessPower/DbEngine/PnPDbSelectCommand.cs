// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects.DbEngine): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Autodesk.ProcessPower.DataObjects.DbEngine
{
    /// <summary>
    /// A select over one table. The filter uses DataTable expression syntax, where ":Name" stands
    /// for a parameter. Like the database engine, integer values come back as 64-bit integers.
    /// </summary>
    public class PnPDbSelectCommand
    {
        private static readonly Regex ParameterPattern = new Regex(@":(\w+)");

        private readonly PnPDatabase _database;
        private readonly string _tableName;
        private readonly string _filter;
        private readonly StringCollection _columns;
        private readonly Dictionary<string, Type> _parameterTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> _parameterValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private bool _prepared;

        internal PnPDbSelectCommand(PnPDatabase database, string tableName, string filter, StringCollection columns)
        {
            _database = database;
            _tableName = tableName;
            _filter = filter;
            _columns = columns;
        }

        public void Prepare()
        {
            if (!_database.Tables.Contains(_tableName))
            {
                throw new InvalidOperationException("No such table: " + _tableName);
            }

            _prepared = true;
        }

        /// <summary>
        /// The type is only recorded so that SetParameterValue accepts the name, and no value is
        /// ever converted to it. A parameter of a prepared database command would bind as its
        /// declared type.
        /// </summary>
        public void AddParameter(string name, Type type) => _parameterTypes[name] = type;

        public void SetParameterValue(string name, object value)
        {
            if (!_parameterTypes.ContainsKey(name))
            {
                throw new ArgumentException("Unknown parameter: " + name);
            }

            _parameterValues[name] = value;
        }

        public IDataReader Execute()
        {
            if (!_prepared)
            {
                Prepare();
            }

            var result = new DataTable(_tableName);
            PnPTable table = _database.Tables[_tableName];
            foreach (string column in _columns)
            {
                Type type = table.Columns[column]?.DataType ?? typeof(object);
                result.Columns.Add(column, IsInteger(type) ? typeof(long) : type);
            }

            foreach (PnPRow row in table.Select(BindParameters(table)))
            {
                var values = new object[_columns.Count];
                for (int i = 0; i < values.Length; i++)
                {
                    object value = row[_columns[i]];
                    values[i] = value != DBNull.Value && IsInteger(value.GetType()) ? Convert.ToInt64(value) : value;
                }

                result.Rows.Add(values);
            }

            return result.CreateDataReader();
        }

        private string BindParameters(PnPTable table)
        {
            if (string.IsNullOrEmpty(_filter))
            {
                return null;
            }

            return ParameterPattern.Replace(_filter, m =>
            {
                if (!_parameterValues.TryGetValue(m.Groups[1].Value, out object value))
                {
                    throw new InvalidOperationException("No value for parameter " + m.Value);
                }

                // The value is written into the filter as literal text instead of being bound to a
                // prepared command, so its runtime type decides the form. A number stays unquoted,
                // and a string gets quotes with its single quotes doubled.
                return ToLiteral(value);
            });
        }

        private static string ToLiteral(object value)
        {
            switch (value)
            {
                case null:
                    return "NULL";
                case Guid guid:
                    return "CONVERT('" + guid.ToString() + "', 'System.Guid')";
                case string text:
                    return "'" + text.Replace("'", "''") + "'";
                case DateTime time:
                    return "#" + time.ToString("o", CultureInfo.InvariantCulture) + "#";
                case bool flag:
                    return flag ? "true" : "false";
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static bool IsInteger(Type type) => type == typeof(int) || type == typeof(short) || type == typeof(long) || type == typeof(byte);
    }
}
