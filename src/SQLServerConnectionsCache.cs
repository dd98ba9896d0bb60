#region

using System;
using System.Collections.Generic;

#endregion

namespace DORVODOR.CoreLib
{
    /// <summary>
    ///     Cache of SQLServerConnections, for this running application.
    /// </summary>
    public class SQLServerConnectionsCache
    {
        private static readonly object syncLock = new object();

        /// <summary>
        /// Volatile so that the double-checked lock in Instance never hands out a reference before
        /// the constructor's writes are visible.
        /// </summary>
        private static volatile SQLServerConnectionsCache cache;

        /// <summary>
        /// Add, Remove and Contains(con) use SQLServerConnection's own equality, while the string
        /// lookups compare Server, Database and Username instead.
        /// </summary>
        private HashSet<SQLServerConnection> connections;

        /// <summary>
        ///     SQLServerConnectionsCache is a singleton.
        /// </summary>
        /// <value>The instance.</value>
        public static SQLServerConnectionsCache Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops
                // two threads that both saw null from each creating a cache.
                if (cache == null)
                {
                    lock (syncLock)
                    {
                        if (cache == null)
                        {
                            cache = new SQLServerConnectionsCache();
                        }
                    }
                }
                return cache;
            }
        }

        /// <summary>
        ///     Adds the specified connection.
        /// </summary>
        /// <param name="con">The connection.</param>
        /// <returns>bool</returns>
        public bool Add(SQLServerConnection con)
        {
            return connections.Add(con);
        }

        /// <summary>
        ///     Removes the specified connection.
        /// </summary>
        /// <param name="con">The connection.</param>
        /// <returns>bool</returns>
        public bool Remove(SQLServerConnection con)
        {
            return connections.Remove(con);
        }

        /// <summary>
        ///     Removes the specified server.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="database">The database.</param>
        /// <param name="username">The username.</param>
        /// <returns>bool</returns>
        public bool Remove(String server, String database, String username)
        {
            // With no match connOut stays null, so this returns false unless a null entry was
            // added.
            SQLServerConnection connOut = null;
            Contains(server, database, username, out connOut);
            return connections.Remove(connOut);
        }

        /// <summary>
        ///     Gets the specified server.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="database">The database.</param>
        /// <param name="username">The username.</param>
        /// <returns>SQLServerConnection</returns>
        public SQLServerConnection Get(String server, String database, String username)
        {
            // Returns null when no connection matches.
            SQLServerConnection connOut = null;
            Contains(server, database, username, out connOut);
            return connOut;
        }

        /// <summary>
        ///     Determines whether the specified server contains the connection.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="database">The database.</param>
        /// <param name="username">The username.</param>
        /// <returns><c>true</c> if the specified server contains; otherwise, <c>false</c>.</returns>
        public bool Contains(String server, String database, String username)
        {
            SQLServerConnection connOut = null;
            return Contains(server, database, username, out connOut);
        }

        /// <summary>
        /// Linear scan where the first match wins. String == is ordinal and case-sensitive, and a
        /// null field matches only null.
        /// </summary>
        private bool Contains(String server, String database, String username, out SQLServerConnection con)
        {
            bool contains = false;
            con = null;
            foreach (SQLServerConnection c in connections)
            {
                if (c.Server == server &&
                    c.Database == database &&
                    c.Username == username
                )
                {
                    contains = true;
                    con = c;
                    break;
                }
            }

            return contains;
        }

        /// <summary>
        ///     Determines whether the specified host contains the connection.
        /// </summary>
        /// <param name="con">The connection.</param>
        /// <returns><c>true</c> if the specified host contains; otherwise, <c>false</c>.</returns>
        public bool Contains(SQLServerConnection con)
        {
            return connections.Contains(con);
        }

        /// <summary>
        ///     Gets the connections count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get { return connections.Count; }
        }

        /// <summary>
        ///     Prevents a default instance of the SQLServerConnectionsCache class from being created.
        /// </summary>
        private SQLServerConnectionsCache()
        {
            connections = new HashSet<SQLServerConnection>();
        }
    }
}
