/*
 * Sends face checks to an HTTPS service as signed multipart POST requests and turns the JSON reply
 * into a success flag, an integer score and an error message. CheckFace sends a name and ID number
 * with one image, and CompareFace sends two images with no text fields. Both build their fields
 * and pass them to PostUrl. PostUrl sets process-wide ServicePointManager options, writes the
 * multipart body by hand and adds an Authorization header from GetSignTest. That header is an
 * HMAC-SHA256 over a fresh timestamp, a nonce and the key, so every request is signed anew.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

namespace FaceDetect.ShangTang
{
    public class STPoliceCheck
    {
        /// <summary>
        /// Returns true only when the reply's code is "1000"; scores is then verification_score
        /// times 100, truncated toward zero, so 0.8765 gives 87. Any other code copies message into
        /// errMsg and returns false. A null parse result returns false and leaves errMsg unchanged.
        /// Exceptions from PostUrl are not caught here.
        /// </summary>
        public bool CheckFace(
            string id,
            string name,
            string picBase64,
            ref int scores,
            ref string errMsg
            )
        {
            bool result = false;

            NameValueCollection collection = new NameValueCollection()
            {
                {"name", name },
                {"idnumber",id },
            };
            NameValueCollection collection2 = new NameValueCollection()
            {
                {"image_file" ,picBase64},
            };
            // The image is sent as a file part; PostUrl decodes the Base64 text back to bytes.
            string resultJson = PostUrl(FaceConfig.ShangHttpAddress, collection, collection2);
            JObject jobj = (JObject)JsonConvert.DeserializeObject(resultJson);
            if (jobj != null)
            {
                // code is compared as text, so a JSON number 1000 and the string "1000" both count
                // as success.
                if (jobj["code"].ToString() != "1000")
                {
                    errMsg = jobj["message"].ToString();
                    return result;
                }
                else
                {
                    string scores2 = jobj["verification_score"].ToString();
                    double db = 0;
                    // TryParse uses the current culture's number format; if the text does not
                    // parse, db stays 0 and the check still succeeds with a score of 0.
                    double.TryParse(scores2, out db);
                    scores = (int)(db * 100);
                    result = true;
                }
            }
            return result;
        }

        #region 比较人脸

        /// <summary>
        /// 比较人脸
        /// </summary>
        public bool CompareFace(
            string strImageA,
            string strImageB,
            ref int scores,
            ref string errMsg
            )
        {
            // The reply is handled the same way as in CheckFace: code "1000" means success, and
            // verification_score is scaled by 100 and truncated into scores.
            bool result = false;

            // The text collection is empty, so PostUrl writes only the two file parts; both image
            // strings must be valid Base64.
            NameValueCollection collection = new NameValueCollection();
            NameValueCollection collection2 = new NameValueCollection()
            {
                { "first_image_file" ,strImageA},
                { "second_image_file" ,strImageB},
            };

            string resultJson = PostUrl(FaceConfig.ShangHttpCompareAddress, collection, collection2);
            JObject jobj = (JObject)JsonConvert.DeserializeObject(resultJson);
            if (jobj != null)
            {
                if (jobj["code"].ToString() != "1000")
                {
                    errMsg = jobj["message"].ToString();
                    return result;
                }
                else
                {
                    string scores2 = jobj["verification_score"].ToString();
                    double db = 0;
                    double.TryParse(scores2, out db);
                    scores = (int)(db * 100);
                    result = true;
                }
            }
            return result;
        }
        #endregion 比较人脸

        /// <summary>
        /// Posts the text fields and the Base64-decoded files as multipart/form-data and returns
        /// the whole response body as a string. Errors while writing the body abort the request and
        /// are rethrown. Errors from GetResponse propagate to the caller.
        /// </summary>
        private string PostUrl(string url, NameValueCollection collection, NameValueCollection collectionFile)
        {
            HttpWebRequest webRequest = null;

            // The certificate callback, the protocol set, revocation checking, the connection
            // limit and Expect100Continue are all ServicePointManager settings, so they apply to
            // every later request in the process, not only this one.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            webRequest = WebRequest.Create(url) as HttpWebRequest;
            webRequest.ProtocolVersion = HttpVersion.Version11;
            ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                | System.Net.SecurityProtocolType.Tls11
                | System.Net.SecurityProtocolType.Tls12;

            webRequest.KeepAlive = false;
            ServicePointManager.CheckCertificateRevocationList = false;
            // 设置最大连接数   
            ServicePointManager.DefaultConnectionLimit = 100;
            // 设置为不使用 Expect 100 Continue
            ServicePointManager.Expect100Continue = false;

            if (FaceConfig.gWebProxy != null)
            {
                webRequest.Proxy = FaceConfig.gWebProxy;
            }
            // The boundary is a run of dashes followed by the current tick count in hex, so calls
            // made at different ticks get different boundaries.
            string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");

            webRequest.Method = "POST";
            webRequest.ContentType = "multipart/form-data; boundary=" + boundary + "; charset=US-ASCII ";
            webRequest.Referer = null;
            webRequest.AllowAutoRedirect = true;

            webRequest.UserAgent = "Apache-HttpClient/4.5.4 (Java/1.7.0_79)";
            webRequest.Accept = "*/*";
            // A new signature is made for every request, so each Authorization header carries its
            // own timestamp and nonce.
            string signature = GetSignTest();
            SetHeaderValue(webRequest.Headers, "Authorization", signature);
            // Every part, including the first, starts with CRLF, two dashes, the boundary and
            // CRLF; the CRLF before the first boundary falls into the multipart preamble.
            byte[] beginBoundary = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
            System.IO.Stream requestStream = webRequest.GetRequestStream();
            try
            {
                // Text parts declare UTF-8 plain text and put the value right after the blank
                // line; the next delimiter's leading CRLF ends the value.
                string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\nContent-Type: text/plain; charset=UTF-8\r\nContent-Transfer-Encoding: 8bit\r\n\r\n{1}";
                //写入文本 
                foreach (string key in collection.Keys)
                {
                    requestStream.Write(beginBoundary, 0, beginBoundary.Length);
                    var formitem = string.Format(formdataTemplate, key, collection[key]);
                    var formitembytes = System.Text.Encoding.UTF8.GetBytes(formitem);
                    requestStream.Write(formitembytes, 0, formitembytes.Length);
                }

                // All file parts use the fixed filename "name" and binary transfer encoding, and
                // raw bytes follow the headers.
                formdataTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"name\"\r\nContent-Type: \"application/octet-stream\"\r\nContent-Transfer-Encoding: binary\r\n\r\n";

                //写入文件 
                foreach (string key in collectionFile.Keys)
                {
                    requestStream.Write(beginBoundary, 0, beginBoundary.Length);
                    var formitem = string.Format(formdataTemplate, key);
                    var formitembytes = System.Text.Encoding.UTF8.GetBytes(formitem);
                    requestStream.Write(formitembytes, 0, formitembytes.Length);
                    // File values are Base64-decoded into raw bytes. A value that is not Base64 throws
                    // FormatException while the request is half written, and the request is aborted.
                    var formitembytes2 = Convert.FromBase64String(collectionFile[key]);
                    requestStream.Write(formitembytes2, 0, formitembytes2.Length);
                }

                //写入最后的结束边界符
                byte[] endBoundary = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
                requestStream.Write(endBoundary, 0, endBoundary.Length);
                // Closing the stream completes the body; it must happen after the end boundary and
                // before GetResponse.
                requestStream.Close();
            }
            catch
            {
                // 写入失败时中止请求，释放请求流与连接
                webRequest.Abort();
                throw;
            }

            // GetResponse throws WebException for error status codes, so the callers parse JSON
            // only from successful replies.
            HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
            Stream stream = webResponse.GetResponseStream();
            string strResult = string.Empty;
            // StreamReader takes the encoding from a byte order mark and otherwise reads UTF-8;
            // disposing it also closes the response stream.
            using (var reader = new StreamReader(stream))
            {
                strResult = reader.ReadToEnd();
            }
            return strResult;
        }

        /// <summary>
        /// Writes the value into the collection's non-public InnerCollection, found by reflection.
        /// If the running framework has no such property, nothing is set and no error is raised, so
        /// the request goes out without the header.
        /// </summary>
        public void SetHeaderValue(WebHeaderCollection header, string name, string value)
        {
            var property = typeof(WebHeaderCollection).GetProperty("InnerCollection",
                               System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (property != null)
            {
                var collection = property.GetValue(header, null) as NameValueCollection;
                collection[name] = value;
            }
        }

        #region 商汤测试
        /// <summary>
        /// Installed as the process-wide validation callback; returning false fails the TLS
        /// handshake, which makes GetRequestStream throw.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None; //仅接受有效证书
        }

        public static string GetTimeStamp(DateTime time)
        {
            var ret = ConvertDateTimeToInt(time);
            return ret.ToString();
        }

        /// <summary>
        /// Ticks count 100 ns, so dividing by 10000 gives milliseconds since the Unix epoch; the
        /// epoch is shifted to local time and compared with a local time. For example, 1.5 s after
        /// the epoch is 15,000,000 ticks, which gives 1500.
        /// </summary>
        public static long ConvertDateTimeToInt(DateTime time)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            long t = (time.Ticks - startTime.Ticks) / 10000; //除10000调整为13位
            return t;
        }

        /// <summary>
        /// A GUID's default text form without its four dashes, which leaves 32 hex characters.
        /// </summary>
        public static string GenerateNonceStr()
        {
            return Guid.NewGuid().ToString().Replace("-", "");
        }

        /// <summary>
        /// 哈希加密通用方法
        /// </summary>
        /// <param name="hashAlgorithm">HashAlgorithm抽象类的一个子类对象，</param>
        /// <param name="input">要进行加密的字符串</param>
        private static string HashEncrypt(HashAlgorithm hashAlgorithm, string input, Encoding encoding)
        {
            // BitConverter.ToString yields pairs such as "A1-B2"; removing the dashes leaves
            // uppercase hex at two characters per byte, which is 64 characters for HMAC-SHA256.
            byte[] source = hashAlgorithm.ComputeHash(encoding.GetBytes(input));
            return BitConverter.ToString(source).Replace("-", "");
        }

        /// <summary>
        ///  HMACSHA256算法加密
        /// </summary>
        public static string HMACSHA256Encrypt(string input, string key, Encoding encoding)
        {
            //“密钥”是用于创建哈希的密钥，作为HMACSHA256抽象类构造函数的字节数组参数                
            //字符串按指定编码转换为字节数组

            return HashEncrypt(new HMACSHA256(encoding.GetBytes(key)), input, encoding);

        }

        /// <summary>
        /// The three values are sorted ordinally, joined with no separator and signed with the
        /// secret as the HMAC key. For example, timestamp "1234567890123", key "K9" and nonce
        /// "ab12…" sort as "1234567890123", "K9", "ab12…", because digits come before uppercase and
        /// uppercase before lowercase.
        /// </summary>
        public static void SignTest(string API_SECRET, string API_KEY, ref string timestamp, ref string nonce, ref string signature)
        {
            timestamp = GetTimeStamp(DateTime.Now);
            nonce = GenerateNonceStr();
            string[] array = new string[3] { timestamp, nonce, API_KEY };
            Array.Sort(array, string.CompareOrdinal);
            string combinedString = array[0] + array[1] + array[2];

            signature = HMACSHA256Encrypt(combinedString, API_SECRET, Encoding.UTF8);
            signature = signature.ToLower();
        }

        /// <summary>
        /// Only the key, timestamp, nonce and signature appear in the header value; the secret is
        /// used solely as the HMAC key.
        /// </summary>
        public string GetSignTest()
        {
            string API_SECRET = FaceConfig.ShangCongAppSecret;
            string API_KEY = FaceConfig.ShangCongAppKey;
            string timestamp = "";
            string nonce = "";
            string signature = "";
            SignTest(API_SECRET, API_KEY, ref timestamp, ref nonce, ref signature);
            return "key=" + API_KEY + ",timestamp=" + timestamp + ",nonce=" + nonce + ",signature=" + signature;
        }
        #endregion 

    }
}
