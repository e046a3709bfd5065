/*
 * Drives a PGSISI2 programmer box over one FTDI port in two modes. In bootloader mode, frames go
 * through SendToBootloader at the bootloader baud rate. In firmware mode, they go through
 * FirmwareInterface at the firmware baud rate. OpenConnection resets the box into its bootloader
 * and checks its boot ID. ConfigureProgrammerForDevice then boots it, checks the flash by CRC,
 * validity bytes and date, and rewrites it when needed. Finally it starts the firmware and reads
 * command codes from a define file. The flags mIsOpen and mFirmwareStarted gate most steps, so the
 * calls must come in that order; Reset replays both.
 */
using System;
using System.Collections.Generic;
using FTDIDeviceModule;
using HelperLibrary;
using System.Threading;

namespace ProgrammerModule
{
    public class PGSISI2:Programmer
    {
        private const int ByteBits = 8;

        /// <summary>
        /// Supplies the lengths, command codes, wait times, baud rates and file names used below.
        /// </summary>
        private Pgsisi2Config mConfig;

        //Commands
        byte mCmdGetError;
        /// <summary>
        /// Both codes stay 0 until GetCommandCodes runs at the end of ConfigureProgrammerForDevice.
        /// GetError and CloseConnection send them.
        /// </summary>
        byte mCmdStop;

        /// <summary>
        /// Kept from ConfigureProgrammerForDevice so Reset can configure the same daughterboard
        /// again. It is null before the first call.
        /// </summary>
        string mDaughterboardPath;

        public PGSISI2(ref FTDIDevice spd, Pgsisi2Config config):base(ref spd)
        {
            mConfig = config;
            mHfpars = new HexFileParser();
            mFirmwareI = new FirmwareInterface(ref spd);
            mFirmwareStarted = false;
            mSSCConfig = config.SSCConfig;
            mByteOrdering = config.ByteOrdering;

        }

        /// <summary>
        /// Sends one bootloader frame, then reads the echoed command, a status byte and a reply
        /// length, and appends that many bytes to dataIn. It does nothing while closed or once the
        /// firmware runs. Unlike FirmwareInterface it takes no lock and discards no buffers first.
        /// </summary>
        private void SendToBootloader(byte cmd, byte[] data, ref List<byte> dataIn)
        {
            if (mIsOpen && !mFirmwareStarted)
            {
                byte length;
                
                mFtdiDevice.Write(cmd);

                length = 0;
                // A data array exactly FlashBlockLen long is announced with length 255, whatever
                // its real size. Any other array sends its real length, so it must be 255 bytes or
                // fewer.
                if (data.Length == mConfig.FlashBlockLen)
                    length = 255;
                else
                {
                    if (data.Length > 255)
                        throw new LoggedException("To much data to send");
                    length = (byte)data.Length;
                }
                    

                mFtdiDevice.Write(length);
                mFtdiDevice.Write(data);

                // The reply header is three single bytes. A mismatched command byte throws, while
                // a bad status only logs a warning and the reply data is still read.
                int c = mFtdiDevice.Read();
                int s = mFtdiDevice.Read();
                int l = mFtdiDevice.Read();
                if (c != cmd)
                    throw new LoggedException("CmdByte of transmission and response doesn't match");
                if (s != 1)
                    mLog.Log("Status Byte is not 1", Logger.LogLevel.WARNING);
                dataIn.AddRange(mFtdiDevice.Read(l));
            }
        }

        /// <summary>
        /// Sends the first BlFirstStageSize bytes of the image and expects one reply byte equal to
        /// BlFirstBootCode.
        /// </summary>
        private void BootStage1(List<byte> bootLoaderData)
        {
            mFtdiDevice.Write(bootLoaderData.GetRange(0, mConfig.BlFirstStageSize).ToArray());
            mLog.Log("Bootloader: First Stage", Logger.LogLevel.INFORMATION);

            int firstB = mFtdiDevice.Read();
            if (firstB != mConfig.BlFirstBootCode)
                throw new LoggedException("First Bootcode is wrong");
        }

        private void BootStage2(List<byte> bootLoaderData)
        {
            // Sends every byte after the first stage. The reply byte is read only after
            // BlSecondStageWaitTime.
            mFtdiDevice.Write(bootLoaderData.GetRange(mConfig.BlFirstStageSize, bootLoaderData.Count - mConfig.BlFirstStageSize).ToArray());
            mLog.Log("Bootloader: Second Stage", Logger.LogLevel.INFORMATION);

            Thread.Sleep(mConfig.BlSecondStageWaitTime);

            int firstB = mFtdiDevice.Read();
            if (firstB != mConfig.BlSecondBootCode)
                throw new LoggedException("Second Bootcode is wrong");
        }


