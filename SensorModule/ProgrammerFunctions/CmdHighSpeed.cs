/*
 * Defines the CMD_HIGHSPEED device command, which sets only its name and adds no outgoing data.
 */
using ProgrammerModule;
namespace SensorModule.ProgrammerFunctions
{
    class CmdHighSpeed : DeviceFunction
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CmdHighSpeed()
        {
            this.mCommandName = "CMD_HIGHSPEED";
        }

    }
}
