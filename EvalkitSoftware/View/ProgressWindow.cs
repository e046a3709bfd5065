using System;
using System.Windows.Forms;

namespace EvalkitSoftware.View
{
    /// <summary>
    /// Shows the progress of the firmware upload. MainWindow fills pbProgress and tbInformation and
    /// closes it from the upload thread with CloseProgressWindow.
    /// </summary>
    internal class ProgressWindow : Form
    {
        public ProgressBar pbProgress;
        public TextBox tbInformation;

        /// <summary>
        /// Set by CloseProgressWindow; a window that is shown after the upload ended closes at once.
        /// </summary>
        private volatile bool mCloseRequested;

        public ProgressWindow()
        {
            pbProgress = new ProgressBar { Dock = DockStyle.Top, Minimum = 0, Maximum = 100 };
            tbInformation = new TextBox { Dock = DockStyle.Top, ReadOnly = true };
            Controls.Add(pbProgress);
            Controls.Add(tbInformation);
            Text = "Firmware Upload";
            ClientSize = new System.Drawing.Size(360, 60);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Icon = Properties.Resources.EvalkitIcon;
        }

        /// <summary>
        /// Closes the window; may be called from any thread, also before the window is shown.
        /// </summary>
        public void CloseProgressWindow()
        {
            mCloseRequested = true;
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(CloseIfRequested));
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            CloseIfRequested();
        }

        /// <summary>
        /// Ends the modal loop; a message box shown above the window closes first.
        /// </summary>
        private void CloseIfRequested()
        {
            if (mCloseRequested && Visible)
            {
                mCloseRequested = false;
                DialogResult = DialogResult.OK;
            }
        }
    }
}
