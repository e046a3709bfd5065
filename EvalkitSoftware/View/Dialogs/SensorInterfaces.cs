/*
 * Sends a SICI word and reads one current reading through whichever path fits the programmer. With
 * an XMC2GO kit, SICI goes through siciCommand, and the current is read over SICI and converted
 * with currentValueInAmpsFromSICI. With any other programmer, SICI goes through SiciWrite, and an
 * SPI frame from ReadCurrent is shown raw, as a value or status word, in amperes and with its
 * parity result. Parse and device errors end in a message box, and the result fields keep their
 * old text.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using ProgrammerModule;
using SensorModule;

namespace EvalkitSoftware.View.Dialogs
{
    /// <summary>
    /// Sends a SICI word to the sensor and shows its reply, and reads one current word and shows it decoded.
    /// </summary>
    internal class SensorInterfaces : Form
    {
        private readonly TLI4970 mDevice;
        private readonly bool mKit;
        internal readonly TextBox tbSiciWord, tbSiciReply, tbSpi;
        internal readonly Button bSici, bSpi;

        public SensorInterfaces(TLI4970 device, Programmer programmer)
        {
            mDevice = device;
            // The path is chosen once, when the dialog is built.
            mKit = programmer is XMC2GO;
            tbSiciWord = new TextBox { Text = "0x0000", Width = 120 };
            tbSiciReply = new TextBox { ReadOnly = true, Width = 120 };
            tbSpi = new TextBox { ReadOnly = true, Multiline = true, Width = 240, Height = 90 };
            bSici = new Button { Text = "Send SICI", AutoSize = true };
            bSpi = new Button { Text = "Read SPI", AutoSize = true };
            bSici.Click += bSici_Click;
            bSpi.Click += bSpi_Click;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3 };
            table.Controls.AddRange(new Control[] { new Label { Text = "SICI word", AutoSize = true }, tbSiciWord, bSici });
            table.Controls.AddRange(new Control[] { new Label { Text = "Reply", AutoSize = true }, tbSiciReply, new Label() });
            table.Controls.AddRange(new Control[] { new Label { Text = "SPI word", AutoSize = true }, tbSpi, bSpi });
            Controls.Add(table);
            Text = "Sensor Interfaces";
            ClientSize = new System.Drawing.Size(440, 200);
            StartPosition = FormStartPosition.CenterParent;
            Icon = Properties.Resources.EvalkitIcon;
        }

        private void bSici_Click(object sender, EventArgs e)
        {
            try
            {
                string text = tbSiciWord.Text.Trim();
                // "0x1A2B" is read as hex, giving 6699, while "100" is read as decimal. A bare
                // "0x", a negative number or anything above 65535 throws and lands in the message
                // box.
                ushort word = text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                    ? ushort.Parse(text.Substring(2), NumberStyles.HexNumber)
                    : ushort.Parse(text);
                ushort reply = mKit ? mDevice.siciCommand(word) : mDevice.SiciWrite(word);
                // X4 pads to four hex digits, so a reply of 255 shows as 0x00FF.
                tbSiciReply.Text = "0x" + reply.ToString("X4");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot send the SICI word:\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void bSpi_Click(object sender, EventArgs e)
        {
            try
            {
                if (mKit)
                {
                    // On the kit the reading comes over SICI even though the button says Read SPI.
                    // The early return skips the frame details shown below.
                    short value = mDevice.ReadCurrentSICI();
                    tbSpi.Text = "Raw: " + value + Environment.NewLine + "Current: " + mDevice.currentValueInAmpsFromSICI(value) + " A";
                    return;
                }
                SpiFrame frame = mDevice.ReadCurrent();
                tbSpi.Text = "Raw: " + frame.Raw + Environment.NewLine +
                             (frame.Status == SpiFrame.eStatus.ValueWord ? "Value word" : "Status word") + Environment.NewLine +
                             "Current: " + frame.CurrentAmpere + " A" + Environment.NewLine +
                             "Parity: " + frame.ParityOk();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot read the SPI word:\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
