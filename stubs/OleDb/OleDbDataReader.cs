// Stand-in for the Windows OLE DB provider (System.Data.OleDb with Jet 4.0): reads Access files through mdbtools.
using System.Collections.Generic;
using System.Globalization;

namespace System.Data.OleDb
{
    /// <summary>
    /// Reads the rows of a table, one at a time.
    /// </summary>
    public class OleDbDataReader : IDisposable
    {
        private static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" };

        private readonly string[] _columns;
        private readonly List<object[]> _rows;
        private int _position = -1;

        internal OleDbDataReader(string[] columns, List<object[]> rows)
        {
            _columns = columns;
            _rows = rows;
        }

        /// <summary>
        /// The value of the named column in the current row.
        /// </summary>
        public object this[string name] => GetValue(GetOrdinal(name));

        /// <summary>
        /// Moves to the next row; false when there is none.
        /// </summary>
        public bool Read()
        {
            _position++;
            return _position < _rows.Count;
        }

        /// <summary>
        /// The position of the named column, its case ignored.
        /// </summary>
        public int GetOrdinal(string name)
        {
            int ordinal = Array.FindIndex(_columns, column => column.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (ordinal < 0)
            {
                throw new IndexOutOfRangeException(name);
            }

            return ordinal;
        }

        /// <summary>
        /// Whether the value in the given column is null.
        /// </summary>
        public bool IsDBNull(int ordinal)
        {
            return GetValue(ordinal) is DBNull;
        }

        /// <summary>
        /// The value in the given column: text, long, double or <see cref="DBNull"/>.
        /// </summary>
        public object GetValue(int ordinal)
        {
            return _rows[_position][ordinal];
        }

        /// <summary>
        /// The text in the given column.
        /// </summary>
        public string GetString(int ordinal)
        {
            return GetValue(ordinal) as string ?? throw new InvalidCastException($"Column {_columns[ordinal]} does not hold text.");
        }

        /// <summary>
        /// The date in the given column, as mdb-export wrote it.
        /// </summary>
        public DateTime GetDateTime(int ordinal)
        {
            return DateTime.ParseExact(GetString(ordinal), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        /// <summary>
        /// Releases the reader.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
