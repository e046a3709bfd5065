/*
 * Defines the one-byte codes that sendCommand writes to the kit. UARTCommands gives the same codes
 * other names so that callers can compare them with the first reply byte that getUARTCommand
 * returns.
 */
namespace SensorModule.TLI2GoKIT
{
    public class CommandsEnum
    {
        /// <summary>
        /// sendCommand casts these values to a byte, so each must fit in 0 to 255.
        /// </summary>
        public enum command
        {
            ReadCurrentSPI = 0x05,
            ReadCurrentSICI = 0x07,
            ReadRegister = 0x08,
            SetRegister = 0x09,
            burnEEP = 0x17,
            checkProgrammingVoltage = 0x0F,
            checkCsPullDown = 0x1A,
            siciCommand = 0x18,
            FWVersion = 0x19,
            changeTiming = 0x1B
        };

        /// <summary>
        /// First byte of a reply, which echoes the command that was sent.
        /// </summary>
        public enum UARTCommands
        {
            /// <summary>
            /// Each member takes its value from a command, so a reply matches when getUARTCommand
            /// equals that command's code.
            /// </summary>
            SiCIcurrentMSB = command.ReadCurrentSICI,
            ReadingSuccesfulData = command.ReadRegister,
            siciData = command.siciCommand,
            fwVersion = command.FWVersion,
            CS_pullDownResult = command.checkCsPullDown,
            ProgrammingVoltChek = command.checkProgrammingVoltage
        };
    }
}
