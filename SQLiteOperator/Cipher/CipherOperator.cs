/*
 * Encrypts and decrypts strings with Rijndael at a 128-bit key and block size. Key and IV both
 * come from PBKDF2 over a password and salt, so the same pair always gives the same key and IV.
 * Encryption writes text through a CryptoStream into memory, and decryption reads it back through
 * the reverse chain. Both public methods build their cipher with the shared private factory, so
 * any ciphertext can be read back with the same password and salt.
 */
namespace SQLiteOperator.Cipher
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public class CipherOperator
    {
        public static byte[] EncryptStringToBytes(string plainText, string password, string salt)
        {
            // Empty strings raise ArgumentNullException just like null, so empty input is refused
            // rather than encrypted.
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }
            if (password == null || password.Length <= 0)
            {
                throw new ArgumentNullException("password");
            }
            if (salt == null || salt.Length <= 0)
            {
                throw new ArgumentNullException("salt");
            }

            byte[] encryption;

            using (RijndaelManaged cipher = CreateRijndaelManaged(password, salt))
            {
                // The key and IV passed here are the derived values the factory placed on the
                // cipher.
                ICryptoTransform encryptor = cipher.CreateEncryptor(cipher.Key, cipher.IV);

                using (MemoryStream dataStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(dataStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter textStreamWriter = new StreamWriter(cryptoStream))
                        {
                            textStreamWriter.Write(plainText);
                        }
                        // This is read only after the writer's using block closes, because
                        // disposing the writer closes the CryptoStream, which writes the final
                        // padded block; reading earlier would drop it.
                        encryption = dataStream.ToArray();
                    }
                }
            }

            return encryption;
        }

        public static string DecryptStringFromBytes(byte[] cipherText, string password, string salt)
        {
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException("cipherText");
            }
            if (password == null || password.Length <= 0)
            {
                throw new ArgumentNullException("password");
            }
            if (salt == null || salt.Length <= 0)
            {
                throw new ArgumentNullException("salt");
            }

            string decrypt = null;

            using (RijndaelManaged cipher = CreateRijndaelManaged(password, salt))
            {
                // A wrong password or salt derives a different key, so the final block's padding
                // check usually fails and reading throws instead of returning text.
                ICryptoTransform decryptor = cipher.CreateDecryptor(cipher.Key, cipher.IV);

                using (MemoryStream dataStream = new MemoryStream(cipherText))
                {
                    using (CryptoStream cryptoStream = new CryptoStream(dataStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader textStreamReader = new StreamReader(cryptoStream))
                        {
                            decrypt = textStreamReader.ReadToEnd();
                        }
                    }
                }
            }

            return decrypt;
        }

        /// <summary>
        /// Key and IV are taken in turn from one PBKDF2 stream of 1000 iterations: the first 16
        /// bytes (128 / 8) become the key and the next 16 the IV. Swapping the two GetBytes calls
        /// or changing the iteration count would change both values and make existing ciphertext
        /// unreadable.
        /// </summary>
        private static RijndaelManaged CreateRijndaelManaged(string password, string salt)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(salt);
            Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, bytes, 1000);

            RijndaelManaged cipher = new RijndaelManaged();
            // The sizes are set before Key and IV are assigned, because the GetBytes lengths are
            // computed from them.
            cipher.KeySize = 128;
            cipher.BlockSize = 128;
            cipher.Key = deriveBytes.GetBytes(cipher.KeySize / 8);
            cipher.IV = deriveBytes.GetBytes(cipher.BlockSize / 8);

            return cipher;
        }
    }
}
