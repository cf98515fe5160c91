/*
 * Encrypts a string with DES into Base64 text and reverses it. One static byte array serves as
 * both key and IV, so the two methods round-trip only with each other.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public class UtilCriptografia

    {
    static byte[] bytes = Encoding.ASCII.GetBytes("CHANGEME");
    public static string Criptografe(string originalString)
        {
            // Null or empty input maps to an empty string in both directions, so an empty result
            // cannot tell these cases apart.
            if (String.IsNullOrEmpty(originalString))
            {
                return String.Empty;
            }

            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateEncryptor(bytes, bytes), CryptoStreamMode.Write);
            StreamWriter writer = new StreamWriter(cryptoStream);
            writer.Write(originalString);
            writer.Flush();
            cryptoStream.FlushFinalBlock();
            writer.Flush();
            // GetBuffer can be longer than the written data, so only Length bytes are encoded.
            return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int) memoryStream.Length);
        }


        public static string Descriptografe(string cryptedString)
        {
            if (String.IsNullOrEmpty(cryptedString))
            {
               return string.Empty;
            }          

            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            // Text that is not valid Base64 makes FromBase64String throw, and nothing here catches
            // it.
            MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(cryptedString));
            CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(bytes, bytes), CryptoStreamMode.Read);
            StreamReader reader = new StreamReader(cryptoStream);
            return reader.ReadToEnd();
        }

    }
