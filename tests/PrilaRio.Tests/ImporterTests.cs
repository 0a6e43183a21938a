using Microsoft.Data.Sqlite;
using PrilaRio.DBLogic;
using Xunit;

namespace PrilaRio.Tests
{
    /// <summary>
    /// Validating and converting the sample Access databases through <see cref="AccessImporter.Program.Main"/>.
    /// </summary>
    public sealed class ImporterTests : IDisposable
    {
        private readonly string _output = Path.Combine(Path.GetTempPath(), $"prilario-{Guid.NewGuid():N}.sqlite");

        public void Dispose()
        {
            SqliteConnection.ClearAllPools();
            File.Delete(_output);
        }

        [Fact]
        public void ValidateOnlyChecksThePassword()
        {
            var (exitCode, output, _) = ProgramRun.Run("", "--input", Fixture("sample.mdb"), "--validate-only");
            Assert.Equal(ImporterExitCodes.Success, exitCode);
            Assert.Contains("SUCCESS: Password validated.", output);
            Assert.Equal(ImporterExitCodes.Success, ProgramRun.Run("geheim\n", "--input", Fixture("sample.mdb"), "--validate-only", "--password").ExitCode);

            string[] args = { "--input", Fixture("sample-password.mdb"), "--validate-only" };
            Assert.Equal(ImporterExitCodes.PasswordRequired, ProgramRun.Run("", args).ExitCode);
            Assert.Equal(ImporterExitCodes.InvalidPassword, ProgramRun.Run("falsch\n", args.Append("--password").ToArray()).ExitCode);
            Assert.Equal(ImporterExitCodes.Success, ProgramRun.Run("geheim\n", args.Append("--password").ToArray()).ExitCode);
        }

        [Fact]
        public void ConvertsSampleDatabase()
        {
            var (exitCode, output, _) = ProgramRun.Run("", "--input", Fixture("sample.mdb"), "--output", _output);

            Assert.Equal(ImporterExitCodes.Success, exitCode);
            Assert.Contains("PROGRESS:0", output);
            Assert.Contains("PROGRESS:100", output);
            Assert.Contains("SUCCESS: Database converted successfully.", output);
            using SqliteConnection connection = OpenOutput(null);
            Assert.Equal("1 2023 1 EUR", Scalar(connection, "SELECT ID || ' ' || Year || ' ' || YearConstraint || ' ' || Currency FROM General"));
            Assert.Equal(9L, Scalar(connection, "SELECT COUNT(*) FROM Accounts"));
            Assert.Equal("1 Assets 1,2 Income 2,3 Expenses 3",
                Scalar(connection, "SELECT group_concat(AccountID || ' ' || AccountName || ' ' || AccountType, ',') FROM (SELECT * FROM Accounts WHERE AccountID BETWEEN 1 AND 3 ORDER BY AccountID)"));
            Assert.Equal("2500.0 800.0 45.67", Scalar(connection, "SELECT group_concat(Amount, ' ') FROM (SELECT Amount FROM Transactions ORDER BY TransactionID)"));
            Assert.Equal("Miete $$_MM/JJJJ_$$|Einkauf $$_Q-1/JJJJ_$$", Scalar(connection, "SELECT group_concat(Text, '|') FROM (SELECT Text FROM Templates ORDER BY TemplateId)"));

            SqliteException ex = Assert.Throws<SqliteException>(() => Scalar(connection,
                "INSERT INTO Accounts (AccountID, ParentAccountID, AccountName, AccountType, IsBookable, CreationDate) VALUES (9, 0, 'Fifth', 1, '0', '2023-01-01')"));
            Assert.Contains("Root account must have exactly 4 child nodes", ex.Message);
        }

        [Fact]
        public void ConvertsLegacyDatabaseWithMissingTables()
        {
            var (exitCode, output, _) = ProgramRun.Run("", "--input", Fixture("legacy.mdb"), "--output", _output);

            Assert.Equal(ImporterExitCodes.Success, exitCode);
            Assert.Contains("INFO: No transactions table found in Access database.", output);
            Assert.Contains("INFO: No templates table found in Access database.", output);
            using SqliteConnection connection = OpenOutput(null);
            Assert.Equal("1 € 7", Scalar(connection, "SELECT ID || ' ' || Currency || ' ' || DBVersion FROM General"));
            Assert.Equal("1 1,2 2,3 3,4 1",
                Scalar(connection, "SELECT group_concat(AccountID || ' ' || AccountType, ',') FROM (SELECT * FROM Accounts WHERE AccountID > 0 ORDER BY AccountID)"));
        }

        [Fact]
        public void PostingFromGroupAccountFailsTheConversion()
        {
            var (exitCode, _, error) = ProgramRun.Run("", "--input", Fixture("invalid.mdb"), "--output", _output);

            Assert.Equal(ImporterExitCodes.ConversionError, exitCode);
            Assert.Contains("Failed to import Transactions table", error);
        }

        [Fact]
        public void PasswordIsTransferredOnlyWhenAsked()
        {
            string[] args = { "--input", Fixture("sample-password.mdb"), "--output", _output };
            Assert.Equal(ImporterExitCodes.PasswordRequired, ProgramRun.Run("", args).ExitCode);

            Assert.Equal(ImporterExitCodes.Success, ProgramRun.Run("geheim\n", args.Append("--password").Append("--transfer-password").ToArray()).ExitCode);
            using (SqliteConnection encrypted = OpenOutput("geheim"))
            {
                Assert.Equal(9L, Scalar(encrypted, "SELECT COUNT(*) FROM Accounts"));
            }

            using (SqliteConnection plain = OpenOutput(null))
            {
                Assert.Throws<SqliteException>(() => Scalar(plain, "SELECT COUNT(*) FROM Accounts"));
            }

            Assert.Equal(ImporterExitCodes.Success, ProgramRun.Run("geheim\n", args.Append("--password").ToArray()).ExitCode);
            using SqliteConnection unencrypted = OpenOutput(null);
            Assert.Equal(9L, Scalar(unencrypted, "SELECT COUNT(*) FROM Accounts"));
        }

        private static string Fixture(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "Fixtures", name);
        }

        private SqliteConnection OpenOutput(string? password)
        {
            SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = _output, Password = password, Pooling = false }.ConnectionString);
            connection.Open();
            return connection;
        }

        private static object? Scalar(SqliteConnection connection, string sql)
        {
            using SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            return command.ExecuteScalar();
        }
    }
}
