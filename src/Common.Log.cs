using System.Diagnostics;

namespace Common.Log
{
    /// <summary>
    /// One log message.
    /// </summary>
    public class MsgInfo
    {
        public string Caption { get; set; }

        public string Content { get; set; }
    }

    public static class LogHelper
    {
        /// <summary>
        /// Writes the message as one Trace line, under its caption.
        /// </summary>
        public static void WriteLog(MsgInfo msgInfo)
        {
            Trace.WriteLine(msgInfo.Content, msgInfo.Caption);
        }
    }
}
