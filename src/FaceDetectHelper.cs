/*
 * Routes face-recognition requests to one of several backend helper classes, chosen by integer
 * service codes held in the static FaceConfig settings. InitConfig must run first: it stores the
 * optional proxy and loads those codes and the SimilarValue threshold from a file, and the other
 * members read them. Three separate codes drive three feature groups: PoliceUseService for ID-card
 * checks, ComparePcitureUseService for two-image comparison, and FindPersonUseService for building
 * and searching the face library. Each call creates a fresh backend helper and passes results back
 * through return values and ref/out parameters, with errMsg filled by the backend.
 */
using System.Collections.Generic;
using System.Net;
namespace FaceDetect
{
    /// <summary>
    /// Has no fields, so every instance behaves the same; all settings live in the static
    /// FaceConfig members.
    /// </summary>
    public class FaceDetectHelper
    {

        /// <summary>
        /// 加载配置文件
        /// </summary>
        public bool InitConfig(string strPath)
        {
            // Delegates with a null proxy, so FaceConfig.gWebProxy is overwritten with null even
            // if an earlier call had set one.
            return InitConfig(strPath, null);
        }

        /// <summary>
        /// 加载配置文件
        /// </summary>
        public bool InitConfig(string strPath, WebProxy web)
        {
            // The proxy is assigned before the file is read, so it stays set even when loading the
            // file then fails.
            FaceConfig.gWebProxy = web;
            // The bool is whatever the config loader reports; nothing here acts on it, so callers
            // must handle false themselves.
            return FaceConfig.GetConfigFormFile(strPath);
        }

        /// <summary>
        /// 验证脸部识别服务名字
        /// </summary>
        public string PoliceServiceName
        {
            get
            {
                string serName = "";
                // Only codes 0, 1 and 4 map to a name here; any other value, including 2, which
                // PoliceCheckFace still dispatches, returns the empty string.
                if (FaceConfig.PoliceUseService == 0)
                {
                    serName = "商汤";
                }
                else if (FaceConfig.PoliceUseService == 1)
                {
                    serName = "云从";
                }
                else if (FaceConfig.PoliceUseService == 4)
                {
                    serName = "阿里云服务";
                }
                return serName;
            }
        }

        /// <summary>
        /// 图片比对服务名字
        /// </summary>
        public string ComparePictureServiceName
        {
            get
            {
                string serName = "";
                // Codes 0 through 5 each map to a name; anything else, such as a negative or
                // unconfigured value, returns the empty string.
                if (FaceConfig.ComparePcitureUseService == 0)
                {
                    serName = "商汤云";
                }
                else if (FaceConfig.ComparePcitureUseService == 1)
                {
                    serName = "云从";
                }
                else if (FaceConfig.ComparePcitureUseService == 2)
                {
                    serName = "云之眼";
                }
                else if (FaceConfig.ComparePcitureUseService == 3)
                {
                    serName = "鹰眼";
                }
                else if (FaceConfig.ComparePcitureUseService == 4)
                {
                    serName = "阿里云服务";
                }
                else if (FaceConfig.ComparePcitureUseService == 5)
                {
                    serName = "商汤本地";
                }
                return serName;
            }
        }

        /// <summary>
        /// 人脸寻人服务名字
        /// </summary>
        public string FindPersonServiceName
        {
            get
            {
                string serName = "";
                // Same code table as ComparePictureServiceName but read from FindPersonUseService;
                // the upload and image-search methods below act only on codes 3, 4 and 5.
                if (FaceConfig.FindPersonUseService == 0)
                {
                    serName = "商汤云";
                }
                else if (FaceConfig.FindPersonUseService == 1)
                {
                    serName = "云从";
                }
                else if (FaceConfig.FindPersonUseService == 2)
                {
                    serName = "云之眼";
                }
                else if (FaceConfig.FindPersonUseService == 3)
                {
                    serName = "鹰眼";
                }
                else if (FaceConfig.FindPersonUseService == 4)
                {
                    serName = "阿里云服务";
                }
                else if (FaceConfig.FindPersonUseService == 5)
                {
                    serName = "商汤本地";
                }
                return serName;
            }
        }

