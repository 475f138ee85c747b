using Newtonsoft.Json;

namespace MedicalManage.Common.Serialize
{
    /// <summary>
    /// JSON 序列化（Newtonsoft.Json，保留模型上的 JsonProperty 名字）
    /// </summary>
    public static class NewTownJsonHelper
    {
        /// <summary>
        /// 序列化为单行 JSON
        /// </summary>
        public static string SerializeWithNoFormat(object obj)
        {
            return JsonConvert.SerializeObject(obj, Formatting.None);
        }

        /// <summary>
        /// 序列化为带缩进的 JSON
        /// </summary>
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, Formatting.Indented);
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        public static T Convert<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
