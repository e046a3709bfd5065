/*
 * Asks for a serial number and writes a complete FT232R EEPROM image containing it into the chip
 * the caller opened. The dialog closes after a successful write. On failure it stays open and
 * shows the error. Whichever way the form closes, it closes the chip.
 */
using System;
using System.Windows.Forms;
using FTDIDeviceModule;

namespace EvalkitSoftware.View.Dialogs
{
    /// <summary>
    /// Programs the EEPROM of a PGSISI2's FTDI chip that has no serial number yet, so that the box can be told
    /// apart and offered as a programmer after the next search.
    /// </summary>
    internal class ProgramFtdiChipPgsisi : Form
    {
        private readonly FTDIDevice mSpd;
        internal readonly TextBox tbSerialNumber;
        internal readonly Button bProgram;

        /// <param name="spd">the opened chip</param>
        public ProgramFtdiChipPgsisi(ref FTDIDevice spd)
        {
            mSpd = spd;
            // The serial number entered is limited to 15 characters.
            tbSerialNumber = new TextBox { Dock = DockStyle.Top, MaxLength = 15 };
            bProgram = new Button { Text = "Program", Dock = DockStyle.Bottom };
            bProgram.Click += bProgram_Click;
            Controls.Add(tbSerialNumber);
            Controls.Add(new Label { Text = "A PGSISI2 without serial number was found. Serial number:", Dock = DockStyle.Top, Height = 30 });
            Controls.Add(bProgram);
            AcceptButton = bProgram;
            // The title shows the serial number the chip reports now.
            Text = "Program PGSISI2 " + spd.SerialNumber;
            ClientSize = new System.Drawing.Size(320, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Icon = Properties.Resources.EvalkitIcon;
            // The dialog takes over the chip passed in by ref, so the caller should not close it
            // again.
            FormClosed += (s, e) => mSpd.Close();
        }

        private void bProgram_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are trimmed, so an entry of only spaces counts as empty and is
            // rejected.
            string serialNumber = tbSerialNumber.Text.Trim();
            if (serialNumber == "")
            {
                MessageBox.Show(this, "Please enter a serial number.", "Program PGSISI2", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var eeprom = new FTDIEEPROM.FT232R_EEPROM_STRUCTURE
            {
                VendorId = 0x0403,
                ProductId = 0x6001,
                Manufacturer = "FTDI",
                ManufacturerId = "FT",
                Description = "PGSISI2",
                SerialNumber = serialNumber,
                MaxPower = 90,
                SerNumEnable = 1
            };
            try
            {
                // Close runs only when programming returned without an exception. Close then fires
                // FormClosed, which closes the chip.
                mSpd.ProgramEEPROM(new FTDIEEPROM(eeprom));
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Cannot program the chip:\n" + ex.Message, "Program PGSISI2", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
