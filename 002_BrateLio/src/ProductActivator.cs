/*
 * Records a validated license in the database and marks the product as activated. The licencia row
 * is looked up by product name and then updated or inserted, after which mobile_config is set to
 * activated. Database errors are not caught here and reach the caller.
 */
using System;
using System.Collections.Specialized;
using BrateLio.Database;

namespace BrateLio
{
    class ProductActivator
    {
        public void Activate(License license)
        {
            if (license == null)
            {
                throw new ArgumentNullException();
            }

            var activationAccess = DatabaseAccess.LicenseAccess();
            // The result is ignored; Find's side effect of remembering a matching row id is what
            // makes Save update rather than insert.
            activationAccess.Find(new StringDictionary { { "APP", license.ProductName } });
            activationAccess.Code = license.Code;
            activationAccess.ProductName = license.ProductName;
            activationAccess.ProductVersion = license.ProductVersion;
            activationAccess.ExpirationDate = license.ExpirationDate;
            activationAccess.ClientName = license.ClientName;
            activationAccess.Mail = license.Mail;
            activationAccess.Save();

            var mobileConfg = DatabaseAccess.MobileConfigAccess();
            mobileConfg.IsActivated = true;
            mobileConfg.Save();
        }
    }
}
