/*
 * Captures the *.dbup files directly inside one directory as FileInfo objects when the object is
 * constructed. It then exposes that fixed list for enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace DbUpdater
{
    class VersionFilesProvider : IEnumerable<FileInfo>
    {
        #region Fields

        private readonly List<FileInfo> m_files = new List<FileInfo>();

        #endregion Fields

        public VersionFilesProvider(String directory)
        {
            LoadFilesFrom(directory);
        }

        private void LoadFilesFrom(String directory)
        {
            m_files.Clear();

            // Enumeration order comes from the file system, which is why Update.LoadCollectionFrom
            // sorts by version. A missing directory throws here.
            foreach (var filePath in Directory.EnumerateFiles(directory, "*.dbup"))
            {
                m_files.Add(new FileInfo(filePath));
            }
        }

        #region IEnumerable<FileInfo> Members

        public IEnumerator<FileInfo> GetEnumerator()
        {
            return m_files.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IEnumerable<FileInfo> Members
    }
}
