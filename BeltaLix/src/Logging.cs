using System;
using System.IO;

namespace BeltaLix
{
    /// <summary>
    /// Appends time-stamped lines to BeltaLix.log in the temp folder. WriteLog writes only while
    /// logging is switched on in the registry; ForceWriteLog always writes.
    /// </summary>
    public static class Logging
    {
        public static void WriteLog(string s)
        {
            if (Reg.RegGetLogging() == "1")
                ForceWriteLog(s);
        }

        public static void WriteLog(string s, int profile)
        {
            WriteLog("Profile " + profile.ToString() + ": " + s);
        }

        public static void ForceWriteLog(string s)
        {
            try
            {
                File.AppendAllText(Path.Combine(Path.GetTempPath(), "BeltaLix.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + s + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
