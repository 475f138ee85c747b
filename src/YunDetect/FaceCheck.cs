/*
 * Request body for the YunDetect service calls. On top of fields inherited from CommonReq, it
 * holds identity number, name, base64 image, password, candidate count and phone, all as strings.
 * Each helper sets only the fields its endpoint needs and leaves the rest null.
 */
namespace FaceDetect.YunDetect
{
    class FaceCheck : CommonReq
    {
        private string _id;
        public string id
        {
            set { _id = value; }
            get { return _id; }
        }

        private string _name;
        public string name
        {
            set { _name = value; }
            get { return _name; }
        }

        private string _img;
        public string img
        {
            set { _img = value; }
            get { return _img; }
        }

        private string _password;
        public string password
        {
            set { _password = value; }
            get { return _password; }
        }

        private string _top;
        public string top
        {
            set { _top = value; }
            get { return _top; }
        }

        private string _mobile;
        public string mobile
        {
            set { _mobile = value; }
            get { return _mobile; }
        }

    }
}
