/*
 * Encodes images as Base64 and sends face comparisons and ID-plus-image checks to remote services.
 * CompareFaceYunZhiYan posts a plain form through YunZhiYan. CompareFace and YC_CheckFace build
 * JSON and pass it to PostHttp, which AES-encrypts it with part of the app secret, signs it with
 * MD5 and SHA1, posts it through HttpObject and decrypts the reply. Both callers then read code,
 * msg and score from the decrypted JSON and scale score by 100 into an int. checkFace is a plain
 * holder whose properties match the keys of the check request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.Specialized;
using Newtonsoft.Json;
using System.IO;
using MedicalManage.Common;
using System.Web;
using System.Drawing;
using Newtonsoft.Json.Linq;

namespace FaceDetect.YunCong
{
    public class YCGAObject
    {
        /// <summary>
        /// 读图片
        /// </summary>
        public void ReadImg(string path, ref string content)
        {
            // The file is decoded with GDI+ and saved again as JPEG, so any format Bitmap can read
            // comes out as JPEG Base64; a missing or unreadable file throws from the Bitmap
            // constructor.
            using (Bitmap bmp1 = new Bitmap(path))
            using (MemoryStream ms = new MemoryStream())
            {
                bmp1.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                byte[] arr = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(arr, 0, (int)ms.Length);
                ms.Close();
                content = Convert.ToBase64String(arr);
            }
        }

        #region 云智眼比对
        /// <summary>
        /// 云智眼比对
        /// </summary>

        public bool CompareFaceYunZhiYan(string strImageA, string strImageB, ref int scores, ref string errMsg)
        {

            NameValueCollection postValues = new NameValueCollection();
            // The app ID and secret go out as ordinary form values alongside the two images.
            postValues.Add("app_id", FaceConfig.YunZhiYanAppId);
            postValues.Add("app_secret", FaceConfig.YunZhiYanAppSecret);
            postValues.Add("imgA", strImageA);
            postValues.Add("imgB", strImageB);
            string sResult = "";
            // If posting fails, false is returned at once with errMsg set by the post; otherwise
            // the reply text goes to CompareFaceResult and its result is returned.
            bool result = YunZhiYan.PostHttpsRequest(FaceConfig.YunZhiYanAddress, postValues, ref sResult, ref errMsg);
            if (!result)
            {
                return result;
            }
            return YunZhiYan.CompareFaceResult(sResult, ref scores, ref errMsg);
        }
        #endregion 云智眼比对

        #region 比较人脸 

        public bool CompareFace(string strImageA, string strImageB, ref int scores, ref string errMsg)
        {
            //返回信息
            bool result = false;

            // busFlowId has 14 digits and is precise only to the second, so two calls in the same
            // second send the same ID.
            string currentDateTime = DateTime.Now.ToString("yyyyMMddHHmmss");

            // The JSON is built by concatenation with no escaping, so both image strings must
            // contain no quote or backslash; Base64 text never does.
            string strJson = "{\"busFlowId\":\"" + currentDateTime + "\"," +
                "\"img1\":\"" + strImageA + "\",\"img2\":\"" + strImageB + "\"}";

            string resultJson = "";
            result = PostHttp(FaceConfig.YunHttpCompareAddress, strJson, ref resultJson, ref errMsg);
            if (!result)
            {
                return result;
            }
            // Reset here so that a null parse result returns false even though the post succeeded.
            result = false;
            JObject jobj = (JObject)JsonConvert.DeserializeObject(resultJson);
            if (jobj != null)
            {
                // Code "0" means success. On success a score of 0.92 becomes 92, and a score that
                // does not parse becomes 0; any other code puts msg into errMsg.
                if (jobj["code"].ToString() != "0")
                {
                    errMsg = jobj["msg"].ToString();
                    return result;
                }
                else
                {
                    double scores2 = 0;
                    double.TryParse(jobj["score"].ToString(), out scores2);
                    scores = (int)(scores2 * 100);
                    result = true;
                }
            }
            return result;
        }
        #endregion 比较人脸 

        /// <summary>
        /// Both values are read from FaceConfig when the object is created; as public fields they
        /// can be replaced before PostHttp runs.
        /// </summary>
        public String m_appsecret = FaceConfig.YunCongAppSecret;
        public String m_appid = FaceConfig.YunCongAppId;

        private bool PostHttp(string httpAddr, string jsonParam, ref string resultJson, ref string strError)
        {
            //返回值
            bool result = false;
            try
            {
                // The AES key is the 16 characters at offsets 8 to 23 of the secret, uppercased. A
                // secret shorter than 24 characters throws here, and PostHttp returns false with
                // the exception text.
                string strSecret16 = m_appsecret.Substring(8, 16);

                //加密为byte[]
                byte[] byte_json = AesHelper.Func_AES128EnCode(jsonParam, strSecret16.ToUpper());

                //MD5
                string strLol = AesHelper.ConvertToMD5(byte_json).ToUpper();

                //获取时间戳
                DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
                // Milliseconds since the Unix epoch, with both times in local time, computed the
                // same way as STPoliceCheck.ConvertDateTimeToInt.
                long timeStamp = (DateTime.Now.Ticks - startTime.Ticks) / 10000;

                //转化为string
                string strTime = timeStamp.ToString();

                //字符拼接
                string TempStr = strLol + ";" + m_appid + ";" + strTime;
                string[] sArray = TempStr.Split(';');

                // The MD5, app ID and timestamp are sorted in descending order with the default
                // culture-sensitive comparer, concatenated without separators and then SHA1-hashed
                // into the signature.
                List<string> sArrayLast = sArray.OrderByDescending(x => x).ToList();
                TempStr = "";
                foreach (string sTemp in sArrayLast)
                {
                    TempStr = TempStr + sTemp;
                }

                //排序拼接后SHA1
                string signature = Sha1Helper.SHA1(TempStr).ToUpper();

                //转化为string
                string sParam = Encoding.UTF8.GetString(byte_json);

                NameValueCollection queryString = new NameValueCollection();
                queryString.Add("appid", m_appid);
                queryString.Add("lol", strLol);
                queryString.Add("timestamp", strTime);
                queryString.Add("sParam", sParam);
                queryString.Add("signature", signature);

                //请求
                HttpObject ho = new HttpObject();
                // The header collection stays empty, so the request carries no extra headers.
                NameValueCollection header = new NameValueCollection();

                //发送请求
                string postResponse = ho.PostUrl(httpAddr, queryString, header);

                //解密
                byte[] jsonReturn = AesHelper.Func_AES128DeCode(postResponse, strSecret16.ToUpper());

                //转为string
                resultJson = Encoding.UTF8.GetString(jsonReturn);
                // Reached only after the reply has been decrypted; any failure above, including
                // network and decryption errors, goes to the catch instead.
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                // strError receives the full exception text, including its type and stack trace.
                strError = ex.ToString();
            }
            return result;
        }

        /// <summary>
        /// Sends the ID number, the name and the original face image as encrypted JSON. id and name
        /// are concatenated into the JSON unescaped, so they must contain no quote or backslash.
        /// Code "0" means success, and score is scaled by 100 and truncated.
        /// </summary>
        public bool YC_CheckFace(
            string id,
            string name,
            string picBase64,
            ref int scores,
            ref string errMsg
            )
        {
            bool result = false;

            string currentDateTime = DateTime.Now.ToString("yyyyMMddHHmmss");

            //这里需要传递最原始的脸的图片的base64字符串

            string strJson = "{\"busFlowId\":\"" + currentDateTime + "\",\"cId\":\"" + id + "\"," +
                "\"cName\":\"" + name + "\",\"img\":\"" + picBase64 + "\"}";

            string resultJson = "";
            result = PostHttp(FaceConfig.YunHttpAddress, strJson, ref resultJson, ref errMsg);
            if (!result)
            {
                return result;
            }
            result = false;
            JObject jobj = (JObject)JsonConvert.DeserializeObject(resultJson);
            if (jobj != null)
            {
                if (jobj["code"].ToString() != "0")
                {
                    errMsg = jobj["msg"].ToString();
                    return result;
                }
                else
                {
                    result = true;
                    double scores2 = 0;
                    double.TryParse(jobj["score"].ToString(), out scores2);
                    scores = (int)(scores2 * 100);
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Its property names match the JSON keys that YC_CheckFace writes by hand: cId, cName, img and
    /// busFlowId.
    /// </summary>
    public class checkFace
    {
        private string _cId;

        public string cId
        {
            get { return _cId; }
            set { _cId = value; }
        }
        private string _cName;

        public string cName
        {
            get { return _cName; }
            set { _cName = value; }
        }
        private string _img;

        public string img
        {
            get { return _img; }
            set { _img = value; }
        }
        private string _busFlowId;

        public string busFlowId
        {
            get { return _busFlowId; }
            set { _busFlowId = value; }
        }
    }
}
