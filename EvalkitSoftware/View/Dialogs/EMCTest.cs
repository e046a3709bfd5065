/*
 * Start launches a background thread that reads the sensor in a loop until Stop is clicked or the
 * form closes. Each reading is counted. A status word raises the status-error pin, and a value
 * word outside the entered range raises the out-of-range pin. The counters are written by the test
 * thread and shown on the GUI thread every 20 readings and once more after stopping. StopTest
 * joins the thread before clearing it, so at most one test runs at a time.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using SensorModule;

namespace EvalkitSoftware.View.Dialogs
{
    /// <summary>
    /// Reads the sensor repeatedly while it runs, counts status words and readings outside the expected range, and
    /// pulses the box's error and out-of-range pins for them.
    /// </summary>
    internal class EMCTest : Form
    {
        private readonly TLI4970 mDevice;
        internal readonly TextBox tbMinimum, tbMaximum, tbReadings, tbStatusWords, tbOutOfRange;
        internal readonly Button bStart;
        private Thread mTestThread;
        private volatile bool mStop;
        private int mReadings, mStatusWords, mOutOfRange;

        public EMCTest(ref TLI4970 device)
        {
            mDevice = device;
            tbMinimum = new TextBox { Text = "-50" };
            tbMaximum = new TextBox { Text = "50" };
            tbReadings = new TextBox { ReadOnly = true };
            tbStatusWords = new TextBox { ReadOnly = true };
            tbOutOfRange = new TextBox { ReadOnly = true };
            bStart = new Button { Text = "Start", AutoSize = true };
            bStart.Click += bStart_Click;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            table.Controls.AddRange(new Control[] {
                new Label { Text = "Minimum [A]", AutoSize = true }, tbMinimum,
                new Label { Text = "Maximum [A]", AutoSize = true }, tbMaximum,
                new Label { Text = "Readings", AutoSize = true }, tbReadings,
                new Label { Text = "Status words", AutoSize = true }, tbStatusWords,
                new Label { Text = "Out of range", AutoSize = true }, tbOutOfRange,
                bStart });
            Controls.Add(table);
            Text = "EMC-Test";
            ClientSize = new System.Drawing.Size(280, 200);
            StartPosition = FormStartPosition.CenterParent;
            Icon = Properties.Resources.EvalkitIcon;
            FormClosing += (s, e) => StopTest();
        }

        private void bStart_Click(object sender, EventArgs e)
        {
            // The same button toggles: while a test thread exists, a click stops it.
            if (mTestThread != null)
            {
                StopTest();
                return;
            }
            double minimum, maximum;
            // Invariant culture is used, so "-50" and "1.5" parse but "1,5" fails and the test
            // does not start.
            if (!double.TryParse(tbMinimum.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out minimum) ||
                !double.TryParse(tbMaximum.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out maximum))
            {
                MessageBox.Show("The expected range must be given in amperes.", "EMC-Test", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            mReadings = mStatusWords = mOutOfRange = 0;
            mStop = false;
            // The bounds are captured by value, so editing the text boxes has no effect on a
            // running test.
            mTestThread = new Thread(() => RunTest(minimum, maximum)) { IsBackground = true };
            mTestThread.Start();
            bStart.Text = "Stop";
        }

        private void StopTest()
        {
            if (mTestThread == null)
                return;
            mStop = true;
            // Join waits for the current ReadCurrent call to return. Because FormClosing calls
            // this method, the thread is finished before the form is gone.
            mTestThread.Join();
            mTestThread = null;
            bStart.Text = "Start";
            ShowCounts();
        }

        private void RunTest(double minimum, double maximum)
        {
            try
            {
                while (!mStop)
                {
                    SpiFrame frame = mDevice.ReadCurrent();
                    mReadings++;
                    if (frame.Status == SpiFrame.eStatus.StatusWord)
                    {
                        mStatusWords++;
                        mDevice.RaiseStatusErrorPin();
                    }
                    else if (frame.CurrentAmpere < minimum || frame.CurrentAmpere > maximum)
                    {
                        mOutOfRange++;
                        mDevice.RiseOutOfRangePin();
                    }
                    // The counts are posted at readings 20, 40 and so on. By the time ShowCounts
                    // runs on the GUI thread, the counts may already have moved on.
                    if (mReadings % 20 == 0 && IsHandleCreated)
                        BeginInvoke(new MethodInvoker(ShowCounts));
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop, but mTestThread stays set and the button still reads
                // Stop. The next click joins the finished thread and resets the button.
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() => MessageBox.Show(this, "EMC-Test stopped:\n" + ex.Message, "EMC-Test", MessageBoxButtons.OK, MessageBoxIcon.Error)));
            }
        }

        private void ShowCounts()
        {
            tbReadings.Text = mReadings.ToString();
            tbStatusWords.Text = mStatusWords.ToString();
            tbOutOfRange.Text = mOutOfRange.ToString();
        }
    }
}
