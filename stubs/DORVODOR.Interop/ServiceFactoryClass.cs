// Stand-in for the DORVODOR framework's service factory and the services it serves ("exception", "log",
// "loader", "event"). The framework is a COM host program that can't be had here: this plain stand-in
// lets the library's code run. Its services are one per process, as the framework's are.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DORVODOR
{
    public class ServiceFactoryClass : ServiceFactory
    {
        private static readonly Dictionary<string, object> services = new Dictionary<string, object>
        {
            { "exception", new ErrorService() },
            { "log", new LoggingService() },
            { "loader", new LoaderService() },
            { "event", new EventService() },
        };

        /// <summary>
        /// Registers a service of the host's (e.g. a "config" service) under a name.
        /// </summary>
        public static void RegisterService(string name, object service)
        {
            lock (services)
            {
                services[name] = service;
            }
        }

        public object GetService(string name)
        {
            lock (services)
            {
                object service;
                if (services.TryGetValue(name, out service))
                {
                    return service;
                }
            }
            throw new COMException("No DORVODOR service is named " + name);
        }
    }

    internal class LoaderService : ILoaderService { }
    internal class EventService : IEventService { }
    internal class Logger : ILogger { }

    internal class LoggingService : ILoggingService
    {
        private readonly Dictionary<string, ILogger> loggers = new Dictionary<string, ILogger>();

        public ILogger GetLogger(string Category)
        {
            lock (loggers)
            {
                ILogger logger;
                if (!loggers.TryGetValue(Category, out logger))
                {
                    logger = loggers[Category] = new Logger();
                }
                return logger;
            }
        }
    }

    internal class ErrorService : IErrorService
    {
        // FACILITY_ITF error codes, past the ones COM reserves for itself.
        private const int FirstErrorCode = unchecked((int)0x80040200);
        private readonly Dictionary<int, ErrorInfo> infos = new Dictionary<int, ErrorInfo>();

        public object CreateException(string type)
        {
            lock (infos)
            {
                var info = new ErrorInfo(FirstErrorCode + infos.Count, type);
                infos[info.hresult()] = info;
                return info;
            }
        }

        public ISSAErrorInfo GetErrorInfo(int code)
        {
            lock (infos)
            {
                ErrorInfo info;
                return infos.TryGetValue(code, out info) ? info : null;
            }
        }
    }

    internal class ErrorInfo : ISSACreateErrorInfo, ISSAErrorInfo
    {
        private readonly int errorCode;
        private readonly string errorType;
        private string errorMessage = string.Empty;

        public ErrorInfo(int errorCode, string errorType)
        {
            this.errorCode = errorCode;
            this.errorType = errorType;
        }

        public void SetMessage(string message)
        {
            errorMessage = message;
        }

        public int hresult() { return errorCode; }
        public string type() { return errorType; }
        public string message() { return errorMessage; }
        public string helpString() { return string.Empty; }
        public int helpId() { return 0; }
    }
}
