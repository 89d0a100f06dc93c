/*
 * Exposed to COM so script code can call MethodToCallFromScript, which passes the script's text to
 * the main form's DatabaseCoordsFromScript.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace cyviRel
{
    [ComVisible(true)]
    public class DatabasemapScriptManager
    {
        Form1 mForm;

        public DatabasemapScriptManager(Form1 form)
        {
            mForm = form;
        }

        public void MethodToCallFromScript(String scriptText)
        {
            mForm.DatabaseCoordsFromScript(scriptText);
        }
    }
}
