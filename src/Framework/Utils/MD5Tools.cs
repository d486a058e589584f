/*
 * Returns the MD5 digest of a string's UTF-8 bytes as lowercase hex.
 */
using System.Security.Cryptography;
using System.Text;

namespace Framework.Utils
{
    public class MD5Tools
    {
        public static string Md5Func(string source)
        {
            //创建MD5 128bit object (byte size 16)
            MD5CryptoServiceProvider objMD5 = new MD5CryptoServiceProvider();
            byte[] cryBuffer = Encoding.UTF8.GetBytes(source);
            // 开始进行MD5加密
            byte[] md5Buffer = objMD5.ComputeHash(cryBuffer, 0, cryBuffer.Length);
            objMD5.Clear();
            string hashStr = string.Empty;
            for (int i = 0; i < md5Buffer.Length; i++)
            {// byte转换32位16进制字符串
                // Each byte becomes two hex digits, with a leading zero for values below 16, so 10
                // gives "0a"; the 16 bytes give 32 characters.
                hashStr += System.Convert.ToString(md5Buffer[i], 16).PadLeft(2, '0');
            }
            return hashStr.PadLeft(32, '0');

        }

    }
}
