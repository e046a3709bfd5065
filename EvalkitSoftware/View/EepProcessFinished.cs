using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SensorModule.TLI2GoKIT;


namespace EvalkitSoftware.View
{
    public partial class EepProcessFinished : Form
    {
        /// <summary>
        /// Shown as the form caption and, once the form is shown, as the label text.
        /// </summary>
        public String mText;
        private CommunicationProtocol com;
        public bool programmingVoltage;
        private Thread checkPV;

        public EepProcessFinished(string text, CommunicationProtocol _com)
        {
            InitializeComponent();

            mText = text;
            com = _com;

            this.Text = text;
            this.Icon = EvalkitSoftware.Properties.Resources.EvalkitIcon;
        }

        private void EepProcessFinished_Shown(object sender, EventArgs e)
        {
            // The handler waits for the checker while the form goes on painting and answering
            // input, so the form closes only after the checker returns, either because the
            // voltage reads 0 or because the exchange failed.
            checkPV = new Thread(new ThreadStart(checker));
            label1.Anchor = (AnchorStyles.None);
            label1.Text = mText;
            label1.Anchor = (AnchorStyles.Left|AnchorStyles.Right);            

            checkPV.Start();
            while (!checkPV.Join(50)) Application.DoEvents();
            checkPV = null;
            Close();
          
        }

        /// <summary>
        /// Checks continuously the programming voltage before the next step is executed.
        /// </summary>
        private void checker()
        {
            // Each round takes about 520 ms: a 20 ms reply wait plus the 500 ms pause.
            while (checkProgrammingVoltage())
            {
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Sends the programming voltage command and reads back the result.
        /// </summary>
        /// <returns>false once the result is 0 or the communication fails, otherwise true</returns>
        private bool checkProgrammingVoltage()
        {
            com.sendCommand(CommandsEnum.command.checkProgrammingVoltage, 1);
            Thread.Sleep(20);

            // A reply that does not echo the command counts as a failure and also ends the wait.
            if (com.getUARTCommand() == (byte)CommandsEnum.command.checkProgrammingVoltage)
            {
                // A result of 0 means the programming voltage is off.
                if (com.getResult() == 0)
                    return false;
                else
                    return true;
            }
            else
            {
                MessageBox.Show("Communication error");
                return false;
            }
        }
        
    }
}
