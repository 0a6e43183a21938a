namespace PrilaRio.DBLogic
{
    /// <summary>
    /// The importer uses the values 1–3 as fixed root account IDs. Invalid (0) marks a type that
    /// could not be resolved.
    /// </summary>
    public enum AccountTyp
    {
        Invalid,
        Asset,
        Income,
        Expense
    }

    public enum RecordType
    {
        Neutral,
        Expense,
        Income,
        Invalid
    }

    /// <summary>
    /// Specifies the filter mode for transaction queries by account.
    /// </summary>
    public enum TransactionAccountIdFilterMode
    {
        /// <summary>
        /// No filtering by account ID.
        /// </summary>
        None,
        
        /// <summary>
        /// Return transactions where source or target account matches the given IDs.
        /// </summary>
        AnyEndpoint,
        
        /// <summary>
        /// Return transactions where source XOR target account matches the given IDs.
        /// (Transactions that cross the boundary of the account subtree)
        /// </summary>
        CrossesBoundary
    }
}
