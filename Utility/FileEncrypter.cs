using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Utility
{
    /// <summary>
    /// Reads the update files: AES-256 in CBC mode with PKCS7 padding, under a fixed key and IV.
    /// </summary>
    public class FileEncrypter
    {
        #region Fields

        private const String Key = "jclhotel-mobile-db-updates-key-1";
        private const String IV = "jclhotel-dbup-iv";

        #endregion Fields

        /// <summary>
        /// Decrypts the whole file into output and leaves output at its end.
        /// </summary>
        public void DecryptFile(String fileName, Stream output)
        {
            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(Encoding.ASCII.GetBytes(Key), Encoding.ASCII.GetBytes(IV)))
            using (var input = File.OpenRead(fileName))
            using (var crypto = new CryptoStream(input, decryptor, CryptoStreamMode.Read))
            {
                crypto.CopyTo(output);
            }
        }
    }
}
