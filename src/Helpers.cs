using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Security;

namespace DORVODOR.CoreLib {
	/// <summary>
	/// Static class containing a variety of helper functions.
	/// </summary>
	public static class Helpers {

		#region Exception Helpers

		const int ERROR_SUCCESS = 0;

		[System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
		static extern uint GetModuleFileName(
			[System.Runtime.InteropServices.In] IntPtr hModule,
			[System.Runtime.InteropServices.Out] System.Text.StringBuilder lpFilename,
			[System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] int nSize); 
		
		/// <summary>
		/// Returns the full path of the current process's executable, since IntPtr.Zero selects the
		/// module that created the process. The buffer holds 10000 characters, and a longer path is
		/// cut to that size.
		/// </summary>
		public static string GetApplicationPath()
		{
			int lastWin32Error;
			StringBuilder stringBuilder = new StringBuilder(10000);
			if (GetModuleFileName(IntPtr.Zero, stringBuilder, 10000) == 0)
			{
				lastWin32Error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
				// A zero return with no recorded error falls through and returns whatever the
				// buffer holds.
				if (lastWin32Error != ERROR_SUCCESS) throw new System.ComponentModel.Win32Exception(lastWin32Error);
			}
			return stringBuilder.ToString();
		}
		
		/// <summary>
		/// Uses the filename to determine the config url.
		/// </summary>
		/// <param name="filename">Given filename</param>
		/// <returns>Opens file as binary if extension is known executable format. Opens as text if not.</returns>
		/// <example>exeFile.exe becomes: pe://[path to exeFile.exe]</example> 
		public static string GetConfigURLFromFileName(string filename)
		{
			string extension = Path.GetExtension(filename);
			if (extension.Equals(".exe", StringComparison.InvariantCultureIgnoreCase)
				|| extension.Equals(".dll", StringComparison.InvariantCultureIgnoreCase)
				|| extension.Equals(".ocx", StringComparison.InvariantCultureIgnoreCase)
				|| extension.Equals(".cpl", StringComparison.InvariantCultureIgnoreCase)
				|| extension.Equals(".scr", StringComparison.InvariantCultureIgnoreCase))
			{
				return String.Format("pe://{0}", filename);
			}
			else if (extension.Equals(".scg", StringComparison.InvariantCultureIgnoreCase))
			{
				return String.Format("scg://{0}", filename);
			}
			else
			{
				return String.Format("xml://{0}", filename);
			}
		}

		[Obsolete("No longer needed with new DORVODOR-.NET integration, use throw new <ExceptionType>(\"Message\") instead")]
		public static void ThrowDORVODORException(string type, string message) {
            // Builds the error through the COM "exception" service to obtain its hresult. It then
            // throws an instance of the same-named class from the loaded DORVODOR.NetExceptions
            // assembly, or the base DORVODORException when there is none.
            object e = null;
			int errorcode;
			ServiceFactory sf = new ServiceFactoryClass();

			IErrorService errser = (IErrorService)sf.GetService("exception");
            ISSACreateErrorInfo errinfo = (ISSACreateErrorInfo)errser.CreateException(type);
			errinfo.SetMessage(message);
            // This hresult is the error code the thrown .NET exception carries.
            errorcode = ((ISSAErrorInfo)errinfo).hresult();
			
			// Only assemblies already loaded into the AppDomain are searched. If several types
			// share the name, the last one found is used.
			System.Reflection.Assembly[] lasm = System.AppDomain.CurrentDomain.GetAssemblies();
            foreach (System.Reflection.Assembly x in lasm)
            {
                var an = new System.Reflection.AssemblyName(x.FullName);
                if (an.Name == "DORVODOR.NetExceptions")
                {
                    var atype = x.GetTypes();

                    foreach (var t in atype)
                    {
                        if (t.Name == type)
                        {
                            // The exception class is expected to have a constructor taking
                            // (errorcode, type, message) in that order.
                            object[] constructorParams = new object[3] {
                                                                errorcode,
                                                                type,
                                                                message
                                                            };
                            e = x.CreateInstance(t.FullName, false, System.Reflection.BindingFlags.Default, null, constructorParams, null, null);
                        }
                    }
                }
            }
            if (e == null) e = new DORVODOR.NetExceptions.DORVODORException(errorcode, type, message);

			((DORVODOR.NetExceptions.DORVODORException)e).ThrowMe();
		}

        /// <summary>
        /// Returns false for codes unknown to the error service.
        /// </summary>
        public static bool PrintDORVODORException(int errorcode)
        {
            ServiceFactory sf = new ServiceFactoryClass();

            IErrorService errser = (IErrorService)sf.GetService("exception");
            ISSAErrorInfo err = errser.GetErrorInfo(errorcode);
            if (err == null)
            {
                // Written without a newline so the COMException overload can append the COM
                // message on the same line.
                Console.Write("Exception Read:\nNon DORVODOR COM Exception");
                return false;
            }
            Console.WriteLine("Exception Read:");
            Console.WriteLine(err.type());
            Console.WriteLine(err.message());
            if (err.helpString() != null && err.helpString() != string.Empty)
            {
                Console.WriteLine("Help File: {0}. Context: {1}", err.helpString(), err.helpId());
            }
            Console.WriteLine();
            return true;
        }

        public static void PrintDORVODORException(System.Runtime.InteropServices.COMException e)
        {
            // The COM message is printed only when the code is not a DORVODOR error.
            if (!PrintDORVODORException(e.ErrorCode))
            {
                Console.Write(": " + e.Message + "\n");
            }
        }

        public static string DORVODORExceptionToString(int errorcode)
        {
            return DORVODORExceptionToString(errorcode, true);

        }

        /// <summary>
        /// "COMException" is returned as a marker for unknown codes. The COMException overload
        /// compares against this exact string, so both must change together.
        /// </summary>
        public static string DORVODORExceptionToString(int errorcode, bool displayType)
        {
            string returnStr;
            ServiceFactory sf = new ServiceFactoryClass();

            IErrorService errser = (IErrorService)sf.GetService("exception");
            ISSAErrorInfo err = errser.GetErrorInfo(errorcode);
            if (err == null)
            {
                return "COMException";
            }

            if(displayType)
                returnStr = err.type() + ": " + err.message();
            else
                returnStr = err.message();

            // A help-file suffix is added only when the error carries a help string.
            if (!string.IsNullOrEmpty(err.helpString()))
            {
                returnStr += " Help File: " + err.helpString() + " Context: " + err.helpId();
            }
            return returnStr;
        }

        public static string DORVODORExceptionToString(System.Runtime.InteropServices.COMException e)
        {
            return DORVODORExceptionToString(e, true);
        }

        public static string DORVODORExceptionToString(System.Runtime.InteropServices.COMException e, bool displayType)
        {
            var s = DORVODORExceptionToString(e.ErrorCode, displayType);
            // Compares against the marker returned for unknown codes.
            if (s == "COMException")
            {
                s += ": (Non-DORVODOR) " + e.Message;
            }
            return s;
        }

        /// <summary>
        /// Never throws. Unknown codes give ("COMException", "Non DORVODOR Exception") and any
        /// failure gives ("error", "error").
        /// </summary>
        public static KeyValuePair<string, string> GetDORVODORExceptionTypeMessage(int ErrorCode)
        {
            try
            {
                ServiceFactory sf = new ServiceFactoryClass();
                IErrorService errser = (IErrorService)sf.GetService("exception");
                ISSAErrorInfo err = errser.GetErrorInfo(ErrorCode);
                if (err == null)
                {
                    return new KeyValuePair<string, string>("COMException", "Non DORVODOR Exception");
                }
                else
                {
                    return new KeyValuePair<string, string>(err.type(), err.message());
                }
            }
            catch
            {
                return new KeyValuePair<string, string>("error", "error");
            }
        }

		#endregion

		#region Printing and Console Debugging Helpers
		/// <summary>
		/// Console prints a DataTable.
		/// </summary>
		/// <param name="dt">Table to print.</param>
		public static void PrintDataTable(DataTable dt)
		{
			// Columns are separated by five spaces and not aligned to width.
			foreach (DataColumn col in dt.Columns)
			{
				Console.Write(col.ColumnName + "     ");
			}
			Console.WriteLine();

			foreach (DataRow rw in dt.Rows)
			{
				foreach (DataColumn col in dt.Columns)
				{
					Console.Write(rw[col].ToString() + "     ");
				}
				Console.WriteLine();
			}
		}

		/// <summary>
		/// Console prints a Dictionary.
		/// </summary>
		/// <param name="dict">Dictionary to print.</param>
		public static void PrintDictionary<S, T>(Dictionary<S, T> dict)
		{
			foreach (KeyValuePair<S, T> kvp in dict)
			{
				Console.WriteLine(kvp.Key.ToString() + ": " + kvp.Value.ToString());
			}
		}

		/// <summary>
		/// Uses COM SIMPLEXML response structure to print results in plaintext format. Useful for command line results.
		/// </summary>
		/// <param name="rd">Results in SIMPLEXML format</param>
		public static void PrintResultData(IResultData rd)
		{
			// Entries that are not strings become null through "as" and print as empty.
			foreach (object tx in rd.MetadataKeys())
				Console.WriteLine("{0} : {1}", tx as string, rd.GetMetadata(tx as string));

			foreach (object tx in rd.Columns())
				Console.Write("{0}   ", tx as string);
			Console.WriteLine();

			foreach (object t in rd.Rows())
			{
				IResultRow x = t as IResultRow;
				foreach (object val in x.Values())
				{
					Console.Write("{0}   ", val as string);
				}
				Console.WriteLine();
			}
		}

		#region ToString Methods
        /// <summary>
        /// Returns only the concatenated pair elements, with no root element. Keys and values are
        /// escaped, but the element names are inserted as given. Example: {a:1} with "p","k","v"
        /// gives "&lt;p&gt;&lt;k&gt;a&lt;/k&gt;&lt;v&gt;1&lt;/v&gt;&lt;/p&gt;". A null key or value
        /// becomes an empty element.
        /// </summary>
        public static string DictionaryToXml<KT, VT>(Dictionary<KT, VT> dict, string pairElement, string keyElement, string valueElement)
        {
            StringBuilder stbInnards = new StringBuilder();
            foreach (var item in dict)
            {
                stbInnards.AppendFormat("<{0}><{1}>{2}</{1}><{3}>{4}</{3}></{0}>", pairElement, keyElement, SecurityElement.Escape(Convert.ToString(item.Key)), valueElement, SecurityElement.Escape(Convert.ToString(item.Value)));
            }
            return stbInnards.ToString();
        }
		#endregion
		#endregion

		#region Attribute String Conversions
		/// <summary>
		/// Converts a string into a boolean using common .Net guidelines.
		/// </summary>
		/// <param name="teststr">String to interpret, "true" and 1 will be true. "false" and 0 will be false.</param>
		/// <returns>Value of the string as a boolean.</returns>
		public static bool IsTrue(string teststr)
		{
			// Accepts "true"/"false" in any case and exactly "1"/"0". Anything else, such as "yes"
			// or " true", throws ArgumentException, and null throws from ToLower.
			if (teststr.ToLower() == "true" || teststr == "1")
				return true;
			else if (teststr.ToLower() == "false" || teststr == "0")
				return false;
			else
				throw new ArgumentException(string.Format("{0} does not parse to a boolean value", teststr));
		}

		/// <summary>
		/// Converts an integer into a boolean.
		/// </summary>
		/// <param name="testint">0 will be false, 1 will be true.</param>
		/// <returns>Value of the int as a boolean.</returns>
		public static bool IsTrue(int testint)
		{
			// Only 0 and 1 are accepted. Any other number, such as 2, throws instead of counting
			// as true.
			if (testint == 0)
				return false;
			else if (testint == 1)
				return true;
			else
				throw new ArgumentException(string.Format("{0} does not parse to a boolean value", testint.ToString()));
		}

		#endregion

		#region SIMPLEXML Result Helpers
		/// <summary>
		/// Converts a colloction of data into a SIMPLEXML format in memory.
		/// </summary>
		/// <param name="resdata">An empty ResultData object.</param>
		/// <param name="metadata">Dictionary of all metadata.</param>
		/// <param name="data">DataTable containing result rows.</param>
		/// <returns>Populated ResultData in SIMPLEXML format.</returns>
        [Obsolete("Use ResultDataFactory.GetResultData(DataTable data, Dictionary<string, string> metadata) instead")]
		public static IResultData MakeResultData(IResultData resdata, Dictionary<string, string> metadata, DataTable data)
		{
			// Fills and returns the same resdata object that was passed in.
			foreach (KeyValuePair<string, string> kvp in metadata)
				resdata.SetMetadata(kvp.Key, kvp.Value);

            foreach (DataColumn dc in data.Columns)
                resdata.AddColumn(dc.ColumnName);

            foreach (DataRow dr in data.Rows)
            {
                IResultRow rr = resdata.CreateEmptyRow();
                foreach (DataColumn dc in data.Columns)
                    rr.SetValue(dc.ColumnName, dr[dc].ToString());
                resdata.AddRow(rr);
            }
			return resdata;
		}
		
		/// <summary>
		/// Converts a System.Guid into a string as it appears in the COM guid.
		/// </summary>
		/// <param name="guidin">Guid to convert</param>
		/// <returns>String as it appears when automation returned it.</returns>
		public static string GuidToString(Guid guidin)
		{
			// The default format is lowercase with hyphens and no braces. Removing the hyphens
			// leaves 32 lowercase hex digits.
			string guidstr = guidin.ToString();
			guidstr = guidstr.Replace("-", string.Empty);
			return guidstr;
		}

		/// <summary>
		/// Compares an IInteropEnumerable agains an object. Useful because IInteropEnumerable doesn't implement IEnumerable so LINQ won't compile.
		/// </summary>
		/// <param name="e">IInteropEnumerable to search</param>
		/// <param name="comparator">Object to compare against.</param>
		/// <returns></returns>
		public static bool EnumerableContains(IInteropEnumerable e, object comparator)
		{
			foreach (object o in e)
			{
				// Compares ToString forms ordinally, so the number 1 matches "1". Null items are
				// skipped, and a null comparator throws.
				if (o != null && o.ToString() == comparator.ToString())
					return true;
			}
			return false;
		}

		/// <summary>
		/// Performs a case insensitive comparison between and IInteropEnumerable and a string. Useful because IInteropEnumerable doesn't implement IEnumerable so LINQ won't compile.
		/// </summary>
		/// <param name="e">IInteropEnumerable to search</param>
		/// <param name="comparator">Object to compare against.</param>
		/// <returns></returns>
		public static bool EnumerableContainsCaseInsensitive(IInteropEnumerable e, object comparator)
		{
			foreach (object o in e)
			{
				// Uses the current culture for the case-insensitive match.
				if (o != null && o.ToString().Equals(comparator.ToString(), StringComparison.CurrentCultureIgnoreCase))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Converts the IInteropEnumerable format in SIMPLEXML ResultData to a C# generic List. Useful for accessing LINQ functions.
		/// </summary>
		/// <param name="iie">IInteropEnumerable</param>
		/// <returns>C# generic List interpretation.</returns>
		public static System.Collections.Generic.List<string> InteropEnumerableToList(IInteropEnumerable iie)
		{
			System.Collections.Generic.List<string> retlst = new List<string>();
			// Each element is cast to string, so a non-string element throws InvalidCastException.
			foreach (string str in iie)
			{
				retlst.Add(str);
			}
			return retlst;
		}

		/// <summary>
		/// Extracts the metadata from SIMPLEXML ResultData in a C# dictionary format.
		/// </summary>
		/// <param name="rd">ResultData containing metadata</param>
		/// <returns>C# generic Dictionary interpretation.</returns>
		public static Dictionary<string, string> GetMetadataFromResultData(IResultData rd)
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			foreach (string str in rd.MetadataKeys())
			{
				// Assigns through the indexer, so a repeated key keeps its last value instead of
				// throwing.
				dict[str] = rd.GetMetadata(str);
			}
			return dict;
		}

		/// <summary>
		/// Extracts the rows from SIMPLEXML ResultData in a DataTable format for gui formatting.
		/// </summary>
		/// <param name="rd">ResultData containing result rows.</param>
		/// <returns>Populated DataTable.</returns>
		public static DataTable GetDataTableFromResultData(IResultData rd)
		{
			DataTable dt = new DataTable();
			foreach (string col in rd.Columns())
			{
				// Columns added by name are string-typed.
				dt.Columns.Add(col);
			}
			//fillthedatatable.
			foreach (IResultRow rw in rd.Rows())
			{
				DataRow drrw = dt.NewRow();
				foreach (string clm in rw.Columns())
				{
					// A row column that is missing from rd.Columns() throws ArgumentException.
					drrw[clm] = rw.GetValue(clm);
				}
				dt.Rows.Add(drrw);
			}
			return dt;
		}
		#endregion

		#region Dictionary Manipulations
		/// <summary>
		/// Determines if a string key exists in a dictionary independent of case.
		/// </summary>
		/// <typeparam name="T">Doesn't matter. Dictionary value part.</typeparam>
		/// <param name="dict">Dictionary to search.</param>
		/// <param name="key">Key to find regardless of case.</param>
		/// <returns>True if found, otherwise false.</returns>
		public static bool DictContainsKeyCaseInsensitive<T>(Dictionary<string, T> dict, string key)
		{
			string truekey;
			return DictContainsKeyCaseInsensitive<T>(dict, key, out truekey);
		}

		/// <summary>
		/// Determines if a string key exists in a dictionary independent of case. Also gets the original real spelling of the key.
		/// </summary>
		/// <typeparam name="T">Doesn't matter. Dictionary value part.</typeparam>
		/// <param name="dict">Dictionary to search.</param>
		/// <param name="key">Key to find regardless of case.</param>
		/// <param name="truekey">Real spelling of key.</param>
		/// <returns>True if found, otherwise false.</returns>
		public static bool DictContainsKeyCaseInsensitive<T>(Dictionary<string, T> dict, string key, out string truekey)
		{
			// Linear scan using current-culture ignore-case. If the dictionary holds both "A" and
			// "a", the key returned depends on enumeration order. truekey is empty when nothing
			// matches.
			foreach (string dkey in dict.Keys)
			{
				if (key.Equals(dkey, StringComparison.CurrentCultureIgnoreCase))
				{
					truekey = dkey;
					return true;
				}
			}
			truekey = string.Empty;
			return false;
		}
		#endregion

		public static bool RunningOnWindows()
		{
			// Any platform ID not listed here counts as Windows.
			switch (Environment.OSVersion.Platform)
			{
				case PlatformID.Unix:
				case PlatformID.MacOSX:
				case (PlatformID)128:
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Produces yyyyMMdd_HHmmss, 15 characters, which the parser below reads at fixed offsets.
		/// Years below 1000 are not padded and give a shorter string.
		/// </summary>
		public static string DateTimeToDORVODORDateString(DateTime dt)
		{
			string strYear = String.Format("{0}", dt.Year);
			string strMon = PrependDigit(dt.Month.ToString());
			string strDay = PrependDigit(dt.Day.ToString());
			string strHour = PrependDigit(dt.Hour.ToString());
			string strMin = PrependDigit(dt.Minute.ToString());
			string strSec = PrependDigit(dt.Second.ToString());
			return string.Format("{0}{1}{2}_{3}{4}{5}", strYear, strMon, strDay, strHour, strMin, strSec);
		}

		public static DateTime DORVODORDateStringToDateTime(string dorvodorDate)
		{

			// Fixed positions in the 15-character form, with the underscore at index 8 skipped.
			// Shorter input throws ArgumentOutOfRangeException, and out-of-range parts throw from
			// the DateTime constructor.
			string year = dorvodorDate.Substring(0, 4);
			string month = dorvodorDate.Substring(4, 2);
			string day = dorvodorDate.Substring(6, 2);
			string hour = dorvodorDate.Substring(9, 2);
			string minute = dorvodorDate.Substring(11, 2);
			string second = dorvodorDate.Substring(13, 2);

			return new DateTime(Convert.ToInt16(year), Convert.ToInt16(month), Convert.ToInt16(day), Convert.ToInt16(hour), Convert.ToInt16(minute), Convert.ToInt16(second));
		}

		private static string PrependDigit(string time)
		{
			// Pads a single digit only, e.g. "5" becomes "05".
			if (time.Length <= 1) return string.Format("0{0}", time);
			else return time;
		}

        public static string GetCurrentTimeString()
        {
            // Uses local time, not UTC.
            DateTime dt = DateTime.Now;
            return DateTimeToDORVODORDateString(dt);
        }

        /// <summary>
        /// Expects bracket-quoted column names. After the first '(' the split alternates name and
        /// type text, so the even pieces are names. For example "CREATE TABLE t ([a] TEXT, [b]
        /// INT)" splits into "a", " TEXT, ", "b", " INT)" and gives a and b. Text without '[' gives
        /// an empty list.
        /// </summary>
        public static List<string> ParseSQLiteTableColumnsFromSQL(string sql)
        {
            var listOfColumns = new List<string>();

            //Just get rid of the stuff in front of and including the first '('
            int firstParentheses = sql.IndexOf('(');
            // With no '(' IndexOf gives -1, and Substring(0) keeps the whole string.
            sql = sql.Substring(firstParentheses + 1);
            //Find the first list of characters. If there are none, we get -1
            int firstBracket = sql.IndexOf('[');
            if (firstBracket >= 0)
            {
                sql = sql.Substring(firstBracket); //Lop off the chopped off stuff
                //Split the table on the brackets
                var newlySplitString = sql.Split(new char[]{'[', ']'}, StringSplitOptions.RemoveEmptyEntries);
                int count = 0;
                foreach (var subString in newlySplitString)
                {
                    if (count % 2 == 0)
                    {
                        listOfColumns.Add(subString);
                    }
                    count++;
                }
                // Discard other stuff after we have finished, since we won't need it
            }

            return listOfColumns;

            
            
        }

        public static string MakeSelectColumnsSQL(string tablename)
        {
            // Doubles single quotes so the name stays inside the SQL literal. A null name is
            // treated as empty.
            return String.Format("SELECT sql FROM SQLITE_MASTER WHERE type = 'table' AND name = '{0}'", (tablename ?? string.Empty).Replace("'", "''"));
        }

        /// <summary>
        /// Multiset equality: the same items with the same counts, in any order. {1,1,2} against
        /// {1,2,2} is false. Items are compared through Equals via List.Remove.
        /// </summary>
        public static bool ListsMatch<T>(List<T> list1, List<T> list2)
        {
            if (list1.Count != list2.Count) return false;
            var unmatched = new List<T>(list2);
            foreach (var item in list1)
            {
                if (!unmatched.Remove(item)) return false;
            }
            return true;
        }

        /// <summary>
        /// These nine are removed, not replaced, so "a:b" becomes "ab".
        /// </summary>
        private static string[] illegalCharacters = {"/", "\\", ":", "*", "?", "\"", "<", ">", "|" };

        public static string ScrubFilenameOfIllegalCharacters(string filename)
        {
            foreach (string banned in illegalCharacters)
            {
                // Just remove every instance of the character.
                filename = filename.Replace(banned, "");
            }

            return filename;
        }



        /// <summary>
        /// Treats each metadata value as a comma-separated set, e.g. base "x"="a,b" merged with
        /// "x"="b,c" gives "a,b,c". The "guid" and "datetime" keys are never merged. Only keys
        /// present in dataToMergeIn are rewritten on baseData.
        /// </summary>
        public static void MergeMetadata(IResultBase baseData, IEnumerable<IResultBase> dataToMergeIn)
        {
            //Take the data from every resultdata in dataToMergeIn and put it into baseData
            //But the function always picks the first encounter of a piece of data in the order as presented
            //So rigging the order will change the order of output

            //Internal Dictionary
            var consolidatedResults = new Dictionary<string, List<string>>();

            foreach (IResultBase rBase in dataToMergeIn)
            {
                // Every item must be an IResultData, or this cast throws.
                IResultData rData = (IResultData)rBase;
                foreach (string mKey in rData.MetadataKeys().Cast<string>().Where(key => key != "guid" && key != "datetime"))
                {
                    // Get sections of the other keys
                    var otherKeys = rData.GetMetadata(mKey).Split(',');

                    foreach (var key in otherKeys)
                    {
                        // If the baseresult already has the metadata 
                        if (baseData.MetadataKeys().ContainsString(mKey))
                        {
                            if (!consolidatedResults.ContainsKey(mKey))
                            {
                                // Seeded from baseData only on first use of the key, so base
                                // values stay in front. Duplicates already inside the base value
                                // are kept.
                                consolidatedResults[mKey] = baseData.GetMetadata(mKey).Split(',').ToList();
                            }
                            if (!(consolidatedResults[mKey].Contains(key)))
                            {
                                consolidatedResults[mKey].Add(key);
                            }
                        }
                        else
                        {
                            // Get the information into baseData
                            if (consolidatedResults.ContainsKey(mKey))
                            {
                                // If we have the entry we want to make sure we aren't repeating it
                                if (!consolidatedResults[mKey].Contains(key))
                                {
                                    consolidatedResults[mKey].Add(key);
                                }
                            }
                            else
                            {
                                // Make a new entry
                                consolidatedResults[mKey] = new List<string>() { key };
                            }
                        }
                    }
                }
            }

            // Join up the lists into comma delimited lists, and set them in the basedata
            foreach (var kvp in consolidatedResults)
            {
                // Parts are split on ',' without trimming, so " b" and "b" count as different
                // values.
                baseData.SetMetadata(kvp.Key, string.Join(",", kvp.Value.ToArray()));
            }
        }
    }
}
