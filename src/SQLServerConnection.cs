/*
 * Holds the server, database, user name and password for a SQL Server connection, and defines
 * equality over server, database and user name only. Each setter of those three fields rebuilds a
 * cached key string joined by underscores, and GetHashCode hashes that string, so instances built
 * or set with the same three values hash alike. The password is kept but takes no part in
 * comparison.
 */
using System;

namespace DORVODOR.CoreLib
{
    /// <summary>
    /// Simple wrapper around connection parameters to an SQLServer database.
    /// </summary>
    public class SQLServerConnection
    {
        private string server;
        private string db;
        private string username;
        private string pw;
        private string hashingstring;

        /// <summary>
        /// Starts with an empty hashing string, so GetHashCode works before any property is set.
        /// </summary>
        public SQLServerConnection()
        {
            hashingstring = "";
        }
        public SQLServerConnection(String server, String db, String username)
        {
            this.server = server;
            this.db = db;
            this.username = username;
            hashingstring = MakeHashingString();
        }

        public String Server
        {
            get
            {
                return server;
            }
            set
            {
                server = value;
                hashingstring = MakeHashingString();
            }
        }
        public String Database
        {
            get
            {
                return db;
            }
            set
            {
                db = value;
                hashingstring = MakeHashingString();
            }
        }
        public String Username
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
                hashingstring = MakeHashingString();
            }
        }

        public String Password
        {
            get
            {
                return pw;
            }
            set
            {
                // The password is not part of the hashing string or of equality, so changing it
                // never alters how the object compares or hashes.
                pw = value;
            }
        }

        private String MakeHashingString()
        {
            // For example, server "db1", database "Sales" and user "app" give "db1_Sales_app"; a
            // null part contributes an empty string.
            return server + "_" + db + "_" + username;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            SQLServerConnection derived = obj as SQLServerConnection;
            if (derived == null)
            {
                return false;
            }
            // The == operator compares strings ordinally and case-sensitively, so "Sales" and
            // "sales" make two connections unequal.
            return this.server == derived.server
                && this.db == derived.db
                && this.username == derived.username;
        }
        public bool Equals(SQLServerConnection connect)
        {
            if (connect == null)
            {
                return false;
            }
            return this.server == connect.server
                && this.db == connect.db
                && this.username == connect.username;
        }
        public override int GetHashCode()
        {
            return this.hashingstring.GetHashCode();
        }
    }
}
