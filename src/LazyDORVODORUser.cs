/*
 * Gives subclasses COM services that are created on first use and shared process-wide in static
 * fields, plus a logger cached on each instance and looked up by name. The static helper lets
 * other code install one ILogger for all of them. It swaps in a logging service that returns that
 * logger for every category and sets a flag, so each instance that fetches its logger afterwards
 * registers a callback that clears it. Unsetting runs those callbacks and clears the flag, so the
 * next logger access asks the service factory again.
 */
using System;
using System.Collections.Generic;
using DORVODOR.CoreLib;


namespace DORVODOR.CoreLib
{
    /// <summary>
    /// This class allows non COM classes to use COM services AND 
    /// programmatically hook up their logging outputs to COM streams
    /// </summary>
    public static class LazyDORVODORUserHelper
    {
        private class FakeLogService : ILoggingService
        {
            ILogger _retLogger;
            public FakeLogService(ILogger retLogger)
            {
                _retLogger = retLogger;
            }

            #region ILoggingService Members

            /// <summary>
            /// The category is ignored; every caller receives the same logger.
            /// </summary>
            public ILogger GetLogger(string Category)
            {
                return _retLogger;
            }
            #endregion
        }

        /// <summary>
        /// The subclass exists so the static helper can reach the protected static members of the
        /// base class.
        /// </summary>
        private class MyLazyUser : LazyDORVODORUser
        {
            public void SetLoggingService(ILoggingService ls)
            {
                _LoggingService = ls;
            }

            public void SetHookingGlobalLogger()
            {
                __hookingGlobalLogger = true;
            }

            public void UnhookGlobalLoggers()
            {
                // With the field null, the next _LoggingService read fetches "log" from the
                // factory again.
                _LoggingService = null;
                LazyDORVODORUser.__UnhookGlobalLoggers();
            }
        }

        static MyLazyUser _lazyUser = new MyLazyUser();

        public static void SetGlobalLogger(ILogger logger)
        {
            ILoggingService logSer = new FakeLogService(logger);
            _lazyUser.SetLoggingService(logSer);
            _lazyUser.SetHookingGlobalLogger();
        }

        public static void UnsetGlobalLogger()
        {
            _lazyUser.UnhookGlobalLoggers();
        }
    }

    /// <summary>
    /// Anything that uses DORVODOR COM services can inherit this class for instant COM power  
    /// </summary>
    public abstract class LazyDORVODORUser
    {
        static object _theLock = new object();

        #region ServiceFactory
        static IServiceFactory __sf = null;

        protected static IServiceFactory _ServiceFactory
        {
            get
            {
                IServiceFactory serviceFactory = null;
                // Creation of the factory is done under the lock, so concurrent first reads
                // produce one instance.
                lock (_theLock)
                {
                    if (__sf == null)
                    {
                        __sf = new ServiceFactoryClass();
                    }
                    serviceFactory = __sf;
                }
                return serviceFactory;
            }
        }
        #endregion
        /// <summary>
        /// Only the factory is cleared. Services already cached in the other static fields stay in
        /// place.
        /// </summary>
        protected static void SetServiceFactoryToNull()
        {
            __sf = null;
        }
        private static T GetService<T>(string name)
        {
            // The cast throws InvalidCastException if the service returned for the name does not
            // implement T.
            return (T)_ServiceFactory.GetService(name);
        }

        #region LoaderService
        static ILoaderService __loaderService = null;
        protected static ILoaderService _LoaderService
        {
            get
            {
                if (__loaderService == null)
                {
                    __loaderService = GetService<ILoaderService>("loader");
                }
                return __loaderService;
            }

            set
            {
                __loaderService = value;
            }
        }
        #endregion

        #region Config
        static IConfigurationService __configService = null;
        protected static IConfigurationService _ConfigService
        {
            get
            {
                if (__configService == null)
                {
                    __configService = GetService<IConfigurationService>("config");
                }
                return __configService;
            }

            set
            {
                __configService = value;
            }
        }
        #endregion
        #region Eventing
        static IEventService __eventService = null;
        protected static IEventService _EventService
        {
            get
            {
                if (__eventService == null)
                {
                    __eventService = GetService<IEventService>("event");
                }
                return __eventService;
            }
            set
            {
                __eventService = value;
            }
        }
        #endregion
        #region Logging
        static ILoggingService __logService = null;

        protected static ILoggingService _LoggingService
        {
            get
            {
                if (__logService == null)
                {
                    __logService = GetService<ILoggingService>("log");
                }
                return __logService;
            }
            set 
            {
                __logService = value;
            }
        }
        /// <summary>
        /// True between SetGlobalLogger and UnsetGlobalLogger; while it is set, each first logger
        /// fetch on an instance registers that instance's UnsetLogger.
        /// </summary>
        protected static bool __hookingGlobalLogger = false;
        /// <summary>
        /// Each entry clears one instance's cached logger. The delegates keep those instances
        /// reachable until unhooking.
        /// </summary>
        protected static List<Action> __hookedGlobalLoggers = new List<Action>();

        protected static void __UnhookGlobalLoggers()
        {
            foreach (var x in __hookedGlobalLoggers)
            {
                x();
            }
            // The list is emptied after the run so that no callback runs twice on a later unhook.
            __hookedGlobalLoggers.Clear();
            __hookingGlobalLogger = false;
        }

        string __loggerName = "";
        protected string _LoggerName
        {
            get
            {
                return __loggerName;
            }

            // Changing the name drops the cached logger, so the next _Logger read fetches the
            // logger for the new name.
            set
            {
                __loggerName = value;
                __logger = null;
            }
        }
        protected ILogger __logger = null;
        protected ILogger _Logger
        {
            get
            {
                // Registration happens only when the logger is fetched. An instance that already
                // cached a logger before SetGlobalLogger keeps that logger and is not registered.
                if (__logger == null)
                {
                    // Step 2: IF we are hooking all of the loggers up, add the unsetlogger thingy to the queue
                    if (__hookingGlobalLogger)
                    {
                        // Registration comes before the fetch, so if GetLogger throws, the
                        // callback is still queued and __logger stays null.
                        __hookedGlobalLoggers.Add(UnsetLogger);
                    }
                    // Step 1: Get the logger
                    __logger = _LoggingService.GetLogger(_LoggerName);
                }
                return __logger;
            }
        }
        protected void UnsetLogger()
        {
            __logger = null;
        }

        #endregion
    }

}
