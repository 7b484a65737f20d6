/*
 * Applies the sorted updates one by one through the accessor. Updates the database already has are
 * skipped, and the loop stops at the first update above the target version. Each query receives
 * version and language parameters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DbUpdater
{
    class UpdatesExecutor
    {
        private Version m_targetVersion;
        private CultureInfo m_language;
        private IEnumerable<Update> m_updates;
        private readonly CurrentVersionProvider m_versionProvider;
        private readonly DataBaseAccessor m_databaseAccessor;

        public UpdatesExecutor(CurrentVersionProvider currentVersionProvider, DataBaseAccessor databaseAccessor)
        {
            m_versionProvider = currentVersionProvider;
            m_databaseAccessor = databaseAccessor;
        }

        internal void ExcecuteUpdates(IEnumerable<Update> updates, String targetVersion, String language)
        {
            // Both strings are parsed before the loop, so a bad version or an unknown culture name
            // throws before any statement runs.
            m_targetVersion = new Version(targetVersion);
            m_language = CultureInfo.GetCultureInfo(language);
            m_updates = updates;

            foreach (Update update in m_updates)
            {
                if (update.Version > m_targetVersion) break;
                if (CurrentVersion >= update.Version) continue;

                // The query gets the requested target version and language strings as @version and
                // @language, not the update's own version.
                var parameters = new KeyValuePair<String, Object>[] 
                {
                    new KeyValuePair<string,object>("version", targetVersion),
                    new KeyValuePair<string,object>("language", language)
                };

                m_databaseAccessor.ExcecuteNonQuery(update.Query, parameters);
            }
        }
        
        private Version CurrentVersion
        {
            get { return m_versionProvider.CurrentVersion; }
        }
    }
}
