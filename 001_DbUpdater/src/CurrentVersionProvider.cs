/*
 * Finds the database's installed version by decrypting a query file kept in the update directory
 * and running its queries against the database. The first non-null scalar result is parsed as a
 * Version. The result is computed on first access and then cached, so later reads do not query the
 * database again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using Utility;

namespace DbUpdater
{
    class CurrentVersionProvider
    {
        #region Fields
        private String m_fileName = @"version.dbquery";
        private Version m_currentVersion;
        private DataBaseAccessor m_databaseAccessor;
        private String m_fullFileName;
        #endregion Fields

        public CurrentVersionProvider(DataBaseAccessor databaseAccessor, String directory)
        {
            m_databaseAccessor = databaseAccessor;
            m_fullFileName = Path.Combine(directory, m_fileName);
        }

        private Version LoadCurrentVersion()
        {
            try
            {
                using (var output = new MemoryStream())
                {
                    var encrypter = new FileEncrypter();
                    encrypter.DecryptFile(m_fullFileName, output);

                    // The decrypter leaves the stream positioned at its end, so it is rewound
                    // before XElement.Load reads from the start.
                    output.Seek(0, SeekOrigin.Begin);

                    var queries = XElement.Load(output, LoadOptions.None);
                    // Queries are tried in document order, and the first non-null result wins. A
                    // result that is not in x.x.x.x form makes the Version constructor throw.
                    foreach (var query in queries.Elements("query"))
                    {
                        var result = m_databaseAccessor.ExcecuteQuery(query.Value.Trim(), null);
                        if (result != null)
                        {
                            return new Version(result.ToString().Trim());
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are logged through Trace and rethrown, so a missing or undecryptable
                // version file stops the whole run.
                Trace.TraceError(ex.Message);
                throw;
            }

            return new Version("0.0.0.0");
        }

        #region Public properties

        public Version CurrentVersion
        {
            // The version is not refreshed after updates run, so each comparison uses the value
            // read before the first update. If loading throws, the field stays null and the next
            // access tries again.
            get { return m_currentVersion ?? (m_currentVersion = this.LoadCurrentVersion()); }
        }

        #endregion Public properties
    }
}
