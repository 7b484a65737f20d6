/*
 * Writes the activation flag into mobile_config. Save sets status to 1 or 0 on every row of the
 * table, since the update has no WHERE clause.
 */
namespace BrateLio.Database
{
    class MobileConfigAccess
    {
        readonly DatabaseAccess m_dataBase;
        public MobileConfigAccess(DatabaseAccess database)
        {
            m_dataBase = database;
        }

        public bool IsActivated { get; set; }

        internal void Save()
        {
            var command = m_dataBase.CreateCommand();
            command.CommandText = @"UPDATE mobile_config SET status = @status";
            m_dataBase.Open();
            m_dataBase.AddParameter(command, "@status", (IsActivated)?1:0);
            command.ExecuteNonQuery();
            m_dataBase.Close();
        }
    }
}
