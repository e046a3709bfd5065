/*
 * A device function that carries only the command name CMD_CONFIG_CONT_RW.
 */
using ProgrammerModule;

namespace SensorModule.ProgrammerFunctions
{
    class CmdConfigContRead : DeviceFunction
    {
        public CmdConfigContRead()
        {
            mCommandName = "CMD_CONFIG_CONT_RW";
        }
    }
}
