using System;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// Encrypts values kept on the client, such as tokens and ids, and reverses it.
    /// </summary>
    public interface ISecurityProvider
    {
        /// <summary>
        /// Called by whoever finds a stored value that cannot be decrypted.
        /// </summary>
        Action OnFailedDecryption { get; set; }
        string EncryptKey(string plainText);
        string DecryptKey(string encryptedText);
    }
}
