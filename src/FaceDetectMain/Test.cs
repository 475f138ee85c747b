/*
 * Drives FaceDetectHelper from a test form. The constructor lays out the controls and loads the
 * configuration file named in the config box. Each button reads the images, ID number, name and
 * mobile from the boxes and calls one helper method. Images are passed on as Base64 text produced
 * by YCGAObject.ReadImg. Every call goes through Run, which writes either the formatted result or
 * the exception message into the read-only result box, so a failing request never escapes a click
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using FaceDetect;
using FaceDetect.YunCong;

namespace FaceDetectMain
{
    /// <summary>
    /// 测试窗口：加载配置，用两张图片与身份证信息调用 FaceDetectHelper 的各项功能
    /// </summary>
    public partial class Test : Form
    {
        /// <summary>
        /// One helper instance serves every button, so the configuration loaded last applies to all
        /// later calls.
        /// </summary>
        private FaceDetectHelper m_faceHelper = new FaceDetectHelper();

        public Test()
        {
            // This must come first, because LoadConfig reads textBoxConfig and writes
            // textBoxResult, and those controls exist only after InitializeComponent.
            InitializeComponent();
            LoadConfig();
        }

        private void LoadConfig()
        {
            bool bRet = m_faceHelper.InitConfig(textBoxConfig.Text);
            // The three service names are read after InitConfig returns, whether bRet is true or
            // false.
            textBoxResult.Text = "加载配置: " + bRet
                + "\r\n人证核验服务: " + m_faceHelper.PoliceServiceName
                + "\r\n图片比对服务: " + m_faceHelper.ComparePictureServiceName
                + "\r\n人脸寻人服务: " + m_faceHelper.FindPersonServiceName;
        }

        /// <summary>
        /// 读图片为 Base64
        /// </summary>
        private string ReadImg(string path)
        {
            string content = "";
            // The image text comes back through the ref argument, not through a return value.
            new YCGAObject().ReadImg(path, ref content);
            return content;
        }

        /// <summary>
        /// 执行一次调用，结果或异常写入结果框
        /// </summary>
        private void Run(Func<string> call)
        {
            try
            {
                textBoxResult.Text = call();
            }
            catch (Exception ex)
            {
                textBoxResult.Text = "异常: " + ex.Message;
            }
        }

        private static string ShowPersons(string title, List<PersonInfo> persons, string errMsg)
        {
            // If the helper returns null, persons.Count throws here, and Run then shows that
            // exception instead of a list.
            StringBuilder sb = new StringBuilder(title + ": " + persons.Count + " 人, errMsg=" + errMsg);
            foreach (PersonInfo person in persons)
            {
                sb.Append("\r\n姓名=" + person.name + " 身份证号=" + person.personId + " scores=" + person.scores + " 手机=" + person.telephone);
            }
            return sb.ToString();
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            LoadConfig();
        }

        private void buttonCompare_Click(object sender, EventArgs e)
        {
            Run(() =>
            {
                bool bSame = false;
                string errMsg = "";
                int scores;
                // scores is an out argument here but a ref argument in PoliceCheckFace, which is
                // why only the police handler initialises it.
                bool bRet = m_faceHelper.CompareFace(ReadImg(textBoxPicA.Text), ReadImg(textBoxPicB.Text), ref bSame, ref errMsg, out scores);
                return "图片比对: " + bRet + ", bSame=" + bSame + ", scores=" + scores + ", errMsg=" + errMsg;
            });
        }

        private void buttonPolice_Click(object sender, EventArgs e)
        {
            Run(() =>
            {
                bool bSame = false;
                string errMsg = "";
                int scores = 0;
                // Only picture A is checked against the ID number and name; picture B is not used
                // by this button.
                bool bRet = m_faceHelper.PoliceCheckFace(textBoxIdCardNo.Text, textBoxName.Text, ReadImg(textBoxPicA.Text), ref bSame, ref errMsg, ref scores);
                return "人证核验: " + bRet + ", bSame=" + bSame + ", scores=" + scores + ", errMsg=" + errMsg;
            });
        }

        private void buttonUpload_Click(object sender, EventArgs e)
        {
            Run(() =>
            {
                string errMsg = "";
                int iRet = m_faceHelper.UploadImageInfo(textBoxIdCardNo.Text, textBoxName.Text, ReadImg(textBoxPicA.Text), textBoxMobile.Text, ref errMsg);
                return "上传人脸: " + iRet + ", errMsg=" + errMsg;
            });
        }

        private void buttonFindImg_Click(object sender, EventArgs e)
        {
            Run(() =>
            {
                string errMsg = "";
                List<PersonInfo> persons = m_faceHelper.FindPersonInfoFromImag(ReadImg(textBoxPicA.Text), ref errMsg);
                return ShowPersons("以图寻人", persons, errMsg);
            });
        }

        private void buttonFindId_Click(object sender, EventArgs e)
        {
            Run(() =>
            {
                string errMsg = "";
                List<PersonInfo> persons = m_faceHelper.FindPersonInfoFromIDCardNO(textBoxIdCardNo.Text, ref errMsg);
                return ShowPersons("身份证查询", persons, errMsg);
            });
        }
    }
}
