using System;
using System.Threading;
using HelperLibrary;

namespace FTDIDeviceModule
{
    public class FTDIDevice : IDisposable
    {
        #region global attributes
        public delegate void dDataReceived(byte[] rxData);
        private const int    cStdReadTimeOut  = 1000;
        private const int    cStdWriteTimeOut = 1000;
        private const string cNoSNStrg        = "No SN ";

        // For FTDI binary values see http://code.google.com/p/ftd2xx-api/source/browse/trunk/Include/FTD2XX.STATIC.H
        public const int     FT_BAUD_57600    = 57600;
        public const int     FT_BAUD_1_25MBIT = 1250000;

        private string       mProductId;
        private string       mSerialNum;
        private bool         mIsOpen;
        private int          mReadTimeOut;
        private int          mWriteTimeOut;
        private int          mBaudRate;
        private UInt32       mLocationId;
        private IntPtr Port  =  IntPtr.Zero;

        private AutoResetEvent  eFtdiDataReceived = null;
        private AutoResetEvent  eStopRxThread =  null;
        private Thread TReceive;

        public string ProductId
        {
            get
            {
                return mProductId;
            }
        }

        public string SerialNumber
        {
            get
            {
                return mSerialNum;
            }
        }

        public bool IsOpen
        {
            get
            {
                return mIsOpen;
            }
        }

        public UInt32 LocationID
        {
            get
            {
                return mLocationId;
            }
        }

        public int ReadTimeout
        {
            set
            {
                // Negative values are ignored without an error. The new value reaches the chip at
                // once only while the port is open; otherwise Open applies it.
                if (value>=0)
                {
                    mReadTimeOut=value;
                    if (mIsOpen)
                        FTD2XXNative.FT_SetTimeouts(Port, mReadTimeOut, mWriteTimeOut);
                }  
            }
            get
            {
                return mReadTimeOut;
            }
            
        }

        public int WriteTimeout
        {
            set
            {
                // Same rule as ReadTimeout: negative values are dropped, and the chip is updated
                // only when open. Both timeouts are always sent together.
                if (value>=0)
                {
                    mWriteTimeOut = value;
                    if (mIsOpen)
                        FTD2XXNative.FT_SetTimeouts(Port, mReadTimeOut, mWriteTimeOut);
                }
			}
            get
            {
                return mWriteTimeOut;
            }
        }

        public int BaudRate
        { 
            set
            {
                // Negative rates are ignored. When closed, the rate is only stored and Open sends
                // it later.
                if(value>=0)
                {
                    mBaudRate=value;
                    if(mIsOpen)
                    {
                        // The latency timer is set again with every baud change, so it stays at 1
                        // ms whichever path set the rate last.
                        FTD2XXNative.FT_SetLatencyTimer(Port,1);    // set latency timer to one milliseconds so that high speed UART communication works; higher values virtually form a limit for data throughout speed
                        FTD2XXNative.FT_SetBaudRate(Port,value);    // set the baud rate for the USB port connection
                    }
                    // The exact maximum baudrate depends on the FTDICHIP!
                    //   For BM, AM, CJ and BM chips the following formual applies:
                    //   baud= 3000000 / (value+2)  -- whereas value can vary from 2 to 0x3FFF7
                    //   ==> 1.498.488 / Z == baud; whereas Z= value; for 1.25 Mbit (max on BM chip) we chose Z=4; see AT-Commands Specification Table 3.5; available with infineon OTP f. Dongle v1.3
                    //   For H chips there following formular applies:
                    //   def baud=12000000/(value)

                }    
            }
            get
            {
                return mBaudRate;
            }
        }


        public bool DtrEnable
        {
            set
            {
                // These lines are only driven while open. Setting them when closed has no effect
                // and is not remembered for the next Open.
                if(mIsOpen)
                {
                    if(value==true)
                    {
                        FTD2XXNative.FT_SetDtr(Port);
                    }
                    else
                    {
                        FTD2XXNative.FT_ClrDtr(Port);
                    }
                }
            }
            
        }

