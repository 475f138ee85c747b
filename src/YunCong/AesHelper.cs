/*
 * Encrypts and decrypts text with AES and hashes to uppercase hexadecimal MD5. Func_AES128EnCode
 * and Func_AES128DeCode are a matched pair: they use CBC with the key bytes reused as IV and no
 * padding mode. Encryption therefore zero-fills the last block, and decryption hands those zeros
 * back. AESEncryptString and AESDecryptString are a separate pair that uses the default Rijndael
 * padding and an IV cut from a fixed string. The two pairs are not interchangeable.
 */
using System;

using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
namespace FaceDetect.YunCong
{
    /// <summary>
    /// AES对称加密
    /// </summary>
    public class AesHelper
    {

        /// <summary>
        /// AES的加密算法
        /// </summary>
        /// <param name="content"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] Func_AES128EnCode(string content, string key)
        {
            // These bytes become both key and IV, and the IV must be exactly 16 bytes, so only a
            // key whose UTF-8 form is 16 bytes long works.
            byte[] keyArray = Encoding.UTF8.GetBytes(key);
            byte[] contentArray = Encoding.UTF8.GetBytes(content);

            var rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.CBC;
            rDel.Padding = PaddingMode.None;
            rDel.IV = keyArray;
            int blockSize = 16;
            int len = contentArray.Length;

            // Rounds the length up to a whole 16-byte block. For 20 bytes, 20 % 16 = 4, so 12 are
            // added to make 32, and the new array leaves those 12 bytes zero. Content that is
            // already block-aligned gets no extra block.
            if (len % blockSize != 0)
            {
                len += blockSize - (len % blockSize);  //(128 位 16 字节 AES 块大小)       
            }
            byte[] data = new byte[len];
            Array.Copy(contentArray, data, contentArray.Length);

            var cTransform = rDel.CreateEncryptor();
            var resultArray = cTransform.TransformFinalBlock(data, 0, len);
            var result = Convert.ToBase64String(resultArray, 0, resultArray.Length);
            // Returns the UTF-8 bytes of the Base64 text, not the raw ciphertext;
            // Func_AES128DeCode expects that Base64 text back as a string.
            return Encoding.UTF8.GetBytes(result);
        }

        /// <summary>
        /// AES的解密算法
        /// </summary>
        /// <param name="content"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] Func_AES128DeCode(string content, string key)
        {
           
            // content must decode to a whole number of 16-byte blocks, since with padding None
            // TransformFinalBlock rejects a partial block.
            byte[] contentArray = Convert.FromBase64String(content);
            byte[] keyArray = Encoding.UTF8.GetBytes(key);
            var rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.CBC;
            rDel.Padding = PaddingMode.None;
            rDel.IV = keyArray;
            var cTransform = rDel.CreateDecryptor();
            var resultArray = cTransform.TransformFinalBlock(contentArray, 0, contentArray.Length);

            // Any zero bytes added during encryption are still at the end and must be stripped by
            // the caller, for example by trimming '\0' after decoding as UTF-8.
            return resultArray;
        }

        public static string AESEncryptString(string plainText, string EncryptKey)
        {
            // Only the IV comes from this string. The key actually used is EncryptKey, whose UTF-8
            // bytes must be 16, 24 or 32 long.
            string Key = "YOUR_AES_KEY_PLACEHOLDER00000000";
            // Substring(8, 16) takes the 16 characters starting at index 8, matching the 16-byte
            // block, so the fixed string needs at least 24 characters.
            string IV = Key.Substring(8, 16);
            string ret = string.Empty;
            try
            {

                // Rijndael.Create defaults to CBC with PKCS7 padding, so the output is always
                // whole blocks, and aligned input gains a full extra block.
                var encryptor = System.Security.Cryptography.Rijndael.Create();

                byte[] inputByteArray = Encoding.UTF8.GetBytes(plainText);

                encryptor.Key = Encoding.UTF8.GetBytes(EncryptKey);

                encryptor.IV = Encoding.UTF8.GetBytes(IV);

                byte[] resultArray = null;

                MemoryStream ms = new MemoryStream();

                var encryptStream = new CryptoStream(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write);

                encryptStream.Write(inputByteArray, 0, inputByteArray.Length);

                // FlushFinalBlock writes the padded last block; reading ms before this call would
                // miss it.
                encryptStream.FlushFinalBlock();

                resultArray = ms.ToArray();

                encryptStream.Close();

                ms.Close();



                ret = Convert.ToBase64String(resultArray);

            }

            catch (Exception ex)
            {

                throw ex;

            }

            return ret;
        }


        public static string AESDecryptString(string showText, string EncryptKey)
        {

            string Key = "YOUR_AES_KEY_PLACEHOLDER00000000";

            string IV = Key.Substring(8, 16);

            string ret = string.Empty;

            try
            {
                byte[] inputByteArray = Convert.FromBase64String(showText);

                var encryptor = System.Security.Cryptography.Rijndael.Create();

                encryptor.Key = Encoding.UTF8.GetBytes(EncryptKey);

                encryptor.IV = Encoding.UTF8.GetBytes(IV);

                // The buffer is sized to the ciphertext, which PKCS7 makes longer than the
                // plaintext, so its unused tail stays zero until the Replace below.
                byte[] resultArray = new byte[inputByteArray.Length];

                MemoryStream ms = new MemoryStream(inputByteArray);

                var encryptStream = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Read);

                encryptStream.Read(resultArray,0, resultArray.Length);
                encryptStream.Close();

                ms.Close();


                ret = Encoding.UTF8.GetString(resultArray);

            }

            catch (Exception ex)
            {

                throw ex;

            }

            // Removing every NUL character also removes any that were part of the original text.
            return ret.Replace("\0", "");
        }

        /// <summary>
        /// MD5哈希算法
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static string ConvertToMD5(byte[] result)
        {
            MD5 hash = new MD5CryptoServiceProvider();

            byte[] resultMd5 = hash.ComputeHash(result);
            // Gives 32 uppercase hex characters; for example, bytes 0x0A 0xFF become "0A-FF" from
            // BitConverter and then "0AFF".
            return BitConverter.ToString(resultMd5).Replace("-", "");
        }

        /// <summary>
        /// Hashes the ASCII bytes of input, so every non-ASCII character is hashed as '?'. The
        /// uppercase hex result matches ConvertToMD5 applied to those same bytes.
        /// </summary>
        public static string CreateMD5Hash(string input)
        {
            // Create a new instance of the MD5CryptoServiceProvider object.
            MD5 md5Hasher = MD5.Create();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("X2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
    }
}
