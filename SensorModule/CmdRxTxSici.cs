/*
 * Builds the CMD_RxTx_Sici command from one or more 16-bit words, each turned into two bytes in
 * the given byte order and added to the payload in array order; an empty array leaves the payload
 * empty.
 */
using System;
using ProgrammerModule;
using HelperLibrary;

namespace SensorModule
{
    class CmdRxTxSici: DeviceFunction
    {
        public CmdRxTxSici(UInt16 data, ByteConversions.eByteOrdering byteOrder)
        {
            DataOutAdd(ByteConversions.ToByteArray(data, byteOrder));
            mCommandName = "CMD_RxTx_Sici";
        }

        public CmdRxTxSici(UInt16[] data, ByteConversions.eByteOrdering byteOrder)
        {
            foreach (UInt16 d in data)
            {
                DataOutAdd(ByteConversions.ToByteArray(d, byteOrder));
            }
            mCommandName = "CMD_RxTx_Sici";
        }
    }
}
