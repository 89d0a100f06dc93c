using System;
using System.Collections.Generic;
using System.IO;

namespace Settings
{
    /// <summary>
    /// Keeps the application's files in a per-user folder named after the application, with one
    /// sub folder for each SettingTypesEnum kind.
    /// </summary>
    public static class SettingsManager
    {
        private static string applicationName = "CyviRel";

        public static void Initialize(string appName)
        {
            applicationName = appName;
            Directory.CreateDirectory(GetPath(SettingTypesEnum.Config));
        }

        /// <summary>
        /// The folder of the given kind, created when missing.
        /// </summary>
        public static string GetPath(SettingTypesEnum settingType)
        {
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), applicationName);
            string folder = Path.Combine(root, settingType.ToString());
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string GetPath(SettingTypesEnum settingType, string fileName)
        {
            return Path.Combine(GetPath(settingType), fileName);
        }

        /// <summary>
        /// Writes each default configuration file (file name, XML text) only where it is not there yet.
        /// </summary>
        public static void CreateDefaultXmlConfigFilesIfNotExisted(Dictionary<string, string> files)
        {
            foreach (KeyValuePair<string, string> file in files)
            {
                string path = GetPath(SettingTypesEnum.Config, file.Key);
                if (!File.Exists(path))
                {
                    File.WriteAllText(path, file.Value);
                }
            }
        }

        public static void CreateBinConfigFileIfNotExisted(string fileName, byte[] contents)
        {
            string path = GetPath(SettingTypesEnum.Config, fileName);
            if (!File.Exists(path))
            {
                File.WriteAllBytes(path, contents);
            }
        }
    }
}
