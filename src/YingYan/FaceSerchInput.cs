/*
 * Holds the input for a face search as five settable string properties: user id, library ids, top,
 * threshold switch and a Base64 string. Nothing here validates or converts the values.
 */
namespace FaceDetect.YingYan
{
    public class FaceSerchInput
    {
        private string m_strUserId;
        private string m_strLibIds;
        private string m_strTop;
        private string m_strThresholdSwitch;
        private string m_strBase64Str;

        public string userId
        {
            set { m_strUserId = value; }
            get { return m_strUserId; }
        }

        public string libIds
        {
            set { m_strLibIds = value; }
            get { return m_strLibIds; }
        }

        /// <summary>
        /// Kept as a string rather than a number, so the caller must supply the text the receiver
        /// expects.
        /// </summary>
        public string top
        {
            set { m_strTop = value; }
            get { return m_strTop; }
        }

        public string thresholdSwitch
        {
            set { m_strThresholdSwitch = value; }
            get { return m_strThresholdSwitch; }
        }

        /// <summary>
        /// Stored exactly as given; no Base64 encoding or checking is done here.
        /// </summary>
        public string base64Str
        {
            set { m_strBase64Str = value; }
            get { return m_strBase64Str; }
        }
    }
}
