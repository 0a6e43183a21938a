using Microsoft.Data.Sqlite;
using PrilaRio.DBLogic;
using Xunit;

namespace PrilaRio.Tests
{
    /// <summary>
    /// A new database made from <see cref="SQLiteSchemaDefinition.GetAllSchemaAndDataSql"/> and the rules its triggers enforce.
    /// </summary>
    public sealed class SchemaTests : IDisposable
    {
        private const string Posting =
            "INSERT INTO Transactions (TransactionID, Date, SourceAccountID, TargetAccountID, Text, Amount, CreationDate) " +
            "VALUES (1, '2024-01-05', 4, 5, 'Groceries', 12.50, '2024-01-05')";

        private readonly string _path = Path.Combine(Path.GetTempPath(), $"prilario-{Guid.NewGuid():N}.sqlite");
        private readonly SqliteConnection _connection;

        public SchemaTests()
        {
            SQLitePCL.Batteries.Init();
            _connection = new SqliteConnection($"Data Source={_path};Pooling=False");
            _connection.Open();
            foreach (string sql in SQLiteSchemaDefinition.GetAllSchemaAndDataSql())
            {
                Execute(sql);
            }
        }

        public void Dispose()
        {
            _connection.Dispose();
            File.Delete(_path);
        }

        [Fact]
        public void NewDatabaseHoldsTheDefaultRows()
        {
            Assert.Equal("1|0|0|€|7", Scalar("SELECT ID || '|' || YearConstraint || '|' || WriteProtect || '|' || Currency || '|' || DBVersion FROM General"));
            Assert.Equal("0 Root 0,1 Assets 1,2 Income 2,3 Expenses 3",
                Scalar("SELECT group_concat(AccountID || ' ' || AccountName || ' ' || AccountType, ',') FROM (SELECT * FROM Accounts ORDER BY AccountID)"));
            Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM DatabaseViewSettings WHERE ID = 1"));
        }

        [Fact]
        public void PostingFromGroupAccountIsRefused()
        {
            AddBookableAccounts();
            AssertRefused(Posting.Replace("4, 5,", "1, 5,"), "Source account is not bookable");
        }

        [Fact]
        public void WriteProtectedDatabaseRefusesInsertUpdateAndDelete()
        {
            AddBookableAccounts();
            Execute(Posting);
            Execute($"UPDATE General SET WriteProtect = '{DBConstants.ValWriteProtected}'");

            AssertRefused("INSERT INTO Accounts (AccountID, ParentAccountID, AccountName, AccountType, IsBookable, CreationDate) VALUES (6, 3, 'Rent', 3, '1', '2024-01-01')",
                DBConstants.MsgDatabaseIsWriteProtected);
            AssertRefused("UPDATE Transactions SET Amount = 13", DBConstants.MsgDatabaseIsWriteProtected);
            AssertRefused("DELETE FROM Transactions", DBConstants.MsgDatabaseIsWriteProtected);
        }

        [Fact]
        public void PostingOutsideTheBoundYearIsRefused()
        {
            AddBookableAccounts();
            Execute($"UPDATE General SET Year = 2024, YearConstraint = '{DBConstants.ValRecordOutsideYearAllowed}'");
            AssertRefused(Posting.Replace("'2024-01-05', 4", "'2023-12-31', 4"), "Invalid year for Record date");
            Execute(Posting);
        }

        [Fact]
        public void TransactionTextOfWhiteSpaceOnlyIsRefused()
        {
            AddBookableAccounts();
            Execute(Posting);
            AssertRefused("UPDATE Transactions SET Text = ' \t\r\n' WHERE TransactionID = 1", "BulkEditTextRequired");
        }

        [Fact]
        public void PostingToArchivedAccountIsRefused()
        {
            AddBookableAccounts();
            Execute($"UPDATE Accounts SET IsArchived = '{DBConstants.ValArchived}' WHERE AccountID = 5");
            AssertRefused(Posting, "Archived account cannot receive postings");
        }

        [Fact]
        public void SecondGeneralRowIsRefused()
        {
            AssertRefused("INSERT INTO General (ID, YearConstraint, Currency, WriteProtect, DBVersion) VALUES (2, '0', '€', '0', 7)",
                "Only one row is allowed in the General table.");
        }

        private void AddBookableAccounts()
        {
            Execute("INSERT INTO Accounts (AccountID, ParentAccountID, AccountName, AccountType, IsBookable, StartBalance, CreationDate) VALUES (4, 1, 'Bank', 1, '1', 0, '2024-01-01')");
            Execute("INSERT INTO Accounts (AccountID, ParentAccountID, AccountName, AccountType, IsBookable, CreationDate) VALUES (5, 3, 'Food', 3, '1', '2024-01-01')");
        }

        private void AssertRefused(string sql, string message)
        {
            SqliteException ex = Assert.Throws<SqliteException>(() => Execute(sql));
            Assert.Contains(message, ex.Message);
        }

        private void Execute(string sql)
        {
            using SqliteCommand command = _connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }

        private object? Scalar(string sql)
        {
            using SqliteCommand command = _connection.CreateCommand();
            command.CommandText = sql;
            return command.ExecuteScalar();
        }
    }
}
