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
            // UTF-16 gives an even byte count; the protected memory call also requires a length
            // that is a multiple of 16 bytes.
            byte[] planData = Encoding.Unicode.GetBytes(str);

            // Protects in place; the bytes are only recoverable inside the same process.
            ProtectedMemory.Protect(planData, MemoryProtectionScope.SameProcess);

            string res = Convert.ToBase64String(planData);

            return res;
        }

        //文字列の復号化
        static public string DecryptString(string str)
        {
            byte[] cipherData = Convert.FromBase64String(str);

            // Throws on invalid Base64, and the same length rule applies here.
            ProtectedMemory.Unprotect(cipherData, MemoryProtectionScope.SameProcess);

            string res =  Encoding.Unicode.GetString(cipherData);

            return res;
        }

    }
}
