using System.Collections.Generic;
using System.Data;
using System.Linq;
using DORVODOR.CoreLib.Stub;
using DORVODOR.NetExceptions;
using Xunit;
using static DORVODOR.CoreLib.Tests.FrameworkTests;

namespace DORVODOR.CoreLib.Tests
{
    public class DataTests
    {
        [Fact]
        public void InteropEnumerableEnumeratesStepsAndGrows()
        {
            var e = new InteropEnumerable(new[] { "a", "b" });
            Assert.Equal(new object[] { "a", "b" }, e.Cast<object>());
            Assert.Equal(4, (from x in e.Cast<object>() from y in e.Cast<object>() select x).Count());

            e.Reset();
            Assert.Equal("a", e.Next());
            Assert.True(e.MoveNext());
            Assert.Equal("b", e.GetCurrent());
            Assert.Null(e.Next());

            e.Add("c");
            Assert.Equal(3, e.Count());
            Assert.True(e.ContainsString("c"));
            Assert.False(e.ContainsString("d"));
            Assert.Equal(0, new InteropEnumerable().Count());
            Assert.Equal(0, new InteropEnumerable(null).Count());
            Assert.False(new InteropEnumerable(new object[] { null, "a" }).ContainsString("b"));
        }

        [Fact]
        public void EnumerableHelpersFindItemsByTheirString()
        {
            var e = new InteropEnumerable(new object[] { "Alpha", 2 });

            Assert.True(Helpers.EnumerableContains(e, "Alpha"));
            Assert.True(Helpers.EnumerableContains(e, 2));
            Assert.False(Helpers.EnumerableContains(e, "alpha"));
            Assert.True(Helpers.EnumerableContainsCaseInsensitive(e, "ALPHA"));
            Assert.False(Helpers.EnumerableContainsCaseInsensitive(e, "beta"));
            var withNull = new InteropEnumerable(new object[] { null, "a" });
            Assert.False(Helpers.EnumerableContains(withNull, "b"));
            Assert.False(Helpers.EnumerableContainsCaseInsensitive(withNull, "b"));
            Assert.Equal(new List<string> { "x", "y" }, Helpers.InteropEnumerableToList(new InteropEnumerable(new[] { "x", "y" })));
        }

        [Fact]
        public void ResultDataIsFilledPrintedAndReadBack()
        {
            var table = new DataTable();
            table.Columns.Add("name");
            table.Columns.Add("size");
            table.Rows.Add("a", "1");
            table.Rows.Add("b", "2");
            var metadata = new Dictionary<string, string> { { "source", "test" } };

            IResultData rd = Helpers.MakeResultData(new ResultData(), metadata, table);

            Assert.Equal(metadata, Helpers.GetMetadataFromResultData(rd));
            var back = Helpers.GetDataTableFromResultData(rd);
            Assert.Equal(new[] { "name", "size" }, back.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "a", "1", "b", "2" }, back.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).Cast<string>());
            Assert.Equal("source : test\nname   size   \na   1   \nb   2   \n", CaptureConsole(() => Helpers.PrintResultData(rd)));
        }

        [Fact]
        public void MergeMetadataKeepsFirstSeenOrderWithoutRepeatsOrGuidAndDatetime()
        {
            var baseData = new ResultData();
            baseData.SetMetadata("tags", "a,b");
            var first = new ResultData();
            first.SetMetadata("tags", "b,c");
            first.SetMetadata("owners", "x,y,x");
            first.SetMetadata("guid", "g1");
            first.SetMetadata("datetime", "20260101_000000");
            var second = new ResultData();
            second.SetMetadata("tags", "c,d");
            second.SetMetadata("owners", "z,y");

            Helpers.MergeMetadata(baseData, new IResultBase[] { first, second });

            Assert.Equal("a,b,c,d", baseData.GetMetadata("tags"));
            Assert.Equal("x,y,z", baseData.GetMetadata("owners"));
            Assert.Equal(new[] { "tags", "owners" }, Helpers.InteropEnumerableToList(baseData.MetadataKeys()));
        }

        [Fact]
        public void TablesAndDictionariesArePrintedAndWrittenAsXml()
        {
            var table = new DataTable();
            table.Columns.Add("k");
            table.Columns.Add("v");
            table.Rows.Add("one", "1");
            var dict = new Dictionary<string, int> { { "a", 1 }, { "b", 2 } };

            Assert.Equal("k     v     \none     1     \n", CaptureConsole(() => Helpers.PrintDataTable(table)));
            Assert.Equal("a: 1\nb: 2\n", CaptureConsole(() => Helpers.PrintDictionary(dict)));
            Assert.Equal("<p><k>a</k><v>1</v></p><p><k>b</k><v>2</v></p>", Helpers.DictionaryToXml(dict, "p", "k", "v"));
            Assert.Equal("<p><k>a&lt;b&gt;</k><v>x &amp; y</v></p>", Helpers.DictionaryToXml(new Dictionary<string, string> { { "a<b>", "x & y" } }, "p", "k", "v"));
        }

        [Fact]
        public void StubConfigServiceAndRowHoldWhatTheyAreGiven()
        {
            var config = new StubConfig();
            config.AddValue("server", "db1");
            config.SetSubConfig("child", new StubConfig());
            Assert.Equal("db1", config.GetValue("server"));
            Assert.True(config.HasKey("server"));
            Assert.Equal(new[] { "server" }, Helpers.InteropEnumerableToList(config.GetKeys()));
            Assert.Equal(new[] { "child" }, Helpers.InteropEnumerableToList(config.GetSubConfigKeys()));
            Assert.Throws<DORVODORConfigKeyNotFoundException>(() => config.GetValue("missing"));

            var service = new StubConfigService();
            service.SaveConfig("main", config);
            Assert.Same(config, service.GetConfig("main"));
            Assert.Throws<DORVODORConfigurationManagerConfigNotFoundException>(() => service.GetConfig("missing"));

            var row = new StubResultRow(new Dictionary<string, string> { { "a", "1" } });
            row.SetValue("b", "2");
            Assert.Equal(new[] { "a", "b" }, Helpers.InteropEnumerableToList(row.Columns()));
            Assert.Equal(new[] { "1", "2" }, Helpers.InteropEnumerableToList(row.Values()));
            Assert.Equal("2", row.GetValue("b"));
        }

        [Fact]
        public void PluginEnumeratorListsPluginsWhoseRequiredInterfacesTheTypeHas()
        {
            var loaders = new StubConfig();
            loaders.SetSubConfig("fits", Plugin("IEnumerable, IInteropEnumAdd"));
            loaders.SetSubConfig("open", new StubConfig());
            loaders.SetSubConfig("lacks", Plugin("IEnumerable,IDisposable"));

            var plugins = new PluginEnumerator { LoaderDefinitionConfig = loaders, PluggableType = typeof(InteropEnumerable) };

            Assert.Equal(new[] { "fits", "open" }, plugins);
        }

        private static StubConfig Plugin(string requiredInterfaces)
        {
            var config = new StubConfig();
            config.AddValue(PluginEnumerator.REQUIRED_INTERFACES_SETTING, requiredInterfaces);
            return config;
        }
    }
}
