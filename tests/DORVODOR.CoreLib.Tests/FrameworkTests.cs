using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DORVODOR.CoreLib.Stub;
using DORVODOR.NetExceptions;
using Xunit;

// The library keeps process-wide state (services, loggers, the connection cache, PasswordChecking).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DORVODOR.CoreLib.Tests
{
    public class FrameworkTests
    {
        internal static string CaptureConsole(Action action)
        {
            var original = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(original);
            }
            return writer.ToString();
        }

        private class LazyUser : LazyDORVODORUser
        {
            public LazyUser(string loggerName) { _LoggerName = loggerName; }
            public ILoaderService Loader { get { return _LoaderService; } }
            public IConfigurationService Config { get { return _ConfigService; } }
            public IEventService Events { get { return _EventService; } }
            public ILoggingService Logging { get { return _LoggingService; } }
            public ILogger Logger { get { return _Logger; } }
        }

        private class GlobalLogger : ILogger { }

        [Fact]
        public void HostedUnitTestServiceReturnsTenListsOfItsWords()
        {
            IService service = new UnitTest();
            service.SetDORVODOR(new ServiceFactoryClass());
            service.Configure("<config/>");

            Assert.Equal("flat", service.GetNLType());
            var lists = ((IUnitTest)service).ReturnList().Cast<IInteropEnumerable>().ToList();
            Assert.Equal(10, lists.Count);
            Assert.All(lists, list => Assert.Equal(
                new[] { "bowel", "shaking", "earthquakes", "of", null, "doubt", "and", "remorse" }, list.Cast<string>()));
        }

        [Fact]
        public void FrameworkEventCallsTheDelegateWithItsArgs()
        {
            string name = null;
            int count = 0;
            IEventHandler handler = new DORVODOREventToDelegateEvent(new Action<string, int>((n, c) => { name = n; count = c; }));
            handler.Handle(new InteropEnumerable(new object[] { "saved", 3 }));
            Assert.Equal("saved", name);
            Assert.Equal(3, count);

            bool called = false;
            new DORVODOREventToDelegateEvent(new Action(() => called = true)).Handle(null);
            Assert.True(called);
        }

        [Fact]
        public void LazyUserFetchesEachServiceOnceFromTheServiceFactory()
        {
            var factory = new ServiceFactoryClass();
            var configService = new StubConfigService();
            ServiceFactoryClass.RegisterService("config", configService);
            var user = new LazyUser("lazy");

            Assert.Same(factory.GetService("loader"), user.Loader);
            Assert.Same(configService, user.Config);
            Assert.Same(factory.GetService("event"), user.Events);
            var logService = (ILoggingService)factory.GetService("log");
            Assert.Same(logService, user.Logging);
            Assert.Same(logService.GetLogger("lazy"), user.Logger);

            ServiceFactoryClass.RegisterService("config", new StubConfigService());
            Assert.Same(configService, new LazyUser("other").Config);
        }

        [Fact]
        public void GlobalLoggerReplacesEveryLoggerUntilUnset()
        {
            var global = new GlobalLogger();
            var user = new LazyUser("hooked");
            LazyDORVODORUserHelper.SetGlobalLogger(global);
            try
            {
                Assert.Same(global, user.Logger);
                Assert.Same(global, new LazyUser("another").Logger);
            }
            finally
            {
                LazyDORVODORUserHelper.UnsetGlobalLogger();
            }
            var logService = (ILoggingService)new ServiceFactoryClass().GetService("log");
            Assert.Same(logService.GetLogger("hooked"), user.Logger);
        }

        [Fact]
        public void ThrownDORVODORExceptionReadsBackThroughTheExceptionService()
        {
            var e = Assert.Throws<DORVODORConfigKeyNotFoundException>(
                () => Helpers.ThrowDORVODORException("DORVODORConfigKeyNotFoundException", "no key"));

            Assert.Equal("DORVODORConfigKeyNotFoundException: no key", Helpers.DORVODORExceptionToString(e));
            Assert.Equal("no key", Helpers.DORVODORExceptionToString(e, false));
            Assert.Equal("DORVODORConfigKeyNotFoundException: no key", Helpers.DORVODORExceptionToString(e.ErrorCode));
            Assert.Equal("no key", Helpers.DORVODORExceptionToString(e.ErrorCode, false));
            Assert.Equal(new KeyValuePair<string, string>("DORVODORConfigKeyNotFoundException", "no key"),
                Helpers.GetDORVODORExceptionTypeMessage(e.ErrorCode));
            Assert.Equal("Exception Read:\nDORVODORConfigKeyNotFoundException\nno key\n\n",
                CaptureConsole(() => Helpers.PrintDORVODORException(e)));
        }

        [Fact]
        public void UnknownExceptionTypeIsThrownAsDORVODORException()
        {
            var e = Assert.Throws<DORVODORException>(() => Helpers.ThrowDORVODORException("NoSuchException", "odd"));
            Assert.Equal("NoSuchException: odd", Helpers.DORVODORExceptionToString(e));
        }

        [Fact]
        public void CodeTheServiceNeverMadeReadsAsNonDORVODORCOMException()
        {
            var e = new COMException("plain failure", unchecked((int)0x80004005));

            Assert.Equal("COMException: (Non-DORVODOR) plain failure", Helpers.DORVODORExceptionToString(e));
            Assert.Equal("COMException", Helpers.DORVODORExceptionToString(e.ErrorCode));
            Assert.Equal(new KeyValuePair<string, string>("COMException", "Non DORVODOR Exception"),
                Helpers.GetDORVODORExceptionTypeMessage(e.ErrorCode));
            Assert.Equal("Exception Read:\nNon DORVODOR COM Exception: plain failure\n",
                CaptureConsole(() => Helpers.PrintDORVODORException(e)));
        }
    }
}
