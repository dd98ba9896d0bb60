// Stand-in for the DORVODOR framework's SIMPLEXML result data, a COM class that a host creates with new:
// ordered metadata, columns and rows, each handed out as an IInteropEnumerable.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DORVODOR
{
    public class ResultData : IResultData
    {
        private readonly OrderedDictionary metadata = new OrderedDictionary();
        private readonly List<string> columns = new List<string>();
        private readonly List<IResultRow> rows = new List<IResultRow>();

        public IInteropEnumerable MetadataKeys() { return new InteropList(metadata.Keys); }
        public string GetMetadata(string key) { return (string)metadata[key]; }
        public void SetMetadata(string key, string value) { metadata[key] = value; }
        public IInteropEnumerable Columns() { return new InteropList(columns); }
        public IInteropEnumerable Rows() { return new InteropList(rows); }
        public void AddColumn(string name) { columns.Add(name); }
        public IResultRow CreateEmptyRow() { return new ResultRow(columns); }
        public void AddRow(IResultRow row) { rows.Add(row); }
    }

    internal class ResultRow : IResultRow
    {
        private readonly OrderedDictionary values = new OrderedDictionary();

        public ResultRow(IEnumerable<string> columns)
        {
            foreach (string column in columns)
            {
                values[column] = string.Empty;
            }
        }

        public IInteropEnumerable Columns() { return new InteropList(values.Keys); }
        public IInteropEnumerable Values() { return new InteropList(values.Values); }
        public string GetValue(string colName) { return (string)values[colName]; }
        public void SetValue(string colName, string value) { values[colName] = value; }
    }

    internal class InteropList : List<object>, IInteropEnumerable
    {
        public InteropList(IEnumerable items)
        {
            foreach (object item in items)
            {
                Add(item);
            }
        }

        public bool ContainsString(string value)
        {
            return Exists(item => System.Convert.ToString(item) == value);
        }
    }
}
