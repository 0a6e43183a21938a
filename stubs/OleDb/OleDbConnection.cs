// Stand-in for the Windows OLE DB provider (System.Data.OleDb with Jet 4.0): reads Access files through mdbtools.
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to an Access (Jet 4) database file. Opening it checks the database password as Jet does;
    /// the commands read the tables with mdb-export.
    /// </summary>
    public class OleDbConnection : IDisposable
    {
        private const int PasswordOffset = 0x42;
        private const int PasswordLength = 40;
        private const int CreationDateOffset = 0x72;
        private const int MaskedOffset = 0x18;
        private const int MaskedLength = 128;
        private static readonly byte[] MaskKey = { 0xC7, 0xDA, 0x39, 0x6B };

        private readonly string _password;

        /// <summary>
        /// Creates a connection from a connection string with "Data Source" and "Jet OLEDB:Database Password".
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder { ConnectionString = connectionString };
            DataSource = builder.DataSource;
            _password = builder.GetString("Jet OLEDB:Database Password");
        }

        /// <summary>
        /// The path of the Access database file.
        /// </summary>
        internal string DataSource { get; }

        /// <summary>
        /// Opens the database: one that stores a password opens only with exactly that password.
        /// </summary>
        public void Open()
        {
            byte[] header = new byte[MaskedOffset + MaskedLength];
            using (FileStream stream = new FileStream(DataSource, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.ReadExactly(header);
            }

            string storedPassword = ReadStoredPassword(header);
            if (storedPassword.Length > 0 && storedPassword != _password)
            {
                throw new OleDbException("Not a valid password.", unchecked((int)0x80040E4D));
            }
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// Releases the connection.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Reads the password that Jet 4 keeps in page 0: RC4-masked, then XORed with the creation date.
        /// </summary>
        private static string ReadStoredPassword(byte[] header)
        {
            byte[] keyStream = Rc4KeyStream(MaskKey, MaskedLength);
            for (int i = 0; i < MaskedLength; i++)
            {
                header[MaskedOffset + i] ^= keyStream[i];
            }

            byte[] dateMask = new byte[4];
            BinaryPrimitives.WriteInt32LittleEndian(dateMask, (int)BinaryPrimitives.ReadDoubleLittleEndian(header.AsSpan(CreationDateOffset)));

            byte[] password = new byte[PasswordLength];
            for (int i = 0; i < PasswordLength; i++)
            {
                password[i] = (byte)(header[PasswordOffset + i] ^ dateMask[i % 4]);
            }

            return Encoding.Unicode.GetString(password).TrimEnd('\0');
        }

        /// <summary>
        /// The first bytes of the RC4 key stream for the given key.
        /// </summary>
        private static byte[] Rc4KeyStream(byte[] key, int length)
        {
            byte[] state = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                state[i] = (byte)i;
            }

            for (int i = 0, j = 0; i < 256; i++)
            {
                j = (j + state[i] + key[i % key.Length]) & 0xFF;
                (state[i], state[j]) = (state[j], state[i]);
            }

            byte[] stream = new byte[length];
            for (int n = 0, i = 0, j = 0; n < length; n++)
            {
                i = (i + 1) & 0xFF;
                j = (j + state[i]) & 0xFF;
                (state[i], state[j]) = (state[j], state[i]);
                stream[n] = state[(state[i] + state[j]) & 0xFF];
            }

            return stream;
        }
    }
}
