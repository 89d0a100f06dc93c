/*
 * Dialog that lets the user pick a direct cable or remote GPRS FTP upload and, for GPRS, enter a
 * number. The constructor stores the starting numbers, and the Load handler fills the localized
 * texts and combo items, then selects direct. Each change of selection runs ConnectionTypeUpdated,
 * which shows or hides the number field and sets UploadType. The upload button checks the number
 * before closing with OK; callers read UploadType and TelNumber afterwards.
 */
using System;
using System.Windows.Forms;
using ConfigurationStore;
using WordFiles;

namespace cyviRel
{
	public partial class FormUploadTypeSelect: Form
	{
		public uploadTypes UploadType;
		public String TelNumber;
		public String GprsNumber;
		/// <summary>
		/// Combo positions returned by Items.Add; they stay -1 until Load adds the items, so no
		/// selection matches them before then.
		/// </summary>
		private int connectionIndexDirect, connectionIndexRemoteGPRSFTP;
		
		public FormUploadTypeSelect (Configuration.portType portType, String uploadTelNumber, String gprsnumber)
		{
			InitializeComponent();
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			connectionIndexDirect = -1;
			connectionIndexRemoteGPRSFTP = -1;
			this.TelNumber = uploadTelNumber;
			this.GprsNumber = gprsnumber;
		}
		
	
		private void OnFormUploadTypeSelectLoad (object sender, EventArgs e)
		{
			this.Text = Words.GetText((int)textIndex.UploadMethod);
			this.uploadTypeHeader.GroupTextBoxTitle = Words.GetText((int)textIndex.UploadMethod);
			this.uploadTypeHeader.GroupTextDescriptionBoxTitle = Words.GetText((int)textIndex.SelectHowToConfigureTheLogger);
			this.cancelButton.Text = Words.GetText((int)textIndex.Cancel);
			this.uploadButton.Text = Words.GetText((int)textIndex.Upload);
			this.connectionLable.Text = Words.GetTextPrompt((int)textIndex.ConnectionType);
			this.telNumberlabel.Text = Words.GetTextPrompt((int)textIndex.Number);
			this.connectionIndexDirect = this.connectionComboBox.Items.Add(Words.GetText((int)textIndex.DirectCable));
			this.connectionIndexRemoteGPRSFTP = this.connectionComboBox.Items.Add(Words.GetText((int)textIndex.RemoteGPRSFTP));
			// Set before selecting, so the SelectedIndexChanged this selection raises skips saving
			// the text box into GprsNumber.
			this.UploadType = uploadTypes.direct;
		    this.connectionComboBox.SelectedIndex = connectionIndexDirect;
			if(TelNumber != null && TelNumber.Length > 0)
			{
				this.telnumberTextBox.Text = TelNumber;
			}
			// Setting DialogResult while loading ends a modal dialog at once with OK and direct
			// upload, without waiting for input.
			if(Configuration.GetInstance().GetCommsAlwaysDirect())
			{
				this.connectionComboBox.SelectedIndex = connectionIndexDirect;
				this.DialogResult = DialogResult.OK;
			}

		}
		
		private void OnCancelButtonClick (object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		
		private void ConnectionTypeUpdated()
		{
			// UploadType still holds the previous choice here, so the typed GPRS number is saved
			// before switching and comes back when GPRS is picked again.
			if(this.UploadType == uploadTypes.gprsftp)
			{
				this.GprsNumber = this.telnumberTextBox.Text;
			}
			if (this.connectionComboBox.SelectedIndex == this.connectionIndexDirect)
			{
				this.telNumberlabel.Visible = false;
				this.telnumberTextBox.Visible = false;
				UploadType = uploadTypes.direct;
			}
			if (this.connectionComboBox.SelectedIndex == this.connectionIndexRemoteGPRSFTP)
			{
				this.telNumberlabel.Visible = true;
				this.telnumberTextBox.Visible = true;
				UploadType = uploadTypes.gprsftp;
				this.telnumberTextBox.Text = this.GprsNumber;
			}
		}
		private void OnConnectionComboBoxSelectedIndexChanged (object sender, EventArgs e)
		{
			ConnectionTypeUpdated();
		}
		
		private void OnUploadButtonClick (object sender, EventArgs e)
		{
			bool ok = true;
			bool cancel = false;

			if (this.UploadType == uploadTypes.gprsftp)
			{
				this.TelNumber = this.telnumberTextBox.Text.Trim();
				// On an empty number, answering OK leaves both flags false so the dialog stays
				// open for correction; any other answer closes it with Cancel.
				if (this.TelNumber.Length == 0)
				{
					ok = false;
					DialogResult answer = MessageBox.Show(Words.GetText((int)textIndex.AValidTelephoneNumberMustBeEntered), Words.GetText((int)textIndex.Error), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
					if (answer != DialogResult.OK)
					{
						cancel = true;
					}
				}
			}
			else
			{
				this.TelNumber = "";
			}

			if (ok)
			{
				this.DialogResult = DialogResult.OK;
			}
			if (cancel)
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}


	}
}
