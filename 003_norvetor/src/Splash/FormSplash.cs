/*
 * Shows a borderless splash centred on screen, using Splash.jpg from the working directory when it
 * exists and loads. After about one second, a 40 ms timer fades it out by 0.04 opacity per tick
 * and closes it once it is fully transparent.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Splash
{
    public partial class FormSplash : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Timer delayTimer;
        private int fadeDelay;
        string splashFile = @"Splash.jpg";

        public FormSplash()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Opacity = 1;
            try
            {
                // A missing or unreadable file leaves the designer's background image in place.
                if (System.IO.File.Exists(splashFile))
                {
                    this.BackgroundImage = Image.FromFile(splashFile);
                }
            }
            catch
            {
            }
        }

        private void OnFormSplashLoad(object sender, System.EventArgs e)
        {
            delayTimer = new System.Windows.Forms.Timer();
            delayTimer.Tick += new EventHandler(this.OnTimerTick);
            delayTimer.Interval = 40;
            // 1000 / 40 = 25 ticks of delay, about one second, before fading starts.
            fadeDelay = 1000 / delayTimer.Interval;
            delayTimer.Start();
        }

        public void OnTimerTick(Object sender, EventArgs eArgs)
        {
            fadeDelay--;
            if (fadeDelay <= 0)
            {
                // 1 / 0.04 gives about 25 more ticks, roughly another second, to fade out.
                Opacity -= 0.04;
                if (Opacity <= 0)
                {
                    Close();
                }
            }
        }
    }
}
