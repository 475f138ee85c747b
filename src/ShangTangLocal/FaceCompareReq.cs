/*
 * Request model for a two-face comparison, adding the firstImage and secondImage strings to
 * whatever CommonReq carries. Both are plain get/set properties over private fields, with no
 * checks or encoding.
 */
using Newtonsoft.Json;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Newtonsoft.Json.Linq;
using FaceDetect.ShangTang;


namespace FaceDetect.ShangTangLocal
{
    class FaceCompareReq : CommonReq
    {
        private string _firstImage;

        public string firstImage
        {
            get { return _firstImage; }
            set { _firstImage = value; }
        }
        private string _secondImage;

        public string secondImage
        {
            get { return _secondImage; }
            set { _secondImage = value; }
        }
    }

}
