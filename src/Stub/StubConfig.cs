/*
 * Holds string settings and named subconfigs in two in-memory dictionaries, both created empty by
 * the constructor. Values and subconfigs are stored, read and checked through these dictionaries,
 * and key lists are wrapped in InteropEnumerable for callers. Reading a missing value raises
 * DORVODORConfigKeyNotFoundException, so callers such as SQLServerConnectionsManager test HasKey
 * first.
 */
using System.Collections.Generic;

using DORVODOR.CoreLib;
using DORVODOR.NetExceptions;

namespace DORVODOR.CoreLib.Stub
{
	public class StubConfig : IConfig, IConfigReader
	{
		private Dictionary<string, string> dict;
		private Dictionary<string, IConfig> subconfigs;
		
		public StubConfig()
		{
			dict = new Dictionary<string, string>();
			subconfigs = new Dictionary<string, IConfig>();
		}
		
		/// <summary>
		/// AddValue and SetValue both assign through the indexer, so a repeated key overwrites the
		/// old value instead of throwing.
		/// </summary>
		public virtual void AddValue(string key, string value)
		{
			dict[key] = value;
		}

		public virtual void SetValue(string key, string value)
		{
			dict[key] = value;
		}

		public virtual string GetValue(string key)
		{
			string val = string.Empty;
			try
			{
				val = dict[key];
			}
			catch (KeyNotFoundException)
			{
				// Turns the dictionary's lookup failure into the library's config exception,
				// carrying the missing key.
				throw new DORVODORConfigKeyNotFoundException(key);
			}
			
			return val;
		}
		
		public virtual IInteropEnumerable GetKeys()
		{
			return new InteropEnumerable(dict.Keys);
		}

		
		public virtual IConfig GetSubConfig(string name)
		{
			// An unknown name throws the dictionary's own KeyNotFoundException, unlike GetValue.
			return subconfigs[name];
		}

		public virtual IInteropEnumerable GetSubConfigKeys()
		{
			return new InteropEnumerable(subconfigs.Keys);
		}

		public virtual void SetSubConfig(string name, IConfig cfg)
		{
			try
			{
				// Adds the subconfig, or replaces one already stored under that name.
				subconfigs[name] = cfg;
			}
			catch (KeyNotFoundException)
			{
				throw new DORVODORConfigurationManagerConfigNotFoundException(name);
			}
		}

		public virtual void DeleteSubConfig(string name)
		{
		}

		public virtual void DeleteValue(string key)
		{
		}

		public virtual bool HasKey(string key)
		{
			return dict.ContainsKey(key);
		}

		public virtual bool HasSubConfig(string subconfig_name)
		{
			return subconfigs.ContainsKey(subconfig_name);
		}
		
		public IInteropEnumerable GetValidators(string settingName)
		{
			return new InteropEnumerable(new string[] {  });
		}
		
		/// <summary>
		/// Stores the value and then returns an empty string.
		/// </summary>
		public string TrySetValue(string key, string value)
		{
			this.SetValue(key, value);
			return string.Empty;
		}
	}
}