        public bool RtsEnable
        {
            set
            {
                // Same as DtrEnable: the value is ignored while closed.
                if(mIsOpen)
                {
                    if(value==true)
                    {
                        FTD2XXNative.FT_SetRts(Port);
                    }
                    else
                    {
                        FTD2XXNative.FT_ClrRts(Port);
                    }
                }
            }

        }

        /// <summary>
        /// True only for instances built with an empty serial number, because the constructor then
        /// gives them the "No SN " prefix. A chip whose real serial number starts with the same
        /// text would also count as unprogrammed.
        /// </summary>
        public bool IsUnprogrammed
        {
            get
            {
                return mSerialNum.StartsWith(cNoSNStrg);
            }
        }

        #endregion

        #region instance attributes, constructor, public methods

        /// <summary>
        /// Instance constructor
        /// The fields can be initialized here with standard values.
        /// NOTE: SerialNumber and PID are given with the constructor, because Class SearchForFTDIDevices enumerates for hwvariants!!
        /// </summary>
        /// <param name="LocationId">is fixed and determined by the position attached to the USB ports; therefore the only determinable value when enumerating FTDI chip connectivity</param>
        /// <param name="ProductId">tells the PID of the connected device </param>
        /// <param name="SerialNumber">(must be validated, as of empty SN); must be valid unless chip was accepting an EEPROM blank Template set w/o SN. Then a new SN is generated.</param>
        public FTDIDevice(string ProductId, string SerialNumber, UInt32 LocationId)
        {
            // The location ID is the only value used to open the chip. Product ID and serial
            // number are kept only for display and lookup.
            mProductId    = ProductId; 

            // An empty serial number is replaced by the prefix plus the location. For example,
            // location 33 gives "No SN 33". The prefix is what IsUnprogrammed tests, so it and
            // this string must stay in step.
            if(SerialNumber != "")  
            {
                mSerialNum    = SerialNumber; 
            }
            else
            {
                 mSerialNum    = cNoSNStrg + LocationId.ToString();
            }

            mIsOpen       = false;
            mReadTimeOut  = cStdReadTimeOut;
            mWriteTimeOut = cStdWriteTimeOut;
            // Timeouts and baud rate are only stored here. They reach the chip when Open runs.
            mBaudRate     = FT_BAUD_57600; // default value of fibers BP board
            mLocationId   = LocationId;

        }


        /// <summary>
        /// Resets mTReceive to NULL and empties Tx and Rx buffer of FTDIDevice
        /// to a valid start up state.
        /// Call this method directly after Close(), to ensure a valid state of the instance,
        /// if the instance is to be be re-used
        /// </summary>
        public void Reset()
        {
            // The receive thread must be stopped before the purges, so it is not reading while the
            // buffers are cleared.
            if (TReceive != null)
                StopRxThread(); // stops the blocking FTD2XXNative.FT_GetQueueStatus() or FTD2XXNative.FT_Read()-Z of TReceive

            // Both purges do nothing if the port is closed, so after Close this call only stops
            // the thread.
            DiscardInBuffer();
            DiscardOutBuffer();                    
        }


        public event dDataReceived eDataReceived;
            
        // ----------------------------------------------------------

        /// <summary>
        /// Opens the connection to FTDIDevice
        /// </summary>
        public void Open()
        {
            if(!mIsOpen)
            {
                // The chip is opened by its USB position, not by serial number. After
                // re-enumeration, for example after ProgramEEPROM, the stored location may point
                // to a different device.
                FTD2XXNative.FT_STATUS status = FTD2XXNative.FT_OpenEx(mLocationId, FTD2XXNative.FT_OpenExFlags.FT_OPEN_BY_LOCATION, out Port);
                if (status != FTD2XXNative.FT_STATUS.FT_OK)
                {
                    throw new LoggedException("Could not open Serialport " + mSerialNum);
                }

                // The flag is set before configuring. The calls below have their status ignored,
                // so Open succeeds as long as FT_OpenEx did.
                mIsOpen=true;

                // Configure the serial port control signal status and appropriate options
                FTD2XXNative.FT_ResetDevice(Port);                                           // reset the usb chip
                FTD2XXNative.FT_SetTimeouts(Port, mReadTimeOut, mWriteTimeOut);              // set read and write timeout of 1 second
                FTD2XXNative.FT_SetBaudRate(Port, mBaudRate);                                // set the baud rate for the USB port connection
                FTD2XXNative.FT_Purge(Port, FTD2XXNative.FT_PurgeFlags.All);                 // purge the ring buffers
                FTD2XXNative.FT_SetDataCharacteristics(Port, FTD2XXNative.WordLength.FT_BITS_8, FTD2XXNative.StopBits.FT_STOP_BITS_1, FTD2XXNative.Parity.FT_PARITY_NONE);  // set the data charackteristics
                FTD2XXNative.FT_SetLatencyTimer(Port,1);    // set latency timer to one milliseconds so that high speed UART communication works; higher values virtually form a limit for data throughout speed
            }
        }
        // ------------------------------


