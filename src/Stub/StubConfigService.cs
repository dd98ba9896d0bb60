/*
 * Keeps saved configs in a dictionary keyed by name. SaveConfig adds or replaces an entry, and
 * GetConfig returns it or throws DORVODORConfigurationManagerConfigNotFoundException for an
 * unknown name. NewConfig and CopyConfig each return a new empty StubConfig.
 */
using System.Collections.Generic;

using DORVODOR.NetExceptions;

namespace DORVODOR.CoreLib.Stub
{
	public class StubConfigService : IConfigurationService
	{
		private Dictionary<string, IConfig> cfgdict;
		
		public StubConfigService()
		{
			cfgdict = new Dictionary<string, IConfig>();
		}
		
		public virtual IConfig GetConfig(string name)
		{
			IConfig cfg = null;
			try
			{
				cfg = cfgdict[name];
			}
			catch (KeyNotFoundException)
			{
				throw new DORVODORConfigurationManagerConfigNotFoundException(name);
			}
			return cfg;
		}
		
		public virtual IConfigReader GetConfigReader(string name)
		{
			// Returns null for every name.
			return null;
		}
		
		public virtual void RegisterSchemaHandler(string name, IConfigManager cfgmgr)
		{
		}
		
		public virtual void SaveConfig(string name, IConfig cfg)
		{
			// Keeps the passed reference, so later changes to cfg are seen through GetConfig.
			cfgdict[name] = cfg;
		}
		
		public virtual IConfig NewConfig()
		{
			IConfig cfg = new StubConfig();
			return cfg;
		}
		
		public virtual IConfig CopyConfig(IConfig configToCopy)
		{
			return new StubConfig();
		}
	}
}
