using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using SensorModule;
using SensorModule.TLI2GoKIT;

namespace EvalkitSoftware.View.DevicePanels
{
    /// <summary>
    /// Sensor panel of a TLx4970 on the XMC2Go kit: its settings, whether programming voltage is applied, and the
    /// live current of the kit's SPI stream.
    /// </summary>
    internal class MainPanel_XMC2GO : SensorSettingsPanel, IMainPanel_XMC2GO
    {
        private delegate void dSetText(Label label, string text);

        private readonly TLI4970 mDevice;
        private readonly Label lProgrammingVoltage;
        private readonly Button bRefresh;
        private volatile bool mStopPVChecker;

        /// <summary>
        /// Ends the continuous read loop and the programming voltage polling.
        /// </summary>
        public volatile bool shouldExit;

        /// <summary>
        /// Polls the programming voltage while it runs; null when stopped.
        /// </summary>
        public Thread PVCheckerThread;

        public MainPanel_XMC2GO(TLI4970 device)
        {
            mDevice = device;
            lProgrammingVoltage = new Label { AutoSize = true };
            bRefresh = new Button { Text = "Read settings", AutoSize = true };
            bRefresh.Click += (s, e) => { controlPVCheckerThread(false); UpdateSensorParameters(); controlPVCheckerThread(true); };
            AddSetting("Vprog", lProgrammingVoltage);
            AddSetting("", bRefresh);

            UpdateSensorParameters();
            controlPVCheckerThread(true);
        }

        /// <summary>
        /// Reads the sensor's EEPROM through the kit and shows its settings.
        /// </summary>
        public void UpdateSensorParameters()
        {
            Sensor sensor = mDevice;
            sensor.ReadEEP();
            tbLpSetting.Text = NameOf(mDevice.svLpSetting, sensor.getLP_Setting());
            tbOcdPP.Text = NameOf(mDevice.svOCD_PP, sensor.getFOC_PP());
            tbOcdOff.Text = NameOf(mDevice.svOCDOff, sensor.getFOC_OFF());
            tbSrOcd.Text = NameOf(mDevice.svSR_OCD, sensor.getSR_FOC());
            tbSrDio.Text = NameOf(mDevice.svSR_DIO, sensor.getSR_DIO());
            tbOvcl.Text = sensor.getOVCL().ToString();
            tbOvcf.Text = sensor.getOVCF().ToString();
            tbLock.Text = NameOf(mDevice.svUSR_Lock, sensor.getUSR_LOCK());
            tbIcStat.Text = NameOf(mDevice.svIC_STAT, sensor.getIC_STAT());
            tbChipId.Text = sensor.getChipID();
        }

        /// <summary>
        /// Starts or stops the thread that polls the programming voltage.
        /// </summary>
        public void controlPVCheckerThread(bool start)
        {
            if (start && PVCheckerThread == null)
            {
                mStopPVChecker = false;
                PVCheckerThread = new Thread(PVChecker) { IsBackground = true };
                PVCheckerThread.Start();
            }
            else if (!start && PVCheckerThread != null)
            {
                mStopPVChecker = true;
                PVCheckerThread.Join();
                PVCheckerThread = null;
            }
        }

        private void PVChecker()
        {
            while (!mStopPVChecker && !shouldExit)
            {
                string text = mDevice.checkProgrammingVoltage() ? "Programming voltage applied" : "No programming voltage";
                if (IsHandleCreated)
                    BeginInvoke(new dSetText((label, t) => label.Text = t), lProgrammingVoltage, text);
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Thread body: streams the kit's SPI frames into the graph until shouldExit is set, then stops the stream.
        /// </summary>
        public void startContRead()
        {
            mDevice.clearFrameList();
            mDevice.ReadCurrentSPI(0);
            while (!shouldExit)
            {
                List<SPIFrameFast> frames = mDevice.getFrameList();
                int count = frames.Count;
                var amperes = new float[count];
                for (int i = 0; i < count; i++)
                    amperes[i] = mDevice.currentValueInAmpsFromSPI(frames[i].getCurrentValue());
                mDevice.removeRangeFromList(0, (ushort)count);
                if (IsHandleCreated)
                    BeginInvoke(new Action<float[]>(ShowCurrents), new object[] { amperes });
                Thread.Sleep(20);
            }
            mDevice.stopSPI();
            mDevice.disableFastReadout();
            mDevice.enableDataReceivedHandler();
            shouldExit = false;
        }

        /// <summary>
        /// Enables or disables the panel's own controls, which must rest while the kit streams.
        /// </summary>
        public void setButtons(bool enable)
        {
            bRefresh.Enabled = enable;
        }
    }
}
