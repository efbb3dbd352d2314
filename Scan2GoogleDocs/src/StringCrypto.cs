using System;
using System.Security.Cryptography;
using System.Text;

namespace Scan2GoogleDocs
{
    // 文字列暗号化インターフェース
    public class StringCrypto
    {
        // 文字列の暗号化
        static public string EncryptString(string str)
        {
            byte[] plainData = Encoding.Unicode.GetBytes(str);

            // Protected for the current user, so a later process of the same user reads it back.
            byte[] cipherData = ProtectedData.Protect(plainData, null, DataProtectionScope.CurrentUser);

            return Convert.ToBase64String(cipherData);
        }

        //文字列の復号化
        static public string DecryptString(string str)
        {
            byte[] cipherData = Convert.FromBase64String(str);

            // Throws on invalid Base64 or data protected for another user.
            byte[] plainData = ProtectedData.Unprotect(cipherData, null, DataProtectionScope.CurrentUser);

            return Encoding.Unicode.GetString(plainData);
        }

    }
}
