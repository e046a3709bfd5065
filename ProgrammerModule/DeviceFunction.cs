/*
 * Provides the base for commands sent to a programmer. Each DeviceFunction carries a command name
 * set by its subclass, plus an outgoing and an incoming byte list. PGSISI2.ContRead looks up that
 * name in the parsed define file to get the command byte.
 */
using System.Collections.Generic;

namespace ProgrammerModule
{
    public abstract class DeviceFunction
    {
        private List<byte> mDataIn;
        private List<byte> mDataOut;

        protected string mCommandName;

        /// <summary>
        /// Both lists are returned directly, so callers can change them without the Add and Clear
        /// methods. The Add methods append and never clear first.
        /// </summary>
        public List<byte> DataOut
        {
            get
            {
                return mDataOut;
            }
        }
        public List<byte> DataIn
        {
            get
            {
                return mDataIn;
            }
        }

        public string CmdName
        {
            get
            {
                return mCommandName;
            }
        }
        
        public DeviceFunction()
        {
            mDataIn = new List<byte>();
            mDataOut = new List<byte>();
        }        

        public void DataOutAdd(byte[] datapackage)
        {
            mDataOut.AddRange(datapackage);
        }
        public void ClearOutBuffers()
        {
            mDataOut.Clear();
        }
        public void ClearInBuffers()
        {
            mDataIn.Clear();
        }
        public void DataInAdd(byte[] datapackage)
        {
            mDataIn.AddRange(datapackage);
        }
    }

    public class CmdGetFirmwareVersion : DeviceFunction
    {
        public CmdGetFirmwareVersion() : base()
        {
            // ContRead uses this name to find the command code in mCmdDefines. A name with no
            // matching define makes it throw.
            mCommandName = "CMD_GET_FIRMWARE_VERSION";
        }
    }
}
