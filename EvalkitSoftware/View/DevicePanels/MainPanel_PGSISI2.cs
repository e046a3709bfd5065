/*
 * Shows a TLI4970's EEPROM settings and streams its current into the shared graph and output bar.
 * ConfigForDevices has to run first: it reads and shows the settings, sets up SPI and sends the
 * sample rate chosen in the combo box. StartContRead clears leftover bytes and the graph, locks
 * the rate box, turns high speed on and registers DataReceived as the receive callback;
 * StopContRead undoes these steps in reverse order. DataReceived runs on the receive thread, pairs
 * bytes into words and carries an odd trailing byte over to the next block. The decoded currents
 * go to ShowCurrents on the GUI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using HelperLibrary;
using SensorModule;

namespace EvalkitSoftware.View.DevicePanels
{
    /// <summary>
    /// Sensor panel of a TLx4970 on a PGSISI2: its settings from the EEPROM, the sample rate, and the live current.
    /// </summary>
    internal class MainPanel_PGSISI2 : SensorSettingsPanel, IMainPanelPGSISI
    {
        private delegate void dShowCurrents(float[] amperes);

        private readonly TLI4970 mDevice;
        internal readonly ComboBox cbSampleRate;

        /// <summary>
        /// A byte of a current word whose second byte comes with the next block.
        /// </summary>
        private readonly List<byte> mRxBytes = new List<byte>();

        public MainPanel_PGSISI2(TLI4970 device)
        {
            mDevice = device;
            cbSampleRate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
            cbSampleRate.Items.AddRange(mDevice.svSampleRates);
            // The index is set before the change handler is attached, so building the panel sends
            // no rate to the device.
            cbSampleRate.SelectedIndex = 0;
            AddSetting("Sample rate", cbSampleRate);
            cbSampleRate.SelectedIndexChanged += cbSampleRate_SelectedIndexChanged;
        }

        public void ConfigForDevices()
        {
            RefreshRamEEPSettings();
            mDevice.ConfigSpi();
            // The change handler only fires on later selections, so the rate shown at the start is
            // sent here explicitly.
            mDevice.SampleRate = (StringValuePair)cbSampleRate.SelectedItem;
        }

        public void RefreshRamEEPSettings()
        {
            mDevice.ReadEEPROM();
            bool found = false;
            // Each raw value is shown by its name from the device's value list, or as a plain
            // number when the list has no entry for it.
            tbLpSetting.Text = NameOf(mDevice.svLpSetting, mDevice.EEPROM.ReadValue("LP_SETTING", ref found));
            tbOcdPP.Text = NameOf(mDevice.svOCD_PP, mDevice.EEPROM.ReadValue("OCD_PP", ref found));
            tbOcdOff.Text = NameOf(mDevice.svOCDOff, mDevice.EEPROM.ReadValue("OCD_OFF", ref found));
            tbSrOcd.Text = NameOf(mDevice.svSR_OCD, mDevice.EEPROM.ReadValue("SR_OCD", ref found));
            tbSrDio.Text = NameOf(mDevice.svSR_DIO, mDevice.EEPROM.ReadValue("SR_DIO", ref found));
            ushort ovcl = mDevice.ConvertOVCLRegisterToAmpere((ushort)mDevice.EEPROM.ReadValue("OVCL", ref found));
            tbOvcl.Text = ovcl.ToString();
            // The bar's clamp level follows the sensor's OVCL but is capped at the bar's maximum.
            // For example, an OVCL of 40 A gives 40, while 60 A gives 51.2.
            obCurrent.ClampingHigh = Math.Min(ovcl, obCurrent.MaximumOutput);
            tbOvcf.Text = mDevice.ConvertOVCFRegisterToNanoseconds((ushort)mDevice.EEPROM.ReadValue("OVCF", ref found)).ToString();
            tbLock.Text = NameOf(mDevice.svUSR_Lock, mDevice.IsEEPROMLocked() ? 1 : 0);
            tbIcStat.Text = NameOf(mDevice.svIC_STAT, mDevice.EEPROM.ReadValue("IC_STAT", ref found));
            // X12 pads to twelve hex digits, so 0xAB shows as 0x0000000000AB.
            tbChipId.Text = "0x" + mDevice.ChipId().ToString("X12");
        }

        public void StartContRead()
        {
            // This is locked because DataReceived may still be running on the receive thread from
            // an earlier stream.
            lock (mRxBytes)
                mRxBytes.Clear();
            gcCurrent.Clear();
            cbSampleRate.Enabled = false;
            mDevice.Highspeed(true);
            mDevice.StartContRead(true, DataReceived);
        }

        public void StopContRead()
        {
            // Passing false stops the stream. High speed is switched off only after that.
            mDevice.StartContRead(false, DataReceived);
            mDevice.Highspeed(false);
            cbSampleRate.Enabled = true;
        }

        private void cbSampleRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            mDevice.SampleRate = (StringValuePair)cbSampleRate.SelectedItem;
        }

        /// <summary>
        /// Runs on the receive thread: the current words (high byte first) are decoded and shown on the GUI thread.
        /// </summary>
        private void DataReceived(byte[] rxData)
        {
            var amperes = new List<float>();
            lock (mRxBytes)
            {
                mRxBytes.AddRange(rxData);
                // With 5 bytes buffered, words is 2. Bytes 0 to 3 are decoded, and RemoveRange(0,
                // 4) keeps the fifth byte as the high byte of the next word.
                int words = mRxBytes.Count / 2;
                for (int i = 0; i < words; i++)
                {
                    SpiFrame frame = mDevice.ConvertToAmpere(ByteConversions.ToUint16(mRxBytes[2 * i], mRxBytes[2 * i + 1]));
                    // Only value words become currents; status words are dropped.
                    if (frame.Status == SpiFrame.eStatus.ValueWord)
                        amperes.Add((float)frame.CurrentAmpere);
                }
                mRxBytes.RemoveRange(0, 2 * words);
            }
            // Blocks that arrive while the panel has no window handle are discarded. An empty
            // block still reaches ShowCurrents, which then only redraws.
            if (IsHandleCreated)
                BeginInvoke(new dShowCurrents(ShowCurrents), new object[] { amperes.ToArray() });
        }
    }
}
