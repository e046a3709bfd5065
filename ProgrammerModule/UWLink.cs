/*
 * Drives a UWLink programmer through two FTDI ports. One is the data port given to the base class;
 * the other is opened, set up and closed alongside it and otherwise used only for setControlBus.
 * OpenConnection opens both at the programmer baud rate. ConfigureProgrammerForDevice reads
 * command codes from a define file and starts the firmware, and CloseConnection closes both ports.
 * Unlike PGSISI2 there is no bootloader, flashing or stop command. GetError always returns 0 and
 * ContRead throws.
 */
using System;
using FTDIDeviceModule;
using HelperLibrary;

namespace ProgrammerModule
{
    /// <summary>
    /// Numbers four UWLink analog input channels 0 to 3.
    /// </summary>
    public enum AnalogInChannelUWLink:byte
    {
        Channel0 = 0,
        Channel1 = 1,
        Channel2 = 2,
        Channel3 = 3
    }

    public class UWLink:Programmer
    {
        private const int ByteBits = 8;

        /// <summary>
        /// This is the second FTDI port. StartFirmware drives it through setControlBus.
        /// </summary>
        FTDIDevice mSpdConfig;
        UWLinkConfig mConfig;

        //Commands
        byte mCmdGetError;
        byte mCmdStop;

        public UWLink(ref FTDIDevice spd, ref FTDIDevice spdConfig, UWLinkConfig config):base(ref spd)
        {
            mSpdConfig = spdConfig;
            mConfig = config;
            mFirmwareI = new FirmwareInterface(ref spd);
            mFirmwareStarted = false;
            mSSCConfig = config.SSCConfig;
            mByteOrdering = config.ByteOrdering;
        }

        //Functions

        public override void OpenConnection()
        {
            if (!mIsOpen && !mFirmwareStarted)
            {
                mFtdiDevice.Open();
                try
                {
                    mSpdConfig.Open();
                }
                catch
                {
                    // The command port is closed again, so a later open finds both ports closed.
                    mFtdiDevice.Close();
                    throw;
                }
                mFtdiDevice.BaudRate = mConfig.BaudRateProgrammer;
                // Both ports run at BaudRateProgrammer. mIsOpen is set only after both have
                // opened.
                mSpdConfig.BaudRate = mConfig.BaudRateProgrammer;
                mIsOpen = true;
            }
            else
            {
                throw new LoggedException("OpenConnection: Port to UWLink is closed or the programmer is still in firmware modus!");
            }

        }

        public override void CloseConnection()
        {
            try
            {
                // No stop frame is sent; only the flag is cleared before the ports close.
                if (mIsOpen && mFirmwareStarted)
                {
					mFirmwareStarted = false;
                    mLog.Log("Terminating UWLink.", Logger.LogLevel.INFORMATION);
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Each port is closed only if open, so either one left open is closed even when
                // the other is not.
                if (mFtdiDevice.IsOpen)
                {
                    mFtdiDevice.Close();
                    mIsOpen = false;
                }
                if (mSpdConfig.IsOpen)
                    mSpdConfig.Close();
            }
        }

        public override void ConfigureProgrammerForDevice(string programmerConfigPath)
        {
            // Progress 0 is raised before the state check, so a rejected call still reports it.
            // 100 is raised only after success.
            OnProgressEventChanged(new FirmwareProgressEventArgs("Booting programmer", 0));

            if (IsOpen && !mFirmwareStarted)
            {
                // Command codes are loaded before the firmware starts, the reverse of PGSISI2's
                // order. A missing define file therefore throws before setControlBus is called.
                GetCommandCodes(programmerConfigPath + mConfig.DefFileName);                

                StartFirmware();
                mFirmwareStarted = true;
                mLog.Log("Bootloader completed", Logger.LogLevel.INFORMATION);
                mLog.Log("UWLink Firmware: " + getFirmwareVersion(), Logger.LogLevel.INFORMATION);
            }
            else
            {
                throw new LoggedException("ConfigureProgrammer: Port to UWLink Box is closed or the programmer is still in firmware modus!");
            }
            OnProgressEventChanged(new FirmwareProgressEventArgs("Booting programmer", 100));
        }

        public override UInt16 GetError()
        {
            // Returns 0 without sending anything to the box.
            return 0;
        }

        public override string ToString()
        {
            return "UWLink: " + mFtdiDevice.SerialNumber;
        }

        public override void ContRead(bool enable, DeviceFunction df, FTDIDevice.dDataReceived dataReceived)
        {
            throw new Exception("ContRead: not implemented");
        }

        public override void Baudrate(ref DeviceFunction df, int baudrate)
        {
            AccessFunction(ref df);
            mFtdiDevice.BaudRate = baudrate;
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
                    throw new LoggedException("Can't find programmer specific functions!");

                mCmdGetError = (byte)getErrorSVP.Value;
                mCmdStop = (byte)stopSVP.Value;
            }
            else
            {
                throw new LoggedException("Can not open define file: " + defineFileName);
            }
        }

        private void StartFirmware()
        {
            // This is the whole start sequence. No bytes are sent on the data port.
            mSpdConfig.setControlBus(0x02, 0x02);
        }

        public override void Reset()
        {
            // Not implemented for UWLink
        }
    }
}
