/*
 * Adds an integer score to the fields that CommonRsp already carries.
 */
using Newtonsoft.Json;

namespace FaceDetect.YunDetect
{
    class FaceCompareRsp : CommonRsp
    {
        int _score;
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }
    }
}
