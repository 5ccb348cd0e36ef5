/*
 * Keeps one text log in the folder from Path.GetTempPath. InitiateLog moves any existing log aside
 * to the first free numbered name and creates an empty file, after which WriteLog appends lines to
 * it.
 */
using System;
using System.IO;

namespace SolidEdgeSLU
{
    public class SolidEdgeSLULog
    {
        public static void InitiateLog()
        {
            String strTempFolder = Path.GetTempPath();
            String strRotFileName = "";
            uint iCounter = 0;
            if (!strTempFolder.EndsWith("\\"))
            {
                strTempFolder = strTempFolder + "\\";
            }

            // Prefixes the static field in place, so WriteLog reaches the temp-folder file only
            // after this runs; until then the field holds the bare file name.
            strLogFileName = strTempFolder + strLogFileName;
            strRotFileName = strLogFileName;

            if (File.Exists(strRotFileName))
            {
                // Example: if SolidEdgeSLU.log and SolidEdgeSLU_0.log both exist, the loop stops
                // at _1 and the old log is renamed to SolidEdgeSLU_1.log.
                strRotFileName = strLogFileName.Replace(".log", "_" + Convert.ToString(iCounter) + ".log");
                while (File.Exists(strRotFileName))
                {
                    iCounter = iCounter + 1;
                    strRotFileName = strLogFileName.Replace(".log", "_" + Convert.ToString(iCounter) + ".log");
                }

                File.Move(strLogFileName, strRotFileName);
            }
            StreamWriter oStreamWriter = new StreamWriter(strLogFileName);
            oStreamWriter.Close();
        }

        public static void WriteLog(string strToWrite)
        {
            // Opens in append mode and closes on every call, so each line is on disk before
            // WriteLog returns.
            StreamWriter oStreamWriter = new StreamWriter(strLogFileName, true);
            oStreamWriter.WriteLine(strToWrite);
            oStreamWriter.Flush();
            oStreamWriter.Close();
        }

        private static string strLogFileName = "SolidEdgeSLU.log";
    }
}
