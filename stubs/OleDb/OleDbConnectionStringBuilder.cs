// Stand-in for the Windows OLE DB provider (System.Data.OleDb with Jet 4.0): reads Access files through mdbtools.
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// Builds and parses the connection string of an Access database.
    /// </summary>
    public class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        /// <summary>
        /// The OLE DB provider's name.
        /// </summary>
        public string Provider
        {
            get => GetString("Provider");
            set => this["Provider"] = value;
        }

        /// <summary>
        /// The path of the Access database file.
        /// </summary>
        public string DataSource
        {
            get => GetString("Data Source");
            set => this["Data Source"] = value;
        }

        /// <summary>
        /// Gets a value of the connection string, or an empty string where it has none.
        /// </summary>
        internal string GetString(string keyword)
        {
            return TryGetValue(keyword, out object? value) ? Convert.ToString(value) ?? "" : "";
        }
    }
}
