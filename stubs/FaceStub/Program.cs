// 替身服务器（stand-in，并非真实服务）：在本机扮演六个外部人脸服务——商汤云、云从、云之眼、
// 鹰眼、云图、商汤本地——按 src/ 中各客户端的调用方式应答，使本库在无外网时可以运行。
// 人员库只在内存中；相似度是人脸引擎的简单替代：两图各缩成 16x16 灰度格，1 - 平均绝对差/255。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using FaceDetect;
using FaceDetect.ShangTang;
using FaceDetect.YunCong;
using Newtonsoft.Json.Linq;

namespace FaceStub
{
    /// <summary>
    /// 替身服务器：监听配置中地址的主机与端口，校验配置中的 AppId 与密钥
    /// </summary>
    public class StubServer
    {
        /// <summary>
        /// 服务的错误应答；auth 为 true 时表示身份校验失败
        /// </summary>
        class Refuse : Exception
        {
            public bool auth;
            public Refuse(string message, bool auth = false) : base(message) { this.auth = auth; }
        }

        class Person
        {
            public string id, name, mobile, img;
        }

        private readonly Dictionary<string, Person> persons = new Dictionary<string, Person>();
        private readonly HttpListener listener = new HttpListener();
        private string shangKey, shangSecret, yunCongId, yunCongKey, zhiYanId, zhiYanSecret, detectId, detectSecret;