        /// <summary>
        /// Transmits the bytes in 'data' to the terminal device
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public void Write(byte[] data)
        {
            // When closed, Write does nothing and throws nothing.
            if (mIsOpen)
            {
                int BytesProcessed = 0;
                FTD2XXNative.FT_STATUS status = FTD2XXNative.FT_Write(Port, data, data.Length, out BytesProcessed);

                // A partial write counts as failure even if the status is OK. For example, 3 bytes
                // requested and 2 written throws.
                if (BytesProcessed != data.Length || status != FTD2XXNative.FT_STATUS.FT_OK)
                {
                    throw new LoggedException("Error SerialPortDevice sending data to device SN " + mSerialNum);

                }

            }
        }
        // ------------------------------


        /// <summary>
        /// Transmits the byte 'data' to the terminal device.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public void Write(byte data)
        {
            // The closed check is repeated here only to skip the allocation. The array overload
            // checks again.
            if (mIsOpen)
            {
                byte[] txData = new byte[] { data };
                this.Write(txData);
            }
        }
        // ------------------------------

        /// <summary>
        /// Clears the input buffer of the serial port instance
        /// </summary>
        /// <returns></returns>
        public void DiscardInBuffer()
        {
            if (mIsOpen)
            {
                FTD2XXNative.FT_STATUS  Status = FTD2XXNative.FT_Purge(Port, FTD2XXNative.FT_PurgeFlags.FT_PURGE_RX); // see also: FT_Purge() deletes all characters in the Rx bufferr
                // NOTES:    FT_Purge() will cancel an ongoing call to FT_Read or FT_Write. In this case the application has to check the actual amout of transsmitted data in the I/O command!
                //           a) (when using FT_Write, the count of writen bytes must be less than the required amount of bytes in order that FT_Purge cancels, see also remarks in FT_Write, peliminary FTD2XX implementation V1.0.6
                //           b) (when using FT_Read FT_Purge() will finish reading of requested bytes thus, the returned count of read bytes will equal the requested amount of bytes, thus not indicating that the function was cancled
                //              however, FT_Read will b somewhat shorter than the required time for a standard timeout, since it was stopped by the call of FT_Purge()
                if (Status != FTD2XXNative.FT_STATUS.FT_OK)
                {
                    throw new LoggedException("Failed to Discard InBuffer: " + Status.ToString());
                }
            }
        }
        // ------------------------------


        /// <summary>
        /// Clears the output buffer of the serial port instance
        /// </summary>
        /// <returns></returns>
        public void DiscardOutBuffer()
        {
            if (mIsOpen)
            {
                FTD2XXNative.FT_STATUS Status = FTD2XXNative.FT_Purge(Port, FTD2XXNative.FT_PurgeFlags.FT_PURGE_TX); // FT_Purge() deletes all characters in the Tx FIFO buffer
                // NOTES:    FT_Purge() will cancel an ongoing call to FT_Read or FT_Write. In this case the application has to check the actual amout of transsmitted data in the I/O command!
                //           a) (when using FT_Write, the count of writen bytes must be less than the required amount of bytes in order that FT_Purge cancels, see also remarks in FT_Write, peliminary FTD2XX implementation V1.0.6
                //           b) (when using FT_Read FT_Purge() will finish reading of requested bytes thus, the returned count of read bytes will equal the requested amount of bytes, thus not indicating that the function was cancled
                //              however, FT_Read will b somewhat shorter than the required time for a standard timeout, since it was stopped by the call of FT_Purge()
                if (Status != FTD2XXNative.FT_STATUS.FT_OK)
                {
                    throw new LoggedException("Failed to Discard OutBuffer: " + Status.ToString());
                }
            }
        }
        // ------------------------------


