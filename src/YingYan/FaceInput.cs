/*
 * Holds the input for one face: user ID, face library ID, person name, person ID and Base64 image
 * text. Each is a string behind a plain property with no validation, so null and empty values pass
 * through unchanged.
 */
namespace FaceDetect.YingYan
{
    public class FaceInput
    {
        private string _userId;

        public string userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private string _faceLibId;

        public string faceLibId
        {
            get { return _faceLibId; }
            set { _faceLibId = value; }
        }
        private string _name;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _personId;   

        public string personId
        {
            get { return _personId; }
            set { _personId = value; }
        }
        private string _base64Str;

        public string base64Str
        {
            get { return _base64Str; }
            set { _base64Str = value; }
        }
    }
}
