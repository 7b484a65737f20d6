/*
 * Turns a license file into a validated License object. Read gets the key string through
 * LicenseHelper and splits it on ';' into code, month count, product name and version; extra
 * tokens are ignored. Every failure, including read errors and bad numbers, surfaces as
 * InvalidLicenseException. ClientName and Mail are not part of the key and are filled in by the
 * caller.
 */
using System;
using BrateLio.Exceptions;
using Utility;

namespace BrateLio
{
    class License
    {
        public static License Read(string fileName)
        {
            string key;
            try
            {
                key = LicenseHelper.LeerKey(fileName);
            }
            catch (Exception e)
            {
                throw new InvalidLicenseException(e);
            }

            return CreateFromKey(key);
        }

        private static License CreateFromKey(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new InvalidLicenseException();
            }
            var tokens = key.Split(';');
            // Fewer than four tokens, for example "abc;12;name", is rejected.
            if (tokens.Length < 4)
            {
                throw new InvalidLicenseException();
            }
            var license = new License
                {
                    Code = tokens[0],
                    ExpirationDate = CalculateExpirationDate(tokens[1]),
                    ProductName = tokens[2],
                    ProductVersion = tokens[3]
                };
            ValidateLicense(license);
            return license;
        }

        /// <summary>
        /// The month count runs from the moment the file is read: "12" gives now plus twelve
        /// months, "0" gives null (no expiration) and a non-number throws.
        /// </summary>
        private static DateTime? CalculateExpirationDate(string month)
        {
            try
            {
                var monthValue = Convert.ToInt32(month);
                if (monthValue == 0)
                {
                    return null;
                }
                return DateTime.Now.AddMonths(monthValue);
            }
            catch (Exception e)
            {
                throw new InvalidLicenseException(e);
            }
        }

        private static void ValidateLicense(License license)
        {
            // The product name must equal this one constant, ignoring case.
            if (!license.ProductName.Equals("WELVOVEX POS Mobile", StringComparison.InvariantCultureIgnoreCase))
            {
                throw new InvalidLicenseException();
            }

            if (LicenseHelper.VerifyCode(license.Code) != 1)
            {
                throw new InvalidLicenseException();
            }

            // Only the major version is checked: "1.4" passes, while "2.0" and "10" fail.
            if (license.ProductVersion.Split('.')[0] != "1")
            {
                throw new InvalidLicenseException();
            }
        }

        /// <summary>
        /// Private so a License is only created through Read.
        /// </summary>
        private License()
        {}

        public string Code { get; private set; }
        public DateTime? ExpirationDate { get; set; }
        public string ProductName { get; private set; }
        public string ProductVersion { get; private set; }
        public string ClientName { get; set; }
        public string Mail { get; set; }
    }
}
