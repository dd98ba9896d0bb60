/*
 * Runs a UnitTest service and prints its ReturnList rows, then builds a
 * SQLServerConnectionsManager from a StubConfig, loads its parameters, and prints them and whether
 * the connections cache holds them.
 */
using System;
using System.Linq;
using DORVODOR.CoreLib.Stub;

namespace DORVODOR.CoreLib.Example
{
    /// <summary>
    /// Does the host's part: loads the service cs.unit.test as the DORVODOR framework would,
    /// then asks for an SQL Server login with the library's dialog.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            IService service = new UnitTest();
            service.SetDORVODOR(new ServiceFactoryClass());
            service.Configure("");
            Console.WriteLine("cs.unit.test, NL type {0}:", service.GetNLType());
            // ReturnList is reached through IUnitTest, not IService, so a service without
            // IUnitTest fails here with InvalidCastException.
            foreach (IInteropEnumerable list in ((IUnitTest)service).ReturnList())
            {
                // string.Join would print a null word as nothing, so nulls become "(null)": words
                // a, null, b give "a (null) b".
                Console.WriteLine(string.Join(" ", list.Cast<object>().Select(word => word ?? "(null)")));
            }

            var config = new StubConfig();
            config.AddValue("server", "localhost");
            config.AddValue("db", "master");
            config.AddValue("username", "sa");
            config.AddValue("authtype", "login");
            var manager = new SQLServerConnectionsManager(config);
            manager.LoadParameters();
            Console.WriteLine("server {0}, database {1}, username {2}", manager.Server, manager.Database, manager.Username);
            Console.WriteLine("cached: {0}", SQLServerConnectionsCache.Instance.Contains(manager.Server, manager.Database, manager.Username));
        }
    }
}
