/*
 * Shows a site's latitude and longitude beside an embedded browser that displays a map page
 * generated for that location. The constructor localizes the OK button, increments a stored map
 * counter through the configuration singleton, and shows the new total in the corner label.
 * DisplayMap sets the title and coordinate labels, has maptest.GMaps write an HTML file sized to
 * the browser control, and points the browser at that file.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace cyviRel
{
	public class FormGMap : Form
	{
		#region Component Designer generated code

		private IContainer components;
		private WebBrowser webBrowser1;
		private Button GMapOKButton;
		private Label graphMapCoordinatesLabel;
		private Label graphmapLongitudeLabel;
		private Label graphMapLatitudeLabel;
		private Label graphmapLongitudeValueLabel;
		private Label graphMapLatitudeValueLabel;
		private Label graphmapCountLabel;

		#endregion Component Designer generated code

		//-----------------------------------------------------------------------------
		public FormGMap()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.GMapOKButton.Text = WordFiles.Words.GetText((int)textIndex.OK);

			//Added for stats (gmap usage)
			ConfigurationStore.Configuration config = ConfigurationStore.Configuration.GetInstance();
			// Each construction of the form counts as one map view, whether or not DisplayMap
			// later succeeds.
			int mapCount = config.IncrementMapCount();
			this.graphmapCountLabel.Text = "Count: " + mapCount.ToString();
		}
		//-----------------------------------------------------------------------------
		/// <summary>
		/// Creates the google map
		/// </summary>
		public void DisplayMap(string googleMapsKey, double latitude, double longitude, string sitName, string siteInfo)
		{
			this.Text = WordFiles.Words.GetText((int)textIndex.Location) + " " + sitName;

			this.graphMapCoordinatesLabel.Text = WordFiles.Words.GetTextPrompt((int)textIndex.LocationCoordinates);
			this.graphMapLatitudeLabel.Text = WordFiles.Words.GetTextPrompt((int)textIndex.Latitude);
			this.graphmapLongitudeLabel.Text = WordFiles.Words.GetTextPrompt((int)textIndex.Longitude);
			this.graphMapLatitudeValueLabel.Text = latitude.ToString();
			this.graphmapLongitudeValueLabel.Text = longitude.ToString();


			// Any exception while building or loading the page is caught and ignored, so the title
			// and coordinate labels set above still show even if no map appears.
			try
			{
				maptest.GMaps googleMaps = new maptest.GMaps();
				string FullHtmlFilename = googleMaps.CreateFullHtmlFilename("FormGMap");
				// The map is drawn 20 pixels smaller than the browser in each direction; at the
				// designer size of 445 by 370 that gives 425 by 350.
				int mapHeight = this.webBrowser1.Size.Height - 20;
				int mapWidth = this.webBrowser1.Size.Width - 20;

				googleMaps.CreatMapHTML(googleMapsKey, FullHtmlFilename, latitude, longitude, sitName, siteInfo, mapWidth,
					mapHeight);
				// Script errors are hidden from the user, and files dropped onto the browser are
				// not opened, so it stays on the map page.
				this.webBrowser1.ScriptErrorsSuppressed = true;
				this.webBrowser1.AllowWebBrowserDrop = false;
				this.webBrowser1.Url = googleMaps.CreateBrowserUriFromFullHtmlFilename(FullHtmlFilename);

			}
			catch (Exception)
			{
			}
		}
		//-----------------------------------------------------------------------------
		private void GMapOKButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		//-----------------------------------------------------------------------------
		private void FormGMap_Load(object sender, EventArgs e)
		{

		}
		//-----------------------------------------------------------------------------
		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		//-----------------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.webBrowser1 = new System.Windows.Forms.WebBrowser();
			this.GMapOKButton = new System.Windows.Forms.Button();
			this.graphMapCoordinatesLabel = new System.Windows.Forms.Label();
			this.graphmapLongitudeLabel = new System.Windows.Forms.Label();
			this.graphMapLatitudeLabel = new System.Windows.Forms.Label();
			this.graphmapLongitudeValueLabel = new System.Windows.Forms.Label();
			this.graphMapLatitudeValueLabel = new System.Windows.Forms.Label();
			this.graphmapCountLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// webBrowser1
			//
			this.webBrowser1.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top |
			                                                                   System.Windows.Forms.AnchorStyles.Bottom)
			                                                                  | System.Windows.Forms.AnchorStyles.Left)
			                                                                 | System.Windows.Forms.AnchorStyles.Right))));
			this.webBrowser1.Location = new System.Drawing.Point(160, 0);
			this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser1.Name = "webBrowser1";
			this.webBrowser1.ScrollBarsEnabled = false;
			this.webBrowser1.Size = new System.Drawing.Size(445, 370);
			this.webBrowser1.TabIndex = 0;
			//
			// GMapOKButton
			//
			this.GMapOKButton.ForeColor = System.Drawing.SystemColors.WindowText;
			this.GMapOKButton.Location = new System.Drawing.Point(75, 340);
			this.GMapOKButton.Name = "GMapOKButton";
			this.GMapOKButton.Size = new System.Drawing.Size(75, 23);
			this.GMapOKButton.TabIndex = 0;
			this.GMapOKButton.Text = "<OK>";
			this.GMapOKButton.UseVisualStyleBackColor = true;
			this.GMapOKButton.Click += new System.EventHandler(this.GMapOKButton_Click);
			//
			// graphMapCoordinatesLabel
			//
			this.graphMapCoordinatesLabel.AutoSize = true;
			this.graphMapCoordinatesLabel.Location = new System.Drawing.Point(10, 15);
			this.graphMapCoordinatesLabel.Name = "graphMapCoordinatesLabel";
			this.graphMapCoordinatesLabel.Size = new System.Drawing.Size(119, 13);
			this.graphMapCoordinatesLabel.TabIndex = 11;
			this.graphMapCoordinatesLabel.Text = "<Location Coordinates>";
			//
			// graphmapLongitudeLabel
			//
			this.graphmapLongitudeLabel.AutoSize = true;
			this.graphmapLongitudeLabel.Location = new System.Drawing.Point(15, 90);
			this.graphmapLongitudeLabel.Name = "graphmapLongitudeLabel";
			this.graphmapLongitudeLabel.Size = new System.Drawing.Size(69, 13);
			this.graphmapLongitudeLabel.TabIndex = 9;
			this.graphmapLongitudeLabel.Text = "<Longitude:>";
			//
			// graphMapLatitudeLabel
			//
			this.graphMapLatitudeLabel.AutoSize = true;
			this.graphMapLatitudeLabel.Location = new System.Drawing.Point(15, 40);
			this.graphMapLatitudeLabel.Name = "graphMapLatitudeLabel";
			this.graphMapLatitudeLabel.Size = new System.Drawing.Size(60, 13);
			this.graphMapLatitudeLabel.TabIndex = 7;
			this.graphMapLatitudeLabel.Text = "<Latitude:>";
			//
			// graphmapLongitudeValueLabel
			//
			this.graphmapLongitudeValueLabel.AutoSize = true;
			this.graphmapLongitudeValueLabel.Location = new System.Drawing.Point(35, 115);
			this.graphmapLongitudeValueLabel.Name = "graphmapLongitudeValueLabel";
			this.graphmapLongitudeValueLabel.Size = new System.Drawing.Size(35, 13);
			this.graphmapLongitudeValueLabel.TabIndex = 12;
			this.graphmapLongitudeValueLabel.Text = "label1";
			//
			// graphMapLatitudeValueLabel
			//
			this.graphMapLatitudeValueLabel.AutoSize = true;
			this.graphMapLatitudeValueLabel.Location = new System.Drawing.Point(35, 65);
			this.graphMapLatitudeValueLabel.Name = "graphMapLatitudeValueLabel";
			this.graphMapLatitudeValueLabel.Size = new System.Drawing.Size(35, 13);
			this.graphMapLatitudeValueLabel.TabIndex = 13;
			this.graphMapLatitudeValueLabel.Text = "label1";
			//
			// graphmapCountLabel
			//
			this.graphmapCountLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.graphmapCountLabel.Location = new System.Drawing.Point(510, 360);
			this.graphmapCountLabel.Name = "graphmapCountLabel";
			this.graphmapCountLabel.Size = new System.Drawing.Size(90, 15);
			this.graphmapCountLabel.TabIndex = 15;
			this.graphmapCountLabel.Text = "Count: xxx";
			this.graphmapCountLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// FormGMap
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(605, 378);
			this.Controls.Add(this.graphmapCountLabel);
			this.Controls.Add(this.graphMapLatitudeValueLabel);
			this.Controls.Add(this.graphmapLongitudeValueLabel);
			this.Controls.Add(this.graphMapCoordinatesLabel);
			this.Controls.Add(this.graphmapLongitudeLabel);
			this.Controls.Add(this.graphMapLatitudeLabel);
			this.Controls.Add(this.GMapOKButton);
			this.Controls.Add(this.webBrowser1);
			this.MinimizeBox = false;
			this.Name = "FormGMap";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "FormGMap";
			this.Load += new System.EventHandler(this.FormGMap_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
