using System;
using System.Security.Cryptography;
using System.Text;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    /// <summary>
    /// AES with a key derived (SHA-256) from Globals.EncryptionKey. Each value gets a random IV,
    /// which is kept in front of the cipher text; the result is Base64. Text that was not made
    /// here with the same key fails to decrypt with an exception.
    /// </summary>
    public class SecurityProvider : ISecurityProvider
    {
        private readonly Globals _globals;

        public SecurityProvider(Globals globals)
        {
            _globals = globals;
        }

        public Action OnFailedDecryption { get; set; }

        public string EncryptKey(string plainText)
        {
            using var aes = CreateAes();
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
            var result = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(result, 0);
            cipher.CopyTo(result, aes.IV.Length);
            return Convert.ToBase64String(result);
        }

        public string DecryptKey(string encryptedText)
        {
            var data = Convert.FromBase64String(encryptedText);
            using var aes = CreateAes();
            var ivLength = aes.BlockSize / 8;
            var plain = aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength));
            return Encoding.UTF8.GetString(plain);
        }

        private Aes CreateAes()
        {
            if (string.IsNullOrEmpty(_globals.EncryptionKey))
                throw new InvalidOperationException("No encryption key is set (Globals.EncryptionKey).");
            var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(_globals.EncryptionKey));
            return aes;
        }
    }
}
