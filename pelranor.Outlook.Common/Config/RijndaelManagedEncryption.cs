/*
 * Encrypts a setting's text, as UTF-8, with Rijndael under a caller-given key and IV and returns
 * the raw cipher bytes. Decryption takes those bytes as Base64 text, so a caller has to encode
 * between the two. Each call builds and disposes its own cipher object, and nothing is kept
 * between calls.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace pelranor.Outlook.Common.Config
{
    /// <summary>
    /// Rijndael with the given key and IV; the value is UTF-8 text, the ciphertext travels as Base64.
    /// </summary>
    public class RijndaelManagedEncryption : ISymmetricEncryption
    {
        public byte[] EncryptSettingValue(byte[] key, string value, byte[] iv)
        {
            // The key must be 16, 24 or 32 bytes and the IV 16 bytes, the default block size, or
            // these setters throw a CryptographicException.
            using (var rijndael = new RijndaelManaged { Key = key, IV = iv })
            using (var encryptor = rijndael.CreateEncryptor())
            {
                var plain = Encoding.UTF8.GetBytes(value);
                return encryptor.TransformFinalBlock(plain, 0, plain.Length);
            }
        }

        public string DecryptedSettingValue(byte[] key, string value, byte[] iv)
        {
            using (var rijndael = new RijndaelManaged { Key = key, IV = iv })
            using (var decryptor = rijndael.CreateDecryptor())
            {
                var cipher = Convert.FromBase64String(value);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        public byte[] GenerateIV()
        {
            using (var rijndael = new RijndaelManaged())
            {
                rijndael.GenerateIV();
                return rijndael.IV;
            }
        }
    }
}