        /// <summary>
        /// Reads bytes from data stream of serial port. Throws if not all bytes arrive before the read timeout
        /// </summary>
        /// <param name="NrOfBytes"> indicates the number of bytes to read </param>
        /// <returns>Returns the bytes read</returns>
        public byte[] Read(int NrOfBytes)
        {
            // When closed, the result is a zero-filled array of the requested length, with no
            // error. Read() then returns 0.
            byte[] myArray = new byte[NrOfBytes];
            if (mIsOpen)
            {
                int BytesProcessed = 0;
                FTD2XXNative.FT_STATUS status = FTD2XXNative.FT_Read(Port, myArray, NrOfBytes, out BytesProcessed);
                if (status != FTD2XXNative.FT_STATUS.FT_OK)
                {
                    throw new LoggedException("Error reading byte from the device: " + status.ToString());
                }

                // A short read means the read timeout ran out. With the read timeout at 0, as in
                // continuous mode, any request larger than what is queued throws here.
                if (BytesProcessed != NrOfBytes)
                {
                    throw new LoggedException(mSerialNum+" TimeOut occurred");
                }
            }
            return myArray;
        }
        // ------------------------------

        /// <summary>
        /// Reads a byte from the serial port input buffer
        /// </summary>
        /// <returns></returns>
        public byte Read()
        {
            // Read(1) always returns one element, so indexing [0] is within range.
            return this.Read(1)[0];
        }
        // ------------------------------

        /// <summary>
        /// Closes the connection to the FTDIDevice
        /// </summary>
        /// <returns></returns>
        public void Close()
        {
            if (mIsOpen)
            {
                // The receive thread is stopped first, so it no longer reads through the handle.
                // The handle is zeroed right after closing, so later calls that check mIsOpen do
                // not use it.
                StopRxThread();
                FTD2XXNative.FT_Close(Port);
                mIsOpen = false;
                Port = IntPtr.Zero;
            }
        }
        // ------------------------------


        /// <summary>
        /// programs EEPROM data according in 'Data' which this FTDI chip will use after power up.
        /// afterwards a new USB-HW device gets connected and LocationIDs will probably being changed
        /// </summary>
        /// <param name="Data"></param>
        public void ProgramEEPROM(FTDIEEPROM Data)
        {
            if (mIsOpen)
            {
                // Data.mEEPROM is passed by reference, so the driver may write back into the
                // caller's FTDIEEPROM.
                FTD2XXNative.FT_STATUS Status = FTD2XXNative.FT_EE_Program(Port, ref Data.mEEPROM);
                if(Status != FTD2XXNative.FT_STATUS.FT_OK)
                {
                    throw new LoggedException("Error occurred while programming FTDI chip EEPROM: " + Status.ToString());
                }
                // cycle port
                // after cycle port the new PID SN may gets active; requires the call for GetFTDIDevices();
                FTD2XXNative.FT_CyclePort(Port);
            }
        }
        // ------------------------------


