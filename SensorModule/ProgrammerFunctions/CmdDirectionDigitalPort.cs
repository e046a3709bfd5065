/*
 * Builds the CMD_DIRECTION_DIG_PORT command. The payload is the channel cast to one byte, followed
 * by the isoutput flag as converted by ByteConversions.
 */
using System;
using ProgrammerModule;
using HelperLibrary;

namespace SensorModule.ProgrammerFunctions
{
    class CmdDirectionDigitalPort : DeviceFunction
    {
        public CmdDirectionDigitalPort(DigitalChannelPGSISI2 channel,Boolean isoutput)
        {
            mCommandName = "CMD_DIRECTION_DIG_PORT";
            DataOutAdd(ByteConversions.ToByteArray((Byte)channel));
            DataOutAdd(ByteConversions.ToByteArray(isoutput));
        }
    }
}
