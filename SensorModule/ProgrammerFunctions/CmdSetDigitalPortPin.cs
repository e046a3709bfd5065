/*
 * Builds the CMD_SET_DIG_PORT_PIN command. The payload is the channel cast to one byte, followed
 * by the isHigh flag as converted by ByteConversions.
 */
using System;
using ProgrammerModule;
using HelperLibrary;

namespace SensorModule.ProgrammerFunctions
{
    class CmdSetDigitalPortPin : DeviceFunction
    {
        public CmdSetDigitalPortPin(DigitalChannelPGSISI2 channel, Boolean isHigh)
        {
            mCommandName = "CMD_SET_DIG_PORT_PIN";
            DataOutAdd(ByteConversions.ToByteArray((Byte)channel));
            DataOutAdd(ByteConversions.ToByteArray(isHigh));
        }
    }
}
