/*
 * Holds process-wide face-service settings as public static fields with built-in defaults.
 * GetConfigFormFile can overwrite them from an XML file in the application base directory. The
 * helper classes read these fields at the moment each request is built, so loading the file before
 * the first request makes its values take effect, and changing a field later affects every
 * following call. Each root child element whose name matches a case replaces one field; unknown
 * elements are ignored, and absent ones leave the default. Integer settings are parsed with
 * fallbacks instead of exceptions, while string settings are copied verbatim, including any
 * whitespace inside the element.
 */
using System.Net;
using System.IO;
using System.Xml;
using System;
namespace FaceDetect
{
    /// <summary>
    /// Fields come in groups per remote service: an address, credentials, and for search endpoints
    /// a candidate count kept as a string because it is sent unchanged as a request field.
    /// SimilarValue, default 80, is the lowest whole-number score a face search result may have to
    /// be returned by the search helper that filters on it.
    /// </summary>
    public class FaceConfig
    {
       /// <summary>
       /// 相似度
       /// </summary>
       public static int SimilarValue = 80;

        /// <summary>
        ///云从 人脸 平台地址
        /// </summary>
        public static string YunHttpAddress = "https://service.cloudwalk.cn/cweis/faceRecog/checkFace";

        /// <summary>
        ///云从 人脸 比对平台地址
        /// </summary>
        public static string YunHttpCompareAddress = "https://service.cloudwalk.cn/cweis/faceRecog/compareFace";

        /// <summary>
        /// 云从分配 AppID
        /// </summary>
        public static string YunCongAppId = "YOUR_APP_ID";

        /// <summary>
        /// 云从分配给客户端secret
        /// </summary>
        public static string YunCongAppSecret = "YOUR_APP_SECRET";


        /// <summary>
        /// 智言信通：
        /// </summary>;
        public static string YunZhiYanAddress = "http://203.0.113.10:8000/face/tool/compare";
       /// <summary>
       /// 智言信通：
       /// </summary>
        public static string YunZhiYanAppId = "YOUR_APP_ID";
        /// <summary>
        /// 智言信通：
        /// </summary>
        public static string YunZhiYanAppSecret = "YOUR_APP_SECRET";

        /// <summary>
        /// 商汤人脸 平台地址
        /// </summary>
        public static string ShangHttpAddress = "https://v2-auth-api.visioncloudapi.com/identity/idnumber_verification/stateless";

        /// <summary>
        /// 商汤人脸 比对平台地址
        /// </summary>
        public static string ShangHttpCompareAddress = "http://v2-auth-api.visioncloudapi.com/identity/image_verification/stateless";

        /// <summary>
        /// 商汤人脸分配 AppID
        /// </summary>
        public static string ShangCongAppKey = "YOUR_APP_KEY";

        /// <summary>
        /// Paired with ShangCongAppKey, but each is overwritten independently, so a config file
        /// that sets only one leaves the other at its default.
        /// </summary>
        public static string ShangCongAppSecret = "YOUR_APP_SECRET";



        /// <summary>
        /// 盈验平台地址
        /// </summary>
        public static string YingYanAddress = "http://192.168.36.11:8822/cloudwalk-sfa/extService/";

        /// <summary>
        /// 盈验分配 userId
        /// </summary>
        public static string YingYanUserId = "YOUR_USER_ID";

        /// <summary>
        /// 盈验创建 faceLibId
        /// </summary>
        public static string YingYanfaceLibId = "YOUR_FACE_LIB_ID";

        /// <summary>
        /// 盈验查询候选照片数
        /// </summary>
        public static string YingYanfindPersons = "3";
       

       

        /// <summary>
        ///云图人脸 平台地址
        /// </summary>
        public static string YunDetectAddress = "http://facecompare.example/api";


        /// <summary>
        /// 云图提供 AppId
        /// </summary>
        public static string YunDetectAppId = "YOUR_APP_ID";

        /// <summary>
        /// 云图提供的 AppSecret
        /// </summary>
        public static string YunDetectAppSecret = "YOUR_APP_SECRET";

        /// <summary>
        /// 查询候选照片数
        /// </summary>
        public static string YunDetectFindPersons = "1";

        /// <summary>
        ///商唐人脸 平台地址
        /// </summary>
        public static string ShangTangLocalAddress = "http://facecompare.example/api";

        /// <summary>
        /// 查询候选照片数
        /// </summary>
        public static string ShangTangLocalFindPersons = "1";


        /// <summary>
        /// Integer setting, default 3, loaded through StringToInteger: a non-numeric config value
        /// sets it to 0 rather than keeping the default.
        /// </summary>
        public static int PoliceUseService = 3;

        /// <summary>
        /// Same parsing rule as PoliceUseService; the config element must be spelled
        /// ComparePcitureUseService exactly to reach this field.
        /// </summary>
        public static int ComparePcitureUseService = 3;

        /// <summary>
        /// Same parsing rule; an empty element also yields 0.
        /// </summary>
        public static int FindPersonUseService = 3;




