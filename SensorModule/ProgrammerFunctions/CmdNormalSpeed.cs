/*
 * A device function that carries only the command name CMD_NORMALSPEED.
 */
using ProgrammerModule;

namespace SensorModule.ProgrammerFunctions
{
    class CmdNormalSpeed : DeviceFunction
    {
        public CmdNormalSpeed()
        {
            mCommandName = "CMD_NORMALSPEED";
        }
    }
}
