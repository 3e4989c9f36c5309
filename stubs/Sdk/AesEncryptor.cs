// Stand-in for the AvoEx AesEncryptor plug-in: real AES (CBC) with this project's own fixed key, base64 text out.
using System;
using System.Security.Cryptography;
using System.Text;

namespace AvoEx
{
    public static class AesEncryptor
    {
        static readonly byte[] key = Encoding.ASCII.GetBytes("StandInSaveKey#7Q2mV9xL4pR8tW1zK");
        static readonly byte[] iv = Encoding.ASCII.GetBytes("StandInIV#5nB3cJ");

        public static string Encrypt(string text)
        {
            using (var aes = Aes.Create()) { aes.Key = key; return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv)); }
        }

        public static string DecryptString(string text)
        {
            using (var aes = Aes.Create()) { aes.Key = key; return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), iv)); }
        }
    }
}
