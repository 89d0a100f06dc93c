/*
 * The application entry point pairs each default XML config file name with its embedded resource
 * text. It then initializes the settings manager, creates any missing config files and the words
 * file, sets up logging, applies the technician mode stored in the registry, and runs the main
 * form.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using BelroRen.RegistryManagement;
using Settings;
using cyviRel.Properties;
using cyviRel.TechnicianMode;
using BelroRen.Log;

namespace cyviRel
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var files = new Dictionary<string, string>();
            files.Add("Config.xml", Resources.Config);
            files.Add("Contacts.xml", Resources.Contacts);
            files.Add("DataCollector.xml", Resources.DataCollector);
            files.Add("DefaultUnits.xml", Resources.DefaultUnits);
            files.Add("GraphConfig.xml", Resources.GraphConfig);
            files.Add("Layout.xml", Resources.Layout);
            files.Add("Mode.xml", Resources.Mode);
            files.Add("ReportsConfig.xml", Resources.ReportsConfig);
            files.Add("Units.xml", Resources.Units);
            // Initialization comes before the file creation calls that use the same manager.
            SettingsManager.Initialize("CyviRel");
            SettingsManager.CreateDefaultXmlConfigFilesIfNotExisted(files);
            SettingsManager.CreateBinConfigFileIfNotExisted("CyviRelWordsXML.eng", Resources.CyviRelWordsXML);
            LogManager.Initialize("CyviRel");
            // The lock state is read from the registry before the main form is created.
            TechnicianModeManager.LockOrUnlock(RegistryUtility.GetTechnicianMode());
            Application.Run(new Form1());
        }
    }
}
