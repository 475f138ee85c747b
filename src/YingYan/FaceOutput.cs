/*
 * Holds a parsed Yingyan reply. YingYanHelper.Post treats code "0" as success and otherwise
 * reports msg. The score is read after a comparison and persons after a search.
 */
using System.Collections.Generic;

namespace FaceDetect.YingYan
{
    /// <summary>
    /// 鹰眼应答：结果码（"0" 成功）、信息、比对分数（0-100）与查到的人员
    /// </summary>
    public class FaceOutput
    {
        private string _code;

        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _msg;

        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }
        private int _score;

        public int score
        {
            get { return _score; }
            set { _score = value; }
        }
        /// <summary>
        /// This is null when the reply has no persons, and FindPersonFromFace then returns an empty
        /// list.
        /// </summary>
        private List<PersonInfo> _persons;

        public List<PersonInfo> persons
        {
            get { return _persons; }
            set { _persons = value; }
        }
    }
}
