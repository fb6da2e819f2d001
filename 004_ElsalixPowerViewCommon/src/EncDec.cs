using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Rijndael helpers. The password overloads all derive the key and IV the same way, so data
    /// written by an Encrypt overload can be read only by the matching Decrypt overload with the
    /// same password.
    /// </summary>
    public class EncDec
    {
        #region General Encrypt

        /// <summary>
        /// Encrypt the given data.
        /// </summary>
        /// <param name="clearData">The data to be encrypted.</param>
        /// <param name="Key">Key to be used for encryption.</param>
        /// <param name="IV">IV to be used for encryption.</param>
        public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Rijndael alg = Rijndael.Create();
                alg.Key = Key;
                alg.IV = IV;

                using (CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    // With the default PKCS7 padding the final block is written only when the
                    // CryptoStream is disposed. That is why ms is read after the inner using block
                    // ends.
                    cs.Write(clearData, 0, clearData.Length);
                }
                // ToArray still works after the CryptoStream has closed ms. Example: 4 input bytes
                // give one 16-byte block.
                return ms.ToArray();
            }
        }
        #endregion

        #region String Encrypt/Decrypt
        /// <summary>
        /// Every password overload goes through this salt. Changing it makes all existing
        /// ciphertext unreadable.
        /// </summary>
        private static PasswordDeriveBytes GetPasswordDeriveBytes(string password)
        {
            return new PasswordDeriveBytes(password, new byte[] {
                0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06,
                0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c });
        }

        /// <summary>
        /// Encrypt a string using a password.
        /// </summary>
        /// <param name="clearText">String to be encrypted.</param>
        /// <param name="password">Password.</param>
        public static string Encrypt(string clearText, string password)
        {
            // UTF-16 gives two bytes per char, and Decrypt must decode with the same encoding.
            // Example: "ab" becomes 4 bytes, then one 16-byte block, then 24 Base64 chars.
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
            PasswordDeriveBytes pdb = GetPasswordDeriveBytes(password);
            byte[] encryptedData = EncDec.Encrypt(clearBytes,
                pdb.GetBytes(32), pdb.GetBytes(16));
            return Convert.ToBase64String(encryptedData);
        }
        #endregion

        #region Byte Array Encrypt
        /// <summary>
        /// Encrypt a byte array using a password.
        /// </summary>
        /// <param name="clearData">Byte data to be encrypted.</param>
        /// <param name="password">Password.</param>
        public static byte[] Encrypt(byte[] clearData, string password)
        {
            PasswordDeriveBytes pdb = GetPasswordDeriveBytes(password);
            return Encrypt(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
        }
        #endregion

        #region File Encrypt
        /// <summary>
        /// Encrypt a file using a password.
        /// </summary>
        /// <param name="fileIn">Name and path of the file to be encrypted.</param>
        /// <param name="fileOut">Name and path of the encrypted file.</param>
        /// <param name="Password">Password.</param>
        public static void Encrypt(string fileIn, string fileOut, string Password)
        {
            using (FileStream fsIn = new FileStream(fileIn, FileMode.Open, FileAccess.Read))
            {
                using (FileStream fsOut = new FileStream(fileOut, FileMode.Create, FileAccess.Write))
                {
                    PasswordDeriveBytes pdb = GetPasswordDeriveBytes(Password);
                    Rijndael alg = Rijndael.Create();
                    alg.Key = pdb.GetBytes(32);
                    alg.IV = pdb.GetBytes(16);
                    using (CryptoStream cs = new CryptoStream(fsOut, alg.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        int data;
                        int bufferSize = 4096;
                        byte[] b = new byte[bufferSize];
                        do
                        {
                            // The last Read returns 0, and writing 0 bytes changes nothing before
                            // the loop ends. An empty input file still produces one padding block.
                            data = fsIn.Read(b, 0, bufferSize);
                            cs.Write(b, 0, data);
                        } while (data != 0);
                    }
                }
            }
        }
        #endregion

        #region General Decrypt
        /// <summary>
        /// Decrypt the given data.
        /// </summary>
        /// <param name="cipherData">The data to be decrypted.</param>
        /// <param name="Key">Key to be used for decryption.</param>
        /// <param name="IV">IV to be used for decryption.</param>
        public static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Rijndael alg = Rijndael.Create();
                alg.Key = Key;
                alg.IV = IV;

                // Decryption also writes through the stream. A wrong key or altered data usually
                // throws CryptographicException when the padding is checked on dispose.
                using (CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(cipherData, 0, cipherData.Length);
                }
                return ms.ToArray();
            }
        }
        #endregion

        #region String Decrypt
        /// <summary>
        /// Decrypt a string using a password.
        /// </summary>
        /// <param name="cipherText">String to be decrypted.</param>
        /// <param name="Password">Password.</param>
        public static string Decrypt(string cipherText, string Password)
        {
            // Throws FormatException if cipherText is not valid Base64.
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            PasswordDeriveBytes pdb = GetPasswordDeriveBytes(Password);
            byte[] decryptedData = EncDec.Decrypt(cipherBytes,
                pdb.GetBytes(32), pdb.GetBytes(16));
            return Encoding.Unicode.GetString(decryptedData);
        }
        #endregion

        #region Byte Array Decrypt
        /// <summary>
        /// Decrypt a byte array using a password.
        /// </summary>
        /// <param name="cipherData">Byte data to be decrypted.</param>
        /// <param name="Password">Password.</param>
        public static byte[] Decrypt(byte[] cipherData, string Password)
        {
            PasswordDeriveBytes pdb = GetPasswordDeriveBytes(Password);
            return Decrypt(cipherData, pdb.GetBytes(32), pdb.GetBytes(16));
        }
        #endregion

        #region File Decrypt
        /// <summary>
        /// Decrypt a file using a password.
        /// </summary>
        /// <param name="fileIn">Name and path of the file to be decrypted.</param>
        /// <param name="fileOut">Name and path of the decrypted file.</param>
        /// <param name="Password">Password.</param>
        public static void Decrypt(string fileIn, string fileOut, string Password)
        {
            using (FileStream fsIn = new FileStream(fileIn, FileMode.Open, FileAccess.Read))
            {
                // FileMode.Create truncates any existing fileOut. If decryption fails, the file
                // may hold partial output.
                using (FileStream fsOut = new FileStream(fileOut, FileMode.Create, FileAccess.Write))
                {
                    PasswordDeriveBytes pdb = GetPasswordDeriveBytes(Password);
                    Rijndael alg = Rijndael.Create();
                    alg.Key = pdb.GetBytes(32);
                    alg.IV = pdb.GetBytes(16);
                    using (CryptoStream cs = new CryptoStream(fsOut, alg.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        int data;
                        int bufferSize = 4096;
                        byte[] b = new byte[bufferSize];
                        do
                        {
                            data = fsIn.Read(b, 0, bufferSize);
                            cs.Write(b, 0, data);
                        } while (data != 0);
                    }
                }
            }
        }
        #endregion
    }
}
