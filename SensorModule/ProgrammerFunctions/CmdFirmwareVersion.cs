/*
 * A device function that carries only the command name CMD_GET_FIRMWARE_VERSION.
 */
using ProgrammerModule;

namespace SensorModule.ProgrammerFunctions
{
    class CmdFirmwareVersion : DeviceFunction
    {
        public CmdFirmwareVersion()
        {
            mCommandName = "CMD_GET_FIRMWARE_VERSION";
        }
    }
}
