/*
 * FaceFindRes carries a response code and message plus a matched person's ID, name, mobile number,
 * image and score, all held as strings. A caller therefore has to parse score before using it as a
 * number. FaceAddFaceRsp declares no members beyond those it inherits from CommonRsp.
 */
namespace FaceDetect.YunDetect
{
    //找脸返回参数

    public class FaceFindRes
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
        private string _id;

        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _name;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _mobile;

        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }
        private string _img;

        public string img
        {
            get { return _img; }
            set { _img = value; }
        }
        /// <summary>
        /// Unlike FaceCompareRsp.score, which is an int, this score is text; it is stored exactly
        /// as received.
        /// </summary>
        private string _score;

        public string score
        {
            get { return _score; }
            set { _score = value; }
        }
    }
    public class FaceAddFaceRsp : CommonRsp
    {

    }
}
