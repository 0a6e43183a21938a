/*
 * Command-line entry point that either turns an Access file into a new SQLite file or only checks
 * that the file can be opened. Run parses the arguments, checks that the input exists and starts
 * with the expected four-byte header, and optionally reads a password as one line from stdin. It
 * then calls ValidatePassword or ConvertDatabase. Both open the Access file through
 * BuildConnectionString and classify open failures with IsPasswordError. A calling process learns
 * the outcome from an ImporterExitCodes value plus SUCCESS:, INFO:, ERROR: or FATAL: lines.
 */
using System;
using System.Data.OleDb;
using System.IO;
using Microsoft.Data.Sqlite;
using PrilaRio.DBLogic;

namespace PrilaRio.AccessImporter
{
    /// <summary>
    /// Command-line tool for importing Microsoft Access databases (.mdb) to SQLite.
    /// 
    /// Usage: PrilaRio.AccessImporter --input "path/to/access.mdb" --output "path/to/output.sqlite" [--password]
    /// 
    /// Exit codes:
    /// 0 - Success
    /// 1 - Password required
    /// 2 - Invalid password
    /// 3 - File not found
    /// 4 - Invalid file format
    /// 5 - Conversion error
    /// 6 - Invalid arguments
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Static constructor to initialize SQLite provider.
        /// </summary>
        static Program()
        {
            // Initialize the SQLite provider (required for .NET 5+)
            SQLitePCL.Batteries.Init();
        }

