using System;
using System.Security.Cryptography;
using System.Text;

namespace DralaLix.Droid
{
    public class cifrado
    {
        /// <summary>
        /// SHA-256 of the UTF-8 bytes of the text, as 64 lower-case hexadecimal characters.
        /// </summary>
        public string sha256_hash(string strValorIN)
        {
            StringBuilder sbHash = new StringBuilder();

            using (SHA256 hash = SHA256.Create())
            {
                byte[] result = hash.ComputeHash(Encoding.UTF8.GetBytes(strValorIN));

                foreach (byte b in result)
                {
                    sbHash.Append(b.ToString("x2"));
                }
            }

            return sbHash.ToString();
        }
    }
}
