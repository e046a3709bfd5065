/*
 * Builds a device function named CMD_CONFIG_HARDWARE_SSC whose output data holds the programmer's
 * SSC settings followed by the sensor's SPI settings. The constructor appends them in a fixed
 * sequence.
 */
using System;
using HelperLibrary;
using ProgrammerModule;
using SensorModule.Config;

namespace SensorModule.ProgrammerFunctions
{
    public class CmdConfigHardwareSSC : DeviceFunction
    {
        public CmdConfigHardwareSSC(SSCConfigProgrammer SSCConfigProgrammer, SPIConfigSensor SPIConfigSensor, ByteConversions.eByteOrdering byteOrderingProgrammer)
        {
            mCommandName = "CMD_CONFIG_HARDWARE_SSC";

            // The seven flags come first and are converted without a byte-ordering argument. The
            // order of these calls sets each field's position in the output data.
            base.DataOutAdd(ByteConversions.ToByteArray(SSCConfigProgrammer.IsMaster));
            base.DataOutAdd(ByteConversions.ToByteArray(SSCConfigProgrammer.AutomaticResetEnable));
            base.DataOutAdd(ByteConversions.ToByteArray(SSCConfigProgrammer.BaudrateErrorEnable));
            base.DataOutAdd(ByteConversions.ToByteArray(SSCConfigProgrammer.PhaseErrorEnable));
            base.DataOutAdd(ByteConversions.ToByteArray(SSCConfigProgrammer.ReceiveErrorEnable));
            base.DataOutAdd(ByteConversions.ToByteArray(SSCConfigProgrammer.TransmitErrorEnable));
            base.DataOutAdd(ByteConversions.ToByteArray(SSCConfigProgrammer.LoopBackEnable));
            // The SPI enums and the data width are cast to UInt16 and written in the programmer's
            // byte order.
            base.DataOutAdd(ByteConversions.ToByteArray((UInt16)SPIConfigSensor.ClockPolarity, byteOrderingProgrammer));
            base.DataOutAdd(ByteConversions.ToByteArray((UInt16)SPIConfigSensor.ClockPhase, byteOrderingProgrammer));
            base.DataOutAdd(ByteConversions.ToByteArray((UInt16)SPIConfigSensor.Heading, byteOrderingProgrammer));
            base.DataOutAdd(ByteConversions.ToByteArray((UInt16)SSCConfigProgrammer.DataWidth, byteOrderingProgrammer));
            // BaudRate is not cast, so its encoded width follows from its declared type.
            base.DataOutAdd(ByteConversions.ToByteArray(SSCConfigProgrammer.BaudRate, byteOrderingProgrammer));
        }
    }
}
