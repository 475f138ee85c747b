/*
 * Hashes text with SHA-1 and returns 40 lowercase hex characters. The one-argument overload
 * encodes the text as UTF-8, and the other uses the given encoding. Any failure, such as a null
 * content, is rethrown as a new Exception whose message prefixes the original one.
 */
using System;

using System.Text;
using System.Security.Cryptography;
namespace FaceDetect.YunCong
{
    class Sha1Helper
    {
          public static string SHA1(string content)
          {
              return SHA1(content, Encoding.UTF8);
          }
          public static string SHA1(string content, Encoding encode)
          {
              try
              {
                  SHA1 sha1 = new SHA1CryptoServiceProvider();
                  byte[] bytes_in = encode.GetBytes(content);
                  byte[] bytes_out = sha1.ComputeHash(bytes_in);
                  sha1.Clear();

                  sha1.Dispose();

                  StringBuilder sb = new StringBuilder();
                  foreach (byte b in bytes_out)
                  {
                      // "{0:x2}" writes each byte as two lowercase digits, so 0x0A becomes "0a",
                      // unlike the uppercase MD5 helpers.
                      sb.AppendFormat("{0:x2}", b);
                  }

                  string result = sb.ToString();
                  return result;

              }
              catch (Exception ex)
              {
                  throw new Exception("SHA1加密出错：" + ex.Message);
              }

          }


    }
}
