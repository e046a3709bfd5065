/*
 * Builds the CMD_GET_VOLTAGE_ANALOG_INOUT device command with two bytes of outgoing data.
 */
#region Using Directives

using ProgrammerModule;
using HelperLibrary;

#endregion

namespace SensorModule.ProgrammerFunctions
{
    public class CmdGetVoltageAnalogInOut : DeviceFunction
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public CmdGetVoltageAnalogInOut(AnalogInOutChannelPGSISI2 channel, byte numberOfMeasurements)
        {
            this.mCommandName = "CMD_GET_VOLTAGE_ANALOG_INOUT";

            // The channel byte goes first and the measurement count second, so this order sets the
            // payload layout.
            this.DataOutAdd(ByteConversions.ToByteArray((byte)channel));
            this.DataOutAdd(ByteConversions.ToByteArray(numberOfMeasurements));
        }

        #endregion
    }
}
