using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Threading;

namespace Wellarix.Standard.Util
{
    /// <summary>共通ユーティリティ。</summary>
    public static class Utility
    {
        /// <summary>暗号化キー(クライアントと同じ値)</summary>
        public static string encryptKey = "<ENCRYPT_KEY>";

        /// <summary>ライセンスファイル名</summary>
        public static string FILE_LICENSE = "License.xml";

        /// <summary>文字列をDESで暗号化し、Base64で返す。</summary>
        public static string EncryptString(string str, string key)
        {
            System.Text.Encoding enc = System.Text.Encoding.UTF8;

            byte[] bufIn = enc.GetBytes(str);

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] bufKey = enc.GetBytes(key);

            des.Key = ResizeBytesArray(bufKey, des.Key.Length);
            des.IV = ResizeBytesArray(bufKey, des.IV.Length);

            MemoryStream ms = new MemoryStream();
            ICryptoTransform encryptor = des.CreateEncryptor();
            CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);

            cs.Write(bufIn, 0, bufIn.Length);
            cs.FlushFinalBlock();

            byte[] bufOut = ms.ToArray();

            cs.Close();
            ms.Close();

            return System.Convert.ToBase64String(bufOut);
        }

        /// <summary>EncryptStringで暗号化された文字列を復号する。</summary>
        public static string DecryptString(string str, string key)
        {
            System.Text.Encoding enc = System.Text.Encoding.UTF8;

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] bufKey = enc.GetBytes(key);

            des.Key = ResizeBytesArray(bufKey, des.Key.Length);
            des.IV = ResizeBytesArray(bufKey, des.IV.Length);

            byte[] bufIn = Convert.FromBase64String(str);

            MemoryStream ms = new MemoryStream(bufIn);
            ICryptoTransform decryptor = des.CreateDecryptor();
            CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
            StreamReader reader = new StreamReader(cs, enc);

            string ret = reader.ReadToEnd();

            reader.Close();
            cs.Close();
            ms.Close();

            return ret;
        }

        /// <summary>キーのバイト列を指定長に合わせる(長い分は先頭からXORで折り返す)。</summary>
        private static byte[] ResizeBytesArray(byte[] bytes, int newSize)
        {
            byte[] newBytes = new byte[newSize];
            if (bytes.Length <= newSize)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[i] = bytes[i];
                }
            }
            else
            {
                int pos = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[pos++] ^= bytes[i];
                    if (pos >= newBytes.Length)
                    {
                        pos = 0;
                    }
                }
            }
            return newBytes;
        }

        /// <summary>先頭から指定文字数を切り出し、切り詰めた場合は「…」を付ける。</summary>
        public static string SubstringWithEllipses(string str, int length)
        {
            if (str == null || str.Length <= length)
            {
                return str;
            }
            return str.Substring(0, length) + "…";
        }

        /// <summary>スレッドのカルチャを設定する。</summary>
        /// <param name="culureName">カルチャ名(Accept-Language形式 "ja,en-US;q=0.7" も可、先頭の言語を使う)</param>
        public static void SetCurrentCulture(string culureName)
        {
            string name = (culureName ?? string.Empty).Split(',', ';')[0].Trim();
            if (name.Length == 0)
            {
                return;
            }
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(name);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);
        }

        /// <summary>ライセンスの有効期限チェック。</summary>
        /// <returns>true:有効 false:ライセンスが無い、読めない、または期限切れ</returns>
        public static bool CheckExpiration()
        {
            try
            {
                if (!LicenseManager.ExistsLisence())
                {
                    Global.logger.Error("License file not found.");
                    return false;
                }
                LicenseManager license = new LicenseManager();
                if (license.ExpirationDate != null && DateTime.Now.Date > license.ExpirationDate)
                {
                    Global.logger.Error("License expired: " + license.ExpirationDate);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Global.logger.Error("License can't be read.", ex);
                return false;
            }
        }
    }
}
