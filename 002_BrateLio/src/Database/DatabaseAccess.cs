/*
 * Wraps one MySQL connection behind a lazily created shared instance, and hands out LicenseAccess
 * and MobileConfigAccess objects built on that instance. Callers build commands with
 * CreateCommand, attach values through AddParameter, and call Open before running them and Close
 * afterwards.
 */
using System;
using System.Data;
using System.Windows;
using MySql.Data.MySqlClient;

namespace BrateLio.Database
{
    internal class DatabaseAccess
    {
        private static DatabaseAccess s_instance;
        private readonly MySqlConnection m_conn;

        public DatabaseAccess()
        {
            m_conn = new MySqlConnection("server=localhost;port=4444;uid=root;pwd=<password>;database=jclhotel;");
        }

        /// <summary>
        /// Each call builds a new LicenseAccess around the shared Instance, so every one of them
        /// uses the same connection.
        /// </summary>
        internal static LicenseAccess LicenseAccess()
        {
            return new LicenseAccess(Instance);
        }

        internal static MobileConfigAccess MobileConfigAccess()
        {
            return new MobileConfigAccess(Instance);
        }      

        internal IDbCommand CreateCommand()
        {
            return m_conn.CreateCommand();
        }

        /// <summary>
        /// The command is cast to MySqlCommand, so it should come from CreateCommand; a null
        /// command throws ArgumentNullException.
        /// </summary>
        internal void AddParameter(IDbCommand command, string name, object value)
        {
            if (command == null)
            {
                throw new ArgumentNullException();
            }

            ((MySqlCommand)command).Parameters.AddWithValue(name, value);
        }   
     
        internal void Open()
        {
            m_conn.Open();
        }

        internal void Close()
        {
            m_conn.Close();
        }

        /// <summary>
        /// Creates the instance on first read; every later read returns that same object.
        /// </summary>
        public static DatabaseAccess Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new DatabaseAccess();
                }

                return s_instance;
            }
        }        
    }
}
