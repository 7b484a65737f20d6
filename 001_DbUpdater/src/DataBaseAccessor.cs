/*
 * Wraps one MySQL connection and runs single statements on it, either for effect or for one scalar
 * value. Each call opens the connection if it is closed, binds named parameters, runs the command
 * and closes the connection again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;

namespace DbUpdater
{
    class DataBaseAccessor
    {
        #region Fields

        private readonly MySqlConnection m_conn;

        #endregion Fields

        public DataBaseAccessor()
        {
            // The connection is created once here but opened only inside the execute methods.
            m_conn = new MySqlConnection("server=localhost;port=4444;uid=root;pwd=<password>;database=jclhotel;");
        }

        internal void ExcecuteNonQuery(string query, KeyValuePair<string, object>[] parameters)
        {
            var command = m_conn.CreateCommand();
            command.CommandText = query.Trim();

            if (m_conn.State != ConnectionState.Open)
            {
                m_conn.Open();
            }
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    // Each key gets an "@" prefix, so the key "version" binds to @version in the
                    // query text. A null array adds no parameters.
                    command.Parameters.AddWithValue("@" + parameter.Key, parameter.Value);
                }
            }

            try
            {
                command.ExecuteNonQuery();
            }
            finally
            {
                // Closing in finally leaves the connection closed even when the statement fails,
                // so the next call's state check reopens it.
                m_conn.Close();
            }
        }

        internal Object ExcecuteQuery(String query, KeyValuePair<String, Object>[] parameters)
        {
            var command = m_conn.CreateCommand();
            command.CommandText = query.Trim();

            if (m_conn.State != ConnectionState.Open)
            {
                m_conn.Open();
            }
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    command.Parameters.AddWithValue("@" + parameter.Key, parameter.Value);
                }
            }

            // ExecuteScalar returns the first column of the first row, or null when the query
            // returns no rows.
            var output = command.ExecuteScalar();
            m_conn.Close();

            return output;
        }
    }
}