        /// <summary>
        /// 两张图片对比
        /// </summary>
        public bool CompareFace(string strImgA, string strImgB, ref bool bSame, ref string errMsg,out int scores)
        {
            // Resetting the outputs first means an unrecognised service code returns false with
            // scores 0, bSame false and errMsg left as the caller passed it.
            scores = 0;
            bool bSucc = false;
            bSame = false;
            if (FaceConfig.ComparePcitureUseService == 0)//商汤
            {
                ShangTang.STPoliceCheck STPC = new ShangTang.STPoliceCheck();
                bSucc = STPC.CompareFace(strImgA, strImgB, ref scores, ref errMsg);
            }
            else if (FaceConfig.ComparePcitureUseService == 1)//云从
            {
                YunCong.YCGAObject YCGA = new YunCong.YCGAObject();
                bSucc = YCGA.CompareFace(strImgA, strImgB, ref  scores, ref errMsg);
            }
            else if (FaceConfig.ComparePcitureUseService == 2)//云之眼
            {
                // Codes 1 and 2 use the same helper class but call different comparison methods on
                // it.
                YunCong.YCGAObject YCGA = new YunCong.YCGAObject();
                bSucc = YCGA.CompareFaceYunZhiYan(strImgA, strImgB, ref scores, ref errMsg);
            }
            else if (FaceConfig.ComparePcitureUseService == 3)//鹰眼
            {
                YingYan.YingYanHelper yingyan = new YingYan.YingYanHelper();
                bSucc = yingyan.CompareFaceYingYan(strImgA, strImgB, ref scores, ref errMsg);
            }
            else if (FaceConfig.ComparePcitureUseService == 4)//阿里云服务
            {
                YunDetect.DetectHelper YunDetect = new YunDetect.DetectHelper();
                bSucc = YunDetect.CompareFace(strImgA, strImgB, ref scores, ref errMsg);
            }
            else if (FaceConfig.ComparePcitureUseService == 5)//商汤本地
            {
                ShangTangLocal.DetectHelper ShangTangLocal = new ShangTangLocal.DetectHelper();
                bSucc = ShangTangLocal.CompareFace(strImgA, strImgB, ref scores, ref errMsg);
            }
            // A failed backend call returns before the threshold test, so bSame stays false
            // whatever score the backend left.
            if (!bSucc)
            {
                return bSucc;
            }
            // The threshold is inclusive: with a SimilarValue of 80, a score of 80 sets bSame and
            // 79 does not.
            if (scores >= FaceConfig.SimilarValue)
            {
                bSame = true;
            }
            return bSucc;
        }

        /// <summary>
        /// 警务通人证人像比对
        /// </summary>
        public bool PoliceCheckFace(string IdCardNo, string IdCardName, string picBase64, ref bool bSame, ref string errMsg, ref int scores)
        {
            // scores is ref and is not reset here, so when no branch matches (code 3, or anything
            // above 4) it keeps the caller's incoming value.
            bool bSucc = false;
            bSame = false;
            if (FaceConfig.PoliceUseService == 0)//商汤
            {
                ShangTang.STPoliceCheck STPC = new ShangTang.STPoliceCheck();
                bSucc = STPC.CheckFace(IdCardNo, IdCardName, picBase64, ref  scores, ref  errMsg);
            }
            else if (FaceConfig.PoliceUseService == 1)
            {
                YunCong.YCGAObject YCGA = new YunCong.YCGAObject();
                bSucc = YCGA.YC_CheckFace(IdCardNo, IdCardName, picBase64, ref scores, ref errMsg);
            }
            else if (FaceConfig.PoliceUseService == 2)
            {
                // Code 2 makes exactly the same call as code 1.
                YunCong.YCGAObject YCGA = new YunCong.YCGAObject();
                bSucc = YCGA.YC_CheckFace(IdCardNo, IdCardName, picBase64, ref scores, ref errMsg);
            }
            else if (FaceConfig.PoliceUseService == 4)//阿里云服务
            {
                YunDetect.DetectHelper YunDetect = new YunDetect.DetectHelper();
                bSucc = YunDetect.CheckFace(IdCardNo, IdCardName, picBase64, ref scores, ref errMsg);
            }
            // This test runs whether or not bSucc is true and uses whatever scores now holds, so
            // bSame and the return value are set independently of each other.
            if (scores >= FaceConfig.SimilarValue)
            {
                bSame = true;
            }
            return bSucc;
        }


