using System.Security.Cryptography;
using System.Text;

namespace BlitzFramework.Helpers
{
    public class KeyHelpers
    {
        /// <summary>
        /// The MD5 hash of the text's UTF-8 bytes, as hex digits.
        /// </summary>
        public static string GetMD5Hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                    hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }
    }
}