        /// <summary>
        /// Sends nothing. It reads the next byte and expects BlThirdBootCode.
        /// </summary>
        private void BootStage3()
        {
            mLog.Log("Bootloader: Third Stage", Logger.LogLevel.INFORMATION);

            int firstB = mFtdiDevice.Read();
            if (firstB != mConfig.BlThirdBootCode)
                throw new LoggedException("Third Bootcode is wrong");
        }

        /// <summary>
        /// Parses the bootloader hex file, drops its first BlOffset bytes and runs the three stages
        /// in order. Each stage throws on a wrong reply code.
        /// </summary>
        private void Boot(string bootloaderFileName)
        {
            if (mIsOpen && !mFirmwareStarted)
            {
                mLog.Log("Starting Bootstraploader", Logger.LogLevel.INFORMATION);
                Date date = new Date();
                List<byte> bootLoaderData = new List<byte>();
                if (!mHfpars.OpenFile(bootloaderFileName))
                    throw new LoggedException("Can not find " + bootloaderFileName);

                mHfpars.parseFile(ref date, ref bootLoaderData);
                mHfpars.CloseFile();

                // The image must be longer than offset plus first stage so stage 2 gets at least
                // one byte. With BlOffset 16 and BlFirstStageSize 32, 48 bytes throw and 49 pass.
                if (bootLoaderData.Count <= mConfig.BlOffset + mConfig.BlFirstStageSize)
                    throw new LoggedException("Bootloaderfile contains not enough bytes");

                bootLoaderData.RemoveRange(0, mConfig.BlOffset);//Normally we have an offset in the file until the executable code is coming

                BootStage1(bootLoaderData);
                BootStage2(bootLoaderData);
                BootStage3();
            }
        }