        public void setControlBus(byte BitMaskValue, byte BitMaskDirection)
        {
            // Checks
            // A/BCBUS of FTDI chip has only four lanes
            if (BitMaskValue > 15)
            {
                throw new ArgumentException("Cannot set voltage bit mask on control bus! A/BCBUS of FTDI chip has only four lanes!");
            }

            if (BitMaskDirection > 15)
            {
                throw new ArgumentException("Cannot set direction bit mask on control bus! A/BCBUS of FTDI chip has only four lanes!");
            }

            if (!mIsOpen)
            {
                throw new Exception("Connection to FTDI chip is not open!");
            }

            // Reset FTDI
            FTD2XXNative.FT_STATUS Status = FTD2XXNative.FT_ResetDevice(Port);                                           // reset the usb chip
            if (Status != FTD2XXNative.FT_STATUS.FT_OK)
            {
                throw new Exception("FTDI error: FT_ResetDevice\nStatus: " + Status);
            }

            // Port purge
            Status = FTD2XXNative.FT_Purge(Port, FTD2XXNative.FT_PurgeFlags.All);                 // purge the ring buffers
            if (Status != FTD2XXNative.FT_STATUS.FT_OK)
            {
                throw new Exception("FTDI error: FT_PurgeFlags\nStatus: " + Status);
            }

            // Set bit mode
            Status = FTD2XXNative.FT_SetBitMode(Port, 0xFF, FTD2XXNative.BitModes.MPSSE);               // switch the chip to MPSSE mode
            if (Status != FTD2XXNative.FT_STATUS.FT_OK)
            {
                throw new Exception("FTDI error: FT_SetBitMode\nStatus: " + Status);
            }

            // Send bits mask
            byte SetBitCommand = 0x82;

            // The byte order is command, value, direction. For example, value 0x05 with direction
            // 0x0F sends {0x82, 0x05, 0x0F}.
            byte[] data = new byte[3];
            data[0] = SetBitCommand;
            data[1] = BitMaskValue;
            data[2] = BitMaskDirection;

            this.Write(data);
        }


      
        /// <summary>
        /// this method terminates an pending and blocking call 
        /// to FT_GetQueueStatus or Read() in the created receive thread
        /// </summary>
        private void StopRxThread()
        {
            if (this.eStopRxThread != null && this.TReceive != null)
            {
                // Join waits for tReceiveData to leave its loop. Calling this from inside an
                // eDataReceived handler, which runs on that same thread, would wait on itself
                // forever.
                eStopRxThread.Set();
                this.TReceive.Join();       // finish operation of receive thread
                this.TReceive = null;       // set receive thread to state: not initialized
            }

        }
        // -------------------------------------------------


        /// <summary>
        /// this method creates a new thread in contRx mode when not exist
        /// </summary>
        private void StartRxThread()
        {

            // The events used by tReceiveData must exist before this runs. ContRead creates them
            // first.
            TReceive = new Thread(tReceiveData);
            TReceive.Priority = ThreadPriority.Highest; // trouble shooting: set thread priority to highest
            TReceive.Start();
        }
        // -------------------------------------------------


