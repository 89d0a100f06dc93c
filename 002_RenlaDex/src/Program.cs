/*
 * Sets up visual styles, settings, the words file and logging, then runs the main form.
 */
using System;
using System.Windows.Forms;
using RenlaDex.Properties;

namespace RenlaDex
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

			// Settings are initialized before the English words file is created from the embedded
			// resource.
			Settings.SettingsManager.Initialize("CyviRel");

			Settings.SettingsManager.CreateBinConfigFileIfNotExisted("RenlaDexWordsXML.eng",
				Resources.RenlaDexWordsXML);

			BelroRen.Log.LogManager.Initialize("RenlaDex");

			Application.Run(new Form1());
		}
	}
}
