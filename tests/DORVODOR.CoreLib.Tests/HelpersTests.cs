using System;
using System.Collections.Generic;
using System.IO;
using DORVODOR.CoreLib.HelperFunctions;
using Xunit;

namespace DORVODOR.CoreLib.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void ConversionsFollowTheirRules()
        {
            Assert.True(Helpers.IsTrue("TRUE"));
            Assert.True(Helpers.IsTrue("1"));
            Assert.False(Helpers.IsTrue("False"));
            Assert.False(Helpers.IsTrue("0"));
            Assert.True(Helpers.IsTrue(1));
            Assert.False(Helpers.IsTrue(0));
            Assert.Equal("0f8fad5bd9cb469fa16570867728950e", Helpers.GuidToString(new Guid("0f8fad5b-d9cb-469f-a165-70867728950e")));
            Assert.Equal("pe://tools/app.DLL", Helpers.GetConfigURLFromFileName("tools/app.DLL"));
            Assert.Equal("scg://main.scg", Helpers.GetConfigURLFromFileName("main.scg"));
            Assert.Equal("xml://main.xml", Helpers.GetConfigURLFromFileName("main.xml"));

            string truekey;
            var dict = new Dictionary<string, int> { { "Name", 1 } };
            Assert.True(Helpers.DictContainsKeyCaseInsensitive(dict, "NAME", out truekey));
            Assert.Equal("Name", truekey);
            Assert.False(Helpers.DictContainsKeyCaseInsensitive(dict, "other"));
            Assert.Equal(Path.DirectorySeparatorChar == '\\', Helpers.RunningOnWindows());
        }

        [Fact]
        public void IsTrueRejectsWhatIsNeitherTrueNorFalse()
        {
            Assert.Throws<ArgumentException>(() => Helpers.IsTrue("yes"));
            Assert.Throws<ArgumentException>(() => Helpers.IsTrue(2));
        }

        [Fact]
        public void DORVODORDateStringsGoBothWays()
        {
            var when = new DateTime(2026, 3, 4, 5, 6, 7);
            Assert.Equal("20260304_050607", Helpers.DateTimeToDORVODORDateString(when));
            Assert.Equal(when, Helpers.DORVODORDateStringToDateTime("20260304_050607"));
            Assert.Matches(@"^\d{8}_\d{6}$", Helpers.GetCurrentTimeString());
        }

        [Fact]
        public void SQLiteHelpersReadColumnsAndQuoteTableNames()
        {
            Assert.Equal(new[] { "id", "full name" },
                Helpers.ParseSQLiteTableColumnsFromSQL("CREATE TABLE [people] ([id] INTEGER PRIMARY KEY, [full name] TEXT)"));
            Assert.Empty(Helpers.ParseSQLiteTableColumnsFromSQL("CREATE TABLE people (id INTEGER)"));
            Assert.Equal("SELECT sql FROM SQLITE_MASTER WHERE type = 'table' AND name = 'o''brien'", Helpers.MakeSelectColumnsSQL("o'brien"));
        }

        [Fact]
        public void ListHelpersMatchScrubAndFindInOrder()
        {
            Assert.True(Helpers.ListsMatch(new List<int> { 1, 2 }, new List<int> { 2, 1 }));
            Assert.False(Helpers.ListsMatch(new List<int> { 1, 2 }, new List<int> { 1, 3 }));
            Assert.False(Helpers.ListsMatch(new List<int> { 1 }, new List<int> { 1, 1 }));
            Assert.Equal("report.txt", Helpers.ScrubFilenameOfIllegalCharacters("re/p\\o:r*t?\"<>|.txt"));

            Assert.True(ListHelpers.IsListInListRetainingOrder(new[] { "a", "c" }, new[] { "a", "b", "c" }));
            Assert.False(ListHelpers.IsListInListRetainingOrder(new[] { "c", "a" }, new[] { "a", "b", "c" }));
            Assert.False(ListHelpers.IsListInListRetainingOrder(new[] { "a", "b", "c" }, new[] { "a", "b" }));
        }

        [Fact]
        public void DiffDictionariesOfListsFindsNewAndRemovedItems()
        {
            var first = new Dictionary<string, IEnumerable<string>> { { "gone", new[] { "x" } }, { "kept", new[] { "a", "b" } } };
            var second = new Dictionary<string, IEnumerable<string>> { { "new", new[] { "y" } }, { "kept", new[] { "B", "c" } } };
            Dictionary<string, IEnumerable<string>> added, removed;

            ListHelpers.DiffDictionariesOfLists(first, second, out added, out removed, StringComparer.Ordinal, StringComparer.OrdinalIgnoreCase);

            Assert.Equal(new[] { "new", "kept" }, added.Keys);
            Assert.Equal(new[] { "y" }, added["new"]);
            Assert.Equal(new[] { "c" }, added["kept"]);
            Assert.Equal(new[] { "gone", "kept" }, removed.Keys);
            Assert.Equal(new[] { "x" }, removed["gone"]);
            Assert.Equal(new[] { "a" }, removed["kept"]);

            ListHelpers.DiffDictionariesOfLists(new Dictionary<string, IEnumerable<string>> { { "Kept", new[] { "a" } } }, new Dictionary<string, IEnumerable<string>> { { "kept", new[] { "b" } } }, out added, out removed, StringComparer.OrdinalIgnoreCase, StringComparer.Ordinal);
            Assert.Equal(new[] { "b" }, added["Kept"]);
            Assert.Equal(new[] { "a" }, removed["Kept"]);
        }

        [Fact]
        public void SmartComparerOrdersNumbersNumericallyThenTextShorterFirst()
        {
            var items = new List<string> { "x", "10", "w", "3+w", "2", "3" };
            var comparer = new SmartComparer();

            items.Sort((a, b) => comparer.Compare(a, b));

            Assert.Equal(new[] { "2", "3", "3+w", "10", "w", "x" }, items);
        }
    }
}
