/*
 * Stores one activation in the licencia table. Find looks up an existing row and remembers its
 * ID_LICENCIA, and Save then picks between updating that row and inserting a new one. The caller
 * fills the public properties between Find and Save. Each command opens the shared DatabaseAccess,
 * runs, and closes it again.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;

namespace BrateLio.Database
{
    class LicenseAccess
    {
        readonly DatabaseAccess m_dataBase;
        /// <summary>
        /// Row id found by Find; -1 means no row is known, so Save inserts.
        /// </summary>
        private int m_id = -1;

        public LicenseAccess(DatabaseAccess database)
        {
            m_dataBase = database;
        }

        public DateTime? ExpirationDate { get; set; }
        public string ProductName { get; set; }

        public string ProductVersion { get; set; }

        public string Code { get; set; }

        public string ClientName { get; set; }

        public string Mail { get; set; }

        internal void Save()
        {
            // Insert does not set m_id, so calling Save twice on an instance that never found a
            // row inserts twice.
            if (m_id == -1)
            {
                Insert();
                return;
            }
            Update();
        }

        private void Update()
        {
            var command = m_dataBase.CreateCommand();
            // Besides the fields, the row gets this machine's name and the database's current time
            // as its last access.
            command.CommandText = "UPDATE licencia SET NOMBRE_PC = @machineName, CADENA_LICENCIA = @code, "+
                                  " CLIENTE = @client, CORREO = @mail, FECHA_EXPIRACION = @expiration,"+
                                  " APP = @appName, VERSION = @appVersion, ULTIMO_ACCESO = SYSDATE() WHERE ID_LICENCIA = "+m_id;
            m_dataBase.Open();
            m_dataBase.AddParameter(command, "@machineName", Environment.MachineName);
            m_dataBase.AddParameter(command, "@code", Code);
            m_dataBase.AddParameter(command, "@client", ClientName);
            m_dataBase.AddParameter(command, "@mail", Mail);
            // A license without an expiration date is stored with a null expiration.
            m_dataBase.AddParameter(command, "@expiration", (ExpirationDate.HasValue) ? ExpirationDate : null);
            m_dataBase.AddParameter(command, "@appName", ProductName);
            m_dataBase.AddParameter(command, "@appVersion", ProductVersion);

            command.ExecuteNonQuery();
            m_dataBase.Close();
        }

        private void Insert()
        {
            var command = m_dataBase.CreateCommand();
            // A new row starts with INTENTO set to 1 and CANTIDAD set to 0.
            command.CommandText = "insert into licencia (NOMBRE_PC, CADENA_LICENCIA,  CLIENTE, CORREO, FECHA_EXPIRACION, APP, VERSION, INTENTO, CANTIDAD, ULTIMO_ACCESO) " +
                                  "values(@machineName, @code, @client, @mail, @expiration, @appName, @appVersion, @accessCount, @quantity, SYSDATE());";
            m_dataBase.Open();
            m_dataBase.AddParameter(command, "@machineName", Environment.MachineName);
            m_dataBase.AddParameter(command, "@code", Code);
            m_dataBase.AddParameter(command, "@client", ClientName);
            m_dataBase.AddParameter(command, "@mail", Mail);
            m_dataBase.AddParameter(command, "@expiration", (ExpirationDate.HasValue) ? ExpirationDate : null);
            m_dataBase.AddParameter(command, "@appName", ProductName);
            m_dataBase.AddParameter(command, "@appVersion", ProductVersion);
            m_dataBase.AddParameter(command, "@accessCount", 1);
            m_dataBase.AddParameter(command, "@quantity", 0);

            command.ExecuteNonQuery();
            m_dataBase.Close();
        }

        /// <summary>
        /// Each dictionary key becomes a column name joined with "and", and each value is bound as
        /// a numbered parameter. Returns true and records the row id when a row matches; otherwise
        /// m_id keeps its old value.
        /// </summary>
        public bool Find(StringDictionary fields)
        {
            bool found = false;
            var command = m_dataBase.CreateCommand();
            command.CommandText = "select * from licencia where ";
            var index = 0;
            foreach (DictionaryEntry field in fields)
            {
                // Both loops walk the same dictionary in the same order, so @field{n} in the text
                // and the n-th bound value line up.
                command.CommandText += string.Format("{0}=@field{1} and ", field.Key, index);
                index++;
            }
            // Cuts the trailing " and " (5 characters); with two keys the text becomes "select *
            // from licencia where k0=@field0 and k1=@field1;".
            command.CommandText = command.CommandText.Substring(0, command.CommandText.Length - 5) + ";";

            m_dataBase.Open();
            index = 0;
            foreach (DictionaryEntry field in fields)
            {
                m_dataBase.AddParameter(command, "@field" + index, field.Value);
                index++;
            }
            // Only the first matching row is read.
            var reader = command.ExecuteReader(CommandBehavior.SingleRow);
            if (reader.Read())
            {
                m_id = Convert.ToInt32(reader["ID_LICENCIA"]);
                found = true;
            }
            m_dataBase.Close();
            return found;
        }
    }
}