        /// <summary>
        /// Starts as null and is not assigned by GetConfigFormFile, so the config file cannot set
        /// it.
        /// </summary>
        public static WebProxy gWebProxy = null;
        /// <summary>
        /// Returns true once the whole file has been read and applied, and false if any exception
        /// occurs. For load errors such as a missing file or malformed XML, Load fails before any
        /// field changes, so all defaults remain. The exception message is not passed on, so a
        /// caller only learns success or failure.
        /// </summary>
        public static bool GetConfigFormFile(string configFile) 
        {
           bool ret = false;
           int intValue = 0;
           string strValue = "";
           try
            {
              
                XmlDocument xDoc = new XmlDocument();
                // Relative names resolve against the application base directory, not the current
                // working directory; an absolute configFile is returned unchanged by Path.Combine.
                string strPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configFile);
                xDoc.Load(strPath);
                // Only direct children of the root element are examined; nested elements and
                // attributes are not read. If several children share a name, the last one wins.
                XmlNodeList xNodeList = xDoc.DocumentElement.ChildNodes;
                foreach (XmlNode x in xNodeList)
                {
                    // Matching is case-sensitive; comment and whitespace nodes carry names like
                    // #comment that match no case.
                    switch (x.Name)
                    {
                        case "SimilarValue":
                            strValue = x.InnerText;
                            int.TryParse(strValue,out intValue);
                            // Example: <SimilarValue>75</SimilarValue> sets 75. "5", "0" or "abc"
                            // (TryParse yields 0) fail the > 5 test and keep the previous value,
                            // 80 by default.
                            if (intValue > 5)
                            {
                                SimilarValue = intValue;
                            }
                            break;
                        case "PoliceUseService":
                            // Unlike SimilarValue, a bad value here is not rejected:
                            // StringToInteger gives 0 and that replaces the current value.
                            PoliceUseService = StringToInteger(x.InnerText);
                            break;
                        case "ComparePcitureUseService":
                            ComparePcitureUseService = StringToInteger(x.InnerText);
                            break;
                        case "FindPersonUseService":
                            FindPersonUseService = StringToInteger(x.InnerText);
                            break;
                        case "ShangHttpAddress":
                            // String settings are taken from InnerText without trimming or
                            // validation; an empty element sets an empty string.
                            ShangHttpAddress = x.InnerText;
                            break;
                        case "ShangHttpCompareAddress":
                            ShangHttpCompareAddress = x.InnerText;
                            break;
                        case "ShangCongAppKey":
                            ShangCongAppKey = x.InnerText;
                            break;
                        case "ShangCongAppSecret":
                            ShangCongAppSecret = x.InnerText;
                            break;
                        case "YunHttpAddress":
                            YunHttpAddress = x.InnerText;
                            break;
                        case "YunHttpCompareAddress":
                            YunHttpCompareAddress = x.InnerText;
                            break;
                        case "YunCongAppId":
                            YunCongAppId = x.InnerText;
                            break;
                        case "YunCongAppSecret":
                            YunCongAppSecret = x.InnerText;
                            break;
                        case "YunZhiYanAddress":
                            YunZhiYanAddress = x.InnerText;
                            break;
                        case "YunZhiYanAppId":
                            YunZhiYanAppId = x.InnerText;
                            break;
                        case "YunZhiYanAppSecret":
                            YunZhiYanAppSecret = x.InnerText;
                            break;
                        case "YingYanAddress":
                            YingYanAddress = x.InnerText;
                            break;
                        case "YingYanUserId":
                            YingYanUserId = x.InnerText;
                            break;
                        case "YingYanfaceLibId":
                            YingYanfaceLibId = x.InnerText;
                            break;
                        case "YingYanfindPersons":
                            YingYanfindPersons = x.InnerText;
                            break;
                        case "YunDetectAddress":
                            YunDetectAddress = x.InnerText;
                            break;
                        case "YunDetectAppId":
                            YunDetectAppId = x.InnerText;
                            break;
                        case "YunDetectAppSecret":
                            YunDetectAppSecret = x.InnerText;
                            break;
                        case "YunDetectFindPersons":
                            YunDetectFindPersons = x.InnerText;
                            break;
                        case "ShangTangLocalAddress":
                            ShangTangLocalAddress = x.InnerText;
                            break;
                        // Both element names set the same field, so either spelling works; if both
                        // appear, the later one wins.
                        case "ShangLocalFindPersons":
                        case "ShangTangLocalFindPersons":
                            ShangTangLocalFindPersons = x.InnerText;
                            break;
                    }
                }
                // Reached only when loading and every assignment completed.
                ret = true;
             }
             catch(Exception ex)
            {
                
                // The message is captured but neither returned nor logged; ret stays false.
                string strmessage = ex.Message;
            }
           return ret;
        }

        /// <summary>
        /// Wraps int.TryParse: returns the parsed value, or 0 for null, empty, non-numeric or
        /// out-of-range text. For example, "12" gives 12 and "3.5" gives 0.
        /// </summary>
        private static int StringToInteger(string value) 
        {
            int ret = 0;
            int.TryParse(value, out ret);
            return ret;
        }
    }
}
