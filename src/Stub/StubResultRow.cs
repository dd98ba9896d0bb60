/*
 * Presents a caller-supplied dictionary as a result row, keeping that dictionary rather than a
 * copy, so both sides see each other's edits. Index access walks Keys or Values with ElementAt.
 */
using System.Collections.Generic;
using System.Linq;

namespace DORVODOR.CoreLib.Stub
{
	public class StubResultRow : IResultRow
	{
		private Dictionary<string, string> _dict;
		
		public StubResultRow(Dictionary<string, string> dict)
		{
			_dict = dict;
		}

		public IInteropEnumerable Columns()
		{
			var list = _dict.Keys;
			return new InteropEnumerable(list);
		}

		public string GetColumn(int colIndex)
		{
			return _dict.Keys.ElementAt(colIndex);
		}

		public string GetValue(string colName)
		{
			return _dict[colName];
		}

		public string GetValueByIndex(int colIndex)
		{
			return _dict.Values.ElementAt(colIndex);
		}

		public void SetValue(string colName, string value)
		{
			_dict[colName] = value;
		}

		public void SetValueByIndex(int colIndex, string value)
		{
			// Resolves the index to a column name first; with columns a and b, index 1 sets b, and
			// an index past the end throws.
			_dict[this.GetColumn(colIndex)] = value;
		}

		public IInteropEnumerable Values()
		{
			var list = _dict.Values;
			return new InteropEnumerable(list);
		}
	}
}
