/*
 * Base class for request objects, carrying the project ID and type fields every request shares,
 * such as FaceCompareReq.
 */
namespace FaceDetect.YunDetect
{
    /// <summary>
    /// 请求公共字段：项目号与类型
    /// </summary>
    class CommonReq
    {
        private string _projectId;
        public string projectId
        {
            set { _projectId = value; }
            get { return _projectId; }
        }

        private string _type;
        public string type
        {
            set { _type = value; }
            get { return _type; }
        }
    }
}
