/*
 * A device function that carries only the command name CMD_STOP_CONT_RW.
 */
using ProgrammerModule;

namespace SensorModule.ProgrammerFunctions
{
    class CmdStopContRead : DeviceFunction
    {
        public CmdStopContRead()
        {
            mCommandName = "CMD_STOP_CONT_RW";
        }
    }
}
