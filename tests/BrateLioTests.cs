/*
 * Tests BrateLio's key-file reading, its activation against the jclhotel database, its
 * command-line parsing and the activate view model. The activation test reads back the licencia
 * and mobile_config tables through Programs.Sql. No key passes the licence check here, so that
 * test builds its License by reflection through NewLicense instead of reading a key file.
 */
using System;
using System.IO;
using BrateLio;
using BrateLio.Exceptions;
using BrateLio.ViewModels;
using Xunit;

namespace Tests
{
    public class BrateLioTests
    {
        private const string Product = "WELVOVEX POS Mobile";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder and its own
        /// key file path.
        /// </summary>
        private readonly string m_keyFile = Path.Combine(Programs.TempDir(), "key.lic");

        [Theory]
        [InlineData(null)]
        [InlineData("code;12;" + Product)]
        [InlineData("code;twelve;" + Product + ";1.0")]
        [InlineData("code;12;Other product;1.0")]
        [InlineData("code;12;" + Product + ";1.0")]
        public void ReadRefusesAnInvalidKey(string key)
        {
            // The null row writes no file, so Read gets a path that does not exist. Every row,
            // from that missing file to a well-formed key, must end in the same exception with the
            // same message.
            if (key != null)
            {
                File.WriteAllText(m_keyFile, key);
            }

            var e = Assert.Throws<InvalidLicenseException>(() => License.Read(m_keyFile));
            Assert.Equal("El archivo de llave no es valido, descarguelo nuevamente", e.Message);
        }

        /// <summary>
        /// No key passes the licence check here, so the test builds the License that Read would.
        /// </summary>
        private static License NewLicense(string code, DateTime? expiration, string version, string client, string mail)
        {
            // The true argument lets Activator reach a constructor that is not public. Code,
            // ProductName and ProductVersion are then set by reflection, while the other three
            // properties are assigned directly.
            var license = (License)Activator.CreateInstance(typeof(License), true);
            typeof(License).GetProperty("Code").SetValue(license, code);
            typeof(License).GetProperty("ProductName").SetValue(license, Product);
            typeof(License).GetProperty("ProductVersion").SetValue(license, version);
            license.ExpirationDate = expiration;
            license.ClientName = client;
            license.Mail = mail;
            return license;
        }

        [Fact]
        public void ActivateInsertsTheLicenceThenUpdatesItAndSetsTheMobileFlag()
        {
            // Every status is reset to 0 first, so the final DISTINCT check can only pass if
            // Activate sets each mobile_config row to 1.
            Programs.Sql("DELETE FROM licencia; UPDATE mobile_config SET status = 0");
            // CONCAT_WS joins the columns with '|' because Sql returns only the first column of
            // each row; IFNULL turns a NULL expiration into 'never'.
            const string row = "SELECT CONCAT_WS('|', ID_LICENCIA, CADENA_LICENCIA, CLIENTE, CORREO, APP, VERSION, " +
                               "IFNULL(FECHA_EXPIRACION, 'never'), INTENTO, CANTIDAD) FROM licencia";

            new ProductActivator().Activate(NewLicense("c1", new DateTime(2027, 3, 1), "1.0", "Client", "client@example.com"));
            // The id is read after the first activation, so the second check can show that the
            // same single row was updated rather than a new one added.
            var id = Programs.Sql("SELECT ID_LICENCIA FROM licencia")[0];
            Assert.Equal(new[] { id + "|c1|Client|client@example.com|" + Product + "|1.0|2027-03-01 00:00:00|1|0" }, Programs.Sql(row));

            // With a null expiration the row keeps its id, takes the new code, client, mail and
            // version, and shows 'never'; INTENTO stays 1 and CANTIDAD stays 0.
            new ProductActivator().Activate(NewLicense("c2", null, "1.1", "Other", "other@example.com"));
            Assert.Equal(new[] { id + "|c2|Other|other@example.com|" + Product + "|1.1|never|1|0" }, Programs.Sql(row));
            Assert.Equal(new[] { "1" }, Programs.Sql("SELECT DISTINCT status FROM mobile_config"));
        }

        [Fact]
        public void CommandLineHelperTakesTheValueAfterEachFlag()
        {
            // The flags can come in any order; each property takes the argument that follows its
            // flag.
            var helper = new CommandLineHelper(new[] { "-mail", "m", "-license", "f", "-client", "c" });
            Assert.Equal(new[] { "f", "c", "m" }, new[] { helper.LicenseFilename, helper.ClientName, helper.Mail });

            // A flag at the very end, with no value after it, leaves its property null instead of
            // throwing.
            helper = new CommandLineHelper(new[] { "-license", "f", "-mail" });
            Assert.Equal("f", helper.LicenseFilename);
            Assert.Null(helper.Mail);
        }

        [Fact]
        public void ABadKeyFileLeavesActivateDisabled()
        {
            File.WriteAllText(m_keyFile, "not a key");
            var model = new ActivateViewModel { ClientName = "Client", Mail = "client@example.com" };

            // Setting FileName alone validates the file: "not a key" gives Invalid, and activation
            // stays off even though client and mail are filled.
            model.FileName = m_keyFile;

            Assert.Equal("Invalid", model.IsValidLicense);
            Assert.False(model.CanActivate);
            Assert.False(model.Activate.CanExecute(null));
        }
    }
}
