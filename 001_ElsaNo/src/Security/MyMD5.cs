/*
 * Hashes strings and byte arrays with MD5 and renders the digest as lower-case hex. Encrypt
 * appends the salt to the text, encodes the result as UTF-16 and hashes it through the private
 * string overload. MD5_Byte returns the raw 16-byte digest, and MD5ToHexString(byte[]) returns 32
 * hex characters.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace ElsaNo.Security
{
    /// <summary>
    /// 将含有密码的字符串图形编码为 MD5
    /// </summary>
    public class MyMD5
    {
        #region 私有方法
        /// <summary>
        /// 获取一个随机字符串 32位HEX
        /// </summary>
        /// <returns></returns>
        private static string GetSalt()
        {
            // Draws 32 random bytes and returns the MD5 hex of them, so the salt is 32 characters
            // long.
            RandomNumberGenerator r = new RNGCryptoServiceProvider();
            byte[] saltBytes = new byte[32];
            r.GetBytes(saltBytes);
            return MD5ToHexString(saltBytes);
        }
        #endregion
        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="strPassword">待加密的字符串</param>
        /// <param name="salt">约定码</param>
        /// <returns>加密后字符串</returns>
        public static string Encrypt(string strPassword,string salt)
        {
            // Null text or salt is treated as empty, so Encrypt(null) and Encrypt("") give the
            // same hash.
            if (strPassword == null) strPassword = "";
            if (salt == null) salt = "";
            return MD5ToHexString(strPassword+salt);
        }
        public static string Encrypt(string strPassword)
        {
            return MyMD5.Encrypt(strPassword, null);
        }
        /// <summary>
        /// 使用 MD5 计算指定 Byte 数组的哈希值
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] MD5_Byte(byte[] data)
        {
            // MD5 always yields a 16-byte digest, whatever the input length.
            MD5 md5 = new MD5CryptoServiceProvider();
            return md5.ComputeHash(data);
        }
        /// <summary>
        /// 使用 MD5 计算指定 Byte 数组的哈希值
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string MD5ToHexString(byte[] data)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] output = md5.ComputeHash(data);
            string result = "";
            string temp = "";

            for (int i = 0; i < output.Length; i++)
            {
                // Convert.ToString(b, 16) gives one or two lower-case digits, so 10 gives "a",
                // which is padded here to "0a". Each byte then contributes exactly two characters.
                temp = Convert.ToString(output[i], 16);
                if (temp.Length != 2)
                {
                    switch (temp.Length)
                    {
                        case 0:
                            temp = "00";
                            break;
                        case 1:
                            temp = "0" + temp;
                            break;
                        default:
                            temp = temp.Substring(0, 2);
                            break;
                    }
                }
                result += temp;
            }
            return result; //返回密文字符
        }
        /// <summary>
        /// 使用 MD5 计算指定字符串的哈希值
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        private static string MD5ToHexString(string strText)
        {
            // Encoding.Unicode is UTF-16 little-endian, two bytes per character, so the digest
            // differs from one taken over the same text in UTF-8.
            byte[] bytSource = Encoding.Unicode.GetBytes(strText);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] bytOut = md5.ComputeHash(bytSource); //back byte
            string strRet = "";
            for (int i = 0; i < bytOut.Length; i++)
            {
                strRet = strRet + System.Convert.ToString(bytOut[i], 16);
            }
            return strRet; //返回密文字符
        }
    }
}
