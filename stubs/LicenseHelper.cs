// Stand-in for the licence issuer's helper, whose check is not held in this project. It reads the
// key file, and it refuses every code: no key passes License.ValidateLicense here.
using System.IO;

namespace Utility
{
    public static class LicenseHelper
    {
        /// <summary>
        /// Returns the key file's text; a missing file throws.
        /// </summary>
        public static string LeerKey(string fileName)
        {
            return File.ReadAllText(fileName);
        }

        /// <summary>
        /// Returns 1 for a valid code; this stand-in has no valid code and returns 0.
        /// </summary>
        public static int VerifyCode(string code)
        {
            return 0;
        }
    }
}
