using System;
using ProgrammerModule;
using HelperLibrary;

namespace SensorModule.ProgrammerFunctions
{
    class CmdSampleRate : DeviceFunction
    {
        public CmdSampleRate(int data)
        {
            // Convert.ToUInt32 throws OverflowException for a negative rate; the payload is four
            // bytes, low byte first.
            DataOutAdd(ByteConversions.ToByteArray(Convert.ToUInt32(data), ByteConversions.eByteOrdering.LittleEndian));
            mCommandName = "CMD_SAMPLE_RATE";
        }
    }
}
