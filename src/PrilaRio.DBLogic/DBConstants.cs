namespace PrilaRio.DBLogic
{
    /// <summary>
    /// Names, lengths and values that the SQLite schema is built from.
    /// Where <see cref="Defs"/> already holds a value, the member is that value.
    /// </summary>
    public static class DBConstants
    {
        #region Tables
        /// <summary>
        /// Name of the General table.
        /// </summary>
        public const string TblGeneral = Defs.str_G_TABLENAME;
        /// <summary>
        /// Name of the Accounts table.
        /// </summary>
        public const string TblAccounts = Defs.str_A_TABLENAME;
        /// <summary>
        /// Name of the Transactions table.
        /// </summary>
        public const string TblTransactions = Defs.str_R_TABLENAME;
        #endregion

        #region Columns
        /// <summary>
        /// Year column of the General table.
        /// </summary>
        public const string FldDatabaseYear = Defs.str_G_Col_Year;
        /// <summary>
        /// YearConstraint column of the General table.
        /// </summary>
        public const string FldYearConstraint = Defs.str_G_Col_YearConstraint;
        /// <summary>
        /// ID column of the Accounts table.
        /// </summary>
        public const string FldAccountID = Defs.str_A_Col_ID;
        /// <summary>
        /// Name column of the Accounts table.
        /// </summary>
        public const string FldAccountName = Defs.str_A_Col_Name;
        /// <summary>
        /// Description column of the Accounts table.
        /// </summary>
        public const string FldAccountDescription = Defs.str_A_Col_Description;
        /// <summary>
        /// Account type column of the Accounts table.
        /// </summary>
        public const string FldAccountType = Defs.str_A_Col_Typ;
        /// <summary>
        /// Bookable column of the Accounts table.
        /// </summary>
        public const string FldIsBookable = Defs.str_A_Col_Bookable;
        /// <summary>
        /// Parent account column of the Accounts table.
        /// </summary>
        public const string FldParentAccountId = Defs.str_A_Col_ParentAccount;
        /// <summary>
        /// Start balance column of the Accounts table.
        /// </summary>
        public const string FldStartBalance = Defs.str_A_Col_StartAmount;
        /// <summary>
        /// Creation date column of the Accounts table.
        /// </summary>
        public const string FldAccountCreationDate = Defs.str_A_Col_CreationDate;
        /// <summary>
        /// Last change date column of the Accounts table.
        /// </summary>
        public const string FldAccountLastChangeDate = Defs.str_A_Col_ChangeDate;
        /// <summary>
        /// Sort order column of the Accounts table.
        /// </summary>
        public const string FldAccountSortOrder = Defs.str_A_Col_SortOrder;
        /// <summary>
        /// Abbreviation column of the Accounts table.
        /// </summary>
        public const string FldAbbreviation = Defs.str_A_Col_Abbreviation;
        /// <summary>
        /// Icon name column of the Accounts table.
        /// </summary>
        public const string FldIconName = Defs.str_A_Col_IconName;
        /// <summary>
        /// Date column of the Transactions table.
        /// </summary>
        public const string FldTransactionDate = Defs.str_R_Col_DATE;
        /// <summary>
        /// Source account column of the Transactions table.
        /// </summary>
        public const string FldSourceAccountID = Defs.str_R_Col_AccSrc;
        /// <summary>
        /// Target account column of the Transactions table.
        /// </summary>
        public const string FldTargetAccountID = Defs.str_R_Col_AccDst;
        /// <summary>
        /// Text column of the Transactions table.
        /// </summary>
        public const string FldReceiptText = Defs.str_R_Col_TXT;
        /// <summary>
        /// Voucher column of the Transactions table.
        /// </summary>
        public const string FldVoucherID = Defs.str_R_Col_Voucher;
        #endregion

        #region Lengths
        /// <summary>
        /// Maximum length of the user name in the General table.
        /// </summary>
        public const int MaxLengthUsername = Defs.i_G_Username_MaxLength;
        /// <summary>
        /// Maximum length of the comment in the General table.
        /// </summary>
        public const int MaxLengthComment = Defs.i_G_Comment_MaxLength;
        /// <summary>
        /// Maximum length of an account name.
        /// </summary>
        public const int MaxLengthAccountName = Defs.i_A_Name_MaxLength;
        /// <summary>
        /// Maximum length of an account description.
        /// </summary>
        public const int MaxLengthDescriptionAccount = Defs.i_A_Description_MaxLength;
        /// <summary>
        /// Maximum length of an abbreviation (accounts and templates).
        /// </summary>
        public const int MaxLengthAbbreviation = Defs.i_A_Abbreviation_MaxLength;
        /// <summary>
        /// Maximum length of an icon name.
        /// </summary>
        public const int MaxLengthIconName = Defs.i_A_IconName_MaxLength;
        /// <summary>
        /// Maximum length of a transaction's text.
        /// </summary>
        public const int MaxLengthReceiptText = Defs.i_R_Txt_MaxLength;
        /// <summary>
        /// Maximum length of a template's text, which becomes a transaction's text.
        /// </summary>
        public const int MaxLengthReceiptText_V = Defs.i_R_Txt_MaxLength;
        /// <summary>
        /// Maximum length of a voucher ID.
        /// </summary>
        public const int MaxLengthVoucherID = Defs.i_R_Voucher_MaxLength;
        /// <summary>
        /// Maximum length of the import text.
        /// </summary>
        public const int MaxLengthImportText = Defs.i_R_ImportText_MaxLength;
        /// <summary>
        /// Maximum length of the recipient.
        /// </summary>
        public const int MaxLengthRecipient = Defs.i_R_Recipient_MaxLength;
        /// <summary>
        /// Maximum length of a template name.
        /// </summary>
        public const int MaxLengthVoucherName = Defs.i_T_Name_MaxLength;
        #endregion

        #region Rows
        /// <summary>
        /// ID of the single General row.
        /// </summary>
        public const int GeneralRecordId = 1;
        /// <summary>
        /// Default currency.
        /// </summary>
        public const string DefaultCurrency = Defs.str_G_Row_Currency;
        /// <summary>
        /// Current database version.
        /// </summary>
        public const int MaxDBVersion = Defs.i_G_Row_DBVersion;
        /// <summary>
        /// ID of the root account.
        /// </summary>
        public const int RootAccountId = Defs.i_A_Row_RootID;
        /// <summary>
        /// Name of the root account.
        /// </summary>
        public const string RootAccountName = "Root";
        /// <summary>
        /// Account type of the root account.
        /// </summary>
        public const int RootAccountType = (int)AccountTyp.Invalid;
        /// <summary>
        /// ID of the default asset account.
        /// </summary>
        public const int AssetAccountId = Defs.i_A_Row_DefAssetAcc_ID;
        /// <summary>
        /// Name of the default asset account.
        /// </summary>
        public const string AssetAccountName = Defs.str_A_Row_DefAssetAcc_Name;
        /// <summary>
        /// Account type of asset accounts.
        /// </summary>
        public const int AssetAccountType = (int)AccountTyp.Asset;
        /// <summary>
        /// ID of the default income account.
        /// </summary>
        public const int IncomeAccountId = Defs.i_A_Row_DefIncomeAcc_ID;
        /// <summary>
        /// Name of the default income account.
        /// </summary>
        public const string IncomeAccountName = Defs.str_A_Row_DefIncomeAcc_Name;
        /// <summary>
        /// Account type of income accounts.
        /// </summary>
        public const int IncomeAccountType = (int)AccountTyp.Income;
        /// <summary>
        /// ID of the default expense account.
        /// </summary>
        public const int ExpenseAccountId = Defs.i_A_Row_DefExpenseAcc_ID;
        /// <summary>
        /// Name of the default expense account.
        /// </summary>
        public const string ExpenseAccountName = Defs.str_A_Row_DefExpenseAcc_Name;
        /// <summary>
        /// Account type of expense accounts.
        /// </summary>
        public const int ExpenseAccountType = (int)AccountTyp.Expense;
        #endregion

        #region Values
        /// <summary>
        /// The account is active.
        /// </summary>
        public const string ValNotArchived = "0";
        /// <summary>
        /// The account is archived.
        /// </summary>
        public const string ValArchived = "1";
        /// <summary>
        /// The account is a group account that takes no postings.
        /// </summary>
        public const string ValNotBookable = "0";
        /// <summary>
        /// The account takes postings.
        /// </summary>
        public const string ValBookable = "1";
        /// <summary>
        /// The database may be written.
        /// </summary>
        public const string ValWriteAllowed = "0";
        /// <summary>
        /// The database is write protected.
        /// </summary>
        public const string ValWriteProtected = "1";
        /// <summary>
        /// YearConstraint value under which a date outside the year is not checked.
        /// </summary>
        public const string ValRecordOutsideYearProhibited = "0";
        /// <summary>
        /// YearConstraint value under which the triggers refuse a date outside the year.
        /// </summary>
        public const string ValRecordOutsideYearAllowed = "1";
        /// <summary>
        /// The template is shown.
        /// </summary>
        public const string ValVoucherShow = "0";
        /// <summary>
        /// Ask before the template's amount is updated.
        /// </summary>
        public const string ValVoucherAsk = "1";
        #endregion

        #region Messages
        /// <summary>
        /// Message of the triggers that refuse a change to a write-protected database.
        /// </summary>
        public const string MsgDatabaseIsWriteProtected = "The database is write protected.";
        #endregion
    }
}