        static void Main(string[] args)
        {
            StubServer server = Start(args.Length > 0 ? args[0] : "FaceConfig.xml");
            Console.WriteLine("替身服务器已启动: " + server.listener.Prefixes.First());
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 读取配置文件并开始监听
        /// </summary>
        public static StubServer Start(string configFile)
        {
            if (!FaceConfig.GetConfigFormFile(configFile))
            {
                throw new Exception("配置文件读取失败: " + configFile);
            }
            StubServer server = new StubServer();
            server.shangKey = FaceConfig.ShangCongAppKey;
            server.shangSecret = FaceConfig.ShangCongAppSecret;
            server.yunCongId = FaceConfig.YunCongAppId;
            server.yunCongKey = FaceConfig.YunCongAppSecret.Substring(8, 16).ToUpper();
            server.zhiYanId = FaceConfig.YunZhiYanAppId;
            server.zhiYanSecret = FaceConfig.YunZhiYanAppSecret;
            server.detectId = FaceConfig.YunDetectAppId;
            server.detectSecret = FaceConfig.YunDetectAppSecret;
            server.listener.Prefixes.Add(new Uri(FaceConfig.YunDetectAddress).GetLeftPart(UriPartial.Authority) + "/");
            server.listener.Start();
            new Thread(server.Loop) { IsBackground = true }.Start();
            return server;
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = ctx.Request.Url.AbsolutePath;
                string[] parts = path.Trim('/').Split('/');
                string key = parts.Length < 2 ? path : parts[parts.Length - 2] + "/" + parts[parts.Length - 1];
                string text;
                try
                {
                    byte[] body;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        ctx.Request.InputStream.CopyTo(ms);
                        body = ms.ToArray();
                    }
                    JObject reply = Reply(key, ctx.Request, body);
                    Console.WriteLine(path + " " + (reply["code"] ?? reply["result"] ?? reply["respCode"]));
                    text = reply.ToString(Newtonsoft.Json.Formatting.None);
                    if (parts[0] == "cweis")
                    {
                        text = Encoding.UTF8.GetString(AesHelper.Func_AES128EnCode(text, yunCongKey));
                    }
                }
                catch (Exception ex)
                {
                    // 无法按服务的格式应答（请求不合格式或无法解密）
                    Console.WriteLine(path + " 400 " + ex.Message);
                    ctx.Response.StatusCode = 400;
                    text = ex.Message;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private JObject Reply(string key, HttpListenerRequest req, byte[] body)
        {
            string service = key.Split('/')[0];
            try
            {
                Dictionary<string, string> f = Fields(service, req, body);
                switch (key)
                {
                    // 商汤云：multipart，Authorization 头签名
                    case "idnumber_verification/stateless":
                        CheckShangTang(req.Headers["Authorization"]);
                        return new JObject { { "code", 1000 }, { "verification_score", Check(f["idnumber"], f["name"], f["image_file"]) } };
                    case "image_verification/stateless":
                        CheckShangTang(req.Headers["Authorization"]);
                        return new JObject { { "code", 1000 }, { "verification_score", Similar(f["first_image_file"], f["second_image_file"]) } };
                    // 云从：sParam 为加密的 JSON
                    case "faceRecog/checkFace":
                        return new JObject { { "code", "0" }, { "msg", "成功" }, { "score", Check(f["cId"], f["cName"], f["img"]) } };
                    case "faceRecog/compareFace":
                        return new JObject { { "code", "0" }, { "msg", "成功" }, { "score", Similar(f["img1"], f["img2"]) } };
                    // 云之眼
                    case "tool/compare":
                        if (f["app_id"] != zhiYanId || f["app_secret"] != zhiYanSecret)
                        {
                            throw new Refuse("app_id 或 app_secret 错误", true);
                        }
                        return new JObject { { "result", "0" }, { "info", "成功" }, { "score", Similar(f["imgA"], f["imgB"]) }, { "seq", Guid.NewGuid().ToString("N") } };
                    // 鹰眼
                    case "extService/compareFace":
                        return new JObject { { "code", "0" }, { "msg", "成功" }, { "score", Percent(Similar(f["imgA"], f["imgB"])) } };
                    case "extService/addFace":
                        Enrol(f["personId"], f["name"], null, f["base64Str"]);
                        return new JObject { { "code", "0" }, { "msg", "成功" } };
                    case "extService/searchFace":
                        return new JObject { { "code", "0" }, { "msg", "成功" }, { "persons", new JArray(Search(f["base64Str"], f["top"]).Select(p =>
                            new JObject { { "name", p.Key.name }, { "personId", p.Key.id }, { "base64Str", p.Key.img }, { "scores", p.Value }, { "telephone", p.Key.mobile } })) } };
                    // 云图：项目号与密码
                    case "face/Compare":
                    case "face/PoliceCheck":
                    case "face/checkFace":
                    case "face/checkId":
                    case "face/Upload":
                        if (f["projectId"] != detectId || f["password"] != detectSecret)
                        {
                            throw new Refuse("项目号或密码错误", true);
                        }
                        return YunDetect(key, f);
                    // 商汤本地
                    case "NeuFace/facecompare":
                        return Done(new JObject { { "score", Percent(Similar(f["firstImage"], f["secondImage"])) } });
                    case "NeuFace/insert":
                        Enrol(f["IDCardNum"], f["name"], f["phoneNum"], f["image"]);
                        return Done(new JObject());
                    case "NeuFace/search":
                        IEnumerable<KeyValuePair<Person, int>> found = string.IsNullOrEmpty(f["image"])
                            ? new[] { new KeyValuePair<Person, int>(Find(f["IDCardNum"]), 100) }
                            : Search(f["image"], null);
                        return Done(new JObject { { "data", new JArray(found.Select(p =>
                            new JObject { { "IdCardNum", p.Key.id }, { "name", p.Key.name }, { "phoneNum", p.Key.mobile }, { "img", p.Key.img }, { "score", p.Value.ToString() } })) } });
                }
                throw new Exception("未知地址: " + key);
            }
            catch (Refuse ex)
            {
                switch (service)
                {
                    case "idnumber_verification":
                    case "image_verification":
                        return new JObject { { "code", ex.auth ? 1002 : 2000 }, { "message", ex.Message } };
                    case "faceRecog":
                    case "extService":
                        return new JObject { { "code", "1" }, { "msg", ex.Message } };
                    case "tool":
                        return new JObject { { "result", "1" }, { "info", ex.Message } };
                    default:
                        return new JObject { { "respCode", ex.auth ? "20000" : "10000" }, { "respMsg", ex.Message } };
                }
            }
        }

        private JObject YunDetect(string key, Dictionary<string, string> f)
        {
            switch (key)
            {
                case "face/Compare":
                    return Done(new JObject { { "score", Percent(Similar(f["img1"], f["img2"])) } });
                case "face/PoliceCheck":
                    return Done(new JObject { { "score", Percent(Check(f["id"], f["name"], f["img"])) } });
                case "face/checkFace":
                    return Done(new JObject { { "data", new JArray(Search(f["img"], f["top"]).Select(p =>
                        new JObject { { "score", p.Value.ToString() }, { "img", p.Key.img }, { "name", p.Key.name }, { "id", p.Key.id }, { "mobile", p.Key.mobile } })) } });
                case "face/checkId":
                    Person person = Find(f["id"]);
                    return Done(new JObject { { "id", person.id }, { "name", person.name }, { "mobile", person.mobile }, { "img", person.img }, { "score", "100" } });
                default:
                    Enrol(f["id"], f["name"], f["mobile"], f["img"]);
                    return Done(new JObject());
            }
        }

        private static JObject Done(JObject reply)
        {
            reply["respCode"] = "00000";
            reply["respMsg"] = "成功";
            return reply;
        }

        /// <summary>
        /// 请求的字段：表单、multipart（文件部分转为 Base64）、JSON，云从的 sParam 先解密
        /// </summary>
        private Dictionary<string, string> Fields(string service, HttpListenerRequest req, byte[] body)
        {
            Dictionary<string, string> f = new Dictionary<string, string>();
            string text = Encoding.UTF8.GetString(body);
            if (req.ContentType != null && req.ContentType.StartsWith("multipart/form-data"))
            {
                Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
                string boundary = Regex.Match(req.ContentType, "boundary=([^;]+)").Groups[1].Value.Trim();
                foreach (string part in latin1.GetString(body).Split(new[] { "\r\n--" + boundary }, StringSplitOptions.None))
                {
                    int head = part.IndexOf("\r\n\r\n");
                    Match name = Regex.Match(part, "name=\"([^\"]*)\"");
                    if (head < 0 || !name.Success)
                    {
                        continue;
                    }
                    byte[] value = latin1.GetBytes(part.Substring(head + 4));
                    f[name.Groups[1].Value] = part.Substring(0, head).Contains("filename=")
                        ? Convert.ToBase64String(value) : Encoding.UTF8.GetString(value);
                }
            }
            else if (text.TrimStart().StartsWith("{"))
            {
                foreach (KeyValuePair<string, JToken> p in JObject.Parse(text))
                {
                    f[p.Key] = p.Value.Type == JTokenType.Null ? null : p.Value.ToString();
                }
            }
            else
            {
                var form = HttpUtility.ParseQueryString(text);
                foreach (string k in form.AllKeys)
                {
                    f[k] = form[k];
                }
            }
            if (service == "faceRecog")
            {
                f = YunCongParams(f);
            }
            return f;
        }

        /// <summary>
        /// 云从：校验 appid、lol（sParam 的 MD5）与 signature（三者降序拼接后的 SHA1），解密 sParam
        /// </summary>
        private Dictionary<string, string> YunCongParams(Dictionary<string, string> f)
        {
            string lol = AesHelper.ConvertToMD5(Encoding.UTF8.GetBytes(f["sParam"])).ToUpper();
            string joined = string.Concat(new[] { f["lol"], f["appid"], f["timestamp"] }.OrderByDescending(x => x));
            string signature;
            using (var sha1 = System.Security.Cryptography.SHA1.Create())
            {
                signature = BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(joined))).Replace("-", "");
            }
            if (f["appid"] != yunCongId || f["lol"] != lol || f["signature"] != signature)
            {
                throw new Refuse("appid、lol 或 signature 校验失败", true);
            }
            Dictionary<string, string> p = new Dictionary<string, string>();
            string json = Encoding.UTF8.GetString(AesHelper.Func_AES128DeCode(f["sParam"], yunCongKey)).TrimEnd('\0');
            foreach (KeyValuePair<string, JToken> v in JObject.Parse(json))
            {
                p[v.Key] = v.Value.ToString();
            }
            return p;
        }

