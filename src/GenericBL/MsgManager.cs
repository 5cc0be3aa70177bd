/*
 * Looks up a message text by code in a text resource embedded in the library, reading it line by
 * line on every call and returning an empty string when no line matches.
 */
using System.IO;

namespace LORVETRO.GenericBL
{
    /// <summary>
    /// Message texts by code, from Messages.txt (CODE=text lines) that ships inside the library.
    /// </summary>
    public static class MsgManager
    {
        public static string GetMsgCodeValue(string strMsgCode)
        {
            using (StreamReader reader = new StreamReader(typeof(MsgManager).Assembly.GetManifestResourceStream("eBuzzBL.GenericBL.Messages.txt")))
            {
                string strLine;
                while ((strLine = reader.ReadLine()) != null)
                {
                    if (strLine.StartsWith(strMsgCode + "="))
                    {
                        // Skips the code and its equals sign, so for code AB the line AB=Hello
                        // gives Hello.
                        return strLine.Substring(strMsgCode.Length + 1);
                    }
                }
            }
            return string.Empty;
        }
    }
}
