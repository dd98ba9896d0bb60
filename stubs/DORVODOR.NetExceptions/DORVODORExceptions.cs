// Stand-in for the DORVODOR framework's exceptions assembly (DORVODOR.NetExceptions), which can't be had here:
// COMExceptions whose ErrorCode is the code of an error that the framework's "exception" service made.
using System.Runtime.InteropServices;

namespace DORVODOR.NetExceptions
{
    public class DORVODORException : COMException
    {
        public DORVODORException(int errorcode, string type, string message) : base(message, errorcode)
        {
        }

        protected DORVODORException(string type, string message) : this(CreateErrorCode(type, message), type, message)
        {
        }

        public void ThrowMe()
        {
            throw this;
        }

        private static int CreateErrorCode(string type, string message)
        {
            var errorService = (IErrorService)new ServiceFactoryClass().GetService("exception");
            var errorInfo = (ISSACreateErrorInfo)errorService.CreateException(type);
            errorInfo.SetMessage(message);
            return ((ISSAErrorInfo)errorInfo).hresult();
        }
    }

    public class DORVODORConfigKeyNotFoundException : DORVODORException
    {
        public DORVODORConfigKeyNotFoundException(string key)
            : base("DORVODORConfigKeyNotFoundException", "Config key not found: " + key)
        {
        }

        public DORVODORConfigKeyNotFoundException(int errorcode, string type, string message) : base(errorcode, type, message)
        {
        }
    }

    public class DORVODORConfigurationManagerConfigNotFoundException : DORVODORException
    {
        public DORVODORConfigurationManagerConfigNotFoundException(string name)
            : base("DORVODORConfigurationManagerConfigNotFoundException", "Config not found: " + name)
        {
        }

        public DORVODORConfigurationManagerConfigNotFoundException(int errorcode, string type, string message) : base(errorcode, type, message)
        {
        }
    }
}
