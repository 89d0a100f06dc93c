/*
 * Appends log lines to one file under the LogFiles settings folder, each line starting with the
 * local time as yyyy-MM-dd HH:mm:ss. The file name is set by Initialize; until then the default
 * name is used.
 */
using System;
using System.IO;

namespace BelroRen.Log
{
    /// <summary>
    /// Appends time-stamped lines to the application's log file in the LogFiles settings folder.
    /// </summary>
    public static class LogManager
    {
        private static string logFileName = "CyviRel.log";
        private static readonly object logLock = new object();

        public static void Initialize(string appName)
        {
            logFileName = appName + ".log";
        }

        public static void Log(string message)
        {
            // Serialises appends from threads in this process, so lines from different threads do
            // not interleave.
            lock (logLock)
            {
                string path = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.LogFiles, logFileName);
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
            }
        }
    }
}
