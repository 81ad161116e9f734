/*
 * Encrypts and decrypts strings with AES, returning and accepting Base64 text. The key is rebuilt
 * on each call from the logged-on user's SID. Each Encrypt call creates a new IV from a fresh GUID
 * and stores it in the registry, and Decrypt reads it back from there. Because only one IV is
 * kept, Decrypt can only read text from the most recent Encrypt call, under the same user.
 */
using GardeNia.Exception;
using GardeNia.Registry;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Diagnostics;

namespace GardeNia
{
    public class Crypto
    {
        static byte[] Salt = { 0, 0, 0, 0, 0, 0, 0, 0 };
        static int Iteration = 385;
        static int KeySize = 32;

        /// <summary>
        /// Folds the SID characters into one 32-bit seed, then stretches its decimal text into a
        /// 32-byte key with PBKDF2 over SHA-1. mult is never changed, so every character
        /// multiplies: for "S15" the seed goes 1*83=83, then *49=4067, then *53=215551, and the
        /// product wraps modulo 2^32 in unchecked arithmetic.
        /// </summary>
        private byte[] GetKey()
        {
            char[] sidArray = Tools.GetLogonUserSID().Replace("-", string.Empty).ToCharArray();

            uint value = 1;
            bool mult = true;

            // Convert each character into an unsigned int (ASCII), either add or multiply and return an integer as the seed.
            foreach (char c in sidArray)
            {
                // Convert.ToByte throws OverflowException for any character above 255.
                byte b = Convert.ToByte(c);
                value = mult ? (value * b) : (value + b);
            }

            return new Rfc2898DeriveBytes(value.ToString(), Salt, Iteration, HashAlgorithmName.SHA1).GetBytes(KeySize);
        }

        public Guid GetRandomIV()
        {
            Trace.WriteLine("[ CRYP ] Renew IV");

            var guid = Guid.NewGuid();

            // Stored as 32 hex digits without dashes; GetIV parses this back, and the GUID's 16
            // bytes match the AES block size.
            Globals.Registry.Set(RegKey.IV, guid.ToString("N"));
            
            return guid;
        }

        private byte[] GetIV()
        {
            return Guid.Parse(Globals.Registry.Get(RegKey.IV)).ToByteArray();
        }

        public string Encrypt(string str)
        {
            Trace.WriteLine("[ CRYP ] Encrypting ...");

            byte[] key = GetKey();
            // Each call replaces the stored IV, so earlier ciphertexts no longer pair with the IV
            // that GetIV returns.
            byte[] iv = GetRandomIV().ToByteArray();

            byte[]? encrypted = null;

            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = key;
                aesAlg.IV = iv;

                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream msEncrypt = new())
                {
                    using (CryptoStream csEncrypt = new(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            //Write all data to the stream.
                            swEncrypt.Write(str);
                        }
                        // Read after the StreamWriter is disposed, which disposes the CryptoStream
                        // and flushes the final padded block into the MemoryStream.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            if (encrypted == null) throw new EncryptionException("Encryption failed : result of encryption is null");

            Trace.WriteLine("[ CRYP ] End Encrypting ...");

            return Convert.ToBase64String(encrypted);
        }

        public string Decrypt(string str)
        {
            Trace.WriteLine("[ CRYP ] Decrypting ...");

            byte[] cipherText = Convert.FromBase64String(str);
            byte[] key = GetKey();
            // A key from another user's SID, or an IV replaced by a later Encrypt call, usually
            // fails the padding check with a CryptographicException.
            byte[] iv = GetIV();

            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = key;
                aesAlg.IV = iv;

                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream msDecrypt = new(cipherText))
                {
                    using (CryptoStream csDecrypt = new(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            var result = srDecrypt.ReadToEnd();
                            Trace.WriteLine("[ CRYP ] End Decrypting ...");
                            return result;
                        }
                    }
                }
            }
        }
    }
}
