/*
 * Copies an Access bookkeeping database into a newly created SQLite database, using two
 * connections that the caller opens and keeps ownership of. Convert runs a fixed sequence: create
 * the schema, then import the general-settings row, accounts, transactions and templates, and add
 * the post-import indexes and triggers last. Rows are read with a data reader and written one at a
 * time with parameterized INSERTs. German column names map to English ones, and missing or NULL
 * columns are replaced by defaults through the GetSafe helpers. Progress goes to stdout as
 * PROGRESS:n lines that climb from 0 to 100.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Microsoft.Data.Sqlite;
using PrilaRio.DBLogic;

namespace PrilaRio.AccessImporter
{
    /// <summary>
    /// Migrates data from MS Access to SQLite.
    /// </summary>
    public class AccessDataMigrator
    {
        /// <summary>
        /// Both connections must already be open when Convert runs. This class neither opens nor
        /// disposes them, so their lifetime belongs to the caller.
        /// </summary>
        private readonly OleDbConnection _accessConnection;
        private readonly SqliteConnection _sqliteConnection;

        // Access table names (German)
        private const string AccessTableAccounts = "Konto";
        private const string AccessTableTransactions = "Buchungssatz";
        private const string AccessTableTemplates = "Vorlagen";
        private const string AccessTableGeneral = "Allgemein";
        /// <summary>
        /// Used both as the name of the Access table that lists account types and as the name of
        /// the column in the Konto table that holds an account's type name.
        /// </summary>
        private const string AccessTableAccountTypes = "Kontentyp";

        public AccessDataMigrator(OleDbConnection accessConnection, SqliteConnection sqliteConnection)
        {
            _accessConnection = accessConnection;
            _sqliteConnection = sqliteConnection;
        }

        // Report progress to stdout (for C# app to read)
        private void ReportProgress(int percent)
        {
            // One line per call. Over a full run the values are 0, 5, 10, 20, then rising values
            // from ImportTransactions, then 95 and 100, so a process reading stdout can treat
            // every PROGRESS: line as a percentage.
            Console.WriteLine($"PROGRESS:{percent}");
        }

        /// <summary>
        /// The schema must exist before any INSERT, and triggers created only after the imports do
        /// not fire for the imported rows. A failure in an import step stops the run and is
        /// rethrown with the step's name prepended, keeping the original as InnerException. Schema
        /// creation failures propagate unwrapped.
        /// </summary>
        public void Convert()
        {
            ReportProgress(0);
            
            // Create the SQLite schema
            CreateSqliteSchema();
            ReportProgress(5);

            try
            {
                ImportGeneral();
                ReportProgress(10);
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to import General table: " + ex.Message, ex);
            }
            
            try
            {
                ImportAccounts();
                ReportProgress(20);
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to import Accounts table: " + ex.Message, ex);
            }
            
            try
            {
                ImportTransactions();
                // Progress is reported in ImportTransactions (20-85%)
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to import Transactions table: " + ex.Message, ex);
            }
            
            try
            {
                ImportTemplates();
                ReportProgress(95);
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to import Templates table: " + ex.Message, ex);
            }
            
            try
            {
                AddPostImportConstraints();
                ReportProgress(100);
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to add post-import constraints: " + ex.Message, ex);
            }
        }

        private void CreateSqliteSchema()
        {
            // Runs the statements in the order SQLiteSchemaDefinition returns them, each as its
            // own command. The first statement that fails throws, and the remaining ones do not
            // run.
            foreach (string cmd in SQLiteSchemaDefinition.GetSchemaOnlySql())
            {
                using (SqliteCommand sqliteCmd = _sqliteConnection.CreateCommand())
                {
                    sqliteCmd.CommandText = cmd;
                    sqliteCmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Adds indexes and triggers that should be created after data import
        /// for better performance.
        /// </summary>
        private void AddPostImportConstraints()
        {
            // Same one-command-per-statement pattern as CreateSqliteSchema. Convert calls it only
            // after every import step has finished.
            foreach (string cmd in SQLiteSchemaDefinition.GetPostImportConstraintsSql())
            {
                using (SqliteCommand sqliteCmd = _sqliteConnection.CreateCommand())
                {
                    sqliteCmd.CommandText = cmd;
                    sqliteCmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Only the first row of the Access table is copied. Further rows are ignored, and an empty
        /// table inserts no General row at all.
        /// </summary>
        private void ImportGeneral()
        {
            try
            {
                using OleDbCommand accessCmd = new OleDbCommand($"SELECT * FROM {AccessTableGeneral}", _accessConnection);
                using OleDbDataReader reader = accessCmd.ExecuteReader();
                
                if (reader.Read())
                {
                    using SqliteCommand sqliteCmd = _sqliteConnection.CreateCommand();
                    sqliteCmd.CommandText = @"INSERT INTO General (
                  ID, Username, Comment,
                  Year, YearConstraint, Currency,
                  WriteProtect, DBVersion)
               VALUES (@id, @username, @comment, @year, @yearConstraint, @currency, @writeProtect, @dbVersion)";

                    // A NULL or missing ID falls back to DBConstants.GeneralRecordId.
                    AddParameter(sqliteCmd, "@id", GetSafeValue(reader, "ID", DBConstants.GeneralRecordId));
                    AddParameter(sqliteCmd, "@username", GetSafeString(reader, "Benutzername"));
                    AddParameter(sqliteCmd, "@comment", GetSafeString(reader, "Kommentar"));
                    AddParameter(sqliteCmd, "@year", GetSafeValue(reader, "Jahr", null));
                    AddParameter(sqliteCmd, "@yearConstraint", ConvertBoolean(GetSafeString(reader, "Jahrbindung")));
                    // A NULL or missing currency becomes the euro sign.
                    AddParameter(sqliteCmd, "@currency", GetSafeString(reader, "Waehrung") ?? "€");
                    AddParameter(sqliteCmd, "@writeProtect", ConvertBoolean(GetSafeString(reader, "Schreibschutz")));
                    // DBVersion is not read from Access; the new database is always stamped with
                    // DBConstants.MaxDBVersion.
                    AddParameter(sqliteCmd, "@dbVersion", DBConstants.MaxDBVersion);
                    
                    sqliteCmd.ExecuteNonQuery();
                }
            }
            catch (OleDbException ex) when (ex.Message.Contains("cannot find") || ex.Message.Contains("nicht gefunden"))
            {
                // General table might not exist in older databases
                // Insert default general record
                using SqliteCommand sqliteCmd = _sqliteConnection.CreateCommand();
                // Only a missing-table error, recognized by English or German message text,
                // reaches this branch, which writes the default General row from
                // SQLiteSchemaDefinition instead. Any other OleDbException propagates to Convert.
                sqliteCmd.CommandText = SQLiteSchemaDefinition.GetGeneralDefaultDataSql();
                sqliteCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Binds a C# null as DBNull.Value so it is written as SQL NULL. Values that are already
        /// DBNull, such as raw reader cells, pass through unchanged and are also written as NULL.
        /// </summary>
        private static void AddParameter(SqliteCommand cmd, string name, object value)
        {
            SqliteParameter param = cmd.CreateParameter();
            param.ParameterName = name;
            param.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(param);
        }

        // Map old account type names to new enum values
        private static readonly Dictionary<string, int> AccountTypeMap = new Dictionary<string, int>
        {
            { "BESTANDSKONTO", (int)AccountTyp.Asset },
            { "EINNAHMENKONTO", (int)AccountTyp.Income },
            { "AUSGABENKONTO", (int)AccountTyp.Expense }
        };

        /// <summary>
        /// Reads accounts in ID_Konto order and resolves each type in stages: the row's type name
        /// through the loaded type lookup, then the account name through InferAccountTypeFromName,
        /// and finally NormalizeRootAccount, which overrides ID, name and type for the three root
        /// accounts. An account whose type stays Invalid is still inserted with that value.
        /// </summary>
        private void ImportAccounts()
        {
            // Load account type mappings from Access
            Dictionary<string, int> accountTypes = LoadAccountTypes();

            // Query accounts without JOIN to avoid issues with empty/NULL account types
            string query = $"SELECT * FROM {AccessTableAccounts} ORDER BY ID_Konto";
            
            using OleDbCommand accessCmd = new OleDbCommand(query, _accessConnection);
            using OleDbDataReader reader = accessCmd.ExecuteReader();
            
            while (reader.Read())
            {
                using SqliteCommand sqliteCmd = _sqliteConnection.CreateCommand();
                sqliteCmd.CommandText = @"INSERT INTO Accounts (
               AccountID, AccountName, Description,
               AccountType, IsBookable, ParentAccountID,
               StartBalance, CreationDate, LastChangeDate)
            VALUES (@id, @name, @description, @type, @bookable, @parentId, @startBalance, @creationDate, @changeDate)";
                
                // ID_Konto is required. A NULL there makes Convert.ToInt32 throw for DBNull, which
                // fails the whole accounts step.
                int accountId = System.Convert.ToInt32(reader["ID_Konto"]);
                string accountName = GetSafeString(reader, "Kontoname") ?? "";
                // GetSafeString returns null for a missing column, a NULL cell or a value it
                // cannot read as a string. Each of these becomes an empty name here, and then
                // Invalid from MapAccountType.
                string accountTypeName = GetSafeString(reader, AccessTableAccountTypes) ?? "";
                int accountType = MapAccountType(accountTypeName, accountTypes);
                
                // If still no type found, try to infer from account name
                if (accountType == (int)AccountTyp.Invalid)
                {
                    accountType = InferAccountTypeFromName(accountName);
                }
                
                // Ensure root accounts have correct IDs as required by code
                (accountId, accountName, accountType) = NormalizeRootAccount(accountId, accountName, accountType);
                
                AddParameter(sqliteCmd, "@id", accountId);
                AddParameter(sqliteCmd, "@name", accountName);
                AddParameter(sqliteCmd, "@description", GetSafeString(reader, "Beschreibung"));
                AddParameter(sqliteCmd, "@type", accountType);
                AddParameter(sqliteCmd, "@bookable", ConvertBoolean(GetSafeString(reader, "Buchbar")));
                // A NULL or missing Oberkonto attaches the account directly to
                // DBConstants.RootAccountId.
                AddParameter(sqliteCmd, "@parentId", GetSafeValue(reader, "Oberkonto", DBConstants.RootAccountId));
                AddParameter(sqliteCmd, "@startBalance", GetSafeValue(reader, "Startbetrag", null));
                // A missing creation date becomes the import time, while a missing change date
                // stays NULL.
                AddParameter(sqliteCmd, "@creationDate", GetSafeDateTime(reader, "Erstelldatum") ?? DateTime.Now);
                AddParameter(sqliteCmd, "@changeDate", GetSafeDateTime(reader, "Datum_Letzte_Aenderung"));
                
                sqliteCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds a case-insensitive lookup from type name to AccountTyp value. Names from the
        /// Kontentyp table are kept only if their upper-cased form is a key of AccountTypeMap. Any
        /// failure, including a missing table, is swallowed, so only the built-in names remain.
        /// Example: a row 'Bestandskonto' is stored under that spelling as Asset, and the fallback
        /// loop then skips 'BESTANDSKONTO' because the comparer treats both as the same key.
        /// </summary>
        private Dictionary<string, int> LoadAccountTypes()
        {
            Dictionary<string, int> types = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            
            try
            {
                // Load from the Access table
                using OleDbCommand cmd = new OleDbCommand($"SELECT * FROM {AccessTableAccountTypes}", _accessConnection);
                using OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    string typeName = GetSafeString(reader, "Kontentypname") ?? "";
                    if (AccountTypeMap.TryGetValue(typeName.ToUpperInvariant(), out int accountType))
                    {
                        types[typeName] = accountType;
                    }
                }
            }
            catch
            {
                // If reading fails, types dictionary will be empty
            }
            
            // Also add known types manually as fallback
            foreach (var kvp in AccountTypeMap)
            {
                if (!types.ContainsKey(kvp.Key))
                {
                    types[kvp.Key] = kvp.Value;
                }
            }
            
            return types;
        }

        /// <summary>
        /// Returns Invalid for a null or empty name and for a name found in neither lookup. The
        /// types lookup ignores case through its comparer, and the AccountTypeMap lookup
        /// upper-cases first because that map's keys are upper case.
        /// </summary>
        private int MapAccountType(string typeName, Dictionary<string, int> types)
        {
            if (string.IsNullOrEmpty(typeName))
                return (int)AccountTyp.Invalid;
            
            if (types.TryGetValue(typeName, out int accountType))
                return accountType;
            
            // Try direct mapping
            if (AccountTypeMap.TryGetValue(typeName.ToUpperInvariant(), out accountType))
                return accountType;
            
            return (int)AccountTyp.Invalid;
        }

        /// <summary>
        /// Only exact whole-name matches count, ignoring case, against the German and English names
        /// of the three root accounts; 'Ausgaben Haushalt', for example, stays Invalid.
        /// </summary>
        private int InferAccountTypeFromName(string accountName)
        {
            if (string.IsNullOrEmpty(accountName))
                return (int)AccountTyp.Invalid;
            
            // Check if the account name indicates a root account type
            if (accountName.Equals("Bestände", StringComparison.OrdinalIgnoreCase) ||
                accountName.Equals("Assets", StringComparison.OrdinalIgnoreCase))
                return (int)AccountTyp.Asset;
            
            if (accountName.Equals("Einnahmen", StringComparison.OrdinalIgnoreCase) ||
                accountName.Equals("Income", StringComparison.OrdinalIgnoreCase))
                return (int)AccountTyp.Income;
            
            if (accountName.Equals("Ausgaben", StringComparison.OrdinalIgnoreCase) ||
                accountName.Equals("Expenses", StringComparison.OrdinalIgnoreCase))
                return (int)AccountTyp.Expense;
            
            return (int)AccountTyp.Invalid;
        }

        /// <summary>
        /// Normalizes root account IDs to the values required by AccountTyp enum.
        /// Asset=1, Income=2, Expense=3
        /// </summary>
        private (int accountId, string accountName, int accountType) NormalizeRootAccount(int accountId, string accountName, int accountType)
        {
            // Check if this is one of the root accounts and normalize
            if (accountName.Equals("Bestände", StringComparison.OrdinalIgnoreCase) ||
                accountName.Equals("Assets", StringComparison.OrdinalIgnoreCase))
            {
                // The Access ID is discarded. A row with ID_Konto 17 named 'bestände' is written
                // as ID 1, name 'Assets', type Asset, whatever type it had before, because Asset
                // is the second enum member.
                return ((int)AccountTyp.Asset, "Assets", (int)AccountTyp.Asset);
            }
            
            if (accountName.Equals("Einnahmen", StringComparison.OrdinalIgnoreCase) ||
                accountName.Equals("Income", StringComparison.OrdinalIgnoreCase))
            {
                return ((int)AccountTyp.Income, "Income", (int)AccountTyp.Income);
            }
            
            if (accountName.Equals("Ausgaben", StringComparison.OrdinalIgnoreCase) ||
                accountName.Equals("Expenses", StringComparison.OrdinalIgnoreCase))
            {
                return ((int)AccountTyp.Expense, "Expenses", (int)AccountTyp.Expense);
            }
            
            // Return unchanged for non-root accounts
            return (accountId, accountName, accountType);
        }

        /// <summary>
        /// Counts the rows first so progress can be scaled, then copies each row with its own
        /// INSERT. The COUNT query is inside the try, so a missing Buchungssatz table is caught
        /// there, logged as INFO, and leaves Transactions empty without failing Convert.
        /// </summary>
        private void ImportTransactions()
        {
            try
            {
                // Get total count for progress calculation
                int totalCount = 0;
                using (OleDbCommand countCmd = new OleDbCommand($"SELECT COUNT(*) FROM {AccessTableTransactions}", _accessConnection))
                {
                    object countResult = countCmd.ExecuteScalar();
                    // A null scalar counts as zero, which turns off per-row progress below.
                    totalCount = countResult != null ? System.Convert.ToInt32(countResult) : 0;
                }

                using OleDbCommand accessCmd = new OleDbCommand($"SELECT * FROM {AccessTableTransactions}", _accessConnection);
                using OleDbDataReader reader = accessCmd.ExecuteReader();
                
                int processed = 0;
                int lastReportedProgress = 20; // We already reported 20% before starting

                while (reader.Read())
                {
                    using SqliteCommand sqliteCmd = _sqliteConnection.CreateCommand();
                    sqliteCmd.CommandText = @"INSERT INTO Transactions (
                  TransactionID, VoucherID, Date,
                  SourceAccountID, TargetAccountID, Text,
                  Amount, CreationDate, ChangeDate)
               VALUES (@id, @voucher, @date, @source, @target, @text, @amount, @creationDate, @changeDate)";
                    
                    // The ID and both account columns are passed as raw reader values. A NULL
                    // arrives as DBNull and is bound as NULL, while a missing column throws and
                    // fails the step.
                    AddParameter(sqliteCmd, "@id", reader["ID_Buchungssatz"]);
                    AddParameter(sqliteCmd, "@voucher", GetSafeString(reader, "BelegID"));
                    AddParameter(sqliteCmd, "@date", GetSafeDateTime(reader, "Datum") ?? DateTime.Now);
                    AddParameter(sqliteCmd, "@source", reader["Quellkonto"]);
                    AddParameter(sqliteCmd, "@target", reader["Zielkonto"]);
                    AddParameter(sqliteCmd, "@text", GetSafeString(reader, "Buchungstext"));
                    // A NULL or missing amount becomes 0.0 rather than NULL.
                    AddParameter(sqliteCmd, "@amount", GetSafeValue(reader, "Betrag", 0.0));
                    AddParameter(sqliteCmd, "@creationDate", GetSafeDateTime(reader, "Erstelldatum") ?? DateTime.Now);
                    AddParameter(sqliteCmd, "@changeDate", GetSafeDateTime(reader, "Aenderdatum"));
                    
                    sqliteCmd.ExecuteNonQuery();

                    processed++;

                    // Report progress for transactions (20% - 85% range)
                    if (totalCount > 0)
                    {
                        // Maps the processed share onto 20 to 85 with integer arithmetic,
                        // multiplying before dividing so small fractions are not lost. With 200
                        // rows, rows 1 to 3 give 20 and are not reported, row 4 gives 20 + 260 /
                        // 200 = 21, and the last row gives 85. Only increases are printed, so each
                        // percentage appears at most once.
                        int progress = 20 + processed * 65 / totalCount;
                        if (progress > lastReportedProgress)
                        {
                            ReportProgress(progress);
                            lastReportedProgress = progress;
                        }
                    }
                }
            }
            catch (OleDbException ex) when (ex.Message.Contains("cannot find") || ex.Message.Contains("nicht gefunden"))
            {
                // Other OleDbExceptions, and any failure while writing to SQLite, are not caught
                // here and reach Convert.
                Console.WriteLine("INFO: No transactions table found in Access database.");
            }
        }

        /// <summary>
        /// Copies every template row, rewriting placeholder tokens in its text through
        /// ConvertOldAutoTextFormat. A missing Vorlagen table is handled as in ImportTransactions.
        /// Account references and amount are passed through as read, and NULL or missing columns
        /// are bound as NULL.
        /// </summary>
        private void ImportTemplates()
        {
            try
            {
                using OleDbCommand accessCmd = new OleDbCommand($"SELECT * FROM {AccessTableTemplates}", _accessConnection);
                using OleDbDataReader reader = accessCmd.ExecuteReader();
                
                while (reader.Read())
                {
                    using SqliteCommand sqliteCmd = _sqliteConnection.CreateCommand();
                    sqliteCmd.CommandText = @"INSERT INTO Templates (
                  TemplateName, SourceAccountID, TargetAccountID,
                  Text, Amount, AutoMode)
               VALUES (@name, @source, @target, @text, @amount, @auto)";
                    
                    AddParameter(sqliteCmd, "@name", GetSafeString(reader, "Vorlagenname") ?? "");
                    AddParameter(sqliteCmd, "@source", GetSafeValue(reader, "Konto_von", null));
                    AddParameter(sqliteCmd, "@target", GetSafeValue(reader, "Konto_zu", null));
                    
                    string? buchungstext = GetSafeString(reader, "Buchungstext");
                    // Only non-null text is converted; NULL stays NULL.
                    AddParameter(sqliteCmd, "@text", buchungstext != null ? ConvertOldAutoTextFormat(buchungstext) : null);
                    
                    AddParameter(sqliteCmd, "@amount", GetSafeValue(reader, "Betrag", null));
                    // Automode is copied as stored, without ConvertBoolean, unlike the J/N flag
                    // columns of General and Accounts.
                    AddParameter(sqliteCmd, "@auto", GetSafeString(reader, "Automode"));
                    
                    sqliteCmd.ExecuteNonQuery();
                }
            }
            catch (OleDbException ex) when (ex.Message.Contains("cannot find") || ex.Message.Contains("nicht gefunden"))
            {
                Console.WriteLine("INFO: No templates table found in Access database.");
            }
        }

        #region Helper Methods

        /// <summary>
        /// A missing column makes GetOrdinal throw, and a non-string cell makes GetString throw.
        /// Both are caught, so a missing column, a wrong type and a NULL all yield null.
        /// </summary>
        private static string? GetSafeString(OleDbDataReader reader, string columnName)
        {
            try
            {
                int ordinal = reader.GetOrdinal(columnName);
                return reader.IsDBNull(ordinal) ? null : reader.GetString(ordinal);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns defaultValue for a missing column or a NULL cell. Otherwise it returns the
        /// provider's value unchanged, so its CLR type follows the Access column type.
        /// </summary>
        private static object? GetSafeValue(OleDbDataReader reader, string columnName, object? defaultValue)
        {
            try
            {
                int ordinal = reader.GetOrdinal(columnName);
                return reader.IsDBNull(ordinal) ? defaultValue : reader.GetValue(ordinal);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Same pattern for dates: a missing column, a NULL, or a cell GetDateTime cannot read all
        /// give null. Callers then either substitute DateTime.Now or leave the value NULL.
        /// </summary>
        private static DateTime? GetSafeDateTime(OleDbDataReader reader, string columnName)
        {
            try
            {
                int ordinal = reader.GetOrdinal(columnName);
                return reader.IsDBNull(ordinal) ? null : reader.GetDateTime(ordinal);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the text '1' only for 'J' in either case, so 'j' gives '1'. 'N', 'Y', 'Ja', null
        /// and empty all give '0'.
        /// </summary>
        private static string? ConvertBoolean(string? value)
        {
            if (string.IsNullOrEmpty(value))
                return "0";
            
            // Access uses 'J' (Ja) and 'N' (Nein) for boolean
            return value.ToUpperInvariant() == "J" ? "1" : "0";
        }

        /// <summary>
        /// Wraps each listed single-dollar token in '$$_' and '_$$', so 'Miete $MM/JJJJ$' becomes
        /// 'Miete $$_MM/JJJJ_$$'. Replace compares ordinally and case-sensitively, and tokens not
        /// in the list are left alone.
        /// </summary>
        private static string ConvertOldAutoTextFormat(string text)
        {
            // Convert old $Date$ format to new $$_Date_$$ format
            string[][] replacements = new string[][]
            {
                new[] { "$MMMM-1/JJJJ$", "$$_MMMM-1/JJJJ_$$" },
                new[] { "$MMMM+1/JJJJ$", "$$_MMMM+1/JJJJ_$$" },
                new[] { "$MMMM/JJJJ$", "$$_MMMM/JJJJ_$$" },
                new[] { "$MM-1/JJJJ$", "$$_MM-1/JJJJ_$$" },
                new[] { "$MM+1/JJJJ$", "$$_MM+1/JJJJ_$$" },
                new[] { "$MM/JJJJ$", "$$_MM/JJJJ_$$" },
                new[] { "$Q-1/JJJJ$", "$$_Q-1/JJJJ_$$" },
                new[] { "$Q+1/JJJJ$", "$$_Q+1/JJJJ_$$" },
                new[] { "$Q/JJJJ$", "$$_Q/JJJJ_$$" }
            };

            foreach (var replacement in replacements)
            {
                text = text.Replace(replacement[0], replacement[1]);
            }

            return text;
        }

        #endregion
    }
}
