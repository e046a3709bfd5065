using System;
using System.IO.Ports;
using System.Windows.Forms;
using FTDIDeviceModule;

namespace ProgrammerModule
{
    /// <summary>
    /// Finds XMC2Go boards by probing serial ports. Most Programmer members throw
    /// NotSupportedException, and open and close do nothing.
    /// </summary>
    public class XMC2GO : Programmer
    {
        private SerialPort mPort;

        /// <summary>
        /// Holds up to ten found port names; unused entries stay null.
        /// </summary>
        string[] availableComPorts = new string[10];
        public XMC2GO() 
        {
            mPort = new SerialPort();
        }

        public XMC2GO(SerialPort port) 
        {
            mPort = port;
        }
        public XMC2GO(string port) 
        {
            mPort = new SerialPort();
            mPort.PortName = port;
        }

        public override string ToString() 
        {
            return "XMC2Go on: " + mPort.PortName;
        }

        public String getComPort() 
        {
            return mPort.PortName;
        }

        /// <summary>
        /// Probes every port with 0x41 and accepts a reply of 0x49 within the 150 ms read timeout.
        /// Ports that fail to open are skipped silently. Returns true if any board answered.
        /// </summary>
        public bool checkAvailableComPorts()
        {
            try
            {
                resetAvailableComPorts();
                
                String[] myPorts = SerialPort.GetPortNames();
                Byte[] checkValue = new Byte[1];
                int comCount = 0;

                // Configure COM Port
                mPort.BaudRate = 115200;
                mPort.Handshake = Handshake.None;
                mPort.Parity = Parity.Odd;
                mPort.DataBits = 8;
                mPort.StopBits = StopBits.One;
                mPort.ReadTimeout = 150;
                mPort.WriteTimeout = 50;
                mPort.ReadBufferSize = 100;

                // Find all available COM Ports
                foreach (String port in myPorts)
                {
                    // Try to connect to COM Port
                    checkValue[0] = 0; // default 0

                    try
                    {
                        mPort.PortName = port;
                        mPort.Open();

                        mPort.DiscardOutBuffer();
                        mPort.DiscardInBuffer();
                        sendByte(0x41);

                        // if there is a XMC2Go on this COM Port we should receive a I (0x49)
                        try { checkValue[0] = (byte)mPort.ReadByte(); } catch { }; // catch timeout reading exception
                        if (checkValue[0] == 0x49) 
                        {
                            availableComPorts[comCount] = port;
                            comCount++;
                        }

                        // PortName cannot change while the port is open, so the port must close
                        // before the next probe.
                        mPort.Close();
                    }
                    catch
                    {
                        // A port left open by a failed probe would keep the next PortName from
                        // being set.
                        mPort.Close();
                    }
                }

                if (comCount != 0) // if XMC2Go found
                    return true;
                else //if no XMC2Go found
                    return false;
            }
            catch (Exception ex)
            {
                mPort.Close();
                MessageBox.Show("Error opening COM Port! " + mPort.PortName + "  " + ex);
                return false;
            }
        }

        void resetAvailableComPorts() {
            Array.Clear(availableComPorts, 0, availableComPorts.Length);
        }

        /// <summary>
        /// Returns null, not an empty array, when no board is found.
        /// </summary>
        public String[] getAvailableComPorts() {
            if (checkAvailableComPorts())
                return availableComPorts;
            else
                return null;
        }

        public void sendByte(Byte value) {
            Byte[] data = new byte[1];
            data[0] = value;

            this.mPort.Write(data, 0, 1);
        }

        /// <summary>
        /// Returns true if the open succeeds, closing the port again, or if the error message
        /// contains "denied".
        /// </summary>
        public bool checkIfPortIsOpen(String comPort)
        {
            mPort.PortName = comPort;
            try
            {
                mPort.Open();
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("denied")) // if port is already in use (open)
                    return true;
                else // if port is not in use and XMC2Go is not connected
                    return false;
            }
            mPort.Close();
            return true;
        }

        /// <summary>
        /// Writes only the first noBytes of value.
        /// </summary>
        public void sendByte(Byte[] value, int noBytes) {
            this.mPort.Write(value, 0, noBytes);
        }

        public override void Baudrate(ref DeviceFunction df, int baudrate)
        {
            throw new NotSupportedException();
        }

        public override void CloseConnection()
        {
        }

        public override void ConfigureProgrammerForDevice(string daughterBoardPath)
        {
            throw new NotSupportedException();
        }
        

        public override void ContRead(bool enable, DeviceFunction df, FTDIDevice.dDataReceived dataReceived)
        {
            throw new NotSupportedException();
        }

        public override ushort GetError()
        {
            throw new NotSupportedException();
        }

        public override void Reset()
        {
            throw new NotSupportedException();
        }

        public override void OpenConnection()
        {
        }
    }
}
