/*
 * Defines the request body for a face check call: FaceCheck carries an ID card number, a name, a
 * front face photo and a phone number, each as a plain string. Newtonsoft.Json attributes give
 * three of them their wire names. CommonReq is an empty base type.
 */
using FaceDetect.ShangTangLocal;
using Newtonsoft.Json;

namespace FaceDetect.ShangTangLocal
{
    class CommonReq { 
    }

    class FaceCheck : CommonReq
    {
        string strId=null;
        string strName=null;
        string strImg=null;
        /// <summary>
        /// Has no initializer, but like the other fields it starts as null.
        /// </summary>
        string strMobile;

        /// <summary>
        /// 身份证号码
        /// </summary>
        [JsonProperty("IDCardNum")]
        public string id
        {
            set { strId = value; }
            get { return strId; }
        }

        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft.Json serializes it under its own name
        /// "name".
        /// </summary>
        public string name
        {
            set { strName = value; }
            get { return strName; }
        }

        /// <summary>
        /// 正脸照片
        /// </summary>
        [JsonProperty("image")]
        public string img
        {
            set { strImg = value; }
            get { return strImg; }
        }

        /// <summary>
        /// 手机号
        /// </summary>
        [JsonProperty("phoneNum")]
        public string mobile
        {
            set { strMobile = value; }
            get { return strMobile; }
        }
    }
}
