/*
 * Two-image comparison request: it inherits projectId and type and adds the password plus the two
 * images, img1 and img2, to be compared.
 */
namespace FaceDetect.YunDetect
{
    /// <summary>
    /// 两张图片比对请求
    /// </summary>
    class FaceCompareReq : CommonReq
    {
        private string _password;
        public string password
        {
            set { _password = value; }
            get { return _password; }
        }

        private string _img1;
        public string img1
        {
            set { _img1 = value; }
            get { return _img1; }
        }

        private string _img2;
        public string img2
        {
            set { _img2 = value; }
            get { return _img2; }
        }
    }
}