        /// <summary>
        /// Asks the bootloader for the flashed CRC, the validity bytes and the flash date, and
        /// returns false at the first one that differs. A CRC or validity reply of the wrong length
        /// throws. While closed or with the firmware running, it sends nothing and returns true.
        /// </summary>
        private bool CheckFirmware(Date date, ushort crcval)
        {
            if (mIsOpen && !mFirmwareStarted)
            {
                mLog.Log("Checking firmware", Logger.LogLevel.INFORMATION);
                List<byte> dataOut = new List<byte>();
                byte[] byteData = new byte[0];

                SendToBootloader(mConfig.BlCmdGetProgramedCrc, byteData, ref dataOut);
                if (dataOut.Count != mConfig.CRCLength)
                {
                    throw new LoggedException("Wrong length of CRC received");
                }

                // Byte 1 is passed first and byte 0 second. The image written by
                // ConfigureProgrammerForDevice stores the CRC low byte first.
                ushort crc = ByteConversions.ToUint16(dataOut[1], dataOut[0]);
                if (crc != crcval)
                {
                    mLog.Log("Firmware CRC missmach", Logger.LogLevel.INFORMATION);
                    return false;
                }

                dataOut.Clear();

                SendToBootloader(mConfig.BlCmdGetFlashValidity, byteData, ref dataOut);
                if (dataOut.Count != mConfig.ValidityLength)
                {
                    throw new LoggedException("Wrong length of Validity Bytes received");
                }

                if (!(dataOut[0] == mConfig.FirstValidityByte && dataOut[1] == mConfig.SecondValidityByte))
                {
                    mLog.Log("Firmware not valid", Logger.LogLevel.WARNING);
                    return false;
                }

                dataOut.Clear();



                //Read out date
                SendToBootloader(mConfig.BlCmdGetFlashDate, byteData, ref dataOut);

                // The information block is written as year, 0, month, 0, day, 0. This reads bytes
                // 4, 2 and 0 of the reply, with no length check first.
                Date flashDate = new Date(dataOut[4], dataOut[2], dataOut[0]);

                if (flashDate != date)
                {
                    mLog.Log("Firmware different date", Logger.LogLevel.INFORMATION);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends the launch command with both validity bytes at the bootloader rate, then switches
        /// to the firmware baud rate. Setting the flag makes later SendToBootloader and
        /// CheckFirmware calls do nothing.
        /// </summary>
        private void StartFirmware()
        {
            if (mIsOpen && !mFirmwareStarted)
            {
                mLog.Log("Starting Firmware", Logger.LogLevel.INFORMATION);
                byte[] byteDat = new byte[] { mConfig.FirstValidityByte, mConfig.SecondValidityByte };
                List<byte> dataIn = new List<byte>();
                SendToBootloader(mConfig.BlCmdLaunchFlashProgram, byteDat, ref dataIn);
                mFirmwareStarted = true;
                mFtdiDevice.BaudRate = mConfig.BaudRate;
            }            
        }       

        /// <summary>
        /// Opens the port at the bootloader baud rate. Unless SuppressBoot is set, it resets the
        /// box into its bootloader and checks the boot ID it sends back. Calling it while open or
        /// with the firmware running throws.
        /// </summary>
        public override void OpenConnection()
        {
            if (!mIsOpen && !mFirmwareStarted)
            {
                mFtdiDevice.Open();
                mFtdiDevice.BaudRate = mConfig.BlBaudRate;

                if (!SuppressBoot)
                {
                    // Waiting bytes are read and dropped so the boot ID read below is not a stale
                    // byte.
                    int nob = mFtdiDevice.BytesToRead();
                    mFtdiDevice.Read(nob);
                    byte resetret = mConfig.BlCmdReset;

                    // The order of steps forms the reset handshake: DTR and RTS set, wait, buffers
                    // cleared, DTR cleared, wait, reset command sent, RTS cleared, wait, then one
                    // byte read.
                    mFtdiDevice.DtrEnable = true;//Reset
                    mFtdiDevice.RtsEnable = true;
                    Thread.Sleep(mConfig.ResetWaitTime);

                    mFtdiDevice.DiscardInBuffer();
                    mFtdiDevice.DiscardOutBuffer();

                    mFtdiDevice.DtrEnable = false;//Go boot
                    Thread.Sleep(mConfig.ResetWaitTime);

                    mFtdiDevice.Write(resetret);

                    mFtdiDevice.RtsEnable = false;
                    Thread.Sleep(mConfig.ResetWaitTime);
                    int val = mFtdiDevice.Read();
                    if (mConfig.BlBootID != val)
                    {
                        mLog.Log("Wrong Boot ID",Logger.LogLevel.ERROR);
                        // The port is closed before throwing, so mIsOpen stays false and a later
                        // OpenConnection can open it again.
                        mFtdiDevice.Close();
                        throw new LoggedException("Wrong Boot ID: "+mFtdiDevice.SerialNumber);
                    }
                }

                // With SuppressBoot the port counts as open without any handshake.
                mIsOpen = true;
            }
            else
            {
                throw new LoggedException("OpenConnection: Port to PGSISI Box is closed or the programmer is still in firmware modus");
            }

        }

        /// <summary>
        /// Brings the box from bootloader to running firmware for one daughterboard directory.
        /// Progress goes 0, 50, up through flashing, then 100. File names are appended to the path
        /// by plain concatenation, so any separator must be part of daughterBoardPath.
        /// </summary>
        public override void ConfigureProgrammerForDevice(string daughterBoardPath)
        {

            if (IsOpen && !mFirmwareStarted)
            {
                mDaughterboardPath = daughterBoardPath;
                if (!mHfpars.OpenFile(mDaughterboardPath + mConfig.FirmwareFileName))
                    throw new LoggedException("Can not find " + mDaughterboardPath + mConfig.FirmwareFileName);
                Date date = new Date();
                List<byte> firmwareData = new List<byte>();
                mHfpars.parseFile(ref date, ref firmwareData);

                //Calculate CRC of programmer image up to the information area
                CRC16 crcCalc = new CRC16();
                // The CRC covers only the first FlashInformationOffset bytes, so the information
                // block appended below leaves it unchanged.
                crcCalc.Size = (uint)mConfig.FlashInformationOffset;
                ushort crcval = crcCalc.CalcCRC(firmwareData);


                mHfpars.CloseFile();

                OnProgressEventChanged(new FirmwareProgressEventArgs("Booting programmer", 0));

                if (!SuppressBoot)
                    Boot(mDaughterboardPath + mConfig.BootloaderFileName);              

                OnProgressEventChanged(new FirmwareProgressEventArgs("Booting programmer", 50));

                // With SuppressBoot the flash is rewritten without checking. Otherwise it is
                // rewritten only when CheckFirmware finds a CRC, validity or date difference.
                if ((SuppressBoot) || (!CheckFirmware(date, crcval)))
                {
                    // A short image is zero-padded so the information block starts at
                    // FlashInformationOffset, where the CRC range ends.
                    if (firmwareData.Count < mConfig.FlashInformationOffset)
                    {
                        byte[] tmp = new byte[mConfig.FlashInformationOffset - firmwareData.Count];
                        firmwareData.AddRange(tmp);
                    }

                    //Add crc to the end of the flash block 
                    firmwareData.Add((byte)crcval);
                    firmwareData.Add((byte)(crcval >> 8));
                    //Add bootloader validity bytes
                    firmwareData.Add(mConfig.FirstValidityByte);
                    firmwareData.Add(mConfig.SecondValidityByte);

                    // Year, month and day take one byte each, each followed by a zero byte, which
                    // is the layout CheckFirmware reads back.
                    firmwareData.Add((byte)date.Year);
                    firmwareData.Add((byte)0);
                    firmwareData.Add((byte)date.Month);
                    firmwareData.Add((byte)0);
                    firmwareData.Add((byte)date.Day);
                    firmwareData.Add((byte)0);

                    // These two zero bytes end the 12-byte information block: 2 CRC, 2 validity, 6
                    // date and 2 zero bytes.
                    firmwareData.Add((byte)0);

                    firmwareData.Add((byte)0);
                    
                    if (firmwareData.Count < mConfig.FlashSize)
                    {
                        byte[] tmp = new byte[mConfig.FlashSize - firmwareData.Count];
                        firmwareData.AddRange(tmp);
                    }


                    byte[] byteDat = new byte[] { mConfig.BlConfirmationByte }; // asking for confirmation to start flashing
                    List<byte> dataIn = new List<byte>();
                    SendToBootloader(mConfig.BlCmdFlashProgramInit, byteDat, ref dataIn);

                    // This is integer division: for example, FlashSize 4096 with FlashBlockLen 256
                    // gives 16 blocks. Only maxFlash × FlashBlockLen bytes are sent.
                    int maxFlash = mConfig.FlashSize / mConfig.FlashBlockLen;

                    for (int a = 0; a < maxFlash; a++)
                    {
                        // Flashing fills the second half of the bar. 100 * a comes before both
                        // divisions so integer math doesn't drop to 0. With 16 blocks, a = 4 gives
                        // 50 + 400/16/2 = 62.
                        OnProgressEventChanged(new FirmwareProgressEventArgs("Flashing programmer", 50 + 100 * a / maxFlash / 2));
                        // Every block is exactly FlashBlockLen long, so SendToBootloader announces
                        // each one with length 255.
                        SendToBootloader(mConfig.BlCmdProgramFlashSector, firmwareData.GetRange(a * mConfig.FlashBlockLen, mConfig.FlashBlockLen).ToArray(), ref dataIn);
                        Thread.Sleep(mConfig.FlashBlockWaitingTime);
                    }

                    // The new CRC, validity and date are read back. Here a mismatch throws instead
                    // of only returning false.
                    if (!CheckFirmware(date, crcval))
                    {
                        mLog.Log("PGSISI2: Burning EEProm not successful", Logger.LogLevel.CRITICAL_ERROR);
                        throw new LoggedException("BurningEEProm not successful");
                    }

                }
                // With SuppressBoot the box is treated as already in firmware mode, so no launch
                // command or baud change happens.
                if (!SuppressBoot)
                    StartFirmware();
                else
                    mFirmwareStarted = true;

                OnProgressEventChanged(new FirmwareProgressEventArgs("Flashing programmer", 100));
                mLog.Log("Bootloader completed", Logger.LogLevel.INFORMATION);
                
                // Command codes are read only after the firmware runs. GetError and
                // CloseConnection need them.
                GetCommandCodes(daughterBoardPath + mConfig.DefFileName);
                mLog.Log("PGSISI2 Firmware: " + getFirmwareVersion(), Logger.LogLevel.INFORMATION);
            }
            else
            {
                throw new LoggedException("ConfigureProgrammer: Port to PGSISI Box is closed or the programmer is still in firmware modus");
            }

        }

        /// <summary>
        /// Sends the stop command through FirmwareInterface when the firmware runs. The port is
        /// closed in finally, so it closes even if sending throws.
        /// </summary>
        public override void CloseConnection()
        {
            List<byte> dataIn = new List<byte>();

            try
            {
                if (mIsOpen && mFirmwareStarted)
                {
                    byte[] arr = new byte[] { mConfig.FirstValidityByte, mConfig.SecondValidityByte };
                    // The flag is cleared before sending, so a failed stop still leaves the box
                    // marked as not running.
                    mFirmwareStarted = false;

                    mLog.Log("Terminating Pgsisi", Logger.LogLevel.INFORMATION);
                    mFirmwareI.SendData(mCmdStop, arr, ref dataIn);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (mFtdiDevice.IsOpen)
                {
                    mFtdiDevice.Close();
                    mIsOpen = false;
                }
            }
        }

        /// <summary>
        /// Sends the get-error command and combines the two reply bytes, byte 1 passed first. Any
        /// other reply length throws.
        /// </summary>
        public override UInt16 GetError()
        {
            if (!mIsOpen)
                throw new LoggedException("GetError: Port to PGSISI Box is closed");

            if (!mFirmwareStarted)
                throw new LoggedException("GetError: Firmware is not started");


            byte[] tx = new byte[0];
            List<byte> dataIn = new List<byte>();
            mFirmwareI.SendData(mCmdGetError, tx, ref dataIn);
            if (dataIn.Count != 2)
            {
                throw new LoggedException("Pgsisi2.cs GetError: Lenght of data wrong");
            }

            return ByteConversions.ToUint16(dataIn[1], dataIn[0]);
        }

        public override string ToString()
        {
            return "PGSISI2: " + mFtdiDevice.SerialNumber;
        }

        /// <summary>
        /// Replaces mCmdDefines with the define file's entries and finds the get-error and stop
        /// codes by their configured names. A missing name or an unopenable file throws. Both
        /// values are narrowed to byte.
        /// </summary>
        private void GetCommandCodes(string defineFileName)
        {
            CDefineParser def = new CDefineParser();
            if (def.OpenFile(defineFileName))
            {
                mCmdDefines.Clear();
                def.ParseFile(ref mCmdDefines);

                StringValuePair getErrorSVP, stopSVP;

                //Looking for get error command
                getErrorSVP = mCmdDefines.Find((StringValuePair svp) => { return svp.Name == mConfig.GetErrorCmdString; });
                stopSVP = mCmdDefines.Find((StringValuePair svp) => { return svp.Name == mConfig.StopCmdString; });

                if ((getErrorSVP == null) || (stopSVP == null))
                    throw new LoggedException("Can't find programmer specific functions");

                mCmdGetError = (byte)getErrorSVP.Value;
                mCmdStop = (byte)stopSVP.Value;
            }
            else
            {
                throw new LoggedException("Can not Open define File");
            }
        }

        /// <summary>
        /// Both directions find df's command code by name in mCmdDefines and send it. Starting sets
        /// ContReadTimeout and starts the device's read loop with the callback before the code goes
        /// out, then sends a zero length byte. Stopping sends the code first and then stops the
        /// loop.
        /// </summary>
        public override void ContRead(bool enable, DeviceFunction df, FTDIDevice.dDataReceived dataReceived)
        {
            if (enable)
            {                
                mFtdiDevice.ReadTimeout = mConfig.ContReadTimeout;
                mFtdiDevice.ContRead(enable, dataReceived);

                StringValuePair svp = FindValueWithString(ref mCmdDefines, df.CmdName);
                if (svp!=null)
                {                    
                    // The fixed 100 ms wait falls between starting the read loop and sending the
                    // command.
                    Thread.Sleep(100);
                    mFtdiDevice.Write(Convert.ToByte(svp.Value));
                    mFtdiDevice.Write((byte)0);
                }
                else
                {
                    throw new LoggedException("no start value found to stop the continuous read");
                }
            }
            else
            {
                StringValuePair svp = FindValueWithString(ref mCmdDefines, df.CmdName);
                if (svp!=null)
                {
                    mFtdiDevice.Write(Convert.ToByte(svp.Value));
                    mFtdiDevice.ContRead(enable, dataReceived);

                }
                else
                {
                    throw new LoggedException("no stop value found to stop the continuous read");
                }
            }

        }

        /// <summary>
        /// AccessFunction is called with df first, at the current baud rate; only then is the local
        /// port switched to baudrate.
        /// </summary>
        public override void Baudrate(ref DeviceFunction df, int baudrate)
        {
           AccessFunction(ref df);
           mFtdiDevice.BaudRate = baudrate;
        }

        /// <summary>
        /// Clears both flags so OpenConnection's state check passes, then resets the FTDI device
        /// and sets the static bootloader baud rate. It then runs open and configure again with the
        /// stored path.
        /// </summary>
        public override void Reset()
        {
            mFirmwareStarted = false;
            mIsOpen = false;

            mFtdiDevice.Reset();

            mFtdiDevice.BaudRate = Pgsisi2Config.cBlBaudRate;
            OpenConnection();
            ConfigureProgrammerForDevice(mDaughterboardPath);
        }
    }
}
