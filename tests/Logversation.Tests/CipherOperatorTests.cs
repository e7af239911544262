/*
 * Checks CipherOperator's string encryption with a password and a salt. It covers a round trip
 * with the same password and salt, the rejection of empty input, and the check that another
 * password does not give the plain text back.
 */
namespace Logversation.Tests
{
    using System;
    using System.Security.Cryptography;
    using SQLiteOperator.Cipher;
    using Xunit;

    public class CipherOperatorTests
    {
        [Fact]
        public void EncryptedTextDecryptsWithTheSamePasswordAndSalt()
        {
            byte[] cipherText = CipherOperator.EncryptStringToBytes("636000000000000000,120", "password", "salt of the test");

            Assert.Equal("636000000000000000,120", CipherOperator.DecryptStringFromBytes(cipherText, "password", "salt of the test"));
        }

        [Fact]
        public void EmptyArgumentIsRejected()
        {
            // An empty string and an empty byte array are both expected to throw
            // ArgumentNullException, not ArgumentException.
            Assert.Throws<ArgumentNullException>(() => CipherOperator.EncryptStringToBytes("", "password", "salt of the test"));
            Assert.Throws<ArgumentNullException>(() => CipherOperator.DecryptStringFromBytes(new byte[0], "password", "salt of the test"));
        }

        [Fact]
        public void WrongPasswordDoesNotGiveTheTextBack()
        {
            byte[] cipherText = CipherOperator.EncryptStringToBytes("636000000000000000,120", "password", "salt of the test");
            // Starting at null means a decryption that throws still leaves a value that differs
            // from the plain text.
            string decrypted = null;
            try
            {
                decrypted = CipherOperator.DecryptStringFromBytes(cipherText, "other password", "salt of the test");
            }
            catch (CryptographicException)
            {
            }

            Assert.NotEqual("636000000000000000,120", decrypted);
        }
    }
}
