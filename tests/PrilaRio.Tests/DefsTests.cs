using PrilaRio.DBLogic;
using Xunit;

namespace PrilaRio.Tests
{
    /// <summary>
    /// The record type that <see cref="Defs.GetRecordTyp(string, string)"/> derives from two account paths.
    /// </summary>
    public class DefsTests
    {
        [Theory]
        [InlineData("Assets.Bank", "Expenses.Food", RecordType.Expense)]
        [InlineData("Income.Salary", "Assets.Bank", RecordType.Income)]
        [InlineData("Assets.Bank", "Assets.Cash", RecordType.Neutral)]
        [InlineData("Expenses.Food", "Income.Salary", RecordType.Invalid)]
        [InlineData("", "Assets.Bank", RecordType.Invalid)]
        public void RecordTypeFollowsTheRootsOfBothPaths(string from, string to, RecordType expected)
        {
            Assert.Equal(expected, Defs.GetRecordTyp(from, to));
        }
    }
}