        /// <summary>
        /// 商汤云：Authorization 为 key=,timestamp=,nonce=,signature=，签名为 HMAC-SHA256
        /// </summary>
        private void CheckShangTang(string authorization)
        {
            Dictionary<string, string> a = (authorization ?? "").Split(',').Select(s => s.Split(new[] { '=' }, 2))
                .Where(s => s.Length == 2).ToDictionary(s => s[0], s => s[1]);
            if (!a.ContainsKey("key") || !a.ContainsKey("timestamp") || !a.ContainsKey("nonce") || !a.ContainsKey("signature"))
            {
                throw new Refuse("缺少签名", true);
            }
            string[] array = new string[3] { a["timestamp"], a["nonce"], a["key"] };
            Array.Sort(array, string.CompareOrdinal);
            string signature = STPoliceCheck.HMACSHA256Encrypt(string.Concat(array), shangSecret, Encoding.UTF8).ToLower();
            if (a["key"] != shangKey || a["signature"] != signature)
            {
                throw new Refuse("签名校验失败", true);
            }
        }

        private Person Find(string id)
        {
            lock (persons)
            {
                Person person;
                if (id == null || !persons.TryGetValue(id, out person))
                {
                    throw new Refuse("身份证号未登记: " + id);
                }
                return person;
            }
        }

