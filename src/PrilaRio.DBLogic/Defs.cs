namespace PrilaRio.DBLogic
{
    public class Defs
    {
        //Strings sind "Read-Only" (Const)
        #region Account Table Defs
        /// <summary>
        /// Gibt den Namen der Kontentabelle zurück.
        /// </summary>
        public const string str_A_TABLENAME = "Accounts";
        /// <summary>
        /// Konstante für den Namen der ID-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_ID = "AccountID";
        /// <summary>
        /// Konstante für den Namen der Namens-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_Name = "AccountName";
        /// <summary>
        /// Konstante für den Namen der Beschreibungs-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_Description = "Description";
        /// <summary>
        /// Konstante für den Namen der Kontentyp-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_Typ = "AccountType";
        /// <summary>
        /// Konstante für den Namen der Kontenberechtigungs-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_Bookable = "IsBookable";
        /// <summary>
        /// Konstante für den Namen der Konteninaktiv-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_IsArchived = "IsArchived";
        /// <summary>
        /// Konstante für den Namen der Eltern-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_ParentAccount = "ParentAccountID";
        /// <summary>
        /// Konstante für den Namen der Anfangskonten-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_StartAmount = "StartBalance";
        /// <summary>
        /// Konstante für den Namen der Erstellungsdaten-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_CreationDate = "CreationDate";
        /// <summary>
        /// Konstante für den Namen der Änderungsdaten-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_ChangeDate = "LastChangeDate";
        /// <summary>
        /// Konstante für den Namen der SortOrder-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_SortOrder = "SortOrder";
        /// <summary>
        /// Konstante für den Namen der Abkürzungs-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_Abbreviation = "Abbreviation";
        /// <summary>
        /// Konstante für den Namen der IconName-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_IconName = "IconName";
        /// <summary>
        /// MaximalLänge für den Namen der Kontentabelle
        /// </summary>
        public const int i_A_Name_MaxLength = 40;
        public const int i_A_Currency_MaxLength = 3;
        /// <summary>
        /// MaximalLänge für die Beschreibung einer Kontentabelle
        /// </summary>
        public const int i_A_Description_MaxLength = 200;
        /// <summary>
        /// Maximallänge für die Abkürzung einer Kontentabelle
        /// </summary>
        public const int i_A_Abbreviation_MaxLength = 10;
        /// <summary>
        /// Maximallänge für den IconName einer Kontentabelle
        /// </summary>
        public const int i_A_IconName_MaxLength = 50;
        /// <summary>
        /// Maximaltiefe des Kontenbaumes
        /// </summary>
        public const int i_A_MaxTreeDeep = 6;
        /// <summary>
        /// Konstante für den Namen der Pfad-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_Path = "Path";
        /// <summary>
        /// Konstante für den Namen der Pfad-Namens-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_PathName = "PathName";
        /// <summary>
        /// Konstante für den Namen der effektiv-archiviert-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_A_Col_IsEffectivelyArchived = "IsEffectivelyArchived";
        /// <summary>
        /// Name der Konsistenzprüfung für das Anfangskonto.
        /// </summary>
        public const string str_A_CONST_StartAmnt = "check_StartBalance";
        /// <summary>
        /// Name der Konsistenzprüfung, ob ein Konto archiviert wurde.
        /// </summary>
        public const string str_A_CONST_WriteProtection = "check_WriteProtectionAccount";
        /// <summary>
        /// Name der Konsistenzprüfung, ob es einen Fehler in der Namesgebung gibt.
        /// </summary>
        public const string str_A_CONST_AccNameNotEqual = "check_AccountNameNotEqual";
        /// <summary>
        /// Name der Konsistenzprüfung, ob es einen Fehler mit verschiedenen Kontotypen in der Verbindung Elternkonto und Kind gibt.
        /// </summary>
        public const string str_A_CONST_ParentAccountTypOK = "check_ParentAccountTypeMatch";
        /// <summary>
        /// Name der Konsistenzprüfung, ob alle eigenen Konten nur eigene Kinder haben.
        /// </summary>
        public const string str_A_CONST_OwnTypOK = "check_ChildAccountTypeMatch";
        /// <summary>
        /// Name der Konsistenzprüfung, ob man versucht eine Konto mit sich selber zu verbinden.
        /// </summary>
        public const string str_A_CONST_CheckParentAccNotSelf = "check_ParentNotSelf";
        /// <summary>
        /// Name der Konsistenzprüfung, ob ein Konto buchbar oder nicht buchbar ist und dementsprechend seine Kinder hat.
        /// </summary>
        public const string str_A_CONST_CheckBookableChangeOK = "check_BookableChangeOK";
        /// <summary>
        /// Name der Konsistenzprüfung, ob ein eigenes Konto gelöscht wurde.
        /// </summary>
        public const string str_A_CONST_Check_DefAssetAcc_Exists = "check_AssetAcc_Exists";
        /// <summary>
        /// Name der Konsistenzprüfung, ob ein eigenes Konto gelöscht wurde.
        /// </summary>
        public const string str_A_CONST_Check_DefIncomeAcc_Exists = "check_IncomeAcc_Exists";
        /// <summary>
        /// Name der Konsistenzprüfung, ob ein eigenes Konto gelöscht wurde.
        /// </summary>
        public const string str_A_CONST_Check_DefExpenseAcc_Exists = "check_ExpenseAcc_Exists";
        /// <summary>
        /// Name der Konsistenzprüfung, ob die eigenen Konten bei neuen Strukturänderungen sich geändert haben
        /// </summary>
        public const string str_A_CONST_Check_DefAssetAcc_NotChanged = "check_AssetAccNotChanged";
        /// <summary>
        /// Name der Konsistenzprüfung, ob die eigenen Konten bei neuen Strukturänderungen sich geändert haben
        /// </summary>
        public const string str_A_CONST_Check_DefIncomeAcc_NotChanged = "check_IncomeAccNotChanged";
        /// <summary>
        /// Name der Konsistenzprüfung, ob die eigenen Konten bei neuen Strukturänderungen sich geändert haben
        /// </summary>
        public const string str_A_CONST_Check_DefExpenseAcc_NotChanged = "check_ExpenseAccNotChanged";
        /// <summary>
        /// Name der Konsistenzprüfung, ob das Dummykonto 0 nur eigene Kinder hat.
        /// </summary>
        public const string str_A_CONST_Check_RootChildNodes = "check_RootChildNodes";
        /// <summary>
        /// Name der Konsistenzprüfung, ob das Dummykonto 0 unverändert ist.
        /// </summary>
        public const string str_A_CONST_Check_RootNotChanged = "check_RootNotChanged";
        /// <summary>
        /// ID des Roots/Dummykontos (Konto 0), welches bei Kindern aber nicht bei Transaktionen auftaucht
        /// </summary>
        public const int i_A_Row_RootID = 0;
        /// <summary>
        /// ID für das default Asset Konto
        /// </summary>
        public const int i_A_Row_DefAssetAcc_ID = 1;
        /// <summary>
        /// Name für das default Asset Konto
        /// </summary>
        public const string str_A_Row_DefAssetAcc_Name = "Assets";
        /// <summary>
        /// Beschreibung für das default Asset Konto
        /// </summary>
        public const string str_A_Row_DefAssetAcc_Description = "All asset and debt accounts are grouped under this account; debts use negative balances";
        /// <summary>
        /// ID für das default Einnahme Konto
        /// </summary>
        public const int i_A_Row_DefIncomeAcc_ID = 2;
        /// <summary>
        /// Name für das default Einnahme Konto
        /// </summary>
        public const string str_A_Row_DefIncomeAcc_Name = "Income";
        /// <summary>
        /// Beschreibung für das default Einnahme Konto
        /// </summary>
        public const string str_A_Row_DefIncomeAcc_Description = "All income accounts are grouped under this account";
        /// <summary>
        /// ID für das default Ausgaben Konto
        /// </summary>
        public const int i_A_Row_DefExpenseAcc_ID = 3;
        /// <summary>
        /// Name für das default Ausgaben Konto
        /// </summary>
        public const string str_A_Row_DefExpenseAcc_Name = "Expenses";
        /// <summary>
        /// Beschreibung für das default Ausgaben Konto
        /// </summary>
        public const string str_A_Row_DefExpenseAcc_Description = "All expense accounts are grouped under this account";
        #endregion

        #region Transaction Table Defs
        /// <summary>
        /// Gibt den Namen der Transaktionstabelle zurück.
        /// </summary>
        public const string str_R_TABLENAME = "Transactions";
        /// <summary>
        /// Konstante für den Namen der ID-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_ID = "TransactionID";
        /// <summary>
        /// Konstante für den Namen der Beleg-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_Voucher = "VoucherID";
        /// <summary>
        /// Konstante für den Namen der Datums-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_DATE = "Date";
        /// <summary>
        /// Konstante für den Namen der Quellkonto-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_AccSrc = "SourceAccountID";
        /// <summary>
        /// Konstante für den Namen der Zielkonto-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_AccDst = "TargetAccountID";
        /// <summary>
        /// Konstante für den Namen der Buchungstext-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_TXT = "Text";
        /// <summary>
        /// Konstante für den Namen der Buchungsbetrag-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_Amnt = "Amount";
        /// <summary>
        /// Konstante für den Namen der Erstellungsdatums-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_CrD = "CreationDate";
        /// <summary>
        /// Konstante für den Namen der Änderungsdatums-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_ChgD = "ChangeDate";
        /// <summary>
        /// Konstante für den Namen der sonstigen1-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_Other1 = "Other1";
        /// <summary>
        /// Konstante für den Namen der sonstigen2-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_Other2 = "Other2";
        /// <summary>
        /// Konstante für den Namen der ImportText-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_ImportText = "ImportText";
        /// <summary>
        /// Konstante für den Namen der Recipient-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_Recipient = "Recipient";
        /// <summary>
        /// MaximalLänge für den Buchungstext
        /// </summary>
        public const int i_R_Txt_MaxLength = 200;
        /// <summary>
        /// MaximalLänge für die BelegID
        /// </summary>
        public const int i_R_Voucher_MaxLength = 255;
        /// <summary>
        /// MaximalLänge für den ImportText (Originaltext aus CSV-Datei)
        /// </summary>
        public const int i_R_ImportText_MaxLength = 500;
        /// <summary>
        /// MaximalLänge für den Recipient (Empfänger/Auftraggeber)
        /// </summary>
        public const int i_R_Recipient_MaxLength = 200;
        /// <summary>
        /// Konstante für den Namen der Quellkonto im Pfad-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_AccSrcPath = "SourceAccountPath";
        /// <summary>
        /// Konstante für den Namen der Zielkonto im Pfad-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_R_Col_AccDstPath = "TargetAccountPath";
        /// <summary>
        /// Name der Konsistenzprüfung, ob die Konten eines Datensatzes zusammenpassen.
        /// </summary>
        public const string str_R_CONST_AccountNotEqual = "check_AccountsNotEqual";
        /// <summary>
        /// Name der Konsistenzprüfung, ob ein Konto schreibgeschützt ist.
        /// </summary>
        public const string str_R_CONST_WriteProtection = "check_WriteProtectionTransaction";
        /// <summary>
        /// Name der Konsistenzprüfung, ob ein Konto buchbar ist.
        /// </summary>
        public const string str_R_CONST_CheckAccBookable = "check_AccountBookable";
        #endregion

        #region Templates(Vorlagen) Defs
        /// <summary>
        /// Gibt den Namen der Vorlagentabelle zurück.
        /// </summary>
        public const string str_T_TABLENAME = "Templates";
        /// <summary>
        /// Konstante für den Namen der ID-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_Id = "TemplateId";
        /// <summary>
        /// Konstante für den Namen der Name-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_Name = "TemplateName";
        /// <summary>
        /// Konstante für den Namen der Quell-Konto-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_AccSrc = "SourceAccountID";
        /// <summary>
        /// Konstante für den Namen der Ziel-Konto-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_AccDst = "TargetAccountID";
        /// <summary>
        /// Konstante für den Namen der Text-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_Txt = "Text";
        /// <summary>
        /// Konstante für den Namen der Betrag-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_Amnt = "Amount";
        /// <summary>
        /// Konstante für den Namen der AutoMode-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_Auto = "AutoMode";
        /// <summary>
        /// Konstante für den Namen der Abkürzungs-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_Abbreviation = "Abbreviation";
        /// <summary>
        /// Konstante für den Namen der IsHidden-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_IsHidden = "IsHidden";
        /// <summary>
        /// Konstante für den Namen der AutoUpdateAmount-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_AutoUpdateAmount = "AutoUpdateAmount";
        /// <summary>
        /// Konstante für den Namen der AskBeforeUpdating-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_AskBeforeUpdating = "AskBeforeUpdating";
        /// <summary>
        /// Konstante für den Namen der SortOrder-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_SortOrder = "SortOrder";
        public const string str_T_Col_LastUsed = "LastUsed";
        /// <summary>
        /// MaximalLänge für den Namen der Vorlage
        /// </summary>
        public const int i_T_Name_MaxLength = 100;
        /// <summary>
        /// Maximallänge für die Abkürzung einer Vorlage
        /// </summary>
        public const int i_T_Abbreviation_MaxLength = 10;
        /// <summary>
        /// Konstante für den Namen der Quell-Konto im Pfad-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_AccSrcPath = "SourceAccountPath";
        /// <summary>
        /// Konstante für den Namen der Ziel-Konto im Pfad-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_T_Col_AccDstPath = "TargetAccountPath";
        /// <summary>
        /// Name der Konsistenzprüfung, ob die Konten einer Vorlage aufeinander passen.
        /// </summary>
        public const string str_T_CONST_AccountNotEqual = "check_TemplateAccountsNotEqual";
        /// <summary>
        /// Name der Konsistenzprüfung, ob mindestens ein Vorlagenfeld nicht null ist.
        /// </summary>
        public const string str_T_CONST_NotAllNull = "check_NotAllNull";
        /// <summary>
        /// Name der Konsistenzprüfung, ob eine Vorlage archiviert ist.
        /// </summary>
        public const string str_T_CONST_WriteProtection = "check_WriteProtectionTemplate";
        /// <summary>
        /// Name der Konsistenzprüfung, ob das Jahr gültig ist.
        /// </summary>
        public const string str_T_CONST_YearValid = "check_YearOK";
        #endregion

        #region General Defs
        /// <summary>
        /// Gibt den Namen der General-Tabelle zurück.
        /// </summary>
        public const string str_G_TABLENAME = "General";
        /// <summary>
        /// Konstante für den Namen der ID-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_G_Col_ID = "ID";
        /// <summary>
        /// Konstante für den Namen der Username-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_G_Col_Username = "Username";
        /// <summary>
        /// Konstante für den Namen der Comment-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_G_Col_Comment = "Comment";
        /// <summary>
        /// Konstante für den Namen der Year-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_G_Col_Year = "Year";
        /// <summary>
        /// Konstante für den Namen der YearConstraint-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_G_Col_YearConstraint = "YearConstraint";
        /// <summary>
        /// Konstante für den Namen der Currency-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_G_Col_Currency = "Currency";
        /// <summary>
        /// Konstante für den Namen der Writeprotection-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_G_Col_WriteProtect = "WriteProtect";
        /// <summary>
        /// Konstante für den Namen der DBVersion-Spalte für eine SQL-Abfrage
        /// </summary>
        public const string str_G_Col_DBVersion = "DBVersion";
        /// <summary>
        /// MaximalLänge für das Benutzername von Generaltabelle
        /// </summary>
        public const int i_G_Username_MaxLength = 100;
        /// <summary>
        /// MaximalLänge für den Kommentar von Generaltabelle
        /// </summary>
        public const int i_G_Comment_MaxLength = 200;
        /// <summary>
        /// Standartgeldeinheit (voreingestellt ist Euro: €)
        /// </summary>
        public const string str_G_Row_Currency = "€";
        /// <summary>
        /// Aktuelle Datenbankversion
        /// </summary>
        public const int i_G_Row_DBVersion = 7;
        /// <summary>
        /// Name der Konsistenzprüfung für den Jahresbereich.
        /// </summary>
        public const string str_G_CONST_YearRange = "check_YearRange";
        #endregion

        #region ImportProfiles Defs
        /// <summary>
        /// Gibt den Namen der ImportProfiles-Tabelle zurück.
        /// </summary>
        public const string str_IP_TABLENAME = "ImportProfiles";
        /// <summary>
        /// Konstante für den Namen der ProfileID-Spalte
        /// </summary>
        public const string str_IP_Col_ProfileID = "ProfileID";
        /// <summary>
        /// Konstante für den Namen der ProfileName-Spalte
        /// </summary>
        public const string str_IP_Col_ProfileName = "ProfileName";
        /// <summary>
        /// Konstante für den Namen der AccountID-Spalte
        /// </summary>
        public const string str_IP_Col_AccountID = "AccountID";
        public const string str_IP_Col_BankAccountNumber = "BankAccountNumber";
        public const string str_IP_Col_Separator = "Separator";
        /// <summary>
        /// Konstante für den Namen der Encoding-Spalte
        /// </summary>
        public const string str_IP_Col_Encoding = "Encoding";
        /// <summary>
        /// Konstante für den Namen der DateFormat-Spalte
        /// </summary>
        public const string str_IP_Col_DateFormat = "DateFormat";
        public const string str_IP_Col_DecimalMark = "DecimalMark";
        /// <summary>
        /// Konstante für den Namen der SkipLines-Spalte
        /// </summary>
        public const string str_IP_Col_SkipLines = "SkipLines";
        public const string str_IP_Col_ColDate = "ColDate";
        /// <summary>
        /// Konstante für den Namen der ColAmount-Spalte
        /// </summary>
        public const string str_IP_Col_ColAmount = "ColAmount";
        public const string str_IP_Col_ColNegativeAmount = "ColNegativeAmount";
        public const string str_IP_Col_ColDebitCreditIndicator = "ColDebitCreditIndicator";
        /// <summary>
        /// Konstante für den Namen der ColText-Spalte
        /// </summary>
        public const string str_IP_Col_ColText = "ColText";
        /// <summary>
        /// Konstante für den Namen der ColTextSubField-Spalte
        /// </summary>
        public const string str_IP_Col_ColTextSubField = "ColTextSubField";
        public const string str_IP_Col_ColVoucherID = "ColVoucherID";
        public const string str_IP_Col_ColVoucherIDSubField = "ColVoucherIDSubField";
        public const string str_IP_Col_ColRecipient = "ColRecipient";
        public const string str_IP_Col_ColRecipientSubField = "ColRecipientSubField";
        public const string str_IP_Col_CreationDate = "CreationDate";
        #endregion

        #region ImportRules Defs
        /// <summary>
        /// Gibt den Namen der ImportRules-Tabelle zurück.
        /// </summary>
        public const string str_IR_TABLENAME = "ImportRules";
        /// <summary>
        /// Konstante für den Namen der RuleID-Spalte
        /// </summary>
        public const string str_IR_Col_RuleID = "RuleID";
        /// <summary>
        /// Konstante für den Namen der TextPattern1-Spalte
        /// </summary>
        public const string str_IR_Col_TextPattern1 = "TextPattern1";
        /// <summary>
        /// Konstante für den Namen der TextPattern2-Spalte
        /// </summary>
        public const string str_IR_Col_TextPattern2 = "TextPattern2";
        /// <summary>
        /// Konstante für den Namen der TextPattern3-Spalte
        /// </summary>
        public const string str_IR_Col_TextPattern3 = "TextPattern3";
        /// <summary>
        /// Konstante für den Namen der TemplateId-Spalte
        /// </summary>
        public const string str_IR_Col_TemplateId = "TemplateId";
        /// <summary>
        /// Konstante für den Namen der Priority-Spalte
        /// </summary>
        public const string str_IR_Col_Priority = "Priority";
        public const string str_IR_Col_MatchAmount = "MatchAmount";
        public const string str_IR_Col_AmountTolerancePercent = "AmountTolerancePercent";
        public const string str_IR_Col_AutoUpdateMatchAmount = "AutoUpdateMatchAmount";
        public const string str_IR_Col_LastUsed = "LastUsed";
        #endregion

        #region Database View Settings Defs
        public const string str_DVS_TABLENAME = "DatabaseViewSettings";
        public const string str_DVS_Col_ID = "ID";
        public const string str_DVS_Col_SettingsJson = "SettingsJson";
        public const string str_DVS_Col_LegacyImportPending = "LegacyImportPending";
        public const int i_DVS_Row_ID = 1;
        #endregion

        #region Properties------------------------------------------------------------------
        /// <summary>
        /// Gibt den Typ des Datensatzes für spezielle Konten zurück
        /// </summary>
        /// <param name="strAccPathFrom"></param>
        /// <param name="strAccPathTo"></param>
        /// <returns></returns>
        public static RecordType GetRecordTyp(string strAccPathFrom, string strAccPathTo)
        {
            AccountTyp conTypFrom = GetAccTypFromAccPathName(strAccPathFrom);
            AccountTyp conTypTo = GetAccTypFromAccPathName(strAccPathTo);
            return GetRecordTyp(conTypFrom, conTypTo);
        }

        /// <summary>
        /// Gibt den Typ des Datensatzes für spezielle Konten zurück
        /// </summary>
        /// <param name="srcType"></param>
        /// <param name="dstType"></param>
        /// <returns></returns>
        public static RecordType GetRecordTyp(AccountTyp srcType, AccountTyp dstType)
        {
            RecordType conRecordTyp = RecordType.Invalid;
            if (srcType == AccountTyp.Asset)
            {
                if (dstType == AccountTyp.Asset)
                    conRecordTyp = RecordType.Neutral;
                else if (dstType == AccountTyp.Expense)
                    conRecordTyp = RecordType.Expense;
                else if (dstType == AccountTyp.Income)
                    conRecordTyp = RecordType.Income;
            }
            else if (srcType == AccountTyp.Income)
            {
                if (dstType == AccountTyp.Asset)
                    conRecordTyp = RecordType.Income;
                else if (dstType == AccountTyp.Expense)
                    conRecordTyp = RecordType.Neutral;
            }
            else if (srcType == AccountTyp.Expense)
            {
                if (dstType == AccountTyp.Asset)
                    conRecordTyp = RecordType.Expense;
            }
            return conRecordTyp;
        }
        #endregion

        #region Methods------------------------------------------------------------------
        /// <summary>
        /// Gibt den Kontotyp an Hand des ersten Parent Kontos eines Pfadnamens zurück
        /// </summary>
        /// <param name="accPath">Darf nicht null oder leer sein, bzw. es wird ein Invalid zurückgegeben</param>
        /// <returns></returns>
        public static AccountTyp GetAccTypFromAccPathName(string accPath)
        {
            AccountTyp eRetTyp = AccountTyp.Invalid;

            if (accPath != null && accPath != string.Empty)
            {
                string strTemp1stPart = accPath.IndexOf('.') > 0 ? accPath[..accPath.IndexOf('.')].ToUpper() : accPath.ToUpper();

                if (strTemp1stPart.Equals(str_A_Row_DefAssetAcc_Name, System.StringComparison.CurrentCultureIgnoreCase))
                    eRetTyp = AccountTyp.Asset;
                else if (strTemp1stPart.Equals(str_A_Row_DefIncomeAcc_Name, System.StringComparison.CurrentCultureIgnoreCase))
                    eRetTyp = AccountTyp.Income;
                else if (strTemp1stPart.Equals(str_A_Row_DefExpenseAcc_Name, System.StringComparison.CurrentCultureIgnoreCase))
                    eRetTyp = AccountTyp.Expense;
            }
            return eRetTyp;
        }
        #endregion
    }
}
