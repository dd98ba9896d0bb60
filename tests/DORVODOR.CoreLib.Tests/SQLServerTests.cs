/*
 * Tests for the SQL Server connection cache and for the login flow of SQLServerConnectionsManager.
 * Connections are keyed by server, database and username. Each test uses its own server name so
 * entries left in the shared cache by one test don't affect another. Login tests build a config
 * with LoginConfig and run LoadParameters through AnswerLoginDialogs, which answers each login
 * form that appears and returns how many there were. Each assertion therefore checks both how many
 * dialogs opened and what ended up cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DORVODOR.CoreLib.Stub;
using Xunit;

namespace DORVODOR.CoreLib.Tests
{
    public class SQLServerTests
    {
        [Fact]
        public void CacheFindsConnectionsByServerDatabaseAndUsername()
        {
            var cache = SQLServerConnectionsCache.Instance;
            var con = new SQLServerConnection("cache-server", "db", "user") { Password = "a" };
            // Equality ignores the password: two connections with the same three keys but
            // passwords "a" and "b" compare equal.
            Assert.Equal(con, new SQLServerConnection("cache-server", "db", "user") { Password = "b" });
            Assert.NotEqual(con, new SQLServerConnection("cache-server", "db", "other"));

            Assert.True(cache.Add(con));
            // A second connection with an existing key is refused, and Get below still returns the
            // first object itself.
            Assert.False(cache.Add(new SQLServerConnection("cache-server", "db", "user")));
            Assert.True(cache.Contains(con));
            Assert.True(cache.Contains("cache-server", "db", "user"));
            Assert.False(cache.Contains("cache-server", "db", "other"));
            Assert.Same(con, cache.Get("cache-server", "db", "user"));
            // Removal works both by key and by the connection object; after it, Get returns null.
            Assert.True(cache.Remove("cache-server", "db", "user"));
            Assert.False(cache.Contains(con));
            cache.Add(con);
            Assert.True(cache.Remove(con));
            Assert.Null(cache.Get("cache-server", "db", "user"));
        }

        [Fact]
        public void LoginAsksForThePasswordOnceAndCachesIt()
        {
            var manager = new SQLServerConnectionsManager(LoginConfig("ok-server"));
            // The first load opens one dialog and stores the typed password both on the manager
            // and in the cache.
            Assert.Equal(1, AnswerLoginDialogs(manager.LoadParameters, true, "secret"));
            Assert.Equal("secret", manager.Password);
            Assert.Equal("secret", SQLServerConnectionsCache.Instance.Get("ok-server", "db", "user").Password);

            var again = new SQLServerConnectionsManager(LoginConfig("ok-server"));
            // A second manager for the same key finds the cached password, so no dialog opens and
            // "other" is never used.
            Assert.Equal(0, AnswerLoginDialogs(again.LoadParameters, true, "other"));
            Assert.Equal("secret", again.Password);
        }

        [Fact]
        public void CancelledOrIncompleteLoginCachesNothing()
        {
            var cancelled = new SQLServerConnectionsManager(LoginConfig("cancel-server"));
            // Cancelling still counts as one opened dialog but caches nothing for this key;
            // accepting an empty password below does the same.
            Assert.Equal(1, AnswerLoginDialogs(cancelled.LoadParameters, false, "secret"));
            Assert.False(SQLServerConnectionsCache.Instance.Contains("cancel-server", "db", "user"));

            var empty = new SQLServerConnectionsManager(LoginConfig("empty-server"));
            Assert.Equal(1, AnswerLoginDialogs(empty.LoadParameters, true, ""));
            Assert.False(SQLServerConnectionsCache.Instance.Contains("empty-server", "db", "user"));
        }

        [Fact]
        public void WithoutPasswordCheckingOrLoginAuthtypeNothingIsAsked()
        {
            // Without an authtype key, no login dialog opens.
            var noAuthtype = new SQLServerConnectionsManager(LoginConfig("noauth-server", null));
            Assert.Equal(0, AnswerLoginDialogs(noAuthtype.LoadParameters, true, "secret"));

            var manager = new SQLServerConnectionsManager(LoginConfig("unchecked-server"));
            // Turning PasswordChecking off also suppresses the dialog; the finally sets it back to
            // true even if the assertion fails.
            manager.PasswordChecking = false;
            try
            {
                Assert.Equal(0, AnswerLoginDialogs(manager.LoadParameters, true, "secret"));
            }
            finally
            {
                manager.PasswordChecking = true;
            }
            Assert.False(SQLServerConnectionsCache.Instance.Contains("unchecked-server", "db", "user"));
        }

        private static StubConfig LoginConfig(string server, string authtype = "login")
        {
            var config = new StubConfig();
            config.AddValue("server", server);
            config.AddValue("db", "db");
            config.AddValue("username", "user");
            if (authtype != null) { config.AddValue("authtype", authtype); }
            return config;
        }

        // Runs the action, answering each login dialog it opens as a user would; gives how many it opened.
        private static int AnswerLoginDialogs(Action action, bool ok, string password)
        {
            var answered = new HashSet<Form>();
            // A Windows Forms timer ticks on the UI thread, so its ticks can still reach a dialog
            // the action shows modally while the action is blocked.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // HashSet.Add returns false for a form already answered, so each dialog is
                    // answered and counted once even if it stays visible over several 50 ms ticks.
                    // ToList copies the forms before clicking, since closing a form changes
                    // OpenForms.
                    foreach (var login in Application.OpenForms.OfType<SQLServerConnectionLogin>().Where(f => f.Visible && answered.Add(f)).ToList())
                    {
                        // The password is set before the click so that an accepted dialog carries
                        // it back to the caller.
                        login.Password = password;
                        (ok ? login.AcceptButton : login.CancelButton).PerformClick();
                    }
                };
                timer.Start();
                action();
            }
            // Leaving the using disposes the timer and stops further ticks; the count is the
            // number of distinct dialogs answered.
            return answered.Count;
        }
    }
}
