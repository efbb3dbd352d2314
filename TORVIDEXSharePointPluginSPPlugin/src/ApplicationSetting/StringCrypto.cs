/*
 * Provides SHA-256 hex hashing and reversible string encryption whose key is tied to the current
 * machine and user. Each encrypt or decrypt call hashes the first non-empty network adapter
 * address together with the user name. It stretches that with PBKDF2 into a Rijndael key and IV,
 * then converts between UTF-8 text and Base64 ciphertext. Because this derivation is
 * deterministic, text encrypted here decrypts only where the same adapter address and user name
 * are found. Both methods log failures and return an empty string instead of throwing.
 */
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using TORVIDEX.SharePointPlugin.SPAccessLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting
{
    /// <summary>
    /// 文字列の暗号化
    /// </summary>
    internal class StringCrypto
    {
        /// <summary>
        /// パスワード
        /// PCのMACアドレスとユーザ名からハッシュ値を求めて設定してください
        /// 他のPCでは複合できなくなります
        /// </summary>
        private static string Password
        {
            // Recomputed on every access: if the first adapter that reports an address changes,
            // strings encrypted earlier no longer decrypt, and DecryptString returns empty.
            get { return GetHashCodeSHA256(GetMacAdress() + System.Environment.UserName); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private StringCrypto()
        {
        }

        /// <summary>
        /// ネットワークのMACアドレスを取得する
        /// </summary>
        /// <returns>MACアドレス</returns>
        private static String GetMacAdress()
        {
            // Adapters are taken in the order GetAllNetworkInterfaces returns them, and any whose
            // physical address prints as an empty string is skipped. ToString yields hex digits
            // without separators.
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                string retVal = nic.GetPhysicalAddress().ToString();
                if (retVal != string.Empty)
                {
                    return retVal;
                }
            }
            // With no adapter address at all, the password is based on the user name alone.
            return string.Empty;
        }

        /// <summary>
        /// パスワードから共有キーと初期化ベクタを生成する
        /// </summary>
        /// <param name="password">基になるパスワード</param>
        /// <param name="keySize">共有キーのサイズ（ビット）</param>
        /// <param name="key">作成された共有キー</param>
        /// <param name="blockSize">初期化ベクタのサイズ（ビット）</param>
        /// <param name="iv">作成された初期化ベクタ</param>
        private static void GenerateKeyFromPassword(string password, int keySize,
            out byte[] key, int blockSize, out byte[] iv)
        {
            //パスワードから共有キーと初期化ベクタを作成する
            //saltを決める　8バイト以上required
            byte[] salt = Encoding.UTF8.GetBytes("SALT_PLACEHOLDER");
            //Rfc2898DeriveBytesクラスを使用し、パスワードと塩からキーを取得
            Rfc2898DeriveBytes deriveBytes =
                new Rfc2898DeriveBytes(password, salt);
            //反復回数を指定する
            deriveBytes.IterationCount = 1000;

            //共有キーと初期化ベクタを生成する
            key = deriveBytes.GetBytes(keySize / 8);
            // Key and IV are consecutive slices of the same PBKDF2 output. With the
            // RijndaelManaged defaults of a 256-bit key and 128-bit block, the first 32 bytes
            // become the key and the next 16 the IV. The fixed salt and the 1000 iterations make
            // the same password always give the same pair.
            iv = deriveBytes.GetBytes(blockSize / 8);
        }

        /// <summary>
        /// 文字列のSHA256ハッシュ値を16進文字列で取得する
        /// </summary>
        /// <param name="input">ハッシュ化する文字列</param>
        /// <returns>ハッシュ値</returns>
        public static String GetHashCodeSHA256(string input)
        {
            byte[] inputBytes = Encoding.UTF8.GetBytes(input);
            byte[] hash = System.Security.Cryptography.SHA256.Create().ComputeHash(inputBytes);

            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                // "x2" writes each byte as two lowercase hex digits (10 becomes "0a"), so the
                // 32-byte hash becomes a 64-character string.
                sb.Append(b.ToString("x2"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// 文字列を暗号化する
        /// </summary>
        /// <param name="sourceString">暗号化する文字列</param>
        /// <returns>暗号化された文字列</returns>
        public static string EncryptString(string sourceString)
        {
            // Any exception, including ArgumentNullException from UTF8.GetBytes on a null
            // sourceString, is logged and turned into an empty-string result.
            try
            {
                //RijndaelManagedオブジェクトを作成
                RijndaelManaged myRijndael = new RijndaelManaged();

                //パスワードから共有キーと初期化ベクタを作成
                byte[] key, iv;
                // RijndaelManaged defaults to CBC mode with PKCS7 padding, so a 5-byte UTF-8
                // string pads to one 16-byte block and gives 24 Base64 characters.
                GenerateKeyFromPassword(
                    Password, myRijndael.KeySize, out key, myRijndael.BlockSize, out iv);
                myRijndael.Key = key;
                myRijndael.IV = iv;

                //文字列をByte型配列に変換する
                byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(sourceString);
                //対称暗号化オブジェクトの作成
                using (ICryptoTransform encryptor = myRijndael.CreateEncryptor())
                {
                    //Byte型配列を暗号化する
                    byte[] encBytes = encryptor.TransformFinalBlock(
                        strBytes, 0, strBytes.Length);

                    //Byte型配列を文字列に変換して返す
                    return System.Convert.ToBase64String(encBytes);
                }
            }
            catch (Exception ex)
            {
                SPWriteLog.Instance.Error(ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// 暗号化された文字列を復号化する
        /// </summary>
        /// <param name="sourceString">暗号化された文字列</param>
        /// <returns>復号化された文字列</returns>
        public static string DecryptString(string sourceString)
        {
            // Null or empty input returns empty without any decryption attempt.
            if (!string.IsNullOrEmpty(sourceString))
            {
                try
                {
                    //RijndaelManagedオブジェクトを作成
                    RijndaelManaged myRijndael = new RijndaelManaged();

                    //パスワードから共有キーと初期化ベクタを作成
                    byte[] key, iv;
                    GenerateKeyFromPassword(
                        Password, myRijndael.KeySize, out key, myRijndael.BlockSize, out iv);
                    myRijndael.Key = key;
                    myRijndael.IV = iv;

                    //文字列をByte型配列に戻す
                    byte[] strBytes = System.Convert.FromBase64String(sourceString);
                    //対称暗号化オブジェクトの作成
                    using (ICryptoTransform decryptor = myRijndael.CreateDecryptor())
                    {
                        //Byte型配列を復号化する
                        byte[] decBytes = decryptor.TransformFinalBlock(
                            strBytes, 0, strBytes.Length);

                        //Byte型配列を文字列に戻して返す
                        return System.Text.Encoding.UTF8.GetString(decBytes);
                    }
                }
                catch (Exception ex)
                {
                    // Invalid Base64, or ciphertext made with a different machine's or user's key
                    // (which typically fails the padding check), is logged and yields an empty
                    // string.
                    SPWriteLog.Instance.Error(ex);
                }
            }

            return string.Empty;
        }
    }

}
