using System;
using System.IO;
using Microsoft.Win32;
using Interop = SolidEdge.InstallData.Interop;


namespace SETechPubInstaller
{
    /// <summary>
    /// Utilities to log SE setup traces
    /// </summary>
    public class SETechPublicationsLogger
    {
        // Private data
        private static string strLogFileName = "";
        private static StreamWriter swWriteLog = null;

        /// <summary>
        /// Public method to write the setup log traces
        /// </summary>
        public static void WriteLogEntry(String strLogMessage)
        {
            if (strLogFileName.Equals(""))
            {
                strLogFileName = Path.GetTempPath();
                if (!strLogFileName.EndsWith("\\"))
                {
                    strLogFileName += "\\";
                }
                strLogFileName += "SETechPubInstaller.log";
                // Opened lazily on the first entry, without append, so each run replaces the
                // previous log in the temp folder.
                swWriteLog = new StreamWriter(strLogFileName, false);
                swWriteLog.WriteLine(DateTime.Now.ToString());
                swWriteLog.Flush();
            }
            // Flushed after every entry so the log survives an abrupt exit.
            swWriteLog.WriteLine(strLogMessage);
            swWriteLog.Flush();
        }

        /// <summary>
        /// Public function to close the log file after completing the setup
        /// </summary>
        public static void CloseLog()
        {
            if (swWriteLog != null)
            {
                swWriteLog.Flush();
                swWriteLog.Close();
                // Cleared so a second CloseLog call does nothing.
                swWriteLog = null;
            }
        }
    }
}
