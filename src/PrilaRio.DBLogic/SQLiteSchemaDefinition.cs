/*
 * Builds the SQLite schema for the accounting database as plain SQL strings and runs nothing
 * itself. Each Get…Sql method returns the CREATE TABLE, CREATE TRIGGER, CREATE INDEX or INSERT
 * text for one table or one group of rules. Constants from DBConstants are interpolated straight
 * into the SQL text, so the rules they set become fixed when the statements are built.
 * GetAllSchemaAndDataSql puts everything in one execution order: tables, seed rows, indexes, then
 * the cross-table triggers. The triggers come last because several of them read the General row or
 * require the four seeded accounts. Two recursive-CTE helpers, ArchivedAccountSql and
 * containsArchiveMarker, are reused by the archive guards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaRio.DBLogic;

/// <summary>
/// Provides the SQLite schema definition for PrilaRio accounting database.
/// This class contains all SQL DDL statements needed to create the prilaRio database schema
/// in SQLite format, including tables, indexes, triggers, and constraints.
/// </summary>
public static class SQLiteSchemaDefinition
{
    /// <summary>
    /// Gets the SQL statements to create the General table (singleton settings table).
    /// </summary>
    /// <returns>SQL statements for the General table.</returns>
    public static string[] GetGeneralTableSql()
    {
        // The table is built first and its single-row trigger second. Username, Comment and Year
        // may be NULL. The CHECK accepts a NULL Year; otherwise only four-digit values pass, so
        // 999 and 10000 are rejected. YearConstraint and WriteProtect must each hold one of their
        // two constant values. Other triggers read YearConstraint and WriteProtect to decide
        // whether posting years are checked and whether writes are blocked.
        string generalTableDef =
            $"CREATE TABLE General (" +
            $"    ID INTEGER PRIMARY KEY, " +
            $"    Username VARCHAR({DBConstants.MaxLengthUsername}), " +
            $"    Comment VARCHAR({DBConstants.MaxLengthComment}), " +
            $"    Year SHORT, " +
            $"    YearConstraint CHAR(1) NOT NULL, " +
            $"    Currency VARCHAR({Defs.i_A_Currency_MaxLength}) NOT NULL, " +
            $"    WriteProtect CHAR(1) NOT NULL, " +
            $"    DBVersion SHORT NOT NULL, " +
            $"    CONSTRAINT check_YearConstraint_Wert CHECK ( " +
            $"        YearConstraint IN ('{DBConstants.ValRecordOutsideYearProhibited}', '{DBConstants.ValRecordOutsideYearAllowed}')" +
            $"    ), " +
            $"    CONSTRAINT check_WriteProtect_Wert CHECK ( " +
            $"        WriteProtect IN ('{DBConstants.ValWriteAllowed}', '{DBConstants.ValWriteProtected}')" +
            $"    ), " +
            $"    CONSTRAINT check_YearRange CHECK ( " +
            $"        Year IS NULL OR ( " +
            $"        Year > 999 AND " +
            $"        Year < 10000)" +
            $"    ));";

        // Fires before every INSERT on General, counts the existing rows, and aborts once there is
        // at least one, so the table never holds more than one row. The only way to change the
        // settings afterwards is to UPDATE that row. The trigger needs the General table, so it
        // must run after generalTableDef.
        const string generalTriggerDef =
            $"CREATE TRIGGER limit_allgemein_rows " +
            $"BEFORE INSERT ON General " +
            $"WHEN (SELECT COUNT(*) FROM General) >= 1 " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, 'Only one row is allowed in the General table.'); " +
            $"END;";

        // The table must come before its trigger, because CREATE TRIGGER fails on a table that
        // does not exist.
        return new[] { generalTableDef, generalTriggerDef };
    }

    /// <summary>
    /// Gets the SQL statements to insert default data into the General table.
    /// </summary>
    /// <returns>SQL INSERT statement for default General table data.</returns>
    public static string GetGeneralDefaultDataSql()
    {
        // Seeds the single settings row with the fixed record ID, the two flag values, the default
        // currency and MaxDBVersion as the schema version. Year, Username and Comment stay NULL,
        // so the year range CHECK passes through its IS NULL branch. The write-protect triggers
        // compare against WriteProtect, so they allow writes as long as this row holds
        // ValWriteAllowed.
        return
            $"INSERT INTO General (" +
            $"    ID, " +
            $"    YearConstraint, " +
            $"    WriteProtect, " +
            $"    Currency, " +
            $"    DBVersion) VALUES (" +
            $"    {DBConstants.GeneralRecordId}, " +
            $"    {DBConstants.ValRecordOutsideYearProhibited}, " +
            $"    {DBConstants.ValWriteAllowed}, " +
            $"    '{DBConstants.DefaultCurrency}', " +
            $"    {DBConstants.MaxDBVersion});";
    }

    /// <summary>
    /// Gets the SQL statements to create the Accounts table with its indexes.
    /// </summary>
    /// <returns>SQL statements for the Accounts table and indexes.</returns>
    public static string[] GetAccountsTableSql()
    {
        // Accounts form a tree through ParentAccountID. The root row is the only one allowed to be
        // its own parent (check_ParentNotSelf). Sibling names must differ, because uniqueness
        // covers the pair (AccountName, ParentAccountID), so the same name may appear under
        // different parents. Names and non-NULL abbreviations must already be trimmed, and an
        // abbreviation may not be empty. ParentAccountID has no FOREIGN KEY, so the triggers below
        // and the hierarchy guard keep the tree's type rules.
        string accountsTableDef =
            $"CREATE TABLE Accounts (" +
            $"    AccountID INTEGER PRIMARY KEY, " +
            $"    AccountName VARCHAR({DBConstants.MaxLengthAccountName}) NOT NULL, " +
            $"    Description VARCHAR({DBConstants.MaxLengthDescriptionAccount}), " +
            $"    AccountType INTEGER NOT NULL, " +
            $"    IsBookable CHAR(1) NOT NULL, " +
            $"    IsArchived CHAR(1) NOT NULL DEFAULT '0', " +
            $"    ParentAccountID INTEGER NOT NULL, " +
            $"    StartBalance DOUBLE, " +
            $"    CreationDate DATE NOT NULL, " +
            $"    LastChangeDate DATE, " +
            $"    SortOrder INTEGER, " +
            $"    Abbreviation VARCHAR({DBConstants.MaxLengthAbbreviation}), " +
            $"    IconName VARCHAR({DBConstants.MaxLengthIconName}), " +
            $"    CONSTRAINT check_AccountID_is_positiv CHECK ( " +
            $"        AccountID >= {DBConstants.RootAccountId}" +
            $"    ), " +
            $"    CONSTRAINT checkAccountType CHECK ( " +
            $"        AccountType IN ({DBConstants.RootAccountType}, {DBConstants.AssetAccountType}, {DBConstants.IncomeAccountType}, {DBConstants.ExpenseAccountType})" +
            $"    ), " +
            $"    CONSTRAINT check_AccountNameNotEqual UNIQUE ( " +
            $"        AccountName, " +
            $"        ParentAccountID" +
            $"    ), " +
            $"    CONSTRAINT check_Bookable_Wert CHECK ( " +
            $"        IsBookable IN ('{DBConstants.ValNotBookable}', '{DBConstants.ValBookable}')" +
            $"    ), " +
            $"    CONSTRAINT check_Archived_Wert CHECK ( " +
            $"        IsArchived IN ('{DBConstants.ValNotArchived}', '{DBConstants.ValArchived}')" +
            $"    ), " +
            $"    CONSTRAINT check_ParentNotSelf CHECK ( " +
            $"        AccountID = {DBConstants.RootAccountId} OR " +
            $"        AccountID <> ParentAccountID" +
            $"    ), " +
            $"    CONSTRAINT check_AccountName_trimmed CHECK ( " +
            $"        AccountName = TRIM(AccountName)" +
            $"    ), " +
            $"    CONSTRAINT check_Abbreviation_trimmed CHECK ( " +
            $"        Abbreviation IS NULL OR ( " +
            $"        Abbreviation = TRIM(Abbreviation) AND " +
            $"        LENGTH(TRIM(Abbreviation)) > 0)" +
            $"    ), " +
            $"    CONSTRAINT check_StartBalance CHECK ((" +
            $"        AccountType = {DBConstants.AssetAccountType} AND (" +
            $"            (StartBalance IS NOT NULL AND " +
            $"              IsBookable = '{DBConstants.ValBookable}') OR " +
            $"            (StartBalance IS NULL AND " +
            $"              IsBookable = '{DBConstants.ValNotBookable}')" +
            $"        )) OR (" +
            $"        AccountType <> {DBConstants.AssetAccountType} AND " +
            $"        StartBalance IS NULL" +
            $"    )) " +
            $");";

        // On insert below a non-root parent, this looks up the parent row and raises when its
        // AccountType differs from the new row's type, so a subtree keeps its category's type.
        // Children of the root are skipped, which lets the categories carry their own types. If
        // the parent row does not exist, EXISTS finds nothing and this trigger does not raise.
        // RAISE(FAIL) ends the statement but keeps changes that earlier rows of the same statement
        // made.
        string accountsTypeHierarchyTrigger =
            $"CREATE TRIGGER Trigger_KontoOberKontenTypOK " +
            $"BEFORE INSERT ON Accounts " +
            $"FOR EACH ROW WHEN " +
            $"NEW.ParentAccountID != {DBConstants.RootAccountId} " +
            $"AND EXISTS ( " +
            $"    SELECT 1 " +
            $"    FROM Accounts k " +
            $"    WHERE k.AccountID = NEW.ParentAccountID " +
            $"      AND k.AccountType != NEW.AccountType" +
            $") " +
            $"BEGIN " +
            $"    SELECT RAISE(FAIL, 'AccountType of ParentAccountID does not match.'); " +
            $"END;";

        // Covers inserting an account whose AccountID is already named as ParentAccountID by
        // existing rows. If any such row has a different type, the insert fails. The root ID is
        // skipped, because the root row is its own parent and the categories under it have other
        // types.
        string childAccountTypeTrigger =
            $"CREATE TRIGGER Trigger_EigenerKontoTypOK " +
            $"BEFORE INSERT ON Accounts " +
            $"FOR EACH ROW WHEN " +
            $"NEW.AccountID != {DBConstants.RootAccountId} " +
            $"AND EXISTS ( " +
            $"    SELECT 1 " +
            $"    FROM Accounts k " +
            $"    WHERE k.ParentAccountID = NEW.AccountID " +
            $"      AND k.AccountType != NEW.AccountType" +
            $") " +
            $"BEGIN " +
            $"    SELECT RAISE(FAIL, 'AccountType of child Accounts does not match.'); " +
            $"END;";

        // The table statement must come first, because both triggers are created on Accounts.
        return new[] { accountsTableDef, accountsTypeHierarchyTrigger, childAccountTypeTrigger };
    }

    /// <summary>
    /// Gets the SQL statements for write-protection triggers on the Accounts table.
    /// </summary>
    /// <returns>SQL statements for the write-protect triggers.</returns>
    public static string[] GetAccountsWriteProtectTriggersSql()
    {
        // Each of the three triggers runs a SELECT whose RAISE fires only when
        // General.WriteProtect differs from ValWriteAllowed. If General has no row, the subquery
        // yields NULL, the comparison is NULL, and the write goes through. These triggers come
        // only through GetAdditionalConstraintsSql, after the default accounts have been inserted.
        const string accountsWriteProtectInsert =
            $"CREATE TRIGGER check_SchreibschutzKonto_Insert " +
            $"BEFORE INSERT ON Accounts " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, '{DBConstants.MsgDatabaseIsWriteProtected}') " +
            $"    WHERE ( " +
            $"        SELECT WriteProtect " +
            $"        FROM General" +
            $"    ) != '{DBConstants.ValWriteAllowed}'; " +
            $"END;";

        const string accountsWriteProtectUpdate =
            $"CREATE TRIGGER check_SchreibschutzKonto_Update " +
            $"BEFORE UPDATE ON Accounts " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, '{DBConstants.MsgDatabaseIsWriteProtected}') " +
            $"    WHERE ( " +
            $"        SELECT WriteProtect " +
            $"        FROM General" +
            $"    ) != '{DBConstants.ValWriteAllowed}'; " +
            $"END;";

        const string accountsWriteProtectDelete =
            $"CREATE TRIGGER check_SchreibschutzKonto_Delete " +
            $"BEFORE DELETE ON Accounts " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, '{DBConstants.MsgDatabaseIsWriteProtected}') " +
            $"    WHERE ( " +
            $"        SELECT WriteProtect " +
            $"        FROM General" +
            $"    ) != '{DBConstants.ValWriteAllowed}'; " +
            $"END;";

        // Insert, update and delete are each guarded by their own trigger, so one setting in
        // General blocks every kind of change to Accounts.
        return new[] { accountsWriteProtectInsert, accountsWriteProtectUpdate, accountsWriteProtectDelete };
    }

    /// <summary>
    /// Gets the SQL statements to insert default account data (root and main account categories).
    /// </summary>
    /// <returns>Array of SQL INSERT statements for default Account data.</returns>
    public static string[] GetAccountsDefaultDataSql()
    {
        // The root goes in first and lists itself as parent, which is the one case
        // check_ParentNotSelf allows. The three category rows that follow reference it as their
        // parent. It is not bookable and has no StartBalance. DATE('now','localtime') stores the
        // local date as YYYY-MM-DD text.
        string accountDefaultDataRoot =
            $"INSERT INTO Accounts (" +
            $"    AccountID, " +
            $"    ParentAccountID, " +
            $"    AccountName, " +
            $"    AccountType, " +
            $"    IsBookable, " +
            $"    CreationDate) VALUES (" +
            $"    {DBConstants.RootAccountId}, " +
            $"    {DBConstants.RootAccountId}, " +
            $"    '{DBConstants.RootAccountName}', " +
            $"    {DBConstants.RootAccountType}, " +
            $"    '{DBConstants.ValNotBookable}', " +
            $"    DATE('now','localtime'));";

        // The asset category sits under the root. It is not bookable and has a NULL StartBalance,
        // which is the non-bookable branch that check_StartBalance allows for asset accounts.
        // SortOrder 1, 2 and 3 on the three categories put asset, income and expense in that
        // order.
        string accountDefaultDataAsset =
            $"INSERT INTO Accounts (" +
            $"    AccountID, " +
            $"    ParentAccountID, " +
            $"    AccountName, " +
            $"    Description, " +
            $"    AccountType, " +
            $"    IsBookable, " +
            $"    SortOrder, " +
            $"    CreationDate) VALUES (" +
            $"    {DBConstants.AssetAccountId}, " +
            $"    {DBConstants.RootAccountId}, " +
            $"    '{DBConstants.AssetAccountName}', " +
            $"    'All asset and debt accounts are grouped under this account; debts use negative balances', " +
            $"    {DBConstants.AssetAccountType}, " +
            $"    '{DBConstants.ValNotBookable}', " +
            $"    1, " +
            $"    DATE('now','localtime'));";

        // Income category directly under the root. Its parent is the root, so the parent-type
        // trigger skips it even if its type differs from the root's.
        string accountDefaultDataIncome =
            $"INSERT INTO Accounts (" +
            $"    AccountID, " +
            $"    ParentAccountID, " +
            $"    AccountName, " +
            $"    Description, " +
            $"    AccountType, " +
            $"    IsBookable, " +
            $"    SortOrder, " +
            $"    CreationDate) VALUES (" +
            $"    {DBConstants.IncomeAccountId}, " +
            $"    {DBConstants.RootAccountId}, " +
            $"    '{DBConstants.IncomeAccountName}', " +
            $"    'All income accounts are grouped under this account', " +
            $"    {DBConstants.IncomeAccountType}, " +
            $"    '{DBConstants.ValNotBookable}', " +
            $"    2, " +
            $"    DATE('now','localtime'));";

        // Expense category. The archive update guard and the hierarchy guard treat any AccountID
        // up to ExpenseAccountId as a fixed account.
        string accountDefaultDataExpense =
            $"INSERT INTO Accounts (" +
            $"    AccountID, " +
            $"    ParentAccountID, " +
            $"    AccountName, " +
            $"    Description, " +
            $"    AccountType, " +
            $"    IsBookable, " +
            $"    SortOrder, " +
            $"    CreationDate) VALUES (" +
            $"    {DBConstants.ExpenseAccountId}, " +
            $"    {DBConstants.RootAccountId}, " +
            $"    '{DBConstants.ExpenseAccountName}', " +
            $"    'All expense accounts are grouped under this account', " +
            $"    {DBConstants.ExpenseAccountType}, " +
            $"    '{DBConstants.ValNotBookable}', " +
            $"    3, " +
            $"    DATE('now','localtime'));";

        // Root first, then the three categories. Once the additional triggers exist, the children
        // of the root must number exactly 4, and this set meets that count (the root is counted
        // because it is its own parent).
        return new[] { accountDefaultDataRoot, accountDefaultDataAsset, accountDefaultDataIncome, accountDefaultDataExpense };
    }

    /// <summary>
    /// Gets the SQL statements to create the Transactions table and its constraints.
    /// </summary>
    /// <returns>SQL statements for the Transactions table.</returns>
    public static string[] GetTransactionsTableSql()
    {
        string recordTableDef =
            $"CREATE TABLE Transactions (" +
            $"    TransactionID INTEGER PRIMARY KEY, " +
            $"    Date DATE NOT NULL, " +
            $"    SourceAccountID INTEGER NOT NULL, " +
            $"    TargetAccountID INTEGER NOT NULL, " +
            $"    VoucherID VARCHAR({DBConstants.MaxLengthVoucherID}), " +
            $"    Text VARCHAR({DBConstants.MaxLengthReceiptText}) NOT NULL, " +
            $"    Amount DOUBLE NOT NULL, " +
            $"    CreationDate DATE NOT NULL, " +
            $"    ChangeDate DATE, " +
            $"    Other1 VARCHAR(255), " +
            $"    Other2 VARCHAR(255), " +
            $"    ImportText VARCHAR({DBConstants.MaxLengthImportText}), " +
            $"    Recipient VARCHAR({DBConstants.MaxLengthRecipient}), " +
            $"    CONSTRAINT check_RecordID_positiv CHECK ( " +
            $"        TransactionID >= 0" +
            $"    ), " +
            $"    CONSTRAINT check_Betrag_positiv CHECK ( " +
            $"        Amount > 0" +
            $"    ), " +
            $"    CONSTRAINT check_Betrag_gerundet CHECK ( " +
            $"        ROUND(Amount, 2) = Amount" +
            $"    ), " +
            $"    CONSTRAINT check_AccountsNotEqual CHECK ( " +
            $"        SourceAccountID <> TargetAccountID" +
            $"    ), " +
            $"    CONSTRAINT fkeyD_SourceAccountID FOREIGN KEY ( " +
            $"        SourceAccountID" +
            $"    ) REFERENCES Accounts (AccountID), " +
            $"    CONSTRAINT fkeyE_TargetAccountID FOREIGN KEY ( " +
            $"        TargetAccountID" +
            $"    ) REFERENCES Accounts (AccountID) " +
            $");";

        // Raises when General has a Year and YearConstraint equals ValRecordOutsideYearAllowed,
        // and the year strftime takes from the new Date differs from that Year. If either
        // condition fails, the posting date's year is not checked on insert. Each General field is
        // read through its own subquery.
        const string recordYearCheckTrigger =
            $"CREATE TRIGGER check_YearValid_trigger " +
            $"BEFORE INSERT ON Transactions " +
            $"FOR EACH ROW " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, 'Invalid year for Record date') " +
            $"    WHERE ( " +
            $"        SELECT Year " +
            $"        FROM General" +
            $"    ) IS NOT NULL " +
            $"      AND ( " +
            $"        SELECT YearConstraint " +
            $"        FROM General" +
            $"    ) = '{DBConstants.ValRecordOutsideYearAllowed}' " +
            $"      AND ( " +
            $"        SELECT Year " +
            $"        FROM General" +
            $"    ) != strftime('%Y', NEW.Date); " +
            $"END;";

        // Checks the source account first and then the destination, so the first account that is
        // not bookable sets the message. If an account ID has no row, the subquery yields NULL,
        // the comparison is NULL, and the check passes; the foreign keys are then the only
        // existence check.
        const string recordBookableCheckTrigger =
            $"CREATE TRIGGER check_AccBookable_trigger " +
            $"BEFORE INSERT ON Transactions " +
            $"FOR EACH ROW " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, 'Source account is not bookable') " +
            $"    WHERE ( " +
            $"        SELECT IsBookable " +
            $"        FROM Accounts " +
            $"        WHERE AccountID = NEW.SourceAccountID" +
            $"    ) != '{DBConstants.ValBookable}'; " +
            $"    SELECT RAISE(ABORT, 'Destination account is not bookable') " +
            $"    WHERE ( " +
            $"        SELECT IsBookable " +
            $"        FROM Accounts " +
            $"        WHERE AccountID = NEW.TargetAccountID" +
            $"    ) != '{DBConstants.ValBookable}'; " +
            $"END;";

        // The table must exist before either trigger can be created on it.
        return new[] { recordTableDef, recordYearCheckTrigger, recordBookableCheckTrigger };
    }

    /// <summary>
    /// Gets the SQL statements for write-protection triggers on the Transactions table.
    /// </summary>
    /// <returns>SQL statements for the write-protect triggers.</returns>
    public static string[] GetTransactionsWriteProtectTriggersSql()
    {
        // Same write-protect pattern as for Accounts, applied to posting inserts, updates and
        // deletes. These triggers too are installed only through GetAdditionalConstraintsSql.
        const string transactionsWriteProtectInsert =
            $"CREATE TRIGGER check_SchreibschutzRecord_Insert " +
            $"BEFORE INSERT ON Transactions " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, '{DBConstants.MsgDatabaseIsWriteProtected}') " +
            $"    WHERE ( " +
            $"        SELECT WriteProtect " +
            $"        FROM General" +
            $"    ) != '{DBConstants.ValWriteAllowed}'; " +
            $"END;";

        const string transactionsWriteProtectUpdate =
            $"CREATE TRIGGER check_SchreibschutzRecord_Update " +
            $"BEFORE UPDATE ON Transactions " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, '{DBConstants.MsgDatabaseIsWriteProtected}') " +
            $"    WHERE ( " +
            $"        SELECT WriteProtect " +
            $"        FROM General" +
            $"    ) != '{DBConstants.ValWriteAllowed}'; " +
            $"END;";

        const string transactionsWriteProtectDelete =
            $"CREATE TRIGGER check_SchreibschutzRecord_Delete " +
            $"BEFORE DELETE ON Transactions " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, '{DBConstants.MsgDatabaseIsWriteProtected}') " +
            $"    WHERE ( " +
            $"        SELECT WriteProtect " +
            $"        FROM General" +
            $"    ) != '{DBConstants.ValWriteAllowed}'; " +
            $"END;";

        // Returns the insert, update and delete guards in that order.
        return new[] { transactionsWriteProtectInsert, transactionsWriteProtectUpdate, transactionsWriteProtectDelete };
    }

    /// <summary>
    /// Builds one BEFORE UPDATE trigger on Transactions that runs its RAISE checks in a fixed
    /// order, so the first rule that fails sets the message key, such as 'BulkEditInvalidDate'. The
    /// order is date validity, posting year, source existence, source bookability, target
    /// existence, target bookability, account-type continuity, required text, then text and voucher
    /// lengths. IF NOT EXISTS lets the statement run again without error.
    /// </summary>
    public static string GetTransactionUpdateGuardSql()
    {
        return
            $"CREATE TRIGGER IF NOT EXISTS check_TransactionFinalValues_Update\n" +
            $"BEFORE UPDATE ON {DBConstants.TblTransactions}\n" +
            $"FOR EACH ROW BEGIN\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditInvalidDate')\n" +
            $"   WHERE {InvalidTransactionDateCondition}\n" +
            $"      OR (NEW.{DBConstants.FldTransactionDate} IS NOT OLD.{DBConstants.FldTransactionDate}\n" +
            $"         AND length(NEW.{DBConstants.FldTransactionDate}) != 10);\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditDateOutsideYear')\n" +
            $"   WHERE EXISTS (SELECT 1 FROM {DBConstants.TblGeneral}\n" +
            $"      WHERE {DBConstants.FldYearConstraint} = '{DBConstants.ValRecordOutsideYearAllowed}' AND {DBConstants.FldDatabaseYear} IS NOT NULL\n" +
            $"         AND CAST({DBConstants.FldDatabaseYear} AS INTEGER) != CAST(strftime('%Y', NEW.{DBConstants.FldTransactionDate}) AS INTEGER));\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditSourceAccountNotFound')\n" +
            $"   WHERE NOT EXISTS (SELECT 1 FROM {DBConstants.TblAccounts}\n" +
            $"      WHERE {DBConstants.FldAccountID} = NEW.{DBConstants.FldSourceAccountID});\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditSourceNotBookable')\n" +
            $"   WHERE NOT EXISTS (SELECT 1 FROM {DBConstants.TblAccounts}\n" +
            $"      WHERE {DBConstants.FldAccountID} = NEW.{DBConstants.FldSourceAccountID} AND {DBConstants.FldIsBookable} = '{DBConstants.ValBookable}');\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditTargetAccountNotFound')\n" +
            $"   WHERE NOT EXISTS (SELECT 1 FROM {DBConstants.TblAccounts}\n" +
            $"      WHERE {DBConstants.FldAccountID} = NEW.{DBConstants.FldTargetAccountID});\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditTargetNotBookable')\n" +
            $"   WHERE NOT EXISTS (SELECT 1 FROM {DBConstants.TblAccounts}\n" +
            $"      WHERE {DBConstants.FldAccountID} = NEW.{DBConstants.FldTargetAccountID} AND {DBConstants.FldIsBookable} = '{DBConstants.ValBookable}');\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditSourceTypeChanged')\n" +
            $"   WHERE EXISTS (\n" +
            $"      SELECT 1\n" +
            $"      FROM {DBConstants.TblAccounts} oldAccount\n" +
            $"      JOIN {DBConstants.TblAccounts} newAccount\n" +
            $"        ON newAccount.{DBConstants.FldAccountID} = NEW.{DBConstants.FldSourceAccountID}\n" +
            $"      WHERE oldAccount.{DBConstants.FldAccountID} = OLD.{DBConstants.FldSourceAccountID}\n" +
            $"        AND oldAccount.{DBConstants.FldAccountType} <> newAccount.{DBConstants.FldAccountType}\n" +
            $"   ) OR (OLD.{DBConstants.FldSourceAccountID} <> NEW.{DBConstants.FldSourceAccountID}\n" +
            $"      AND NOT EXISTS (SELECT 1 FROM {DBConstants.TblAccounts}\n" +
            $"         WHERE {DBConstants.FldAccountID} = OLD.{DBConstants.FldSourceAccountID}));\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditTargetTypeChanged')\n" +
            $"   WHERE EXISTS (\n" +
            $"      SELECT 1\n" +
            $"      FROM {DBConstants.TblAccounts} oldAccount\n" +
            $"      JOIN {DBConstants.TblAccounts} newAccount\n" +
            $"        ON newAccount.{DBConstants.FldAccountID} = NEW.{DBConstants.FldTargetAccountID}\n" +
            $"      WHERE oldAccount.{DBConstants.FldAccountID} = OLD.{DBConstants.FldTargetAccountID}\n" +
            $"        AND oldAccount.{DBConstants.FldAccountType} <> newAccount.{DBConstants.FldAccountType}\n" +
            $"   ) OR (OLD.{DBConstants.FldTargetAccountID} <> NEW.{DBConstants.FldTargetAccountID}\n" +
            $"      AND NOT EXISTS (SELECT 1 FROM {DBConstants.TblAccounts}\n" +
            $"         WHERE {DBConstants.FldAccountID} = OLD.{DBConstants.FldTargetAccountID}));\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditTextRequired')\n" +
            $"   WHERE NEW.{DBConstants.FldReceiptText} IS NULL OR length(trim(NEW.{DBConstants.FldReceiptText}, {AccountAbbreviationService.TrimCharactersSqlLiteral})) = 0;\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditTextTooLong')\n" +
            $"   WHERE length(NEW.{DBConstants.FldReceiptText}) > {DBConstants.MaxLengthReceiptText};\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditVoucherTooLong')\n" +
            $"   WHERE length(NEW.{DBConstants.FldVoucherID}) > {DBConstants.MaxLengthVoucherID};\n" +
            $"END;";
    }

    /// <summary>
    /// A date counts as invalid when SQLite cannot parse it, when date() rewrites it into something
    /// other than its first ten characters, or when its year is below 1. For example, day 30 of
    /// February is parsed but rolled into March, so it no longer matches the original text and
    /// fails. The property builds new text on each access and uses NEW, so it is valid only inside
    /// a trigger body.
    /// </summary>
    private static string InvalidTransactionDateCondition =>
        $"date(NEW.{DBConstants.FldTransactionDate}, '+0 days') IS NULL OR " +
        $"date(NEW.{DBConstants.FldTransactionDate}, '+0 days') != " +
        $"substr(NEW.{DBConstants.FldTransactionDate}, 1, 10) OR " +
        $"CAST(substr(NEW.{DBConstants.FldTransactionDate}, 1, 4) AS INTEGER) < 1";

    /// <summary>
    /// Every inserted Date must be exactly ten characters long and pass
    /// InvalidTransactionDateCondition, which limits stored dates to the YYYY-MM-DD form. A NULL
    /// date makes date(...) IS NULL true, so it is rejected here with the same key.
    /// </summary>
    public static string GetTransactionInsertDateGuardSql()
    {
        return
            $"CREATE TRIGGER IF NOT EXISTS check_TransactionDate_Insert\n" +
            $"BEFORE INSERT ON {DBConstants.TblTransactions}\n" +
            $"FOR EACH ROW BEGIN\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditInvalidDate')\n" +
            $"   WHERE length(NEW.{DBConstants.FldTransactionDate}) != 10 OR {InvalidTransactionDateCondition};\n" +
            $"END;";
    }

    /// <summary>
    /// The same two account-type rules as in GetTransactionUpdateGuardSql, written with literal
    /// table and column names and given a trigger name of its own. GetAdditionalConstraintsSql
    /// installs both triggers, so both are evaluated on every update of a posting.
    /// </summary>
    public static string GetTransactionAccountTypeUpdateGuardSql()
    {
        return
            $"CREATE TRIGGER IF NOT EXISTS check_TransactionAccountTypes_Update\n" +
            $"BEFORE UPDATE ON Transactions\n" +
            $"FOR EACH ROW BEGIN\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditSourceTypeChanged')\n" +
            $"   WHERE EXISTS (\n" +
            $"      SELECT 1\n" +
            $"      FROM Accounts oldAccount\n" +
            $"      JOIN Accounts newAccount\n" +
            $"        ON newAccount.AccountID = NEW.SourceAccountID\n" +
            $"      WHERE oldAccount.AccountID = OLD.SourceAccountID\n" +
            $"        AND oldAccount.AccountType <> newAccount.AccountType\n" +
            $"   ) OR (OLD.SourceAccountID <> NEW.SourceAccountID\n" +
            $"      AND NOT EXISTS (SELECT 1 FROM Accounts\n" +
            $"         WHERE AccountID = OLD.SourceAccountID));\n" +
            $"   SELECT RAISE(ABORT, 'BulkEditTargetTypeChanged')\n" +
            $"   WHERE EXISTS (\n" +
            $"      SELECT 1\n" +
            $"      FROM Accounts oldAccount\n" +
            $"      JOIN Accounts newAccount\n" +
            $"        ON newAccount.AccountID = NEW.TargetAccountID\n" +
            $"      WHERE oldAccount.AccountID = OLD.TargetAccountID\n" +
            $"        AND oldAccount.AccountType <> newAccount.AccountType\n" +
            $"   ) OR (OLD.TargetAccountID <> NEW.TargetAccountID\n" +
            $"      AND NOT EXISTS (SELECT 1 FROM Accounts\n" +
            $"         WHERE AccountID = OLD.TargetAccountID));\n" +
            $"END;";
    }

    /// <summary>
    /// Gets the SQL statements to create the Templates table (quick input templates).
    /// </summary>
    /// <returns>SQL statements for the Templates table.</returns>
    public static string[] GetTemplatesTableSql()
    {
        // Templates store partial postings for quick entry, so the accounts, text and amount are
        // each optional. check_NotAllNull still requires at least one of them. Unlike postings,
        // Amount may be 0. AUTOINCREMENT stops SQLite from reusing the IDs of deleted templates.
        // Names must be unique and not blank after trimming. The three flag columns accept only
        // the literal text '0' or '1'.
        string templatesTableDef =
            $"CREATE TABLE Templates (" +
            $"    TemplateId INTEGER PRIMARY KEY AUTOINCREMENT, " +
            $"    TemplateName VARCHAR({DBConstants.MaxLengthVoucherName}) UNIQUE NOT NULL, " +
            $"    SourceAccountID INTEGER, " +
            $"    TargetAccountID INTEGER, " +
            $"    Text VARCHAR({DBConstants.MaxLengthReceiptText_V}), " +
            $"    Amount DOUBLE, " +
            $"    AutoMode VARCHAR(20), " +
            $"    Abbreviation VARCHAR({DBConstants.MaxLengthAbbreviation}), " +
            $"    IsHidden CHAR(1) NOT NULL DEFAULT '{DBConstants.ValVoucherShow}', " +
            $"    AutoUpdateAmount CHAR(1), " +
            $"    AskBeforeUpdating CHAR(1) NOT NULL DEFAULT '{DBConstants.ValVoucherAsk}', " +
            $"    SortOrder INTEGER, " +
            $"    LastUsed DATE, " +
            $"    CONSTRAINT check_VorlageName_OK CHECK ('' <> TRIM(TemplateName)), " +
            $"    CONSTRAINT check_VBetrag_positiv CHECK ( " +
            $"        Amount IS NULL OR " +
            $"        Amount >= 0" +
            $"    ), " +
            $"    CONSTRAINT check_VBetrag_gerundet CHECK ( " +
            $"        Amount IS NULL OR " +
            $"        ROUND(Amount, 2) = Amount" +
            $"    ), " +
            $"    CONSTRAINT check_TemplateAccountsNotEqual CHECK ( " +
            $"        SourceAccountID IS NULL OR " +
            $"        TargetAccountID IS NULL OR " +
            $"        (SourceAccountID <> TargetAccountID)" +
            $"    ), " +
            $"    CONSTRAINT fkeyVD_SourceAccountID FOREIGN KEY ( " +
            $"        SourceAccountID" +
            $"    ) REFERENCES Accounts (AccountID), " +
            $"    CONSTRAINT fkeyVE_TargetAccountID FOREIGN KEY ( " +
            $"        TargetAccountID" +
            $"    ) REFERENCES Accounts (AccountID), " +
            $"    CONSTRAINT check_NotAllNull CHECK ( " +
            $"        TargetAccountID IS NOT NULL OR " +
            $"        SourceAccountID IS NOT NULL OR " +
            $"        Text IS NOT NULL OR " +
            $"        Amount IS NOT NULL" +
            $"    ), " +
            $"    CONSTRAINT check_Template_Abbreviation_trimmed CHECK ( " +
            $"        Abbreviation IS NULL OR ( " +
            $"        Abbreviation = TRIM(Abbreviation) AND " +
            $"        LENGTH(TRIM(Abbreviation)) > 0)" +
            $"    ), " +
            $"    CONSTRAINT check_IsHidden_value CHECK ( " +
            $"        IsHidden IN ('0', '1')" +
            $"    ), " +
            $"    CONSTRAINT check_AutoUpdateAmount_value CHECK ( " +
            $"        AutoUpdateAmount IS NULL OR " +
            $"        AutoUpdateAmount IN ('0', '1')" +
            $"    ), " +
            $"    CONSTRAINT check_AskBeforeUpdating_value CHECK ( " +
            $"        AskBeforeUpdating IN ('0', '1')" +
            $"    ) " +
            $");";

        // The array has a single element so that this method has the same shape as the other table
        // builders.
        return new[] { templatesTableDef };
    }

    /// <summary>
    /// Gets the SQL statements for write-protection triggers on the Templates table.
    /// </summary>
    /// <returns>SQL statements for the Templates write-protect triggers.</returns>
    public static string[] GetTemplatesWriteProtectTriggersSql()
    {
        // Same write-protect rule as for Accounts and Transactions. These triggers are added last
        // by GetAdditionalConstraintsSql.
        const string templatesWriteProtectInsert =
            $"CREATE TRIGGER check_SchreibschutzVorlage_Insert " +
            $"BEFORE INSERT ON Templates " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, '{DBConstants.MsgDatabaseIsWriteProtected}') " +
            $"    WHERE (SELECT WriteProtect FROM General) != '{DBConstants.ValWriteAllowed}'; " +
            $"END;";

        const string templatesWriteProtectUpdate =
            $"CREATE TRIGGER check_SchreibschutzVorlage_Update " +
            $"BEFORE UPDATE ON Templates " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, '{DBConstants.MsgDatabaseIsWriteProtected}') " +
            $"    WHERE (SELECT WriteProtect FROM General) != '{DBConstants.ValWriteAllowed}'; " +
            $"END;";

        const string templatesWriteProtectDelete =
            $"CREATE TRIGGER check_SchreibschutzVorlage_Delete " +
            $"BEFORE DELETE ON Templates " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, '{DBConstants.MsgDatabaseIsWriteProtected}') " +
            $"    WHERE (SELECT WriteProtect FROM General) != '{DBConstants.ValWriteAllowed}'; " +
            $"END;";

        // Returns the insert, update and delete guards for Templates.
        return new[] { templatesWriteProtectInsert, templatesWriteProtectUpdate, templatesWriteProtectDelete };
    }

    /// <summary>
    /// Gets the SQL statements for additional constraints and triggers.
    /// This method includes complex business rule validations.
    /// </summary>
    /// <returns>SQL statements for additional constraints.</returns>
    public static string[] GetAdditionalConstraintsSql()
    {
        // Applies when the General row is inserted with a Year and YearConstraint equal to
        // ValRecordOutsideYearAllowed. If any existing posting's year differs from NEW.Year, the
        // insert aborts. This keeps existing postings consistent with a year rule at the moment it
        // is set, while the Transactions triggers handle later postings.
        const string yearOnInsertTrigger =
            $"CREATE TRIGGER checkYearOnInsertOK " +
            $"BEFORE INSERT ON General " +
            $"FOR EACH ROW WHEN ( " +
            $"    NEW.Year IS NOT NULL AND " +
            $"    NEW.YearConstraint = '{DBConstants.ValRecordOutsideYearAllowed}' AND " +
            $"    EXISTS ( " +
            $"        SELECT 1 " +
            $"        FROM Transactions b " +
            $"        WHERE CAST(strftime('%Y', b.Date) AS INTEGER) <> NEW.Year " +
            $"    ) " +
            $") " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, 'Year constraint violated on INSERT.'); " +
            $"END;";

        // The same check on UPDATE of General. Setting a Year, or switching YearConstraint to the
        // value that turns the rule on, aborts while any posting falls in a different year.
        const string yearOnUpdateTrigger =
            $"CREATE TRIGGER checkYearOnUpdateOK " +
            $"BEFORE UPDATE ON General " +
            $"FOR EACH ROW WHEN ( " +
            $"    NEW.Year IS NOT NULL AND " +
            $"    NEW.YearConstraint = '{DBConstants.ValRecordOutsideYearAllowed}' AND " +
            $"    EXISTS ( " +
            $"        SELECT 1 " +
            $"        FROM Transactions b " +
            $"        WHERE CAST(strftime('%Y', b.Date) AS INTEGER) <> NEW.Year " +
            $"    ) " +
            $") " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, 'Year constraint violated on UPDATE.'); " +
            $"END;";

        // AFTER INSERT triggers see the new row. This one aborts any Accounts insert if the
        // default asset account is missing at that point, so after installation every insert
        // depends on the seed rows. The income and expense triggers below follow the same pattern.
        string assetAccountExistsTrigger =
            $"CREATE TRIGGER check_AssetAcc_Exists " +
            $"AFTER INSERT ON Accounts " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, 'Default Asset Account does not exist') " +
            $"    WHERE NOT EXISTS ( " +
            $"        SELECT 1 " +
            $"        FROM Accounts " +
            $"        WHERE AccountID = {DBConstants.AssetAccountId} " +
            $"    ); " +
            $"END;";

        string incomeAccountExistsTrigger =
            $"CREATE TRIGGER check_IncomeAcc_Exists " +
            $"AFTER INSERT ON Accounts " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, 'Default Income Account does not exist') " +
            $"    WHERE NOT EXISTS ( " +
            $"        SELECT 1 " +
            $"        FROM Accounts " +
            $"        WHERE AccountID = {DBConstants.IncomeAccountId} " +
            $"    ); " +
            $"END;";

        string expenseAccountExistsTrigger =
            $"CREATE TRIGGER check_ExpenseAcc_Exists " +
            $"AFTER INSERT ON Accounts " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, 'Default Expense Account does not exist') " +
            $"    WHERE NOT EXISTS ( " +
            $"        SELECT 1 " +
            $"        FROM Accounts " +
            $"        WHERE AccountID = {DBConstants.ExpenseAccountId} " +
            $"    ); " +
            $"END;";

        // Fires only when IsBookable changes. Changing an account to not bookable aborts while any
        // posting names it as source or target, so existing postings never point at an account
        // that cannot be booked. Changing an account to bookable is not restricted here.
        const string bookableChangeTrigger =
            $"CREATE TRIGGER check_BookableChangeOK " +
            $"BEFORE UPDATE ON Accounts " +
            $"FOR EACH ROW WHEN OLD.IsBookable != NEW.IsBookable " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, 'Invalid change to Bookable field') " +
            $"    WHERE NEW.IsBookable = '{DBConstants.ValNotBookable}' AND " +
            $"EXISTS ( " +
            $"        SELECT 1 FROM Transactions " +
            $"        WHERE SourceAccountID = OLD.AccountID " +
            $"           OR TargetAccountID = OLD.AccountID " +
            $"    ); " +
            $"END;";

        // Every UPDATE that touches the root row aborts, even one that writes the same values
        // back, because the WHEN tests only OLD.AccountID.
        string rootAccountProtectionTrigger =
            $"CREATE TRIGGER prevent_RootAccountChange " +
            $"BEFORE UPDATE ON Accounts " +
            $"FOR EACH ROW WHEN OLD.AccountID = {DBConstants.RootAccountId} " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, 'Root account cannot be changed'); " +
            $"END;";

        // The root is its own parent, so the count includes it: root plus the three categories
        // gives 4. Adding any new account directly under the root raises the count to 5 and
        // aborts. The statements that insert the root and the categories must therefore run before
        // this trigger exists, since the root alone would give a count of 1.
        string rootChildrenInsertTrigger =
            $"CREATE TRIGGER check_RootChildNodes_Insert " +
            $"AFTER INSERT ON Accounts " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, 'Root account must have exactly 4 child nodes') " +
            $"    WHERE (SELECT COUNT(*) FROM Accounts " +
            $"           WHERE ParentAccountID = {DBConstants.RootAccountId}) != 4; " +
            $"END;";

        // Deleting a category drops the count to 3 and aborts. Deleting accounts deeper in the
        // tree leaves the count at 4.
        string rootChildrenDeleteTrigger =
            $"CREATE TRIGGER check_RootChildNodes_Delete " +
            $"AFTER DELETE ON Accounts " +
            $"BEGIN " +
            $"    SELECT RAISE(ABORT, 'Root account must have exactly 4 child nodes') " +
            $"    WHERE (SELECT COUNT(*) FROM Accounts " +
            $"           WHERE ParentAccountID = {DBConstants.RootAccountId}) != 4; " +
            $"END;";

        // The triggers built in this method come first, then the guard groups from the other
        // builders are appended. The finished list holds every trigger that reads General or
        // requires the seeded accounts.
        var constraints = new List<string>
        {
            yearOnInsertTrigger,
            yearOnUpdateTrigger,
            assetAccountExistsTrigger,
            incomeAccountExistsTrigger,
            expenseAccountExistsTrigger,
            bookableChangeTrigger,
            rootAccountProtectionTrigger,
            rootChildrenInsertTrigger,
            rootChildrenDeleteTrigger
        };
        // The write-protect guards are added only here, so the seed INSERTs in
        // GetAllSchemaAndDataSql run before any of them exist.
        constraints.AddRange(GetDefaultAccountChangeGuardsSql());
        constraints.AddRange(GetAccountsWriteProtectTriggersSql());
        constraints.AddRange(GetTransactionsWriteProtectTriggersSql());
        constraints.Add(GetTransactionUpdateGuardSql());
        constraints.Add(GetTransactionInsertDateGuardSql());
        constraints.Add(GetTransactionAccountTypeUpdateGuardSql());
        constraints.AddRange(GetArchiveGuardsSql());
        constraints.Add(GetAccountHierarchyUpdateGuardSql());
        constraints.AddRange(GetTemplatesWriteProtectTriggersSql());
        // Several triggers here use plain CREATE TRIGGER without IF NOT EXISTS, so running this
        // set against a database that already has them fails at the first such statement.
        return constraints.ToArray();
    }

    /// <summary>
    /// accountId is a raw SQL fragment such as "NEW.ParentAccountID", not a value. The recursive
    /// CTE starts at that account and climbs through its parents, and stops after reaching the
    /// root, which would otherwise return itself as its own parent forever. The result is true when
    /// the account or any ancestor is archived. For example, with C under B under a category,
    /// archiving B makes the expression true for C. An ID with no row gives an empty walk and
    /// false.
    /// </summary>
    internal static string ArchivedAccountSql(string accountId)
    {
        return
            $"EXISTS (WITH RECURSIVE ancestors(id, parent, archived) AS " +
            $"(SELECT AccountID, ParentAccountID, IsArchived FROM Accounts WHERE AccountID = {accountId} " +
            $"UNION ALL SELECT a.AccountID, a.ParentAccountID, a.IsArchived FROM Accounts a JOIN ancestors p " +
            $"ON a.AccountID = p.parent WHERE p.id <> {DBConstants.RootAccountId}) SELECT 1 FROM ancestors WHERE archived = '{DBConstants.ValArchived}')";
    }

    /// <summary>
    /// Builds five archive guards: account insert, update and delete, and posting insert and
    /// update. They use ArchivedAccountSql to look upward for archived ancestors and
    /// containsArchiveMarker to look downward for archived descendants.
    /// </summary>
    internal static string[] GetArchiveGuardsSql()
    {
        // Walks down from id through its children and returns true if the account or any
        // descendant is archived. The a.AccountID <> s.id condition stops the root from being
        // added to its own subtree again, since it is its own parent.
        static string containsArchiveMarker(string id) =>
            $"EXISTS (WITH RECURSIVE subtree(id) AS (SELECT {id} UNION ALL SELECT a.AccountID FROM Accounts a JOIN subtree s ON " +
            $"a.ParentAccountID = s.id WHERE a.AccountID <> s.id) SELECT 1 FROM Accounts a JOIN subtree s ON " +
            $"a.AccountID = s.id WHERE a.IsArchived = '{DBConstants.ValArchived}')";

        // Computes the balance of OLD.AccountID's whole subtree. It adds all StartBalances in the
        // subtree, then adds each posting's amount when the target is inside and subtracts it when
        // the source is inside, and rounds the result to two decimals. Example: start balances 100
        // and 50, an incoming 30 and an outgoing 20 give 160. A posting between two accounts of
        // the subtree adds and subtracts the same amount and nets to 0. It refers to OLD, so it
        // works only in UPDATE or DELETE triggers.
        const string balanceExpression = "(WITH RECURSIVE subtree(id) AS " +
            "(SELECT OLD.AccountID UNION ALL SELECT a.AccountID FROM Accounts a JOIN subtree s " +
            "ON a.ParentAccountID = s.id WHERE a.AccountID <> s.id) SELECT ROUND(COALESCE((SELECT SUM(a.StartBalance) " +
            "FROM Accounts a WHERE a.AccountID IN (SELECT id FROM subtree)), 0) + COALESCE((SELECT SUM(CASE WHEN " +
            "t.TargetAccountID IN (SELECT id FROM subtree) THEN t.Amount ELSE 0 END - CASE WHEN t.SourceAccountID " +
            "IN (SELECT id FROM subtree) THEN t.Amount ELSE 0 END) FROM Transactions t), 0), 2))";

        // New accounts must carry a valid archive value and start active, and they cannot be
        // placed under a parent whose chain contains an archived account.
        var insert = $"CREATE TRIGGER IF NOT EXISTS guard_Accounts_Archive_Insert BEFORE INSERT ON Accounts BEGIN " +
                     $"SELECT RAISE(ABORT, 'Invalid archive state') WHERE NEW.IsArchived NOT IN ('{DBConstants.ValNotArchived}', '{DBConstants.ValArchived}'); " +
                     $"SELECT RAISE(ABORT, 'New accounts must be active') WHERE NEW.IsArchived = '{DBConstants.ValArchived}'; " +
                     $"SELECT RAISE(ABORT, 'Cannot create account in archived branch') WHERE {ArchivedAccountSql("NEW.ParentAccountID")}; END;";

        // Runs its checks in order and aborts on the first one that fails. Accounts with an ID up
        // to ExpenseAccountId cannot be archived. Archiving an asset account requires its subtree
        // balance to be exactly 0. Unarchiving requires that no ancestor is archived. IS NOT
        // compares with NULL safety: NULL IS NOT NULL is false, and NULL IS NOT a number is true.
        var update = "CREATE TRIGGER IF NOT EXISTS guard_Accounts_Archive_Update BEFORE UPDATE ON Accounts BEGIN " +
                     $"SELECT RAISE(ABORT, 'Invalid archive state') WHERE NEW.IsArchived NOT IN ('{DBConstants.ValNotArchived}', '{DBConstants.ValArchived}'); " +
                     $"SELECT RAISE(ABORT, 'Fixed account cannot be archived') WHERE NEW.AccountID <= {DBConstants.ExpenseAccountId} AND NEW.IsArchived <> '{DBConstants.ValNotArchived}'; " +
                     $"SELECT RAISE(ABORT, 'Asset subtree has a nonzero balance') WHERE OLD.IsArchived = '{DBConstants.ValNotArchived}' AND NEW.IsArchived = '{DBConstants.ValArchived}' " +
                     $"AND OLD.AccountType = {DBConstants.AssetAccountType} AND {balanceExpression} <> 0; " +
                     $"SELECT RAISE(ABORT, 'Unarchive ancestor first') WHERE OLD.IsArchived = '{DBConstants.ValArchived}' AND NEW.IsArchived = '{DBConstants.ValNotArchived}' AND {ArchivedAccountSql("OLD.ParentAccountID")}; " +
                     $"SELECT RAISE(ABORT, 'Unarchive before changing hierarchy') WHERE NEW.ParentAccountID IS NOT OLD.ParentAccountID " +
                     $"AND ({ArchivedAccountSql("OLD.ParentAccountID")} OR {ArchivedAccountSql("NEW.ParentAccountID")} " +
                     $"OR (OLD.IsArchived <> '{DBConstants.ValArchived}' AND {containsArchiveMarker("OLD.AccountID")}) " +
                     $"OR (OLD.IsArchived = '{DBConstants.ValArchived}' AND (SELECT AccountType FROM Accounts WHERE " +
                     $"AccountID = NEW.ParentAccountID) IS NOT OLD.AccountType)); " +
                     $"SELECT RAISE(ABORT, 'Unarchive before changing bookability or account type') WHERE " +
                     $"(NEW.IsBookable IS NOT OLD.IsBookable OR NEW.AccountType IS NOT OLD.AccountType) " +
                     $"AND ({ArchivedAccountSql("OLD.AccountID")} OR NEW.IsArchived = '{DBConstants.ValArchived}'); " +
                     $"SELECT RAISE(ABORT, 'Unarchive before changing start balance') WHERE NEW.StartBalance IS NOT OLD.StartBalance " +
                     $"AND ({ArchivedAccountSql("OLD.AccountID")} OR NEW.IsArchived = '{DBConstants.ValArchived}'); END;";

        // Deletion aborts when the account is archived, when any ancestor is archived, or when any
        // descendant is archived, so an archived account stays in place until it and its whole
        // branch are active again.
        var deleteGuard = $"CREATE TRIGGER IF NOT EXISTS guard_Accounts_Archive_Delete BEFORE DELETE ON {DBConstants.TblAccounts} " +
                          $"WHEN {ArchivedAccountSql("OLD.AccountID")} OR {containsArchiveMarker("OLD.AccountID")} " +
                          $"BEGIN SELECT RAISE(ABORT, 'Unarchive before deleting account'); END;";

        // New postings cannot name an account that is archived or lies under an archived ancestor,
        // whether as source or as target.
        var txInsert = $"CREATE TRIGGER IF NOT EXISTS guard_Transactions_Archive_Insert BEFORE INSERT ON {DBConstants.TblTransactions} " +
                       $"WHEN {ArchivedAccountSql("NEW.SourceAccountID")} " +
                       $"OR {ArchivedAccountSql("NEW.TargetAccountID")} " +
                       $"BEGIN SELECT RAISE(ABORT, 'Archived account cannot receive postings'); END;";

        // This check applies only when Date, Amount or one of the account IDs changes, so editing
        // the text or voucher of a posting on an archived account is still allowed. IS NOT makes a
        // NULL-to-value change count as a change.
        var txUpdate = "CREATE TRIGGER IF NOT EXISTS guard_Transactions_Archive_Update BEFORE UPDATE ON Transactions WHEN " +
                       $"(NEW.Date IS NOT OLD.Date OR NEW.Amount IS NOT OLD.Amount OR NEW.SourceAccountID IS NOT OLD.SourceAccountID OR NEW.TargetAccountID IS NOT OLD.TargetAccountID) " +
                       $"AND ({ArchivedAccountSql("NEW.SourceAccountID")} OR " +
                       $"{ArchivedAccountSql("NEW.TargetAccountID")}) BEGIN SELECT RAISE(ABORT, 'Archived account cannot receive postings'); END;";
        // Returns the account guards first and the posting guards last.
        return new[] { insert, update, deleteGuard, txInsert, txUpdate };
    }

    /// <summary>
    /// Checks every non-root account update. Only IDs up to ExpenseAccountId may sit directly under
    /// the root. Any other parent must exist and have the same AccountType. No child, excluding the
    /// row itself, may have a different type. Together these rules make a single-row UPDATE that
    /// changes AccountType abort whenever the account has a child or a non-root parent of the old
    /// type.
    /// </summary>
    internal static string GetAccountHierarchyUpdateGuardSql()
    {
        return
            $"CREATE TRIGGER IF NOT EXISTS guard_Accounts_Hierarchy_Update\n" +
            $"BEFORE UPDATE ON Accounts\n" +
            $"FOR EACH ROW WHEN NEW.AccountID <> {DBConstants.RootAccountId} BEGIN\n" +
            $"   SELECT RAISE(ABORT, 'check_ParentAccountTypeMatch')\n" +
            $"   WHERE (NEW.ParentAccountID = {DBConstants.RootAccountId} AND NEW.AccountID > {DBConstants.ExpenseAccountId})\n" +
            $"      OR (NEW.ParentAccountID <> {DBConstants.RootAccountId} AND NOT EXISTS (\n" +
            $"         SELECT 1 FROM Accounts parent WHERE parent.AccountID = NEW.ParentAccountID\n" +
            $"            AND parent.AccountType = NEW.AccountType));\n" +
            $"   SELECT RAISE(ABORT, 'check_ChildAccountTypeMatch')\n" +
            $"   WHERE EXISTS (SELECT 1 FROM Accounts child\n" +
            $"      WHERE child.ParentAccountID = NEW.AccountID AND child.AccountID <> NEW.AccountID\n" +
            $"         AND child.AccountType <> NEW.AccountType);\n" +
            $"END;";
    }

    /// <summary>
    /// One guard for each seeded category, each with its own trigger name and message label.
    /// </summary>
    internal static string[] GetDefaultAccountChangeGuardsSql()
    {
        return new[]
        {
            GetDefaultAccountChangeGuardSql("prevent_AssetAcc_Change", DBConstants.AssetAccountId, "Asset"),
            GetDefaultAccountChangeGuardSql("prevent_IncomeAcc_Change", DBConstants.IncomeAccountId, "Income"),
            GetDefaultAccountChangeGuardSql("prevent_ExpenseAcc_Change", DBConstants.ExpenseAccountId, "Expense")
        };
    }

    /// <summary>
    /// Builds a BEFORE UPDATE trigger that applies only to the row with the given accountId.
    /// structuralChanged joins ten terms of the form "NEW.col IS NOT OLD.col" with OR, so a change
    /// to any of those columns, including from or to NULL, aborts. descriptionOnlyChanged adds one
    /// more case: LastChangeDate changing while Description stays the same also aborts. Changing
    /// Description, with or without LastChangeDate, passes. IsArchived is not in the list;
    /// archiving these accounts is blocked by the archive update guard instead.
    /// </summary>
    private static string GetDefaultAccountChangeGuardSql(string triggerName, int accountId, string accountLabel)
    {
        string[] columns = { DBConstants.FldAccountID, DBConstants.FldAccountName, DBConstants.FldAccountType, DBConstants.FldIsBookable, DBConstants.FldParentAccountId, DBConstants.FldStartBalance, DBConstants.FldAccountCreationDate, DBConstants.FldAccountSortOrder, DBConstants.FldAbbreviation, DBConstants.FldIconName };
        var structuralChanged = string.Join(" OR ", columns.Select(column => $"NEW.{column} IS NOT OLD.{column}"));
        const string descriptionOnlyChanged =
            $"(NEW.{DBConstants.FldAccountDescription} IS OLD.{DBConstants.FldAccountDescription} " +
            $"AND NEW.{DBConstants.FldAccountLastChangeDate} IS NOT OLD.{DBConstants.FldAccountLastChangeDate})";

        return
            $"CREATE TRIGGER {triggerName} " +
            $"BEFORE UPDATE ON {DBConstants.TblAccounts} " +
            $"FOR EACH ROW " +
            $"WHEN OLD.{DBConstants.FldAccountID} = {accountId} " +
            $"AND ({structuralChanged} OR {descriptionOnlyChanged}) " +
            $"BEGIN SELECT RAISE(ABORT, 'Default {accountLabel} Account structural fields cannot be changed'); END;";
    }

    // Import Profiles Table SQL
    public static string GetImportProfilesTableSql()
    {
        // Holds per-bank settings for reading CSV files into one target account. The defaults are
        // a semicolon separator, UTF-8, the .NET-style date pattern dd.MM.yyyy, a comma as decimal
        // mark and no skipped lines. The Col… fields are nullable column positions. DATE() with no
        // modifier gives the UTC date, unlike the local date used for seeded accounts. IF NOT
        // EXISTS lets this run against a database that already has the table.
        return
            $"CREATE TABLE IF NOT EXISTS ImportProfiles (" +
            $"    ProfileID INTEGER PRIMARY KEY AUTOINCREMENT, " +
            $"    ProfileName VARCHAR(100) NOT NULL UNIQUE, " +
            $"    AccountID INTEGER NOT NULL, " +
            $"    BankAccountNumber VARCHAR(40), " +
            $"    Separator CHAR(1) NOT NULL DEFAULT ';', " +
            $"    Encoding VARCHAR(20) NOT NULL DEFAULT 'UTF-8', " +
            $"    DateFormat VARCHAR(20) NOT NULL DEFAULT 'dd.MM.yyyy', " +
            $"    DecimalMark CHAR(1) NOT NULL DEFAULT ',', " +
            $"    SkipLines INTEGER NOT NULL DEFAULT 0, " +
            $"    ColDate INTEGER, " +
            $"    ColAmount INTEGER, " +
            $"    ColNegativeAmount INTEGER, " +
            $"    ColDebitCreditIndicator INTEGER, " +
            $"    ColText INTEGER, " +
            $"    ColTextSubField INTEGER, " +
            $"    ColVoucherID INTEGER, " +
            $"    ColVoucherIDSubField INTEGER, " +
            $"    ColRecipient INTEGER, " +
            $"    ColRecipientSubField INTEGER, " +
            $"    CreationDate DATE NOT NULL DEFAULT (DATE()), " +
            $"    FOREIGN KEY (AccountID) REFERENCES Accounts (AccountID));";
    }

    // Import Rules Table SQL
    public static string GetImportRulesTableSql()
    {
        // Each rule belongs to one profile and matches on up to three text patterns, of which only
        // the first is required, and optionally on an amount. AmountTolerancePercent is limited to
        // 0 through 100. When foreign keys are enforced, deleting a template sets TemplateId to
        // NULL on its rules. In the UNIQUE key, SQLite treats NULLs as distinct, so two rules with
        // the same profile and first pattern and a NULL second pattern do not conflict.
        return
            $"CREATE TABLE IF NOT EXISTS ImportRules (" +
            $"    RuleID INTEGER PRIMARY KEY AUTOINCREMENT, " +
            $"    ProfileID INTEGER NOT NULL, " +
            $"    TextPattern1 VARCHAR(200) NOT NULL, " +
            $"    TextPattern2 VARCHAR(200), " +
            $"    TextPattern3 VARCHAR(200), " +
            $"    TemplateId INTEGER, " +
            $"    Priority INTEGER NOT NULL DEFAULT 0, " +
            $"    CreationDate DATE NOT NULL DEFAULT (DATE()), " +
            $"    LastUsed DATE, " +
            $"    MatchAmount DOUBLE, " +
            $"    AmountTolerancePercent DOUBLE, " +
            $"    AutoUpdateMatchAmount CHAR(1), " +
            $"    CONSTRAINT check_MatchAmount_positive CHECK ( " +
            $"        MatchAmount IS NULL OR " +
            $"        MatchAmount >= 0" +
            $"    ), " +
            $"    CONSTRAINT check_AmountTolerancePercent_range CHECK ( " +
            $"        AmountTolerancePercent IS NULL OR ( " +
            $"        AmountTolerancePercent >= 0 AND " +
            $"        AmountTolerancePercent <= 100)" +
            $"    ), " +
            $"    CONSTRAINT check_AutoUpdateMatchAmount_value CHECK ( " +
            $"        AutoUpdateMatchAmount IS NULL OR " +
            $"        AutoUpdateMatchAmount IN ('0', '1')" +
            $"    ), " +
            $"    FOREIGN KEY (ProfileID) REFERENCES ImportProfiles (ProfileID), " +
            $"    FOREIGN KEY (TemplateId) REFERENCES Templates (TemplateId) ON DELETE SET NULL, " +
            $"    UNIQUE (ProfileID, TextPattern1, TextPattern2, TextPattern3));";
    }

    /// <summary>
    /// The CHECK pins ID to GeneralRecordId, and together with the primary key this allows at most
    /// one row. LegacyImportPending is limited to 0 or 1.
    /// </summary>
    public static string GetDatabaseViewSettingsTableSql()
    {
        return
            $"CREATE TABLE IF NOT EXISTS DatabaseViewSettings (" +
            $"    ID INTEGER PRIMARY KEY CHECK (" +
            $"        ID = {DBConstants.GeneralRecordId}), " +
            $"    SettingsJson TEXT NOT NULL, " +
            $"    LegacyImportPending INTEGER NOT NULL DEFAULT 0 CHECK (" +
            $"        LegacyImportPending IN (0, 1)" +
            $"    ));";
    }

    /// <summary>
    /// In the interpolated string '{{}}' becomes '{}', so the settings start as an empty JSON
    /// object and no legacy import is pending.
    /// </summary>
    public static string GetDatabaseViewSettingsDefaultDataSql()
    {
        return
            $"INSERT INTO DatabaseViewSettings (" +
            $"    ID, " +
            $"    SettingsJson, " +
            $"    LegacyImportPending) VALUES (" +
            $"    {DBConstants.GeneralRecordId}, " +
            $"    '{{}}', " +
            $"    0);";
    }

    /// <summary>
    /// Gets the SQL statements for additional indexes.
    /// </summary>
    /// <returns>SQL statements for performance indexes.</returns>
    public static string[] GetAdditionalIndexesSql()
    {
        // The partial unique index makes every non-NULL account abbreviation unique and allows any
        // number of NULLs. Uniqueness is checked per table, so an account and a template may share
        // an abbreviation.
        const string accountAbbreviationIndex =
            $"CREATE UNIQUE INDEX IF NOT EXISTS idx_Accounts_Abbreviation ON Accounts (Abbreviation) WHERE Abbreviation IS NOT NULL;";

        const string templateAbbreviationIndex =
            $"CREATE UNIQUE INDEX IF NOT EXISTS idx_Templates_Abbreviation ON Templates (Abbreviation) WHERE Abbreviation IS NOT NULL;";

        // This index is not unique; it speeds up lookups by ImportText and leaves out rows without
        // one.
        const string transactionImportTextIndex =
            $"CREATE INDEX IF NOT EXISTS idx_Transactions_ImportText ON Transactions (ImportText) WHERE ImportText IS NOT NULL;";

        return new[] {
            accountAbbreviationIndex,
            templateAbbreviationIndex,
            transactionImportTextIndex
        };
    }

    /// <summary>
    /// Gets all SQL statements needed to create the complete prilaRio schema and insert default data.
    /// The statements are returned in the correct execution order.
    /// </summary>
    /// <returns>Array of SQL statements in correct execution order.</returns>
    public static string[] GetAllSchemaAndDataSql()
    {
        // The order matters. Each table comes before its own triggers. Seed rows go in before
        // GetAdditionalConstraintsSql, whose triggers would reject them: inserting the root alone
        // gives 1 child of the root, not 4, and the asset-exists trigger would fire too. Indexes
        // come before the constraint triggers.
        var sqlStatements = new List<string>();

        // General table
        sqlStatements.AddRange(GetGeneralTableSql());
        // The General row must exist before the write-protect triggers are installed. Without it,
        // their WriteProtect comparison is NULL and never blocks anything.
        sqlStatements.Add(GetGeneralDefaultDataSql());

        // Accounts table with data
        sqlStatements.AddRange(GetAccountsTableSql());
        // Runs after the Accounts table and its two type triggers. The root is inserted first, so
        // the parent-type trigger finds the categories' parent in place.
        sqlStatements.AddRange(GetAccountsDefaultDataSql());

        // Transactions table
        sqlStatements.AddRange(GetTransactionsTableSql());

        // Templates table
        sqlStatements.AddRange(GetTemplatesTableSql());

        // Import Profiles table
        sqlStatements.Add(GetImportProfilesTableSql());

        // Import Rules table
        sqlStatements.Add(GetImportRulesTableSql());

        // DatabaseViewSettings and its default row are added here, after the import tables.
        sqlStatements.Add(GetDatabaseViewSettingsTableSql());
        sqlStatements.Add(GetDatabaseViewSettingsDefaultDataSql());

        // Additional indexes
        sqlStatements.AddRange(GetAdditionalIndexesSql());

        // Additional constraints and triggers
        sqlStatements.AddRange(GetAdditionalConstraintsSql());

        // The result is a new array; callers can execute its statements one by one in index order.
        return sqlStatements.ToArray();
    }

    /// <summary>
    /// Gets only the schema creation SQL without default data (useful for testing).
    /// </summary>
    /// <returns>Array of SQL statements for schema creation only.</returns>
    public static string[] GetSchemaOnlySql()
    {
        // Creates only tables, their own triggers and indexes. It inserts no seed rows and
        // installs none of the cross-table triggers from GetAdditionalConstraintsSql, so
        // write-protect, archive and root-child rules are not active in this schema.
        var sqlStatements = new List<string>();

        // General table
        sqlStatements.AddRange(GetGeneralTableSql());

        // Accounts table (without default data)
        sqlStatements.AddRange(GetAccountsTableSql());

        // Transactions table
        sqlStatements.AddRange(GetTransactionsTableSql());

        // Templates table
        sqlStatements.AddRange(GetTemplatesTableSql());

        // Import Profiles table
        sqlStatements.Add(GetImportProfilesTableSql());

        // Import Rules table
        sqlStatements.Add(GetImportRulesTableSql());

        // The table is created but, unlike in GetAllSchemaAndDataSql, its default row is not
        // inserted.
        sqlStatements.Add(GetDatabaseViewSettingsTableSql());

        // Additional indexes
        sqlStatements.AddRange(GetAdditionalIndexesSql());

        // Returned in the same table order as the full build, minus data and the additional
        // constraints.
        return sqlStatements.ToArray();
    }

    /// <summary>
    /// Gets SQL statements to add constraints after data import (useful for imports with temporary constraint violations).
    /// </summary>
    /// <returns>Array of constraint SQL statements.</returns>
    public static string[] GetPostImportConstraintsSql()
    {
        // Returns the same statements as GetAdditionalConstraintsSql. CREATE TRIGGER does not
        // check rows that already exist, so imported data is not validated when these run; only
        // later writes are. Afterwards every Accounts insert needs the three default accounts
        // present and exactly four root children, and General must contain its row for write
        // protection to take effect.
        return GetAdditionalConstraintsSql();
    }
}
