/*
 * Builds the CMD_START_CONT_RW command, which has a name and no payload.
 */
using ProgrammerModule;

namespace SensorModule.ProgrammerFunctions
{
    class CmdStartContRead : DeviceFunction
    {
        public CmdStartContRead()
        {
            mCommandName = "CMD_START_CONT_RW";
        }
    }
}
