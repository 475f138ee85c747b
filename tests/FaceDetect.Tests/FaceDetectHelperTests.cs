/*
 * These tests drive FaceDetectHelper end to end against a StubServer that the class fixture starts
 * once and shares across every test. The constructor loads a copy of the config before each test,
 * and tests then switch services by writing FaceConfig statics directly. Enrolments go to the
 * shared server and build up from test to test, so each test enrols under its own identity number.
 * Test parallelization is switched off for the assembly, because the FaceConfig statics and the
 * server are shared and parallel tests would race on them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using FaceDetect;
using FaceDetect.YunCong;
using FaceStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FaceDetect.Tests
{
    /// <summary>
    /// The stand-in server on its own port, with the shipped config pointed at it.
    /// </summary>
    public class StubFixture : IDisposable
    {
        /// <summary>
        /// The copy sits next to the shipped FaceConfig.xml in the output directory and is
        /// overwritten each time the fixture is built.
        /// </summary>
        public readonly string ConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FaceConfigTest.xml");
        public readonly StubServer Server;

        public StubFixture()
        {
            string shipped = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FaceConfig.xml"));
            // A plain text replace moves every occurrence of the 8800 endpoint to 8811.
            // LoadConfig_NamesChosenServices checks that the loaded compare address carries the
            // new port.
            File.WriteAllText(ConfigPath, shipped.Replace("127.0.0.1:8800", "127.0.0.1:8811"));
            // The server is started from the rewritten copy, so it should read the same settings
            // the helper loads.
            Server = StubServer.Start(ConfigPath);
        }

        public void Dispose()
        {
            // Runs once, after the last test in the class, because xUnit shares one class fixture
            // instance across the class.
            Server.Stop();
        }
    }

    public class FaceDetectHelperTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own helper.
        /// </summary>
        private readonly FaceDetectHelper helper = new FaceDetectHelper();
        private readonly string face;
        private readonly string other;

        public FaceDetectHelperTests(StubFixture fixture)
        {
            // InitConfig refills the FaceConfig statics that earlier tests overwrote, so each test
            // starts from the copied config.
            Assert.True(helper.InitConfig(fixture.ConfigPath));
            // This is the reference face, a black centred ellipse on white.
            face = Picture(Color.White, Color.Black, 0);
            // This picture inverts the colours and shifts the ellipse 20 pixels, so the tests
            // expect it to score below 50 against the reference face.
            other = Picture(Color.Black, Color.White, 20);
        }

        /// <summary>
        /// Draws a picture (an ellipse on a background), saves it as PNG and reads it back through ReadImg.
        /// </summary>
        private static string Picture(Color back, Color fore, int shift)
        {
            // GetTempFileName creates an empty .tmp file, and the PNG is then written over it.
            string path = Path.GetTempFileName();
            using (Bitmap bmp = new Bitmap(64, 64))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(back);
                // The ellipse is 32 by 44 in a 64 by 64 frame. With shift 0 it spans x 16 to 48,
                // centred; with shift 20 it starts at x 36 and is clipped at the right edge.
                g.FillEllipse(new SolidBrush(fore), 16 + shift, 8, 32, 44);
                bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            string content = "";
            // ReadImg returns the picture through its ref argument. ReadImg_GivesJpegBase64 shows
            // that the result is Base64 JPEG, not the PNG that was saved.
            new YCGAObject().ReadImg(path, ref content);
            // The file is removed only after ReadImg has read it, because only the string is kept.
            File.Delete(path);
            return content;
        }

        private bool Compare(string a, string b, out bool bSame, out int scores, out string errMsg)
        {
            // CompareFace takes bSame and errMsg by ref, so they must be assigned before the call;
            // scores is an out parameter and needs no value.
            bSame = false;
            errMsg = "";
            return helper.CompareFace(a, b, ref bSame, ref errMsg, out scores);
        }

        private bool PoliceCheck(string id, string name, out bool bSame, out int scores, out string errMsg)
        {
            bSame = false;
            errMsg = "";
            // PoliceCheckFace takes scores by ref, unlike CompareFace, so it is zeroed first. The
            // check always uses the reference face.
            scores = 0;
            return helper.PoliceCheckFace(id, name, face, ref bSame, ref errMsg, ref scores);
        }

        private void Enrol(string id, string name, string picture)
        {
            string errMsg = "";
            // A return value of 0 counts as success. The fixed telephone number is read back by
            // FindPersonInfoFromIDCardNO_GivesPerson.
            Assert.Equal(0, helper.UploadImageInfo(id, name, picture, "13800000000", ref errMsg));
        }

        [Fact]
        public void LoadConfig_NamesChosenServices()
        {
            // The three names are the services chosen in the shipped config.
            // UndispatchedServiceCode_DoesNothing shows that an unknown code gives an empty name.
            Assert.Equal("商汤", helper.PoliceServiceName);
            Assert.Equal("云从", helper.ComparePictureServiceName);
            Assert.Equal("阿里云服务", helper.FindPersonServiceName);
            Assert.Equal("http://127.0.0.1:8811/face/tool/compare", FaceConfig.YunZhiYanAddress);
            // A missing file makes InitConfig return false rather than throw.
            Assert.False(helper.InitConfig("no-such-config.xml"));
        }

        [Fact]
        public void ReadImg_GivesJpegBase64()
        {
            byte[] bytes = Convert.FromBase64String(face);
            // 0xFF 0xD8 is the JPEG start-of-image marker. Checking it proves ReadImg re-encodes
            // the picture instead of passing the PNG bytes through.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { bytes[0], bytes[1] });
            using (Image image = Image.FromStream(new MemoryStream(bytes)))
            {
                Assert.Equal(64, image.Width);
            }
        }

        [Fact]
        public void CompareFace_SamePictureMatches_OtherScoresLower()
        {
            bool bSame;
            int scores;
            string errMsg;
            Assert.True(Compare(face, face, out bSame, out scores, out errMsg));
            Assert.True(bSame);
            // An identical picture pair scores exactly 100.
            Assert.Equal(100, scores);
            Assert.True(Compare(face, other, out bSame, out scores, out errMsg));
            Assert.False(bSame);
            Assert.True(scores < 50);
        }

        [Fact]
        public void PoliceCheckFace_EnrolledPerson()
        {
            // The person is enrolled first, so the police check has a record for this id and name.
            Enrol("110101199001010011", "张三", face);
            bool bSame;
            int scores;
            string errMsg;
            Assert.True(PoliceCheck("110101199001010011", "张三", out bSame, out scores, out errMsg));
            Assert.True(bSame);
            Assert.Equal(100, scores);
        }

        [Fact]
        public void UploadImageInfo_Enrols()
        {
            string errMsg = "";
            Assert.Equal(0, helper.UploadImageInfo("110101199001010022", "李四", face, "13900000000", ref errMsg));
            Assert.Equal("成功", errMsg);
        }

        [Fact]
        public void FindPersonInfoFromImag_EnrolledPersonFirst()
        {
            string picture = Picture(Color.Yellow, Color.Blue, 0);
            Enrol("110101199001010033", "王五", picture);
            Enrol("110101199001010044", "赵六", face);
            string errMsg = "";
            List<PersonInfo> persons = helper.FindPersonInfoFromImag(picture, ref errMsg);
            // Two people are enrolled, and the search uses the yellow and blue picture. The person
            // enrolled with that picture must come first, with a score of 100.
            Assert.Equal("110101199001010033", persons[0].personId);
            Assert.Equal(100, persons[0].scores);
        }

        [Fact]
        public void FindPersonInfoFromIDCardNO_GivesPerson()
        {
            Enrol("110101199001010055", "孙七", face);
            string errMsg = "";
            List<PersonInfo> persons = helper.FindPersonInfoFromIDCardNO("110101199001010055", ref errMsg);
            Assert.Single(persons);
            Assert.Equal("孙七", persons[0].name);
            Assert.Equal("13800000000", persons[0].telephone);
            // The stored picture comes back as the same Base64 string that was enrolled.
            Assert.Equal(face, persons[0].base64Str);
        }

        // Service 1, the shipped config's, is covered by CompareFace_SamePictureMatches_OtherScoresLower.
        [Theory]
        [InlineData(0)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        public void CompareFace_EachService(int service)
        {
            // The value stays in FaceConfig only until the next test's constructor calls
            // InitConfig again.
            FaceConfig.ComparePcitureUseService = service;
            bool bSame;
            int same, differ;
            string errMsg;
            Assert.True(Compare(face, face, out bSame, out same, out errMsg));
            Assert.True(bSame);
            Assert.True(Compare(face, other, out bSame, out differ, out errMsg));
            Assert.False(bSame);
            Assert.Equal(100, same);
            Assert.True(differ < 50);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(4)]
        public void PoliceCheckFace_EachService_EnrolledNotEnrolledWrongName(int service)
        {
            FaceConfig.PoliceUseService = service;
            // The service code is padded to four digits to make a distinct 18-character id;
            // service 4 gives 220101199001010004. Without this, the runs would enrol over one
            // another on the shared server.
            string id = "22010119900101" + service.ToString("0000");
            Enrol(id, "周八", face);
            bool bSame;
            int scores;
            string errMsg;
            Assert.True(PoliceCheck(id, "周八", out bSame, out scores, out errMsg));
            Assert.Equal(100, scores);
            // This id is never enrolled, so the check must fail with a not-registered message.
            Assert.False(PoliceCheck("220101199001019999", "周八", out bSame, out scores, out errMsg));
            Assert.Contains("未登记", errMsg);
            // This id is enrolled but under a different name. The check fails with a name-mismatch
            // message and leaves bSame false.
            Assert.False(PoliceCheck(id, "吴九", out bSame, out scores, out errMsg));
            Assert.Contains("姓名与身份证号不符", errMsg);
            Assert.False(bSame);
        }

        // Service 4, the shipped config's, is covered by the enrol and find job tests.
        [Theory]
        [InlineData(3)]
        [InlineData(5)]
        public void EnrolAndSearch_EachService(int service)
        {
            FaceConfig.FindPersonUseService = service;
            string id = "33010119900101" + service.ToString("0000");
            // Each service gets its own background red and ellipse shift: service 3 gives red 150
            // and shift 3, and service 5 gives red 210 and shift 5. This keeps the search from
            // matching pictures enrolled by other runs.
            string picture = Picture(Color.FromArgb(60 + service * 30, 200, 100), Color.Black, service);
            string errMsg = "";
            Assert.Equal(0, helper.UploadImageInfo(id, "郑十", picture, "13700000000", ref errMsg));
            List<PersonInfo> found = helper.FindPersonInfoFromImag(picture, ref errMsg);
            Assert.Equal(id, found[0].personId);
            Assert.Equal("郑十", found[0].name);
            List<PersonInfo> byId = helper.FindPersonInfoFromIDCardNO(id, ref errMsg);
            // Under service 3, a lookup by identity number finds nothing even though the upload
            // and the picture search both succeed.
            if (service == 3)
            {
                Assert.Empty(byId);
            }
            else
            {
                Assert.Equal("郑十", byId[0].name);
            }
        }

        [Fact]
        public void CompareFace_SimilarValueThreshold()
        {
            FaceConfig.ComparePcitureUseService = 4;
            string near = Picture(Color.White, Color.Black, 2);
            bool bSame;
            int scores;
            string errMsg;
            Assert.True(Compare(face, near, out bSame, out scores, out errMsg));
            // A 2-pixel shift must give a partial score, so the threshold can be placed on either
            // side of it.
            Assert.InRange(scores, 6, 99);
            // This assumes the service returns the same score for the same pair each time. The two
            // comparisons together show that bSame is true exactly when the score is at least
            // SimilarValue; for example, a score of 80 matches at 80 but not at 81.
            FaceConfig.SimilarValue = scores;
            Assert.True(Compare(face, near, out bSame, out scores, out errMsg));
            Assert.True(bSame);
            FaceConfig.SimilarValue = scores + 1;
            Assert.True(Compare(face, near, out bSame, out scores, out errMsg));
            Assert.False(bSame);
        }

        [Fact]
        public void UndispatchedServiceCode_DoesNothing()
        {
            // Codes 9 and 9 match no compare or search service, and police code 3 is not one of
            // the police services tested above. For all three, the helper returns failure defaults
            // instead of throwing.
            FaceConfig.ComparePcitureUseService = 9;
            FaceConfig.PoliceUseService = 3;
            FaceConfig.FindPersonUseService = 9;
            bool bSame;
            int scores;
            string errMsg = "";
            Assert.False(Compare(face, face, out bSame, out scores, out errMsg));
            Assert.Equal(0, scores);
            Assert.False(PoliceCheck("110101199001010011", "张三", out bSame, out scores, out errMsg));
            Assert.Equal(-1, helper.UploadImageInfo("1", "x", face, "", ref errMsg));
            Assert.Empty(helper.FindPersonInfoFromImag(face, ref errMsg));
            Assert.Empty(helper.FindPersonInfoFromIDCardNO("110101199001010011", ref errMsg));
            // Compare and PoliceCheck reset errMsg to empty themselves. This assertion therefore
            // only shows that the upload and the two searches left it untouched.
            Assert.Equal("", errMsg);
            Assert.Equal("", helper.ComparePictureServiceName);
            Assert.Equal("", helper.PoliceServiceName);
            Assert.Equal("", helper.FindPersonServiceName);
        }

        [Theory]
        [InlineData(0, "签名校验失败")]
        [InlineData(1, "400")]
        [InlineData(2, "app_id 或 app_secret 错误")]
        [InlineData(4, "项目号或密码错误")]
        public void CompareFace_WrongSecret_ReportsServiceError(int service, string message)
        {
            FaceConfig.ComparePcitureUseService = service;
            FaceConfig.ShangCongAppSecret = "wrong-secret";
            // This secret is 28 characters, above the 24-character limit tested next. The service
            // 1 failure therefore comes from the server's 400 reply, not from the length check.
            FaceConfig.YunCongAppSecret = "wrong000wrongwrongwrongwrong";
            FaceConfig.YunZhiYanAppSecret = "wrong-secret";
            FaceConfig.YunDetectAppSecret = "wrong-secret";
            bool bSame;
            int scores;
            string errMsg;
            Assert.False(Compare(face, face, out bSame, out scores, out errMsg));
            Assert.Contains(message, errMsg);
        }

        [Fact]
        public void CompareFace_YunCongSecretShorterThan24_ReportsError()
        {
            FaceConfig.ComparePcitureUseService = 1;
            FaceConfig.YunCongAppSecret = "short-secret";
            bool bSame;
            int scores;
            string errMsg;
            Assert.False(Compare(face, face, out bSame, out scores, out errMsg));
            // The short secret causes an exception inside the helper, and the helper reports it
            // through errMsg by exception type name instead of letting it escape.
            Assert.Contains("ArgumentOutOfRangeException", errMsg);
        }

        [Fact]
        public void CompareFace_NotAPicture_ReportsError()
        {
            FaceConfig.ComparePcitureUseService = 4;
            bool bSame;
            int scores;
            string errMsg;
            // These three bytes decode to no image. Service 4 must reject them with its fixed
            // message, and the comparison must return false.
            Assert.False(Compare(face, Convert.ToBase64String(new byte[] { 1, 2, 3 }), out bSame, out scores, out errMsg));
            Assert.Equal("图片无法识别", errMsg);
        }
    }
}
