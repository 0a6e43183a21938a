// Stand-in for the Windows OLE DB provider (System.Data.OleDb with Jet 4.0): reads Access files through mdbtools.
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace System.Data.OleDb
{
    /// <summary>
    /// A statement on an Access database: <c>SELECT * FROM t</c>, <c>SELECT * FROM t ORDER BY c</c>
    /// or <c>SELECT COUNT(*) FROM t</c>. The table is read with mdb-export.
    /// </summary>
    public class OleDbCommand : IDisposable
    {
        private static readonly Regex StatementPattern = new Regex(
            @"^\s*SELECT\s+(?<what>\*|COUNT\(\*\))\s+FROM\s+(?<table>\w+)(?:\s+ORDER\s+BY\s+(?<order>\w+))?\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private readonly string _commandText;
        private readonly OleDbConnection _connection;

        /// <summary>
        /// Creates the command for the given statement and connection.
        /// </summary>
        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            _commandText = commandText;
            _connection = connection;
        }

        /// <summary>
        /// Reads the rows that the statement selects.
        /// </summary>
        public OleDbDataReader ExecuteReader()
        {
            Match statement = ParseStatement();
            (string[] columns, List<object[]> rows) = ReadTable(statement.Groups["table"].Value);
            if (statement.Groups["order"].Success)
            {
                int ordinal = Array.FindIndex(columns, c => c.Equals(statement.Groups["order"].Value, StringComparison.OrdinalIgnoreCase));
                if (ordinal < 0)
                {
                    throw new OleDbException($"No value given for one or more required parameters: '{statement.Groups["order"].Value}'.", unchecked((int)0x80040E10));
                }

                rows = rows.OrderBy(row => row[ordinal], Comparer<object>.Create(CompareValues)).ToList();
            }

            return new OleDbDataReader(columns, rows);
        }

        /// <summary>
        /// Returns the first value of the first row that the statement selects: for <c>COUNT(*)</c> the number of rows.
        /// </summary>
        public object? ExecuteScalar()
        {
            Match statement = ParseStatement();
            if (statement.Groups["what"].Value != "*")
            {
                return ReadTable(statement.Groups["table"].Value).Rows.Count;
            }

            using OleDbDataReader reader = ExecuteReader();
            return reader.Read() ? reader.GetValue(0) : null;
        }

        /// <summary>
        /// Releases the command.
        /// </summary>
        public void Dispose()
        {
        }

        private Match ParseStatement()
        {
            Match statement = StatementPattern.Match(_commandText);
            if (!statement.Success)
            {
                throw new OleDbException($"Syntax error in statement '{_commandText}'.", unchecked((int)0x80040E14));
            }

            return statement;
        }

        /// <summary>
        /// Orders nulls first, numbers by value and anything else by its text.
        /// </summary>
        private static int CompareValues(object? x, object? y)
        {
            if (x is DBNull || y is DBNull)
            {
                return (x is DBNull ? 0 : 1) - (y is DBNull ? 0 : 1);
            }

            if ((x is long || x is double) && (y is long || y is double))
            {
                return Convert.ToDouble(x, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(y, CultureInfo.InvariantCulture));
            }

            return string.CompareOrdinal(Convert.ToString(x, CultureInfo.InvariantCulture), Convert.ToString(y, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads a whole table with mdb-export: its column names and its rows.
        /// </summary>
        private (string[] Columns, List<object[]> Rows) ReadTable(string table)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("mdb-export")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
                UseShellExecute = false
            };
            foreach (string argument in new[] { "-D", "%Y-%m-%d", "-T", "%Y-%m-%d %H:%M:%S", _connection.DataSource, table })
            {
                startInfo.ArgumentList.Add(argument);
            }

            using Process process = Process.Start(startInfo)!;
            Task<string> error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            if (process.ExitCode != 0)
            {
                if (error.Result.Contains("does not exist"))
                {
                    throw new OleDbException($"The Microsoft Jet database engine cannot find the input table or query '{table}'. Make sure it exists and that its name is spelled correctly.", unchecked((int)0x80040E37));
                }

                throw new OleDbException($"mdb-export failed on table '{table}': {error.Result.Trim()}", unchecked((int)0x80004005));
            }

            List<List<(string Text, bool Quoted)>> records = ParseCsv(output);
            string[] columns = records.Count > 0 ? records[0].Select(field => field.Text).ToArray() : Array.Empty<string>();
            List<object[]> rows = records.Skip(1).Select(record => record.Select(ToValue).ToArray()).ToList();
            return (columns, rows);
        }

        /// <summary>
        /// Quoted fields are text, unquoted numbers are long or double, an empty unquoted field is null.
        /// </summary>
        private static object ToValue((string Text, bool Quoted) field)
        {
            if (field.Quoted)
            {
                return field.Text;
            }

            if (field.Text.Length == 0)
            {
                return DBNull.Value;
            }

            if (long.TryParse(field.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long integer))
            {
                return integer;
            }

            if (double.TryParse(field.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
            {
                return number;
            }

            return field.Text;
        }

        /// <summary>
        /// Splits mdb-export's CSV into records of fields, noting which fields were quoted.
        /// </summary>
        private static List<List<(string Text, bool Quoted)>> ParseCsv(string csv)
        {
            List<List<(string Text, bool Quoted)>> records = new List<List<(string Text, bool Quoted)>>();
            List<(string Text, bool Quoted)> record = new List<(string Text, bool Quoted)>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            bool inQuotes = false;

            for (int i = 0; i < csv.Length; i++)
            {
                char c = csv[i];
                if (inQuotes)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i + 1 < csv.Length && csv[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else if (c == '"')
                {
                    inQuotes = true;
                    quoted = true;
                }
                else if (c == ',' || c == '\n')
                {
                    record.Add((field.ToString(), quoted));
                    field.Clear();
                    quoted = false;
                    if (c == '\n')
                    {
                        records.Add(record);
                        record = new List<(string Text, bool Quoted)>();
                    }
                }
                else if (c != '\r')
                {
                    field.Append(c);
                }
            }

            if (field.Length > 0 || quoted || record.Count > 0)
            {
                record.Add((field.ToString(), quoted));
                records.Add(record);
            }

            return records;
        }
    }
}
