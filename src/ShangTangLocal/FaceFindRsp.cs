/*
 * Shape of the search reply: a common status plus a list of candidate records, each with identity
 * number, name, phone, base64 image and score. The score stays a string, so callers parse it
 * themselves.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace FaceDetect.ShangTangLocal
{
    public class FaceFindRsp : CommonRsp
    {

      
        public List<FaceFindData> data;
        public FaceFindRsp()
        {
            data = new List<FaceFindData>();
        }
    }

    public class FaceFindData 
    {
        private string _id;
        /// <summary>
        /// Newtonsoft JsonProperty maps the JSON key IdCardNum onto id, and phoneNum onto mobile
        /// below.
        /// </summary>
        [JsonProperty("IdCardNum")]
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

        private string _mobile;
        [JsonProperty("phoneNum")]
        public string mobile
        {
            set { _mobile = value; }
            get { return _mobile; }
        }
        private string _img;
        public string img
        {
            set { _img = value; }
            get { return _img; }
        }

        private string _score;
        public string score
        {
            set { _score = value; }
            get { return _score; }
        }
    }
}
