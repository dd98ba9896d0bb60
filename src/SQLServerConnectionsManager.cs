#region

using System;
using System.Windows.Forms;

#endregion

namespace DORVODOR.CoreLib
{
    /// <summary>
    ///     This is the main object for connecting to SQLServer databases.
    ///     Reads the connection parameters from a config and caches
    ///     credentials for reuse within the running application.
    /// </summary>
    public class SQLServerConnectionsManager
    {
        /// <summary>
        /// Static, so setting PasswordChecking on any instance changes it for every manager in the
        /// application.
        /// </summary>
        private static bool checkPasswords = true;
        private string authtype;
        private string database;
        private string password;
        private string server;
        private string username;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SQLServerConnectionsManager" /> class.
        /// </summary>
        public SQLServerConnectionsManager(IConfig cfg)
        {
            if (cfg == null)
            {
                throw new ArgumentNullException("cfg", "An IConfig is required.");
            }

            // Missing keys leave the field null, and nothing is validated here.
            if (cfg.HasKey("server")) { this.server = cfg.GetValue("server"); }

            if (cfg.HasKey("db")) { this.database = cfg.GetValue("db"); }

            if (cfg.HasKey("username")) { this.username = cfg.GetValue("username"); }

            if (cfg.HasKey("password")) { this.password = cfg.GetValue("password"); }

            if (cfg.HasKey("authtype")) { this.authtype = cfg.GetValue("authtype"); }
        }

        /// <summary>
        ///     Gets the server.
        /// </summary>
        /// <value>The server.</value>
        public String Server
        {
            get { return server; }
        }

        /// <summary>
        ///     Gets the database.
        /// </summary>
        /// <value>The database.</value>
        public String Database
        {
            get { return database; }
        }

        /// <summary>
        ///     Gets the username.
        /// </summary>
        /// <value>The username.</value>
        public String Username
        {
            get { return username; }
        }

        /// <summary>
        ///     Gets the password.
        /// </summary>
        /// <value>The password.</value>
        public String Password
        {
            get { return password; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is double checking passwords.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is double checking passwords; otherwise, <c>false</c>.
        /// </value>
        public bool PasswordChecking
        {
            get { return checkPasswords; }
            set { checkPasswords = value; }
        }

        /// <summary>
        ///     Loads in the password for a login connection from the cache or by asking the user.
        /// </summary>
        public void LoadParameters()
        {
            // Only login auth with an empty password consults the cache or prompts. Every other
            // case keeps the values read from config.
            if (checkPasswords)
            {
                // ToLower makes the comparison case-insensitive, so "Login" and "LOGIN" both
                // qualify.
                if (authtype != null && authtype.ToLower() == "login")
                {
                    if (String.IsNullOrEmpty(password))
                    {
                        // A cache hit supplies the password without showing the dialog.
                        SQLServerConnection cachedCon = GetCachedConnection(server, database, username);
                        if (cachedCon == null)
                        {
                            // The dialog may also change server, database and username, so the
                            // cache entry uses the values the user confirmed.
                            bool ok = QueryForCredentials();
                            if (ok)
                            {
                                AddConnectionToCache(server, database, username, password);
                            }
                            else
                            {
                                // Nothing is cached on cancel or incomplete input. After OK with a
                                // blank field, the fields already hold the dialog's values.
                                return;
                            }
                        }
                        else
                        {
                            password = cachedCon.Password;
                        }
                    }
                }
            }
        }

        private SQLServerConnection GetCachedConnection(String server, String database, String username)
        {
            SQLServerConnectionsCache cache = SQLServerConnectionsCache.Instance;
            return cache.Get(server, database, username);
        }

        private void AddConnectionToCache(String server, String database, String username, String password)
        {
            SQLServerConnectionsCache cache = SQLServerConnectionsCache.Instance;
            var c = new SQLServerConnection(server, database, username);
            c.Password = password;
            cache.Add(c);
        }

        /// <summary>
        /// Shows a modal dialog prefilled with the current values. Returns true only for OK with
        /// all four fields non-empty.
        /// </summary>
        private bool QueryForCredentials()
        {
            var view = new SQLServerConnectionLogin();
            bool okToConnect = false;

            view.Server = server;
            view.Database = database;
            view.Username = username;
            view.Password = password;

            view.ShowDialog();

            if (view.DialogResult == DialogResult.OK)
            {
                server = view.Server;
                database = view.Database;
                username = view.Username;
                password = view.Password;

                okToConnect = (!String.IsNullOrEmpty(server) && !String.IsNullOrEmpty(database) &&
                               !String.IsNullOrEmpty(username) && !String.IsNullOrEmpty(password));
            }
            // A form shown with ShowDialog is not disposed on close, so it is disposed here after
            // its values are read.
            view.Dispose();

            return okToConnect;
        }
    }
}
