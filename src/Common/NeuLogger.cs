/*
 * Writes debug messages through log4net, picking the logger by the category's enum name, so
 * HttpAPI messages go to the logger named "HttpAPI".
 */
using log4net;

namespace MedicalManage.Common.Log4Net
{
    /// <summary>
    /// 日志类别
    /// </summary>
    public enum EnumLogType
    {
        HttpAPI
    }

    /// <summary>
    /// log4net 日志，按类别取记录器
    /// </summary>
    public static class NeuLogger
    {
        public static void Debug(EnumLogType logType, string message)
        {
            LogManager.GetLogger(logType.ToString()).Debug(message);
        }
    }
}
