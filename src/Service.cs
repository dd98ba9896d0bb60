/*
 * Base service that reports an NL type, defaulting to "flat", accepts a service factory, and
 * ignores configuration strings unless a subclass overrides Configure.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
namespace DORVODOR.CoreLib
{
	[Guid("1F2ACE67-2417-494f-9AFE-4738B6ED9B63")]
	public class Service : IService
	{

		protected string NLType;
		virtual public String GetNLType()
		{
			if (NLType == null)
				return "flat";
			return NLType;
		}

		protected IServiceFactory _sf;
		virtual public void SetDORVODOR(ServiceFactory insf)
		{
			_sf = insf;
		}
		public virtual void Configure (String cfgstr)
		{
		}

		protected IServiceFactory GetServiceFactory()
        {
            // Creates a default ServiceFactoryClass on first use when none was given through
            // SetDORVODOR.
            if (object.ReferenceEquals(_sf, null))
				_sf = new ServiceFactoryClass();
	        return _sf;
        }


	}
}