        /// <summary>
        /// Last-resort handler: anything Run does not turn into an exit code itself is printed as
        /// FATAL on stderr and reported as ConversionError, instead of surfacing as an unhandled
        /// exception.
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                return Run(args);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"FATAL: {ex.Message}");
                return ImporterExitCodes.ConversionError;
            }
        }

        private static int Run(string[] args)
        {
            // Parse arguments
            string? inputPath = null;
            string? outputPath = null;
            bool needsPassword = false;
            bool exportPassword = false;
            bool validateOnly = false;

            // Unknown arguments are skipped, and a repeated option overwrites its earlier value.
            // --input or --output as the last argument leaves that path unset, which the checks
            // below report as InvalidArguments. --help returns Success as soon as the loop reaches
            // it, before any other check.
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--input":
                        if (i + 1 < args.Length)
                            inputPath = args[++i];
                        break;
                    case "--output":
                        if (i + 1 < args.Length)
                            outputPath = args[++i];
                        break;
                    case "--password":
                        needsPassword = true;
                        break;
                    case "--transfer-password":
                        exportPassword = true;
                        break;
                    case "--validate-only":
                        validateOnly = true;
                        break;
                    case "--help":
                        PrintUsage();
                        return ImporterExitCodes.Success;
                }
            }

            // Validate required arguments
            if (string.IsNullOrEmpty(inputPath))
            {
                Console.Error.WriteLine("ERROR: Missing required --input argument.");
                PrintUsage();
                return ImporterExitCodes.InvalidArguments;
            }

            // --output is only required when converting; --validate-only writes no file.
            if (!validateOnly && string.IsNullOrEmpty(outputPath))
            {
                Console.Error.WriteLine("ERROR: Missing required --output argument.");
                PrintUsage();
                return ImporterExitCodes.InvalidArguments;
            }

            // Check if input file exists
            if (!File.Exists(inputPath))
            {
                Console.Error.WriteLine($"ERROR: Input file not found: {inputPath}");
                return ImporterExitCodes.FileNotFound;
            }

            // Check if it's an Access database
            if (!IsAccessDatabase(inputPath))
            {
                Console.Error.WriteLine($"ERROR: File is not a valid Access database.");
                return ImporterExitCodes.InvalidFileFormat;
            }

            // Read password from stdin if requested
            string? password = null;
            // The password comes from stdin rather than the command line. ReadLine returns null at
            // end of input, which is treated as no password. An empty line yields an empty string
            // and counts as a supplied, wrong password.
            if (needsPassword)
            {
                password = Console.ReadLine();
            }

            // Handle validate-only mode
            if (validateOnly)
            {
                return ValidatePassword(inputPath, password);
            }

            // Perform the database conversion
            string? sqlitePassword = exportPassword ? password : null;
            // outputPath is non-null here: the --output check above only lets a missing path
            // through in validate-only mode, and that mode has already returned.
            return ConvertDatabase(inputPath, outputPath!, password, sqlitePassword);
        }

        /// <summary>
        /// Writes to stdout even when called after an argument error, whose ERROR line has already
        /// gone to stderr. The exit code list here must match ImporterExitCodes.
        /// </summary>
        private static void PrintUsage()
        {
            Console.WriteLine("PrilaRio Access Database Importer");
            Console.WriteLine("Usage: PrilaRio.AccessImporter --input <path> --output <path> [--password] [--transfer-password] [--validate-only]");
            Console.WriteLine();
            Console.WriteLine("Options:");
            Console.WriteLine("  --input <path>      Path to the Access database file (.mdb/.book)");
            Console.WriteLine("  --output <path>     Path for the output SQLite file (not needed with --validate-only)");
            Console.WriteLine("  --password          Read password from stdin");
            Console.WriteLine("  --transfer-password Transfer the Access password to the SQLite database");
            Console.WriteLine("  --validate-only     Only validate the password without converting");
            Console.WriteLine();
            Console.WriteLine("Exit codes:");
            Console.WriteLine("  0 - Success");
            Console.WriteLine("  1 - Password required");
            Console.WriteLine("  2 - Invalid password");
            Console.WriteLine("  3 - File not found");
            Console.WriteLine("  4 - Invalid file format");
            Console.WriteLine("  5 - Conversion error");
            Console.WriteLine("  6 - Invalid arguments");
        }

        /// <summary>
        /// Opening and closing the connection is the whole test. On a password error, the result
        /// depends on whether a password was supplied: none gives PasswordRequired, and any value,
        /// even an empty one, gives InvalidPassword. Other open failures give ConversionError.
        /// </summary>
        private static int ValidatePassword(string inputPath, string? password)
        {
            string connectionString = BuildConnectionString(inputPath, password);

            OleDbConnection? connection = null;

            try
            {
                connection = new OleDbConnection(connectionString);
                connection.Open();
                connection.Close();
                Console.WriteLine("SUCCESS: Password validated.");
                return ImporterExitCodes.Success;
            }
            catch (OleDbException ex)
            {
                connection?.Dispose();

                if (IsPasswordError(ex))
                {
                    if (password == null)
                    {
                        Console.Error.WriteLine("INFO: Database requires a password.");
                        return ImporterExitCodes.PasswordRequired;
                    }

                    Console.Error.WriteLine("ERROR: Invalid password.");
                    return ImporterExitCodes.InvalidPassword;
                }

                Console.Error.WriteLine($"ERROR: Failed to open database: {ex.Message}");
                return ImporterExitCodes.ConversionError;
            }
            finally
            {
                connection?.Dispose();
            }
        }

        /// <summary>
        /// Reads only the first four bytes and compares them with a fixed signature.
        /// FileShare.ReadWrite lets the check run while another process has the file open for
        /// writing. A file shorter than four bytes and any I/O error both count as not an Access
        /// database, so an unreadable file is reported as InvalidFileFormat.
        /// </summary>
        private static bool IsAccessDatabase(string path)
        {
            try
            {
                using FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                if (stream.Length < 4)
                    return false;

                byte[] header = new byte[4];
                stream.ReadExactly(header);

                // Access 2003 format
                return header[0] == 0x00 && header[1] == 0x01 && header[2] == 0x00 && header[3] == 0x00;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the Access file before touching the output path, so a password problem returns
        /// PasswordRequired or InvalidPassword and leaves any existing output file in place. Once
        /// the Access file is open, an existing output file is deleted and recreated. Any exception
        /// from the migration, including the step-wrapped ones from AccessDataMigrator.Convert,
        /// becomes ConversionError.
        /// </summary>
        private static int ConvertDatabase(string inputPath, string outputPath, string? password, string? sqlitePassword)
        {
            // Build connection string
            string connectionString = BuildConnectionString(inputPath, password);

            OleDbConnection? accessConnection = null;

            try
            {
                // Open Access database
                accessConnection = new OleDbConnection(connectionString);
                accessConnection.Open();
            }
            catch (OleDbException ex)
            {
                accessConnection?.Dispose();

                if (IsPasswordError(ex))
                {
                    if (password == null)
                    {
                        Console.Error.WriteLine("INFO: Database requires a password.");
                        return ImporterExitCodes.PasswordRequired;
                    }

                    Console.Error.WriteLine("ERROR: Invalid password.");
                    return ImporterExitCodes.InvalidPassword;
                }

                Console.Error.WriteLine($"ERROR: Failed to open database: {ex.Message}");
                return ImporterExitCodes.ConversionError;
            }

            try
            {
                // Delete output file if it exists
                if (File.Exists(outputPath))
                    File.Delete(outputPath);

                // Create SQLite database with optional password encryption
                SqliteConnectionStringBuilder sqliteConnBuilder = new SqliteConnectionStringBuilder
                {
                    DataSource = outputPath,
                    Mode = SqliteOpenMode.ReadWriteCreate
                };

                // Add password to SQLite if specified (transfer encryption)
                if (!string.IsNullOrEmpty(sqlitePassword))
                {
                    // Skipped for a null or empty value, so the SQLite connection string then
                    // carries no password.
                    sqliteConnBuilder.Password = sqlitePassword;
                }

                using SqliteConnection sqliteConnection = new SqliteConnection(sqliteConnBuilder.ConnectionString);
                sqliteConnection.Open();

                // Perform migration
                AccessDataMigrator migrator = new AccessDataMigrator(accessConnection, sqliteConnection);
                migrator.Convert();

                Console.WriteLine("SUCCESS: Database converted successfully.");
                return ImporterExitCodes.Success;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"ERROR: Conversion failed: {ex.Message}");
                return ImporterExitCodes.ConversionError;
            }
            finally
            {
                accessConnection.Dispose();
            }
        }

        /// <summary>
        /// Uses the Jet 4.0 OLE DB provider and always sets the database password key, as an empty
        /// string when none was given. Both ValidatePassword and ConvertDatabase open the file with
        /// this same string.
        /// </summary>
        private static string BuildConnectionString(string path, string? password)
        {
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder
            {
                Provider = "Microsoft.Jet.OLEDB.4.0",
                DataSource = path
            };

            // Add password if specified
            builder.Add("Jet OLEDB:Database Password", password ?? "");

            return builder.ConnectionString;
        }

        /// <summary>
        /// Lower-cases the message so the English and German keywords match in any case. A message
        /// containing any of them, or the error code below, counts as a password failure, which
        /// callers turn into PasswordRequired or InvalidPassword.
        /// </summary>
        private static bool IsPasswordError(OleDbException ex)
        {
            // Check error message for password-related issues
            string message = ex.Message.ToLowerInvariant();
            return message.Contains("password") ||
                   message.Contains("kennwort") ||
                   message.Contains("not a valid password") ||
                   ex.ErrorCode == unchecked((int)0x80040E4D);  // DB_SEC_E_AUTH_FAILED - authentication failed
        }
    }
}
