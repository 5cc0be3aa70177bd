using System;
using System.Configuration;
using System.IO;

namespace LORVETRO.GenericBL
{
    /// <summary>
    /// Appends a dated line to the log file named by the ERROR_LOG_FILE setting (eBuzzBL.log when
    /// it is not set).
    /// </summary>
    public static class ErrorLog
    {
        public static void WriteLog(string strFileName, string strMethodName, string strStackTraceStatus, Exception ex)
        {
            WriteLog(strFileName, strMethodName, strStackTraceStatus == "ON" ? ex.ToString() : ex.Message);
        }

        public static void WriteLog(string strFileName, string strMethodName, string strMessage)
        {
            string strLogFile = ConfigurationManager.AppSettings["ERROR_LOG_FILE"] ?? "eBuzzBL.log";
            File.AppendAllText(strLogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strFileName + " " + strMethodName + ": " + strMessage + Environment.NewLine);
        }
    }
}
