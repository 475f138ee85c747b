/*
 * Wraps the boolean-returning YunZhiYan POST helpers as calls that return the reply text. PostUrl
 * sends form parameters with extra headers, and DoPost_Json sends a JSON string. When a helper
 * reports false, its error text is thrown as a plain Exception, which callers such as
 * YingYanHelper.Post catch and copy into errMsg.
 */
using System;
using System.Collections.Specialized;

namespace FaceDetect.YunCong
{
    /// <summary>
    /// HTTP 请求：表单与 JSON 两种 POST，由 YunZhiYan 的请求方法发出；失败时抛出带错误文本的异常
    /// </summary>
    class HttpObject
    {
        /// <summary>
        /// 表单 POST，返回应答内容
        /// </summary>
        public string PostUrl(string url, NameValueCollection parameters, NameValueCollection headers)
        {
            string strResult = "";
            string strError = "";
            if (!YunZhiYan.PostHttpsRequest(url, parameters, ref strResult, ref strError, headers))
            {
                throw new Exception(strError);
            }
            return strResult;
        }

        /// <summary>
        /// JSON POST，返回应答内容（请求与应答均为 utf-8）
        /// </summary>
        public string DoPost_Json(string url, string json, string encoding)
        {
            string strResult = "";
            string strError = "";
            if (!YunZhiYan.PostHttpsRequestJson(url, json, ref strResult, ref strError))
            {
                throw new Exception(strError);
            }
            return strResult;
        }
    }
}
