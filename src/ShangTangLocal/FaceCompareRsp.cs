/*
 * Reply to a face comparison: common status plus an integer similarity score.
 */
namespace FaceDetect.ShangTangLocal
{
    class FaceCompareRsp : CommonRsp
    {
        private int _score;

        public int score
        {
            get { return _score; }
            set { _score = value; }
        }
    }
}