        private void Enrol(string id, string name, string mobile, string img)
        {
            Grid(img);
            if (string.IsNullOrEmpty(id))
            {
                throw new Refuse("缺少身份证号");
            }
            lock (persons)
            {
                persons[id] = new Person { id = id, name = name, mobile = mobile, img = img };
            }
        }

        /// <summary>
        /// 人证核验：身份证号须已登记且姓名相符，再与登记照片比对
        /// </summary>
        private double Check(string id, string name, string img)
        {
            Person person = Find(id);
            if (person.name != name)
            {
                throw new Refuse("姓名与身份证号不符");
            }
            return Similar(img, person.img);
        }

        /// <summary>
        /// 按相似度从高到低排列已登记人员，top 给出时只取前 top 个
        /// </summary>
        private IEnumerable<KeyValuePair<Person, int>> Search(string img, string top)
        {
            double[] grid = Grid(img);
            List<KeyValuePair<Person, int>> ranked;
            lock (persons)
            {
                ranked = persons.Values.Select(p => new KeyValuePair<Person, int>(p, Percent(Similar(grid, Grid(p.img)))))
                    .OrderByDescending(p => p.Value).ToList();
            }
            int n;
            return int.TryParse(top, out n) && n > 0 ? ranked.Take(n) : ranked;
        }

        private static int Percent(double similar)
        {
            return (int)Math.Round(similar * 100);
        }

        private static double Similar(string imgA, string imgB)
        {
            return Similar(Grid(imgA), Grid(imgB));
        }

        private static double Similar(double[] a, double[] b)
        {
            double diff = 0;
            for (int i = 0; i < a.Length; i++)
            {
                diff += Math.Abs(a[i] - b[i]);
            }
            // An all-black image and an all-white image differ by 255 in each of the 256 cells, so
            // the score is 1 - 255/255 = 0. Two identical images score 1. The value therefore
            // follows overall brightness and layout, not who is in the picture, which is what a
            // real face engine compares.
            return Math.Round(1 - diff / a.Length / 255, 2);
        }

        /// <summary>
        /// Base64 图片缩成 16x16 灰度格；不是图片时为错误应答
        /// </summary>
        private static double[] Grid(string base64)
        {
            try
            {
                // Any image that can be decoded is accepted, and no face detection is done. A
                // picture with no face in it still gets a grid and a score, whereas a real face
                // service reports that no face was found.
                using (Image image = Image.FromStream(new MemoryStream(Convert.FromBase64String(base64))))
                using (Bitmap small = new Bitmap(image, 16, 16))
                {
                    double[] grid = new double[256];
                    for (int i = 0; i < grid.Length; i++)
                    {
                        Color c = small.GetPixel(i % 16, i / 16);
                        grid[i] = 0.299 * c.R + 0.587 * c.G + 0.114 * c.B;
                    }
                    return grid;
                }
            }
            catch (Exception)
            {
                throw new Refuse("图片无法识别");
            }
        }
    }
}
