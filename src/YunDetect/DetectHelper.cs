/*
 * Wraps a remote face service at FaceConfig.YunDetectAddress for comparison, identity check,
 * search by face or identity number, and enrolment. Every request carries projectId and password
 * from FaceConfig plus type "0". It is serialized to compact JSON, posted through a new HttpObject
 * per call, and the reply is converted into a typed response. respCode "00000" means success, and
 * only codes "10000" and "20000" copy respMsg into errMsg, so any other failure code returns a
 * failed result with errMsg unchanged. Request logging passes through MaskSecret so the configured
 * password is replaced in the log.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using FaceDetect.YunCong;
using System.Web;
using MedicalManage.Common.Serialize;
using MedicalManage.Common.Log4Net;


namespace FaceDetect.YunDetect
{
    class DetectHelper
    {
        /// <param name="strImageA"></param>
        /// <param name="strImageB"></param>
        /// <param name="scores"></param>
        /// <returns></returns>
        public bool CompareFace(string strImageA, string strImageB, ref int scores, ref string errMsg)
        {
            YunCong.HttpObject o = new YunCong.HttpObject();
            bool ret = false;
            //智能比对
            string reqData = NewTownJsonHelper.SerializeWithNoFormat(new FaceCompareReq
            {
                projectId = FaceConfig.YunDetectAppId,
                type = "0",
                password = FaceConfig.YunDetectAppSecret,
                img1 = strImageA,
                img2 = strImageB,
            });
            try
            {
                string strResult = o.DoPost_Json(FaceConfig.YunDetectAddress + "/yunpay/face/Compare", reqData, "utf-8");
                FaceCompareRsp res = NewTownJsonHelper.Convert<FaceCompareRsp>(strResult);
                if (res != null)
                {
                    // An empty respCode, or any code other than the three handled, returns false
                    // with scores and errMsg untouched.
                    if (!string.IsNullOrEmpty(res.respCode))
                    {
                        if (res.respCode == "00000")
                        {
                            ret = true;
                            // scores is written only here, on success.
                            scores = res.score;
                        }
                        else if (res.respCode == "10000" || res.respCode == "20000")
                        {
                            errMsg = res.respMsg;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Network, HTTP or conversion errors land here and ret stays false.
                errMsg = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// 根据Id姓名和相片比对
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="img"></param>
        /// <param name="scores"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool CheckFace(string id, string name, string img, ref int scores, ref string errMsg)
        {
            bool ret = false;
            YunCong.HttpObject o = new YunCong.HttpObject();
            //智能比对
            string reqData = NewTownJsonHelper.SerializeWithNoFormat(new FaceCheck
            {
                projectId = FaceConfig.YunDetectAppId,
                type = "0",
                password = FaceConfig.YunDetectAppSecret,
                id = id,
                name = name,
                img = img,
            });
            try
            {
                // Posts identity number, name and photo to /yunpay/face/PoliceCheck and reads the
                // reply with the same response type as CompareFace, so success and score are
                // handled identically.
                string strResult = o.DoPost_Json(FaceConfig.YunDetectAddress + "/yunpay/face/PoliceCheck", reqData, "utf-8");
                FaceCompareRsp res = NewTownJsonHelper.Convert<FaceCompareRsp>(strResult);
                if (res != null)
                {
                    if (!string.IsNullOrEmpty(res.respCode))
                    {
                        if (res.respCode == "00000")
                        {
                            ret = true;
                            scores = res.score;
                        }
                        else if (res.respCode == "10000" || res.respCode == "20000")
                        {
                            errMsg = res.respMsg;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// 根据人脸 查询对应人员
        /// </summary>
        /// <param name="picBase64"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public List<PersonInfo> FindPersonFromFace(string picBase64, ref string errMsg)
        {
            YunCong.HttpObject o = new YunCong.HttpObject();
            List<PersonInfo> ret = new List<PersonInfo>();
            //智能比对
            FaceCheck faceCheck = new FaceCheck();
            faceCheck.projectId = FaceConfig.YunDetectAppId;
            faceCheck.type = "0";
            faceCheck.password = FaceConfig.YunDetectAppSecret;
            faceCheck.img = picBase64;
            // top carries FaceConfig.YunDetectFindPersons, "1" by default, sent as the configured
            // string.
            faceCheck.top = FaceConfig.YunDetectFindPersons;
            string reqData = NewTownJsonHelper.SerializeWithNoFormat(faceCheck);
            // The request holds the password, so it is masked before logging; the base64 image is
            // still logged in full.
            NeuLogger.Debug(EnumLogType.HttpAPI, MaskSecret(reqData));
            try
            {
                string strResult = o.DoPost_Json(FaceConfig.YunDetectAddress + "/yunpay/face/checkFace", reqData, "utf-8");
                NeuLogger.Debug(EnumLogType.HttpAPI, strResult);
                FaceSearchRes res = NewTownJsonHelper.Convert<FaceSearchRes>(strResult);
                if (res != null)
                {
                    if (res.respCode == "00000")
                    {
                        for (int i = 0; i < res.data.Length; i++)
                        {
                            FaceSearchChildRes searchRes = res.data[i];
                            NeuLogger.Debug(EnumLogType.HttpAPI, NewTownJsonHelper.Serialize(searchRes));
                            // score may be fractional text; it is parsed as a double and truncated
                            // toward zero. For example, "79.9" becomes 79, which fails the default
                            // threshold of 80. double.Parse uses the current culture, and text it
                            // cannot parse throws into the catch, keeping matches already added.
                            int Scores = (int)(double.Parse(searchRes.score));
                            if (Scores >= FaceConfig.SimilarValue)
                            {
                                PersonInfo personInfo = new PersonInfo()
                                {
                                    base64Str = searchRes.img,
                                    name = searchRes.name,
                                    scores = Scores,
                                    personId = searchRes.id,
                                    telephone = searchRes.mobile,
                                };
                                ret.Add(personInfo);
                                NeuLogger.Debug(EnumLogType.HttpAPI, searchRes.name + "OK");
                            }
                        }
                    }
                    else if (res.respCode == "10000" || res.respCode == "20000")
                    {
                        // Only these two codes fill errMsg; other failure codes return an empty
                        // list silently.
                        errMsg = res.respMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// 根据身份证查询
        /// </summary>
        /// <param name="idCardNO"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public List<PersonInfo> FindPersonFromIdCardNO(string idCardNO, ref string errMsg) 
        {
            YunCong.HttpObject o = new YunCong.HttpObject();
            List<PersonInfo> ret = new List<PersonInfo>();
            //智能比对
            FaceCheck faceCheck = new FaceCheck();
            faceCheck.projectId = FaceConfig.YunDetectAppId;
            faceCheck.type = "0";
            faceCheck.password = FaceConfig.YunDetectAppSecret;
            faceCheck.id = idCardNO;
            faceCheck.top = FaceConfig.YunDetectFindPersons;
            string reqData = NewTownJsonHelper.SerializeWithNoFormat(faceCheck);
            NeuLogger.Debug(EnumLogType.HttpAPI, MaskSecret(reqData));
            try
            {
                string strResult = o.DoPost_Json(FaceConfig.YunDetectAddress + "/yunpay/face/checkId", reqData, "utf-8");
                NeuLogger.Debug(EnumLogType.HttpAPI, strResult);
                FaceFindRes res = NewTownJsonHelper.Convert<FaceFindRes>(strResult);
                if (res != null && res.respCode == "00000")
                {
                    // This endpoint yields at most one person, read from top-level fields of the
                    // reply, so the list holds zero or one entry. int.Parse needs integer score
                    // text; anything else throws into the catch and returns an empty list.
                    PersonInfo personInfo = new PersonInfo()
                    {
                        base64Str = res.img,
                        name = res.name,
                        scores = int.Parse(res.score),
                        personId = res.id,
                        telephone = res.mobile,
                    };
                    ret.Add(personInfo);
                    NeuLogger.Debug(EnumLogType.HttpAPI, res.name + "OK");
                   
                }
                else if (res != null && (res.respCode == "10000" || res.respCode == "20000"))
                {
                    errMsg = res.respMsg;
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
            return ret;
        }


        /// <summary>
        /// 增加人脸
        /// </summary>
        /// <returns></returns>
        public int AddFace(string IdCardNo, string IdCardName, string picBase64, string mobile,ref string errMsg) 
        {
            int ret = -1;
            HttpObject o = new HttpObject();
            FaceCheck faceCheck = new FaceCheck();
            faceCheck.projectId = FaceConfig.YunDetectAppId;
            faceCheck.type = "0";
            faceCheck.password = FaceConfig.YunDetectAppSecret;
            faceCheck.id = IdCardNo;
            faceCheck.name = IdCardName;
            faceCheck.img = picBase64;
            faceCheck.mobile = mobile;
            // errMsg is cleared, then set to respMsg for any converted reply, success included;
            // ret is 0 only for "00000".
            errMsg = "";
            string ReqUrl = FaceConfig.YunDetectAddress + "/yunpay/face/Upload";
               
            string reqData = NewTownJsonHelper.SerializeWithNoFormat(faceCheck);
            NeuLogger.Debug(EnumLogType.HttpAPI, MaskSecret(reqData));
            // Not inside a try block: exceptions from the post or from Convert reach the caller.
            string strResult = o.DoPost_Json(ReqUrl, reqData, "utf-8");
            NeuLogger.Debug(EnumLogType.HttpAPI, strResult);
            FaceAddFaceRsp res = NewTownJsonHelper.Convert<FaceAddFaceRsp>(strResult);
            if (res != null)
            {
                errMsg = res.respMsg;
                if (res.respCode == "00000")
                {
                    ret = 0;
                }
                else
                {
                    ret = -1;
                }
            }
            return ret;
        }

        /// <summary>
        /// Replaces every occurrence of the configured secret with asterisks. For example, with
        /// secret abc, "password":"abc" is logged as "password":"******", and any other text equal
        /// to the secret, such as part of a base64 image, is masked too. Empty data or an empty
        /// secret returns data unchanged, which also avoids String.Replace throwing on an empty
        /// search string.
        /// </summary>
        private static string MaskSecret(string data)
        {
            if (string.IsNullOrEmpty(data) || string.IsNullOrEmpty(FaceConfig.YunDetectAppSecret))
            {
                return data;
            }
            return data.Replace(FaceConfig.YunDetectAppSecret, "******");
        }
        
    }
}
