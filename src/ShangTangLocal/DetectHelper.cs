/*
 * Wraps a local face service reached at FaceConfig.ShangTangLocalAddress. Each method builds a
 * request object, serializes it to compact JSON, posts it with a new HttpObject to a path under
 * that address, and maps the JSON reply into results. A reply counts as success only when respCode
 * equals "00000", and respMsg is surfaced through errMsg. Comparison and search methods catch all
 * exceptions and report them in errMsg, returning false or the list built so far. AddFace lets
 * HTTP and parsing exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using FaceDetect.YunCong;
using System.Web;
using MedicalManage.Common.Serialize;
using MedicalManage.Common.Log4Net;
namespace FaceDetect.ShangTangLocal
{
    /// <summary>
    /// Holds no fields; every method creates its own HttpObject per call.
    /// </summary>
    public class DetectHelper
    {
        /// <param name="strImageA"></param>
        /// <param name="strImageB"></param>
        /// <param name="scores"></param>
        /// <returns></returns>
        public bool CompareFace(string strImageA, string strImageB, ref int scores, ref string errMsg)
        {
            YunCong.HttpObject o = new YunCong.HttpObject();
            // Stays false unless the reply's respCode is "00000"; scores is written only on
            // success, so otherwise the caller keeps its own prior value.
            bool ret = false;
            //智能比对
            string reqData = NewTownJsonHelper.SerializeWithNoFormat(new FaceCompareReq
            {
                firstImage = strImageA,
                secondImage= strImageB,
            });
            try
            {
                string strResult = o.DoPost_Json(FaceConfig.ShangTangLocalAddress + "/NeuFace/facecompare", reqData, "utf-8");
                FaceCompareRsp res = NewTownJsonHelper.Convert<FaceCompareRsp>(strResult);
                if (res != null)
                {
                    // A null or empty respCode leaves errMsg untouched; any other code copies
                    // respMsg into errMsg, including on success.
                    if (!string.IsNullOrEmpty(res.respCode))
                    {
                        if (res.respCode == "00000")
                        {
                            ret = true;
                            scores = res.score;
                        }
                        errMsg = res.respMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                // Network, HTTP or JSON conversion errors land here; ret remains false.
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
           HttpObject o = new HttpObject();
           List<PersonInfo> ret = new List<PersonInfo>();
           FaceCheck faceCheck = new FaceCheck();
            // Only img is set on the request; the same /NeuFace/search endpoint serves
            // FindPersonFromIdCardNO, which sets id instead.
            faceCheck.img = picBase64;
            string reqData = NewTownJsonHelper.SerializeWithNoFormat(faceCheck);
            // The logged request contains the whole base64 image.
            NeuLogger.Debug(EnumLogType.HttpAPI, reqData);
            try
            {
                string strResult = o.DoPost_Json(FaceConfig.ShangTangLocalAddress + "/NeuFace/search", reqData, "utf-8");
                NeuLogger.Debug(EnumLogType.HttpAPI, strResult);
                FaceFindRsp res = NewTownJsonHelper.Convert<FaceFindRsp>(strResult);
                if (res != null)
                {
                    // respCode is not checked and no score threshold is applied: every returned
                    // candidate is added. This differs from the YunDetect search, which filters by
                    // FaceConfig.SimilarValue.
                    if (res.data.Count > 0)
                    {
                        PersonInfo personInfo;
                        foreach (var item in res.data)
                        {
                            // int.Parse requires score to be integer text such as "87". A value
                            // like "87.5" throws, the catch sets errMsg, and candidates already
                            // added are still returned.
                            personInfo = new PersonInfo()
                            {
                                base64Str = item.img,
                                name = item.name,
                                scores = int.Parse(item.score),
                                personId = item.id,
                                telephone = item.mobile,
                            };
                            ret.Add(personInfo);
                            NeuLogger.Debug(EnumLogType.HttpAPI, item.name + "OK");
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
        /// 根据身份证查询 数据库值存了一个人员
        /// </summary>
        /// <param name="idCardNO"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public List<PersonInfo> FindPersonFromIdCardNO(string idCardNO, ref string errMsg) 
        {
            HttpObject o = new HttpObject();
            List<PersonInfo> ret = new List<PersonInfo>();
            FaceCheck faceCheck = new FaceCheck();
            // Only id is set; this path copies no score, so each PersonInfo keeps its default
            // scores value.
            faceCheck.id = idCardNO;
            string reqData = NewTownJsonHelper.SerializeWithNoFormat(faceCheck);
            NeuLogger.Debug(EnumLogType.HttpAPI, reqData);
            try
            {
                string strResult = o.DoPost_Json(FaceConfig.ShangTangLocalAddress + "/NeuFace/search", reqData, "utf-8");
                NeuLogger.Debug(EnumLogType.HttpAPI, strResult);
                FaceFindRsp res = NewTownJsonHelper.Convert<FaceFindRsp>(strResult);
                if (res != null)
                {
                    if (res.data.Count > 0)
                    {
                        PersonInfo personInfo;
                        foreach (var item in res.data)
                        {
                            personInfo = new PersonInfo()
                            {
                                base64Str = item.img,
                                name = item.name,                  
                                personId = item.id,
                                telephone = item.mobile,
                            };
                            ret.Add(personInfo);
                            NeuLogger.Debug(EnumLogType.HttpAPI, item.name + "OK");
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
        /// 增加人脸
        /// </summary>
        /// <returns></returns>
        public int AddFace(string IdCardNo, string IdCardName, string picBase64, string mobile,ref string errMsg) 
        {
            // -1 for any non-success reply or a reply that does not convert; 0 only for respCode
            // "00000".
            int ret = -1;
            HttpObject o = new HttpObject();
            FaceCheck faceCheck = new FaceCheck();
            faceCheck.id = IdCardNo;
            faceCheck.name = IdCardName;
            faceCheck.img = picBase64;
            faceCheck.mobile = mobile;
            // errMsg is cleared first, then replaced by respMsg whenever a reply is converted, so
            // a success message also reaches the caller.
            errMsg = "";
            string ReqUrl = FaceConfig.ShangTangLocalAddress + "/NeuFace/insert";               
            string reqData = NewTownJsonHelper.SerializeWithNoFormat(faceCheck);
            NeuLogger.Debug(EnumLogType.HttpAPI, reqData);
            // Not inside a try block: exceptions from the post or from Convert propagate to the
            // caller instead of filling errMsg.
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
    }

    /// <summary>
    /// Status code and message shared by all reply types in this namespace; the helpers treat
    /// respCode "00000" as success.
    /// </summary>
    public class CommonRsp 
    {
        private string _respCode;

        public string respCode
        {
            get { return _respCode; }
            set { _respCode = value; }
        }
        private string _respMsg;

        public string respMsg
        {
            get { return _respMsg; }
            set { _respMsg = value; }
        }    
    }

    /// <summary>
    /// Adds no members; AddFace needs only the common code and message.
    /// </summary>
    public class FaceAddFaceRsp : CommonRsp 
    {


    }

}