        /// <summary>
        /// This method can be used to operate in continuous mode (contRx)
        /// in continuous mode the caller registers for the eDataReceived-Event
        /// of FTDIDevice class which will be called automatically for arrived data in Rx
        /// </summary>
        private void tReceiveData()
        {
            try
            {
                DiscardInBuffer();
                bool StopRxThread = false; 
                int ReturnWaitHandle;
                // The array order decides the meaning of the WaitAny result: index 0 is data
                // arrived, and index 1 is the stop request.
                WaitHandle[] AWaitHandle = { eFtdiDataReceived, eStopRxThread };
                while (!StopRxThread)
                {
                    ReturnWaitHandle = WaitHandle.WaitAny(AWaitHandle, -1); // wait until terminate event is received
                    if (ReturnWaitHandle == 0)
                    {
                        // read data from FTDI Rx buffer!
                        int RxBytes;
                        int TxBytes;
                        int EventDWord;
                        // The count read here is used as the read length. A count of 0 gives an
                        // empty array and an empty callback.
                        FTD2XXNative.FT_GetStatus(this.Port, out RxBytes, out TxBytes, out EventDWord);
                        // This works only because the read timeout is 0 in continuous mode. Read
                        // throws if fewer bytes arrive than the count, and that exception ends the
                        // thread through the catch below.
                        byte[] Data = Read(RxBytes);
                        if (eDataReceived != null)
                        {
                            // The handler runs on the high-priority receive thread, not on the
                            // caller's thread.
                            eDataReceived(Data);
                        }
                    }
                    else // terminate thread if requested by StopRxThread()
                    {
                        StopRxThread = true;
                    }
                }
                Singleton<Logger>.Instance.Log("tReceiveData: stop rx thread event has been received", Logger.LogLevel.INFORMATION);

            }
            catch (Exception ex)
            {
                Singleton<Logger>.Instance.Log(ex.ToString(), Logger.LogLevel.ERROR);
            }
        }
        // -------------------------------------------------
        /// <summary>
        /// this method enables or disables continous reception of data
        /// </summary>
        /// <param name="enable"> tells if continuous reception is to be. Used as boolean value!</param>
        /// <param name="dataReceived"> follow data received eventhandler</param>
        public void ContRead(bool enable, dDataReceived dataReceived)
        {

            if (enable == true)
            {
                // New events are created on every enable; those of an enable whose thread has
                // stopped are released. Enabling twice without disabling starts a second thread,
                // and the first one can no longer be stopped through TReceive.
                if (TReceive == null && eFtdiDataReceived != null)
                {
                    eFtdiDataReceived.Close();
                    eStopRxThread.Close();
                }
                eFtdiDataReceived = new AutoResetEvent(false);
                eStopRxThread = new AutoResetEvent(false);
                // The notification is registered even if the port is not open, in which case Port
                // is still zero.
                FTD2XXNative.FT_SetEventNotification(Port, FTD2XXNative.FT_EventFlags.FT_EVENT_RXCHAR, eFtdiDataReceived.SafeWaitHandle);
                // Handlers are added with +=, while disable clears them all at once.
                eDataReceived  += dataReceived;

                if (this.mIsOpen)
                {
                    // A read timeout of 0 makes the thread read only what is already queued.
                    FTD2XXNative.FT_SetTimeouts(Port, 0, mWriteTimeOut);    // set timeout for read to 0, stall the FT_GetQueueStatus or FT_Read. Normally one have to use this setting for restore normal mode of operation after finish the use of running contRx
                }
                
                StartRxThread();

            }
            else
            {
                // This uses the events created by the enable path. Disabling without a prior
                // enable dereferences null.
                FTD2XXNative.FT_SetEventNotification(Port, FTD2XXNative.FT_EventFlags.None, eFtdiDataReceived.SafeWaitHandle); // disables put event for received data
                Thread.Sleep(100);  // Give FT_GetQueueStatus or FT_Read() a chance to timeout before stopping its thread

                StopRxThread();     // StopRxThread() stops the blocking FTD2XXNative.FT_GetQueueStatus(Port,ref RxBytes,ref dumA,ref dumB); --> or FTD2XXNative.FT_Read() in TReceive

                // All handlers are removed, including any added directly to eDataReceived.
                eDataReceived = null;
                DiscardInBuffer();
                DiscardOutBuffer();                    // FT_Purge() will cancel an ongoing call to FT_Read or FT_Write an so: finish the blocking FTD2XXNative.FT_Write() in TReceive
                // Writing the stored value back through the setter restores the read timeout that
                // the enable path replaced with 0.
                ReadTimeout = this.mReadTimeOut;


            }

        }
        // -------------------------------------------------


        /// <summary>
        /// determines the count of bytes available in the receive buffer
        /// when ContRx was enabled
        ///  the count of bytes available is k
        /// </summary>
        /// <returns>amount of received bytes</returns>
        public int BytesToRead()
        {
            // No open check is made. After Close, Port is zero and the count comes from a call on
            // a zero handle.
            int RxBytes;
            int dumA;
            int dumB;
            FTD2XXNative.FT_GetStatus(Port, out RxBytes, out dumA, out dumB);
            return RxBytes;
        }
        // --------------------------------------


        /// <summary>
        /// Return the serial number of the transceiver
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return mSerialNum;
        }

        #endregion

        #region Implementation of Interface IDisposable

        void IDisposable.Dispose()
        {
            // Dispose closes the port and releases the events created by ContRead.
            Close(); // closes port if not already done
            if (eFtdiDataReceived != null) eFtdiDataReceived.Close();
            if (eStopRxThread != null) eStopRxThread.Close();
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
