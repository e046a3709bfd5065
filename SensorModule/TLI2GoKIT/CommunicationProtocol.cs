/*
 * Talks to the kit over one SerialPort in two modes. In command mode, sendCommand writes a command
 * byte and then a count byte. DataReceivedHandler stores the first reply byte in UARTCommand and
 * reply bytes 2 and 3 as a 16-bit result, and callers poll both through getUARTCommand and
 * getResult after a short wait. In streaming mode, FastDataReceivedHandler appends raw bytes to
 * buffer, and the processData thread cuts them into 32-byte frames, checks each frame with a
 * table-driven CRC-8 and turns the samples into SPIFrameFast entries in frameList; _lock guards
 * both lists. connect starts a background thread that raises ThrowEvent once the port name
 * vanishes or disconnect is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using HelperLibrary;
using System.Diagnostics;
using SensorModule.Config;

namespace SensorModule.TLI2GoKIT
{
    public class CommunicationProtocol
    {
        public delegate void EventHandler(Object sender, EventArgs args);
        /// <summary>
        /// The event starts with an empty delegate, so raising it with no subscribers needs no null
        /// check.
        /// </summary>
        public event EventHandler ThrowEvent = delegate { };

        /// <summary>
        /// checkAvailableComPorts fills this array from index 0 in the order it probes ports; slots
        /// that get no responding port stay null.
        /// </summary>
        private String[] availableComPorts = new String[10];
        /// <summary>
        /// processData keeps looping while this is true; enableFastDataReceivedHandler sets it, and
        /// disableFastDataReceivedHandler clears it before joining the thread.
        /// </summary>
        private Boolean continueThread = false;
        
        public Thread processDataThread;
        

        private Stopwatch stopwatch = null;
        private SerialPort port = null;
        private Thread check;
        /// <summary>
        /// This is the loop flag of comPortChecker; disconnect clears it, and so does the checker
        /// itself when the port name disappears.
        /// </summary>
        private Boolean comAvailable = false;
        /// <summary>
        /// Both reply handlers replace this array on every event, so resetInputBuffer and
        /// clearUartCommand only clear the current reply.
        /// </summary>
        private Byte[] result = { 0x00, 0x00, 0x00, 0x00 };//empty
        /// <summary>
        /// Holds reply byte 3 as the high byte and reply byte 2 as the low byte.
        /// </summary>
        private UInt16 res16 = 0;
        private UInt16 UARTCommand = 0;
        public List<SPIFrameFast> frameList = new List<SPIFrameFast>();
        /// <summary>
        /// Holds raw streamed bytes that processData has not yet cut into frames; frameList
        /// receives the decoded samples.
        /// </summary>
        public List<Byte> buffer = new List<byte>();
        public UInt32 counter = 0;
        public Int32 firstNibbleCounter = 0;

        /// <summary>
        /// Guards buffer and frameList, which the serial event thread, the processData thread and
        /// removeListRange all change.
        /// </summary>
        private static object _lock = null;
        private Logger mLog;

        /// <summary>
        /// CRCInit fills this table once in the constructor, before checkFrameCRC can use it.
        /// </summary>
        private UInt16[] crcTable = new UInt16[256];

        public CommunicationProtocol()
        {
            port = new SerialPort();
            stopwatch = new Stopwatch();
            _lock = new object();
            CRCInit();
        }

        public void setPortName(String name)
        {
            port.PortName = name;
        }
         
        public bool checkAvailableComPorts()
        {
            try
            {
                resetAvailableComPorts();
                String[] ports = SerialPort.GetPortNames();
                byte[] responseData = new byte[1];
                int foundPorts = 0;

                // The port runs at 115200 baud with 8 data bits, odd parity and one stop bit; the
                // 150 ms read timeout limits how long the probe waits on each port.
                port.BaudRate = 115200;
                port.Handshake = Handshake.None;
                port.Parity = Parity.Odd;
                port.DataBits = 8;
                port.StopBits = StopBits.One;
                port.ReadTimeout = 150;
                port.WriteTimeout = 50;
                port.ReadBufferSize = 100;

                foreach (String p in ports)
                {
                    responseData[0] = 0x00;
                    try
                    {
                        port.PortName = p;
                        port.BaudRate = 115200;
                        port.Parity = Parity.Odd;
                        port.Open();
                        port.DiscardOutBuffer();
                        port.DiscardInBuffer();
                        // A port counts as found only if the single byte read back within the
                        // timeout is 0x49. An open failure or a timeout goes to the catch, which
                        // shows a message and leaves responseData at 0, so the port is skipped.
                        sendByte(0x41);
                        responseData[0] = (Byte)port.ReadByte();
                    }
                    catch
                    {
                        MessageBox.Show("Error opening COM Port!");
                    }

                    if (responseData[0] == 0x49)
                    {
                        availableComPorts[foundPorts] = p;
                        foundPorts++;
                    }
                    // The port is closed after every probe, so the next name can be assigned and
                    // connect can open the port later.
                    port.Close();
                }
                if (foundPorts != 0)
                {
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                MessageBox.Show("Error opening COM Port!");
                return false;
            }
        }
        public String[] getAvailableComPorts()
        {
            return availableComPorts;
        }
        private void resetAvailableComPorts()
        {
            Array.Clear(availableComPorts, 0, availableComPorts.Length);
        }
        public Boolean connect(String comPort)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                port.BaudRate = 115200;
                port.Handshake = Handshake.None;
                port.Parity = Parity.Odd;
                port.DataBits = 8;
                port.StopBits = StopBits.One;
                port.ReadTimeout = 150;
                port.WriteTimeout = 50;
                port.ReadBufferSize = 100;
                port.PortName = comPort;
                port.Open();
                port.DiscardOutBuffer();
                port.DiscardInBuffer();
                // From here on, DataReceivedHandler handles replies on the serial port's event
                // thread and ErrorReceivedHandler handles UART errors.
                port.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
                port.ErrorReceived += new SerialErrorReceivedEventHandler(ErrorReceivedHandler);
                port.DiscardInBuffer();
                // comPortChecker reads PortName when it starts, so the port must already be named
                // and open at this point.
                check = new Thread(comPortChecker);
                check.IsBackground = true;
                check.Start();
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch
            {
                MessageBox.Show("Connect XMC2GO");
                return false;
            }
        }
        public void disconnect()
        {
            // Removing a new delegate instance works because delegates compare equal by target and
            // method.
            port.DataReceived -= new SerialDataReceivedEventHandler(DataReceivedHandler);
            port.ErrorReceived -= new SerialErrorReceivedEventHandler(ErrorReceivedHandler);
            // Clearing the flag ends comPortChecker within one 100 ms sleep, and Join waits for
            // that. The checker raises ThrowEvent as it exits, so a normal disconnect also raises
            // the event.
            comAvailable = false;
            if (check != null)
            {
                check.Join();
            }
            check = null;
            port.Close();
        }
        public String getPort()
        {
            return port.PortName;
        }
        public void sendByte(Byte value)
        {
            byte[] buffer = new byte[1];
            buffer[0] = (Byte)(value);

            port.Write(buffer, 0, 1);
        }
        public void sendByte(Byte[] value, int noBytes)
        {
            port.Write(value, 0, noBytes);
        }
        /// <summary>
        /// Returns true only when the first byte of the last reply is 0x99; resetInputBuffer and
        /// clearUartCommand both clear that byte.
        /// </summary>
        public Boolean getFinishStatus()
        {
            if (result[0] == 0x99)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public void resetInputBuffer()
        {
            result[0] = 0x00;
            result[1] = 0x00;
            result[2] = 0x00;
            result[3] = 0x00;
        }
        /// <summary>
        /// Writes the command code, waits 10 ms, writes noBytes and waits again, so the call blocks
        /// for about 20 ms. Write errors are swallowed, and the caller just sees no reply. Example:
        /// checkProgrammingVoltage with 1 writes 0x0F and then 0x01.
        /// </summary>
        public void sendCommand(CommandsEnum.command com, Byte noBytes)
        {
            try
            {
                Byte[] tempBuffer = new byte[2];
                tempBuffer[0] = (byte)com;
                tempBuffer[1] = noBytes;
                //	2.	Software schickt Command auf UART
                port.Write(tempBuffer, 0, 1);
                //	6.	Wait 10 ms
                Thread.Sleep(10);
                // 10.	Software schickt zweimal NoBytes (on UART)
                port.Write(tempBuffer, 1, 1);
                Thread.Sleep(10);
            }
            catch
            {
            }
        }
        public int getResult()
        {
            // The cast to Int16 reads the value as signed: 0x7FFF stays 32767, and 0xFFFF becomes
            // -1.
            return (Int16)res16;
        }
        public void discardBuffers()
        {
            port.DiscardInBuffer();
            port.DiscardOutBuffer();
        }
        public UInt16 getUARTCommand()
        {
            return UARTCommand;
        }
        /// <summary>
        /// Clears the echoed command and the first reply byte, so a check after the next
        /// sendCommand cannot match an earlier reply.
        /// </summary>
        public void clearUartCommand()
        {
            UARTCommand = 0;
            result[0] = 0x00;
        }

        /// <summary>
        /// Prüft in einem definitiven Abstand ob der COM-Port noch vorhanden ist.
        /// </summary>
        private void comPortChecker()
        {
            String com = port.PortName;
            comAvailable = true;

            // Polls the port list every 100 ms. The loop ends once the name is gone or disconnect
            // clears the flag, and then ThrowEvent fires; the poll only ever clears the flag, so
            // a disconnect during a poll is not undone.
            while (comAvailable)
            {
                Boolean found = false;
                String[] availablePorts = SerialPort.GetPortNames();
                // Inside this loop, port is the listed name string, not the SerialPort field.
                foreach (String port in availablePorts)
                {
                    if (com == port)
                    {
                        found = true;
                    }
                }
                if (!found)
                    comAvailable = false;

                Thread.Sleep(100);
            }
            ThrowEvent(this, new EventArgs());
        }

        public void disableDataReceivedHandler()
        {
            port.DataReceived -= new SerialDataReceivedEventHandler(DataReceivedHandler);
        }
        public void enableFastDataReceivedHandler()
        {

            // The flag is set and the thread is started before the handler is hooked, so
            // processData is already running when the first streamed bytes arrive.
            continueThread = true;
            processDataThread = new Thread(new ThreadStart(processData));
            processDataThread.Start();
            port.DataReceived += new SerialDataReceivedEventHandler(FastDataReceivedHandler);

        }
        public void enableSICIReadout()
        {
            // Pair this with disableSICIReadout; calling it twice subscribes the handler twice.
            port.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandlerSICIReadout);
        }
        public void disableSICIReadout()
        {
            port.DataReceived -= new SerialDataReceivedEventHandler(DataReceivedHandlerSICIReadout);
        }
        /// <summary>
        /// Unhooks the stream first, then stops processData and waits for it. This must follow
        /// enableFastDataReceivedHandler, or processDataThread is null and Join throws. Bytes still
        /// in buffer stay there.
        /// </summary>
        public void disableFastDataReceivedHandler()
        {
            port.DataReceived -= new SerialDataReceivedEventHandler(FastDataReceivedHandler);
            continueThread = false;
            processDataThread.Join();
            processDataThread = null;
        }
        public void clearUartBuffer()
        {
            port.DiscardInBuffer();
            port.DiscardOutBuffer();
        }
        public void enableDataReceivedHandler()
        {
            port.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
        }
        private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            // The pause lets more of the four-byte reply arrive before Read runs.
            Thread.Sleep(10);//wichtig
            try
            {
                result = new byte[4];
                stopwatch.Start();
                port.Read(result, 0, 4);
                // Example: reply bytes 0x0F, 0x00, 0x01, 0x00 give UARTCommand 0x0F and res16 1.
                // If Read throws, result stays zeroed, but res16 and UARTCommand keep their
                // earlier values.
                res16 = (UInt16)((result[3] << 8) + result[2]);
                UARTCommand = result[0];
            }
            catch
            {

            }
        }

        private void DataReceivedHandlerSICIReadout(object sender, SerialDataReceivedEventArgs e)
        {
            Thread.Sleep(10);//wichtig
            try
            {
                result = new byte[4];               
                stopwatch.Start();
                // Spins with no time limit until four bytes are buffered, so that Read gets the
                // whole reply.
                do
                {
                } while (port.BytesToRead < 4);
                port.Read(result, 0, 4);
                res16 = (UInt16)((result[3] << 8) + result[2]);
                UARTCommand = result[0];
            }
            catch
            {

            }
        }

        public void removeListRange(UInt16 index, UInt16 count)
        {
            lock (_lock)
            {
                // List.RemoveRange throws an ArgumentException if index plus count goes past the
                // end of the list.
                frameList.RemoveRange(index, count);
            }
        }
        public List<SPIFrameFast> getFrameList()
        {
            // Returns the same list that processData adds to, not a copy.
            return frameList;
        }
        public void clearFrameList()
        {
            frameList.Clear();
        }



        private Boolean checkReceivedData(Byte[] input)
        {
            UInt16 numberOfBits = 0;
            UInt16 spiWord = (ushort)(((input[1]) << 8) + (input[0]));

            if (((spiWord >> 15) & 0x0001) == 1)
            {
                return false;
            }
            if ((spiWord >> 13) == 1)
            {
                return false;
            }

            for (ushort i = 0; i < 16; i++)
            {
                numberOfBits = (ushort)(numberOfBits + ((spiWord >> i) & 0x01));
            }
            if (numberOfBits % 2 == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the lookup table byte by byte. With bits at 8, x starts as i, and each of the
        /// eight steps shifts x left, XORing in crc8 when the top bit was set before the shift.
        /// Example: entry 0 stays 0; entry 1 moves up to 0x80 over seven steps, and the eighth
        /// gives 0x100 XOR 216, cut to a byte, which is 216.
        /// </summary>
        private void CRCInit()
        {
            byte crc8 = 216;
            byte bits = 8;
            byte topBit = 0x80;
            byte x, c;
            for (int i = 0; i < 256; i++)
            {
                x = (byte)(i << (bits - 8));
                for (ushort j = 8; j > 0; j--)
                {
                    if ((x & topBit) == topBit)
                        x = (byte)((x << 1) ^ crc8);
                    else
                        x <<= 1;
                }
                crcTable[i] = x;
            }
        }
        /// <summary>
        /// With bits at 8, the shift by bits - 8 is zero and the byte cast of remainder &lt;&lt; 8
        /// is zero, so each step is remainder = crcTable[message[i] ^ remainder]. The CRC starts at
        /// 0 and has no final XOR. Example: the single byte 0x01 gives 216.
        /// </summary>
        private ushort crcFast(byte[] message, ushort nBytes)
        {
            byte c;
            byte remainder = 0;
            byte bits = 8;

            for (int i = 0; i < nBytes; i++)
            {
                c = (byte)(message[i] ^ (byte)(remainder >> bits - 8));
                remainder = (byte)(crcTable[c] ^ (byte)(remainder << 8));
            }
            return remainder;
        }

        private Boolean checkFrameCRC(Byte[] input)
        {
            // The CRC covers bytes 0 to 30, header included, and must equal byte 31, so input
            // needs at least 32 bytes.
            if (crcFast(input, 31) == (input[31]))
                return true;
            return false;
        }

        /// <summary>
        /// This runs on processDataThread. A frame is byte 0 equal to 0xCA, then 30 sample bytes,
        /// then one CRC byte in byte 31.
        /// </summary>
        public void processData()
        {
            mLog = Singleton<Logger>.Instance;
            while (continueThread == true)
            {

                // Works on a frame only when at least 33 bytes are buffered; with exactly 32 bytes
                // it sleeps until more arrive.
                if (buffer.Count > 32)
                {
                    if (buffer[0] == 0xCA)
                    {
                        if (checkFrameCRC(buffer.GetRange(0, 32).ToArray()))
                        {
                            lock (_lock)
                            {
                                // i = 1, 3, ..., 29 gives 15 two-byte samples, added under the lock
                                // that removeListRange takes.
                                for (UInt16 i = 1; i < 31; i = (ushort)(i + 2))
                                {
                                    frameList.Add(new SPIFrameFast(buffer.GetRange(i, 2).ToArray()));
                                }
                                buffer.RemoveRange(0, 32);
                            }

                        }
                        else
                        {
                            // A frame whose CRC fails is logged at DEBUG and all 32 bytes are
                            // dropped, so none of its samples reach frameList.
                            lock (_lock)
                            {
                                mLog.Log("CRC Error", Logger.LogLevel.DEBUG);
                                buffer.RemoveRange(0, 32);
                            }
                        }
                    }
                    else
                    {
                        // A wrong first byte drops just that byte, so the parser slides forward
                        // one byte per pass until a frame starts with 0xCA.
                        lock (_lock)
                        {
                            buffer.RemoveRange(0, 1);
                            mLog.Log("Error in buffer", Logger.LogLevel.DEBUG);
                        }
                    }
                }
                else
                {
                    // The 1 ms sleep keeps the loop from spinning while it waits for data.
                    Thread.Sleep(1);
                }
            }
        }

        private void FastDataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // BytesToRead is read once, so bytes that arrive after this are picked up on a
                // later event.
                UInt16 length = (ushort)port.BytesToRead;

                // A buffer of its own: result holds the last command reply, which the stream
                // leaves alone.
                Byte[] received = new byte[length];

                port.Read(received, 0, length);
                lock (_lock)
                {
                    // Appends under _lock so that processData's RemoveRange calls cannot run at
                    // the same moment.
                    buffer.AddRange(received);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box from the serial event thread.
                System.Windows.Forms.MessageBox.Show("Com protocol \n"+ ex);
            }
        }
        private void ErrorReceivedHandler(object sender, SerialErrorReceivedEventArgs e)
        {
            MessageBox.Show("UART Error");
        }
    }
}
