/*
 * Holds one versioned SQL statement. It builds the full update list by decrypting each file into
 * memory and reading its update elements, then sorts all entries from all files by ascending
 * version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Utility;

namespace DbUpdater
{
    class Update
    {
        #region Public properties

        public String Query { get; private set; }
        public Version Version { get; private set; }

        #endregion Public properties

        public static IEnumerable<Update> LoadCollectionFrom(IEnumerable<FileInfo> files, FileEncrypter encrypter)
        {
            var collection = new List<Update>();

            foreach (var file in files)
            {
                using (var output = new MemoryStream())
                {
                    encrypter.DecryptFile(file.FullName, output);
                    // The buffer is rewound after decryption so the XML is parsed from its first
                    // byte.
                    output.Seek(0, SeekOrigin.Begin);

                    var updates = XElement.Load(output, LoadOptions.None);
                    foreach (var update in updates.Elements("update"))
                    {
                        collection.Add(new Update
                        {
                            Version = new Version(update.Element("version").Value.Trim()),
                            Query = update.Element("query").Value.Trim()
                        });
                    }
                }
            }

            return collection.OrderBy(u => u.Version);
        }
    }
}
