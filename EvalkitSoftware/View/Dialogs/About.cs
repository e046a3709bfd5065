/*
 * Builds a fixed-size dialog that shows the program's title, its assembly version and the firmware
 * version passed in by the caller.
 */
using System.Reflection;
using System.Windows.Forms;

namespace EvalkitSoftware.View.Dialogs
{
    /// <summary>
    /// Shows the program's name and version and the firmware version of the connected box.
    /// </summary>
    internal class About : Form
    {
        internal readonly Label lText;

        public About(string firmwareVersion)
        {
            // The version is the one stamped on the executing assembly. The firmware text is shown
            // as given, even when it is empty.
            lText = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Text = "Evaluation Kit for Current Sensors\n" +
                       "Version " + Assembly.GetExecutingAssembly().GetName().Version + "\n\n" +
                       "Firmware: " + firmwareVersion
            };
            var bOk = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(lText);
            Controls.Add(bOk);
            AcceptButton = bOk;
            Text = "About";
            ClientSize = new System.Drawing.Size(320, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Icon = Properties.Resources.EvalkitIcon;
        }
    }
}
