/*
 * Holds one person's name, ID, Base64 image text, integer score and telephone number. Each
 * property simply reads and writes its own private field with no validation, so null or empty
 * values are stored as given, and scores is 0 until it is set.
 */
using MedicalManage.Common;
using System.Security.Cryptography;

namespace FaceDetect
{
    public class PersonInfo
    {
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
        private int _scores;

        public int scores
        {
            get { return _scores; }
            set { _scores = value; }
        }
        private string _telephone;

        public string telephone
        {
            get { return _telephone; }
            set { _telephone = value; }
        }
    }
}
