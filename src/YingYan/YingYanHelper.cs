/*
 * Sends JSON requests to the Yingyan service and turns its replies into simple results. Each
 * public method builds a request from its arguments and FaceConfig, then calls Post. Post appends
 * the action name to YingYanAddress, posts the serialized object, logs the raw reply and returns
 * the parsed FaceOutput only when its code is "0". Any thrown or reported failure becomes a null
 * reply, with errMsg set where a message exists. The public methods turn that null into false, -1
 * or an empty list.
 */
using System;
using System.Collections.Generic;
using FaceDetect.YunCong;
using MedicalManage.Common.Serialize;
using MedicalManage.Common.Log4Net;

namespace FaceDetect.YingYan
{
    /// <summary>
    /// 鹰眼人脸服务：图片比对、人脸入库、以图寻人。JSON 请求发往 FaceConfig.YingYanAddress 下的
    /// compareFace、addFace、searchFace，应答为 FaceOutput（code 为 "0" 时成功，否则 msg 为错误信息）
    /// </summary>
    public class YingYanHelper
    {
        /// <summary>
        /// 两张图片比对，scores 为 0-100
        /// </summary>
        public bool CompareFaceYingYan(string strImageA, string strImageB, ref int scores, ref string errMsg)
        {
            FaceOutput res = Post("compareFace", new
            {
                userId = FaceConfig.YingYanUserId,
                imgA = strImageA,
                imgB = strImageB,
            }, ref errMsg);
            // On failure, scores is left exactly as the caller passed it.
            if (res == null)
            {
                return false;
            }
            scores = res.score;
            return true;
        }

        /// <summary>
        /// 增加人脸，成功返回 0，失败返回 -1
        /// </summary>
        public int AddFace(string IdCardNo, string IdCardName, string picBase64, ref string errMsg)
        {
            FaceInput faceInput = new FaceInput();
            faceInput.userId = FaceConfig.YingYanUserId;
            faceInput.faceLibId = FaceConfig.YingYanfaceLibId;
            faceInput.name = IdCardName;
            faceInput.personId = IdCardNo;
            faceInput.base64Str = picBase64;
            return Post("addFace", faceInput, ref errMsg) == null ? -1 : 0;
        }

        /// <summary>
        /// 根据人脸 查询对应人员
        /// </summary>
        public List<PersonInfo> FindPersonFromFace(string picBase64, ref string errMsg)
        {
            FaceSerchInput serchInput = new FaceSerchInput();
            serchInput.userId = FaceConfig.YingYanUserId;
            serchInput.libIds = FaceConfig.YingYanfaceLibId;
            serchInput.top = FaceConfig.YingYanfindPersons;
            serchInput.base64Str = picBase64;
            FaceOutput res = Post("searchFace", serchInput, ref errMsg);
            // A failed request and a search with no matches both give an empty list; only errMsg
            // tells them apart.
            if (res == null || res.persons == null)
            {
                return new List<PersonInfo>();
            }
            return res.persons;
        }

        /// <summary>
        /// 发送请求；成功返回应答，失败时 errMsg 为错误信息并返回 null
        /// </summary>
        private FaceOutput Post(string action, object req, ref string errMsg)
        {
            HttpObject o = new HttpObject();
            // Serialization happens outside the try, so an object that can't be serialized throws
            // to the caller instead of filling errMsg.
            string reqData = NewTownJsonHelper.SerializeWithNoFormat(req);
            try
            {
                // The address is joined to the action by plain concatenation, so YingYanAddress
                // must already end with the path separator.
                string strResult = o.DoPost_Json(FaceConfig.YingYanAddress + action, reqData, "utf-8");
                NeuLogger.Debug(EnumLogType.HttpAPI, strResult);
                FaceOutput res = NewTownJsonHelper.Convert<FaceOutput>(strResult);
                // If the reply text parses to null, Post returns null and leaves errMsg unchanged.
                if (res != null)
                {
                    if (res.code == "0")
                    {
                        return res;
                    }
                    errMsg = res.msg;
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
            return null;
        }
    }
}
