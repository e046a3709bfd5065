/*
 * Builds the CMD_ENABLE_ANALOG_INOUT command. The payload has three parts in a fixed order: the
 * channel cast to one byte, the direction flag as converted by ByteConversions, then the range
 * cast to one byte.
 */
using System;
using ProgrammerModule;
using HelperLibrary;

namespace SensorModule.ProgrammerFunctions
{
    public class CmdEnableAnalogInOut : DeviceFunction
    {
        public CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2 channel, Boolean isOutput, AnalogInOutChannelRangePGSISI2 range)
        {
            mCommandName = "CMD_ENABLE_ANALOG_INOUT";
            DataOutAdd(ByteConversions.ToByteArray((Byte)channel));
            DataOutAdd(ByteConversions.ToByteArray(isOutput));
            DataOutAdd(ByteConversions.ToByteArray((Byte)range));
        }
    }
}
