namespace PrilaRio.DBLogic
{
    /// <summary>
    /// Rules for abbreviations and the texts they stand for.
    /// </summary>
    public static class AccountAbbreviationService
    {
        /// <summary>
        /// SQLite string literal, quotes included, of the white space characters
        /// (space, tab, CR, LF) that <c>trim(text, …)</c> removes.
        /// </summary>
        public const string TrimCharactersSqlLiteral = "' \t\r\n'";
    }
}
