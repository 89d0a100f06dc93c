/*
 * Home creates one GUID-named folder under the system temp path on first read, exports it as
 * XDG_CONFIG_HOME, calls Settings.SettingsManager.Initialize and then returns that same path on
 * every later read. NewFolder makes a further GUID-named folder inside it on each call, so callers
 * get empty directories that never clash.
 */
using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Points the per-user settings folder at a fresh temporary home, once for the whole run.
    /// </summary>
    public static class TestSettings
    {
        private static readonly object initLock = new object();
        private static string home;

        public static string Home
        {
            get
            {
                // The lock makes concurrent first reads create and initialise only one folder.
                lock (initLock)
                {
                    if (home == null)
                    {
                        home = Path.Combine(Path.GetTempPath(), "cyvirel-tests-" + Guid.NewGuid().ToString("N"));
                        Directory.CreateDirectory(home);
                        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
                        Settings.SettingsManager.Initialize("CyviRelTest");
                    }
                    return home;
                }
            }
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Home, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