        /// <summary>
        /// 上传一张图片，建立人脸库
        /// </summary>
        public int UploadImageInfo(string IdCardNo, string IdCardName, string picBase64, string mobile, ref string errMsg)
        {
            // -1 comes back when FindPersonUseService is not 3, 4 or 5; otherwise the backend's
            // int result passes straight through.
            int iRet = -1;
            if (FaceConfig.FindPersonUseService == 3)
            {
                YingYan.YingYanHelper yy = new YingYan.YingYanHelper();
                // The mobile argument is not passed on for code 3; only codes 4 and 5 receive it.
                iRet = yy.AddFace(IdCardNo, IdCardName, picBase64, ref errMsg);
            }
            else if (FaceConfig.FindPersonUseService == 4)
            {
                YunDetect.DetectHelper YunDetect = new YunDetect.DetectHelper();
                iRet = YunDetect.AddFace(IdCardNo, IdCardName, picBase64, mobile, ref errMsg);
            }
            else if (FaceConfig.FindPersonUseService == 5)
            {
                ShangTangLocal.DetectHelper ShangTangLocal = new ShangTangLocal.DetectHelper();
                iRet = ShangTangLocal.AddFace(IdCardNo, IdCardName, picBase64, mobile, ref errMsg);
            }
            return iRet;
        }

        /// <summary>
        /// 人脸寻人
        /// </summary>
        public List<PersonInfo> FindPersonInfoFromImag(string picBase64, ref string errMsg)
        {
            // Starts as an empty list so unsupported codes return an empty, non-null result; for
            // codes 3 to 5 the backend's returned list replaces it as is.
            List<PersonInfo> person = new List<PersonInfo>();
            if (FaceConfig.FindPersonUseService == 3)
            {
                YingYan.YingYanHelper yy = new YingYan.YingYanHelper();
                person = yy.FindPersonFromFace(picBase64, ref  errMsg);
            }
            else if (FaceConfig.FindPersonUseService == 4)
            {

                YunDetect.DetectHelper YunDetect = new YunDetect.DetectHelper();
                person = YunDetect.FindPersonFromFace(picBase64, ref  errMsg);
            }
            else if (FaceConfig.FindPersonUseService == 5)
            {
                ShangTangLocal.DetectHelper ShangTangLocal = new ShangTangLocal.DetectHelper();
                person = ShangTangLocal.FindPersonFromFace(picBase64, ref  errMsg);
            }
            return person;
        }
        /// <summary>
        /// 通过身份证号查找人脸照片
        /// </summary>
        public List<PersonInfo> FindPersonInfoFromIDCardNO(string idCardNO, ref string errMsg)
        {
            // Only codes 4 and 5 support lookup by ID-card number; code 3 and every other value
            // give the empty list with errMsg unchanged.
            List<PersonInfo> person = new List<PersonInfo>();
            if (FaceConfig.FindPersonUseService == 4)
            {

                YunDetect.DetectHelper YunDetect = new YunDetect.DetectHelper();
                person = YunDetect.FindPersonFromIdCardNO(idCardNO, ref  errMsg);
            }
            else if (FaceConfig.FindPersonUseService == 5)
            {
                ShangTangLocal.DetectHelper ShangTangLocal = new ShangTangLocal.DetectHelper();
                person = ShangTangLocal.FindPersonFromIdCardNO(idCardNO, ref  errMsg);
            }
            return person;
        }
    }
}
