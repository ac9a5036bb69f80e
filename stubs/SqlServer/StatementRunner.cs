// Stand-in for SQL Server: runs the statements of a batch or sp_executesql on the databases in memory (the migration's statements and the two queries it asks, and a table asked for by name).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStub
{
    public class StatementRunner
    {
        private const string Name = @"(?:(?:\[(?:[^\]]|\]\])*\]|""[^""]*""|[\w@#$]+)\s*\.\s*)*(?:\[(?:[^\]]|\]\])*\]|""[^""]*""|[\w@#$]+)";
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private const ushort SelectCommand = 0xC1;
        private const ushort InsertCommand = 0xC3;

        private readonly ServerState _state;
        private readonly TdsSession _session;
        private readonly TdsResponse _response;
        private IDictionary<string, object> _parameters;

        public StatementRunner(ServerState state, TdsSession session, TdsResponse response)
        {
            _state = state;
            _session = session;
            _response = response;
        }

        /// <summary>
        /// Runs each statement (split at the semicolons outside quotes and brackets), ending each
        /// with a DONE of the given kind; an error is reported and ends the batch.
        /// </summary>
        public void Run(string batch, IDictionary<string, object> parameters, byte doneToken)
        {
            _parameters = parameters;
            List<string> statements = Split(batch, ';').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
            for (int i = 0; i < statements.Count; i++)
            {
                ushort more = i < statements.Count - 1 ? TdsResponse.DoneMore : (ushort)0;
                try
                {
                    lock (_state)
                    {
                        Execute(statements[i], more, doneToken);
                    }
                }
                catch (ServerError error)
                {
                    _state.Log("-- error " + error.Number + ": " + error.Message);
                    _response.Error(error, "SQLSTUB");
                    _response.DoneToken(doneToken, TdsResponse.DoneError, 0, 0);
                    // Any error ends the batch here. In SQL Server many errors end only the
                    // failing statement, and the batch goes on.
                    return;
                }
            }
            if (statements.Count == 0)
            {
                _response.DoneToken(doneToken, 0, 0, 0);
            }
        }

        private void Execute(string statement, ushort more, byte doneToken)
        {
            Match m;
            if ((m = Regex.Match(statement, @"^use\s+(?<name>" + Name + ")$", Options)).Success)
            {
                string name = DatabaseNamed(Unquote(m.Groups["name"].Value)).Name;
                string old = _session.Database;
                _session.Database = name;
                _response.EnvChange(1, name, old);
                _response.DoneToken(doneToken, more, 0, 0);
            }
            else if ((m = Regex.Match(statement, @"^create\s+database\s+(?<name>" + Name + ")$", Options)).Success)
            {
                string name = Unquote(m.Groups["name"].Value);
                if (_state.Databases.ContainsKey(name))
                {
                    throw new ServerError(1801, string.Format("Database '{0}' already exists. Choose a different database name.", name));
                }
                _state.Databases[name] = new Database(name, _state.NextDatabaseId++);
                _response.DoneToken(doneToken, more, 0, 0);
            }
            else if ((m = Regex.Match(statement, @"^drop\s+database\s+(?<name>" + Name + ")$", Options)).Success)
            {
                // The database is removed even while a session uses it, and master can be removed
                // too. SQL Server refuses both.
                _state.Databases.Remove(DatabaseNamed(Unquote(m.Groups["name"].Value)).Name);
                _response.DoneToken(doneToken, more, 0, 0);
            }
            else if ((m = Regex.Match(statement, @"^alter\s+database\s+(?<name>" + Name + @")\s+set\s", Options)).Success)
            {
                // Only checks that the database exists; the options after SET are ignored.
                DatabaseNamed(Unquote(m.Groups["name"].Value));
                _response.DoneToken(doneToken, more, 0, 0);
            }
            else if ((m = Regex.Match(statement, @"^create\s+table\s+(?<name>" + Name + @")\s*\((?<columns>.*)\)$", Options)).Success)
            {
                Database database = Current();
                // The column list is kept as text and never parsed, so inserts are checked against
                // no column, type, NULL or key rule.
                var table = new Table(Unquote(m.Groups["name"].Value), m.Groups["columns"].Value);
                NameIsFree(database, table.Name);
                foreach (string constraint in ConstraintNames(table.Definition))
                {
                    // A constraint's name is taken only once in a database.
                    if (database.Tables.Values.Any(t => ConstraintNames(t.Definition).Contains(constraint, StringComparer.OrdinalIgnoreCase)))
                    {
                        throw new ServerError(2714, string.Format("There is already an object named '{0}' in the database.", constraint));
                    }
                }
                database.Tables.Add(table.Name, table);
                Record(() => database.Tables.Remove(table.Name));
                _response.DoneToken(doneToken, more, 0, 0);
            }
            else if ((m = Regex.Match(statement, @"^create\s+view\s+(?<name>" + Name + @")\s+as\s+(?<definition>.*)$", Options)).Success)
            {
                Database database = Current();
                string name = Unquote(m.Groups["name"].Value);
                NameIsFree(database, name);
                // The view's text is stored unchecked. SQL Server binds it to existing objects and
                // requires CREATE VIEW to be the only statement of its batch.
                database.Views.Add(name, m.Groups["definition"].Value);
                Record(() => database.Views.Remove(name));
                _response.DoneToken(doneToken, more, 0, 0);
            }
            else if ((m = Regex.Match(statement, @"^drop\s+table\s+(?<name>" + Name + ")$", Options)).Success)
            {
                Database database = Current();
                Table table = TableNamed(database, Unquote(m.Groups["name"].Value));
                database.Tables.Remove(table.Name);
                Record(() => database.Tables.Add(table.Name, table));
                _response.DoneToken(doneToken, more, 0, 0);
            }
            else if ((m = Regex.Match(statement, @"^drop\s+view\s+(?<name>" + Name + ")$", Options)).Success)
            {
                Database database = Current();
                string name = Unquote(m.Groups["name"].Value);
                string definition;
                if (!database.Views.TryGetValue(name, out definition))
                {
                    throw new ServerError(3701, string.Format("Cannot drop the view '{0}', because it does not exist or you do not have permission.", name));
                }
                database.Views.Remove(name);
                Record(() => database.Views.Add(name, definition));
                _response.DoneToken(doneToken, more, 0, 0);
            }
            else if ((m = Regex.Match(statement, @"^insert\s+into\s+(?<name>" + Name + @")\s*\((?<columns>[^)]*)\)\s*values\s*\((?<values>.*)\)$", Options)).Success)
            {
                Table table = TableNamed(Current(), Unquote(m.Groups["name"].Value));
                List<string> columns = Split(m.Groups["columns"].Value, ',').Select(c => Unquote(c.Trim())).ToList();
                List<string> values = Split(m.Groups["values"].Value, ',').Select(v => v.Trim()).ToList();
                if (columns.Count != values.Count)
                {
                    throw new ServerError(109, "There are more columns in the INSERT statement than values specified in the VALUES clause.");
                }
                var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < columns.Count; i++)
                {
                    row[columns[i]] = Value(values[i]);
                }
                table.Rows.Add(row);
                Record(() => table.Rows.Remove(row));
                _response.DoneToken(doneToken, (ushort)(more | TdsResponse.DoneCount), InsertCommand, 1);
            }
            else if ((m = Regex.Match(statement, @"^select\s+\*\s+from\s+(?:master\s*\.\s*)?sys\s*\.\s*databases(?:\s+where\s+\[?name\]?\s*=\s*(?<value>\S+))?$", Options)).Success)
            {
                var result = new ResultSet("name", "database_id");
                object wanted = m.Groups["value"].Success ? Value(m.Groups["value"].Value) : null;
                foreach (Database database in _state.Databases.Values.OrderBy(d => d.Id))
                {
                    if (wanted == null || string.Equals(database.Name, wanted as string, StringComparison.OrdinalIgnoreCase))
                    {
                        result.Rows.Add(new object[] { database.Name, database.Id });
                    }
                }
                Answer(result, more, doneToken);
            }
            else if ((m = Regex.Match(statement, @"^select\s+\*\s+from\s+(?:dbo\s*\.\s*)?sysobjects\s+where\s+(?:\[?name\]?\s*=\s*(?<value>\S+)\s+and\s+)?\[?xtype\]?\s*=\s*'(?<type>U|V)\s*'(?:\s+order\s+by\s+\[?name\]?)?$", Options)).Success)
            {
                Database database = Current();
                var result = new ResultSet("name", "id", "xtype");
                string type = m.Groups["type"].Value.ToUpperInvariant();
                object wanted = m.Groups["value"].Success ? Value(m.Groups["value"].Value) : null;
                IEnumerable<string> names = type == "U" ? database.Tables.Keys : database.Views.Keys;
                foreach (string name in names.Where(n => wanted == null || string.Equals(n, wanted as string, StringComparison.OrdinalIgnoreCase)).OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
                {
                    // Ids are made up per query from the row's place: database 5, second row gives
                    // (5 << 16) + 2 = 327682. So a table's id differs between a filtered and an
                    // unfiltered query, unlike SQL Server's fixed object ids.
                    result.Rows.Add(new object[] { name, (database.Id << 16) + result.Rows.Count + 1, type });
                }
                Answer(result, more, doneToken);
            }
            else if (Regex.IsMatch(statement, @"^(set|grant)\s", Options))
            {
                // Session options, IDENTITY_INSERT and permissions: accepted, nothing to keep.
                _response.DoneToken(doneToken, more, 0, 0);
            }
            else
            {
                // Any statement not matched above is refused with 102, the number SQL Server uses
                // for a syntax error, even when the statement is valid T-SQL.
                throw new ServerError(102, "This SQL Server stand-in does not run the statement: " + statement);
            }
        }

        private void Answer(ResultSet result, ushort more, byte doneToken)
        {
            _response.Rows(result);
            _response.DoneToken(doneToken, (ushort)(more | TdsResponse.DoneCount), SelectCommand, result.Rows.Count);
        }

        private void Record(Action undo)
        {
            _session.Undo?.Add(undo);
        }

        private Database Current() => DatabaseNamed(_session.Database);

        private Database DatabaseNamed(string name)
        {
            Database database;
            if (!_state.Databases.TryGetValue(name, out database))
            {
                throw new ServerError(911, string.Format("Database '{0}' does not exist. Make sure that the name is entered correctly.", name));
            }
            return database;
        }

        private static Table TableNamed(Database database, string name)
        {
            Table table;
            if (!database.Tables.TryGetValue(name, out table))
            {
                throw new ServerError(208, string.Format("Invalid object name '{0}'.", name));
            }
            return table;
        }

        private static void NameIsFree(Database database, string name)
        {
            if (database.Tables.ContainsKey(name) || database.Views.ContainsKey(name))
            {
                throw new ServerError(2714, string.Format("There is already an object named '{0}' in the database.", name));
            }
        }

        /// <summary>The names of the constraints that a CREATE TABLE's column list declares.</summary>
        private static IEnumerable<string> ConstraintNames(string definition) =>
            Regex.Matches(definition, @"\bconstraint\s+(?<name>" + Name + ")", Options).Cast<Match>().Select(c => Unquote(c.Groups["name"].Value));

        /// <summary>A parameter (@name), NULL, a string literal or a number.</summary>
        private object Value(string text)
        {
            object value;
            if (text.StartsWith("@"))
            {
                if (!_parameters.TryGetValue(text, out value))
                {
                    throw new ServerError(137, string.Format("Must declare the scalar variable \"{0}\".", text));
                }
                return value;
            }
            if (text.Equals("null", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            Match quoted = Regex.Match(text, "^N?'(?<text>(?:[^']|'')*)'$", Options);
            if (quoted.Success)
            {
                return quoted.Groups["text"].Value.Replace("''", "'");
            }
            long integer;
            decimal number;
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
            {
                return integer;
            }
            if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            throw new ServerError(102, "Incorrect syntax near '" + text + "'.");
        }

        /// <summary>The last part of a (qualified) name, without its brackets or quotes.</summary>
        private static string Unquote(string name)
        {
            string last = Split(name, '.').Last().Trim();
            if (last.StartsWith("[") && last.EndsWith("]"))
            {
                return last.Substring(1, last.Length - 2).Replace("]]", "]");
            }
            return last.Trim('"');
        }

        /// <summary>Splits at the separator where it stands outside quotes, brackets and parentheses.</summary>
        private static List<string> Split(string text, char separator)
        {
            var parts = new List<string>();
            var part = new StringBuilder();
            char quote = '\0';
            int depth = 0;
            foreach (char c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '[')
                {
                    quote = ']';
                }
                else if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                }
                else if (c == separator && depth == 0)
                {
                    parts.Add(part.ToString());
                    part.Clear();
                    continue;
                }
                part.Append(c);
            }
            parts.Add(part.ToString());
            return parts;
        }

        /// <summary>A value as the log shows it: NULL, N'text', 0x… for bytes, numbers invariant.</summary>
        public static string Literal(object value)
        {
            switch (value)
            {
                case null:
                    return "NULL";
                case string text:
                    return "N'" + text.Replace("'", "''") + "'";
                case byte[] bytes:
                    return "0x" + BitConverter.ToString(bytes).Replace("-", "");
                case DateTime date:
                    return "'" + date.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                case bool flag:
                    return flag ? "1" : "0";
                case IFormattable number:
                    return number.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }
    }
}
