/*
 * A small fixed-size dialog whose Set button passes a number from 1 to 255 (100 at first) to
 * changeTiming on the device it was given. It closes when that call returns and stays open with an
 * error box when it throws.
 */
using System;
using System.Windows.Forms;
using SensorModule;

namespace EvalkitSoftware.View.Dialogs
{
    /// <summary>
    /// Sets the time the kit takes to program each EEPROM pass (TLI4970.changeTiming).
    /// </summary>
    internal class timingDialog : Form
    {
        private readonly TLI4970 mDevice;
        internal readonly NumericUpDown nudTime;
        internal readonly Button bSet;

        public timingDialog(TLI4970 device)
        {
            mDevice = device;
            nudTime = new NumericUpDown { Minimum = 1, Maximum = 255, Value = 100, Dock = DockStyle.Top };
            bSet = new Button { Text = "Set", Dock = DockStyle.Bottom };
            bSet.Click += bSet_Click;
            Controls.Add(nudTime);
            // Docked controls are laid out starting from the last one added, so this label, added
            // after nudTime, ends up above it at the top.
            Controls.Add(new Label { Text = "Programming time [ms]", Dock = DockStyle.Top });
            Controls.Add(bSet);
            Text = "EEPROM Timing";
            ClientSize = new System.Drawing.Size(220, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Icon = Properties.Resources.EvalkitIcon;
        }

        private void bSet_Click(object sender, EventArgs e)
        {
            try
            {
                mDevice.changeTiming((ushort)nudTime.Value);
                // Closing only after changeTiming returned means a failed call leaves the dialog
                // open, so the value can be changed and set again.
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot set the EEPROM timing:\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
