/*
 * Runs one command exchange with the programmer firmware. It sends a command byte, a length byte
 * and the data. The reply starts with the echoed command, a status byte and a length, followed by
 * that many data bytes. PGSISI2 and UWLink each build one on their data port.
 */
using System;
using System.Collections.Generic;
using FTDIDeviceModule;
using HelperLibrary;

namespace ProgrammerModule
{
    internal class FirmwareInterface
    {
        private FTDIDevice mSpd;

        private Logger mLog;

        /// <summary>
        /// One lock covers the whole write and read, so two callers can't interleave their frames
        /// on the port.
        /// </summary>
        private readonly object mLockObject = new object();

        public FirmwareInterface(ref FTDIDevice Spd)
        {
            mSpd = Spd;
            mLog = Singleton<Logger>.Instance;
        }

        /// <summary>
        /// Sends a command, plus data to programmer; output received in list dataIn
        /// </summary>
        /// <param name="cmd">Command byte</param>
        /// <param name="data">Byte to be sent</param>
        /// <param name="dataIn">received bytes</param>
        public void SendData(Byte cmd, Byte[] data, ref List<Byte> dataIn)
        {
            Byte length;


            lock (mLockObject)
            {
                // With the port closed nothing is sent and dataIn stays as it was.
                if (mSpd.IsOpen)
                {
                    mSpd.DiscardInBuffer();
                    mSpd.DiscardOutBuffer();

                    // Up to 255 bytes fit the length byte. At 256 it throws before anything is
                    // written.
                    if (data.Length > 255)
                        throw new LoggedException("To much data to send");

                    

                    mSpd.Write(cmd);
                    length = (Byte)data.Length;
                    mSpd.Write(length);
                    mSpd.Write(data);
                    Int32 c = mSpd.Read();
                    Int32 s = mSpd.Read();
                    Int32 l = mSpd.Read();

                    if (c != cmd)
                        throw new LoggedException("CmdByte of transmission and response doesn't match");

                    // Unlike PGSISI2's bootloader path, a status other than 1 throws here.
                    if (s != 1)
                        throw new LoggedException("FirmwareInterface: Status Byte is not 1");

                    // Bytes are appended, so dataIn keeps whatever it held before the call.
                    dataIn.AddRange(mSpd.Read(l));
                }
            }
        }
    }
}
