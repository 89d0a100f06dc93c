using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace AboutForm
{
    public partial class FormAbout : Form
    {

        #region Public Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="programName"></param>
        /// <param name="versionText"></param>
        /// <param name="version"></param>
        /// <param name="aboutText"></param>
        /// <param name="cusSupportText"></param>
        /// <param name="emailText"></param>
        /// <param name="webText"></param>
        /// <param name="okText"></param>
        /// <param name="aboutEmailLinkString"></param>
        /// <param name="aboutWebLinkString"></param>
        public FormAbout(string programName, string versionText,
                         string version, string aboutText, string cusSupportText,
                         string emailText, string webText, string okText,
                         string aboutEmailLinkString, 
                         string aboutWebLinkString)
        {
            // InitializeComponent must run first because it creates every control the lines below
            // write to.
            InitializeComponent();

            // CenterParent takes effect when the dialog is shown with an owner form.
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            // Caption is aboutText, a space, then programName, e.g. "About" and "X" give "About
            // X".
            Text = aboutText + " " + programName;
            AboutHeader.GroupTextBoxTitle = programName;
            // Header subtitle is built the same way, e.g. "Version" and "2.1" give "Version 2.1".
            AboutHeader.GroupTextDescriptionBoxTitle = versionText + " " + version;
            // The link labels' text is also the target handed to Process.Start when clicked, so it
            // must be something the shell can open.
            aboutEmailLinkLabel.Text = aboutEmailLinkString;
            aboutWebLinkLabel.Text = aboutWebLinkString;
            aboutWebLabel.Text = webText;
            aboutEmailLabel.Text = emailText;
            aboutCustomerSupportGrouper.GroupTextBoxTitle = cusSupportText;
            aboutOKButton.Text = okText;
        }

        #endregion

        #region Private Event Handler

        /// <summary>
        /// Lanches the web page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabel1_LinkClicked(object sender, 
            LinkLabelLinkClickedEventArgs e)
        {
            // Determine which link was clicked within the LinkLabel.
            aboutWebLinkLabel.Links[aboutWebLinkLabel.Links.IndexOf(e.Link)].Visited = true;

            string target = e.Link.Name;

            // The label text is opened by the shell, which passes a web address to the default
            // browser.
            Process.Start(aboutWebLinkLabel.Text);
        }

        /// <summary>
        /// Emails the customer support
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabel2_LinkClicked(object sender, 
            LinkLabelLinkClickedEventArgs e)
        {
            // Determine which link was clicked within the LinkLabel.
            aboutEmailLinkLabel.Links[aboutEmailLinkLabel.Links.IndexOf(e.Link)].Visited = true;

            string target = e.Link.Name;

            string applicationName = aboutEmailLinkLabel.Text;

            try
            {
                // If the shell has no handler for this text, Process.Start throws Win32Exception.
                Process.Start(applicationName);
            } catch (System.ComponentModel.Win32Exception ex)
            {
                // The full exception text is shown and the dialog stays open.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Closes the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aboutOKButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion
    }
}
