/*
 * Shows a message and closes by itself once the kit reports zero on the programming-voltage check.
 * When the form is shown, a worker thread sends that check through the shared
 * CommunicationProtocol every 500 ms and reads the reply that DataReceivedHandler stored. The
 * Shown handler pumps UI messages while it joins that thread, then closes the form. A zero result
 * ends the wait, and so does a reply that echoes a different command.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ProgrammerModule;
using HelperLibrary;


namespace SensorModule.TLI2GoKIT.Views
{
    public partial class EepProcessFinished2GoKIT : Form
    {
        public String mText;
        CommunicationProtocol com;
        public Boolean programmingVoltage = false;
        Thread checkPV;

        public EepProcessFinished2GoKIT(String text, CommunicationProtocol _com)
        {
            InitializeComponent();
            mText = text;
            com = _com;
            // The given text becomes the window title here; the Shown handler also puts it in the
            // label.
            Text = text;
        }


        /// <summary>
        /// The dialog waits, still painting and answering input, until the kit reports no
        /// programming voltage, and then closes itself.
        /// </summary>
        private void EepProcessFinished_Shown(object sender, EventArgs e)
        {
            checkPV = new Thread(checker);
            label1.Anchor = AnchorStyles.None;
            label1.Text = mText;
            label1.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            checkPV.Start();
            while (!checkPV.Join(50)) Application.DoEvents();
            // Join has returned by now, so the worker thread has finished and the form can close.
            checkPV = null;
            this.Close();
        }
        void checker()
        {
            while (checkProgrammingVoltage() == true)
            {
                Thread.Sleep(500);
            }
        }
        /// <summary>
        /// Sends the check with a count of 1, then waits 20 ms on top of sendCommand's own 20 ms
        /// before reading the reply. This relies on DataReceivedHandler being subscribed, as
        /// connect leaves it. A nonzero result keeps checker polling.
        /// </summary>
        bool checkProgrammingVoltage()
        {
            com.sendCommand(CommandsEnum.command.checkProgrammingVoltage, 0x01);
            Thread.Sleep(20);
            if (com.getUARTCommand() == (byte)CommandsEnum.command.checkProgrammingVoltage)
            {
                if (com.getResult() == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // A reply that echoes any other command shows an error and returns false, which
                // also ends the wait and closes the dialog.
                MessageBox.Show("Communication error");
                return false;
            }
        }
    }
}
