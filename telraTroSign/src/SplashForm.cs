/*
 * Builds a borderless, always-on-top window that shows "Loading..." centred on the screen.
 */
using System.Drawing;
using System.Windows.Forms;

namespace telraTro
{
    /// <summary>
    /// Shown by SignForm from its own thread while a request loads.
    /// </summary>
    public class SplashForm : Form
    {
        public SplashForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            // TopMost keeps the splash above other windows while the request loads.
            TopMost = true;
            BackColor = Color.White;
            ClientSize = new Size(320, 60);

            Label label = new Label();
            label.BorderStyle = BorderStyle.FixedSingle;
            // The label fills the whole window, so its single-line border frames the entire
            // splash.
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = "Loading...";
            Controls.Add(label);
        }
    }
}
