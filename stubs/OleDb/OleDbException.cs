// Stand-in for the Windows OLE DB provider (System.Data.OleDb with Jet 4.0): reads Access files through mdbtools.
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// An error reported while opening or reading an Access database.
    /// </summary>
    public class OleDbException : DbException
    {
        /// <summary>
        /// Creates the error with its message and error code.
        /// </summary>
        public OleDbException(string message, int errorCode) : base(message, errorCode)
        {
        }
    }
}
