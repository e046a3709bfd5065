/*
 * Builds the CMD_SET_VOLTAGE_ANALOG_INOUT command. The payload is the channel as one byte, then
 * the voltage as two bytes with the low byte first: 0x0123 gives 0x23, 0x01.
 */
using System;
using ProgrammerModule;
using HelperLibrary;

namespace SensorModule.ProgrammerFunctions
{
    class CmdSetVoltageAnalogInout : DeviceFunction
    {
        public CmdSetVoltageAnalogInout(AnalogInOutChannelPGSISI2 channel, UInt16 voltage)
        {
            mCommandName = "CMD_SET_VOLTAGE_ANALOG_INOUT";
            DataOutAdd(ByteConversions.ToByteArray((Byte)channel));
            DataOutAdd(ByteConversions.ToByteArray(voltage, ByteConversions.eByteOrdering.LittleEndian));
        }
    }
}
