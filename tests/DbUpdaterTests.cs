using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests
{
    public class DbUpdaterTests
    {
        /// <summary>
        /// The program is loaded by name so that Programs.Run can invoke its entry point.
        /// </summary>
        private static readonly System.Reflection.Assembly DbUpdater = System.Reflection.Assembly.Load("DbUpdater");
        private readonly string m_dir = Programs.TempDir();

        public DbUpdaterTests()
        {
            Programs.Sql("DROP TABLE IF EXISTS dbup_version, dbup_log; CREATE TABLE dbup_version (v VARCHAR(20));" +
                         "INSERT INTO dbup_version VALUES ('1.1.0.0');" +
                         "CREATE TABLE dbup_log (id INT AUTO_INCREMENT PRIMARY KEY, entry VARCHAR(80));");
            Encrypt("version.dbquery", "<queries><query>SELECT v FROM dbup_version WHERE 0</query><query>SELECT v FROM dbup_version</query></queries>");
        }

        private static string Logged(string version)
        {
            return "<update><version>" + version + "</version><query>INSERT INTO dbup_log (entry) VALUES (CONCAT('" + version +
                   " ', @version, ' ', @language))</query></update>";
        }

        /// <summary>
        /// Encrypts the plain text as the README's openssl command does.
        /// </summary>
        private void Encrypt(string fileName, string text)
        {
            // The plain text is written beside the target and removed afterwards, so the folder
            // holds only the encrypted file.
            var plain = Path.Combine(m_dir, fileName + ".xml");
            File.WriteAllText(plain, text);
            // With -K and -iv given directly, openssl writes no salt header and pads with PKCS7 by
            // default.
            var openssl = Process.Start(new ProcessStartInfo("openssl", "enc -aes-256-cbc " +
                "-K 6a636c686f74656c2d6d6f62696c652d64622d757064617465732d6b65792d31 -iv 6a636c686f74656c2d646275702d6976 " +
                "-in \"" + plain + "\" -out \"" + Path.Combine(m_dir, fileName) + "\"") { UseShellExecute = false });
            // Waiting for openssl ensures the encrypted file is complete before the program reads
            // it.
            openssl.WaitForExit();
            File.Delete(plain);
        }

        [Fact]
        public void AppliesTheUpdatesPastTheCurrentVersionUpToTheTargetInOrder()
        {
            Encrypt("a.dbup", "<updates>" + Logged("1.3.0.0") + Logged("1.0.0.0") + Logged("1.2.0.0") + "</updates>");
            Encrypt("b.dbup", "<updates>" + Logged("1.1.0.0") + Logged("1.3.0.1") + "</updates>");

            Programs.Run(DbUpdater, "-dir", m_dir, "-version", "1.3.0.0", "-lang", "es-MX");

            Assert.Equal(new[] { "1.2.0.0 1.3.0.0 es-MX", "1.3.0.0 1.3.0.0 es-MX" }, Programs.Sql("SELECT entry FROM dbup_log ORDER BY id"));
        }

        [Fact]
        public void AFileThatIsNotXmlStopsTheRunBeforeAnyUpdate()
        {
            Encrypt("a.dbup", "<updates>" + Logged("1.2.0.0") + "</updates>");
            // b.dbup cannot be parsed, and a.dbup's update must not have run, so every file is
            // read before any update is applied.
            Encrypt("b.dbup", "not xml");

            Assert.Throws<XmlException>(() => Programs.Run(DbUpdater, "-dir", m_dir, "-version", "2.0.0.0", "-lang", "es-MX"));
            Assert.Empty(Programs.Sql("SELECT entry FROM dbup_log"));
        }

        [Fact]
        public void ALanguageThatIsNoCultureRunsNoUpdate()
        {
            Encrypt("a.dbup", "<updates>" + Logged("1.2.0.0") + "</updates>");

            // "no culture" is not a culture name, and the run must fail before touching the
            // database.
            Assert.Throws<CultureNotFoundException>(() => Programs.Run(DbUpdater, "-dir", m_dir, "-version", "2.0.0.0", "-lang", "no culture"));
            Assert.Empty(Programs.Sql("SELECT entry FROM dbup_log"));
        }

        [Fact]
        public void AFailingUpdateStopsTheRunWithItsError()
        {
            Encrypt("a.dbup", "<updates>" + Logged("1.2.0.0") + "<update><version>1.2.5.0</version><query>INSERT INTO no_table VALUES (1)</query></update>" + Logged("1.3.0.0") + "</updates>");

            Assert.Throws<MySqlException>(() => Programs.Run(DbUpdater, "-dir", m_dir, "-version", "2.0.0.0", "-lang", "es-MX"));
            Assert.Equal(new[] { "1.2.0.0 2.0.0.0 es-MX" }, Programs.Sql("SELECT entry FROM dbup_log"));
        }

        [Fact]
        public void AFailingVersionQueryRunsNoUpdate()
        {
            // This replaces the version file written by the constructor, so the current version
            // cannot be read at all.
            Encrypt("version.dbquery", "<queries><query>SELECT v FROM no_table</query></queries>");
            Encrypt("a.dbup", "<updates>" + Logged("1.0.0.0") + "</updates>");

            Assert.Throws<MySqlException>(() => Programs.Run(DbUpdater, "-dir", m_dir, "-version", "2.0.0.0", "-lang", "es-MX"));
            Assert.Empty(Programs.Sql("SELECT entry FROM dbup_log"));
        }

        [Fact]
        public void PrintsTheHelpWithoutArguments()
        {
            Assert.Contains("usage: updater.exe <command>", Programs.Run(DbUpdater));
        }
    }
}
