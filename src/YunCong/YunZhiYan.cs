/*
 * Sends HTTP POST requests and reads the JSON result of a face comparison. Both post methods build
 * an HttpWebRequest with a 60 second timeout and the global proxy from FaceConfig when one is set.
 * They return true with the response text in strResult, or false with the exception text in
 * strError. That text is then meant for CompareFaceResult, which turns it into an integer score.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FaceDetect.YunCong
{
    class YunZhiYan
    {
        /// <summary>
        /// GetResponse throws a WebException for an HTTP error status, so such a reply lands in the
        /// catch block and returns false. strResult is left unchanged in that case.
        /// </summary>
        public static bool PostHttpsRequest(string url, NameValueCollection parameters, ref string strResult, ref string strError, NameValueCollection headers = null)
        {
            bool bResult = false;
            WebResponse myResponse = null;

            try
            {
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.ProtocolVersion = HttpVersion.Version10;

                // A new cookie container per call keeps cookies set during redirects for this
                // request only.
                request.CookieContainer = new CookieContainer();
                request.AllowAutoRedirect = true;
                request.Timeout = 60000;

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Referer = url;
                if (headers != null)
                {
                    request.Headers.Add(headers);
                }

                if (FaceConfig.gWebProxy != null)
                {
                    request.Proxy = FaceConfig.gWebProxy;
                }

                //以键值Key="Value"&Key2="Value2"的形式传递参数
                if (parameters!=null && parameters.Count>0)
                {
                    // When parameters is null or empty, no body is written and the POST goes out
                    // without one.
                    String strParam = "";

                    foreach (string strKey in parameters.Keys)
                    {
                        strParam += "&" + strKey + "=" + HttpUtility.UrlEncode(parameters[strKey],Encoding.UTF8);
                    }

                    // The body must be fully written and the stream closed before GetResponse is
                    // called.
                    using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
                    {
                        string strSend = strParam.TrimStart('&');
                        writer.Write(strSend);
                        writer.Close();
                    }
                }

                myResponse = request.GetResponse();
                Stream stream = myResponse.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                strResult = sr.ReadToEnd();
                myResponse.Close();

                bResult = true;
            }
            catch (System.Exception ex)
            {
                strError = ex.ToString();

                if (myResponse != null)
                {
                    myResponse.Close();
                    myResponse = null;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Same flow as PostHttpsRequest, except that the JSON string is written as the body
        /// exactly as given. The body is written even when that string is empty.
        /// </summary>
        public static bool PostHttpsRequestJson(string url, string parameters, ref string strResult,ref string strError)
        {
            bool bResult = false;
            WebResponse myResponse = null;

            try
            {
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.ProtocolVersion = HttpVersion.Version10;

                request.CookieContainer = new CookieContainer();
                request.AllowAutoRedirect = true;
                request.Timeout = 60000;

                request.Method = "POST";
                request.ContentType = "application/json";
                request.Referer = url;

                if (FaceConfig.gWebProxy != null)
                {
                    request.Proxy = FaceConfig.gWebProxy;
                }

                using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
                {
                    writer.Write(parameters);
                    writer.Close();
                }

                myResponse = request.GetResponse();
                Stream stream = myResponse.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                strResult = sr.ReadToEnd();
                myResponse.Close();

                bResult = true;
            }
            catch (System.Exception ex)
            {
                strError = ex.ToString();

                if (myResponse != null)
                {
                    myResponse.Close();
                    myResponse = null;
                }
            }

            return bResult;
        }

        /// <summary>
        /// strInfo must be a JSON object with "result" and "info" keys, plus "score" and "seq" when
        /// result is "0". Any other result copies info into strError and returns false.
        /// </summary>
        public static bool CompareFaceResult(string strInfo, ref int iScore, ref string strError)
        {
            bool bResult = false;
            JObject obj = (JObject)JsonConvert.DeserializeObject(strInfo);

            // An empty input parses to null, so the method returns false and leaves strError
            // unchanged.
            if (obj == null)
            {
                return bResult;
            }

            string strRes = obj["result"].ToString();
            string strInfor = obj["info"].ToString();

            if (strRes != "0")
            {
                strError = strInfor;
            }
            else
            {
                string strScore = obj["score"].ToString();
                string strSeq = obj["seq"].ToString();

                double douScore = 0;
                // The parse uses the current culture. If it fails, douScore stays 0, yet the
                // method still returns true.
                double.TryParse(strScore,out douScore);
                //比对分数
                iScore = (int)(douScore * 100);

                bResult = true;
            }

            return bResult;
        }
    }
}
