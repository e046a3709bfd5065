using System;
using ProgrammerModule;

namespace SensorModule.ProgrammerFunctions
{
    class CmdRxTxSpiWord : DeviceFunction
    {
        /// <summary>
        /// Creates the command CMD_RXTX_SPI_WORD with the bytes to be sent over spi.
        /// </summary>
        /// <param name="data">The data that is sent to the spi</param>
        public CmdRxTxSpiWord(Byte[] data)
        {
            // The bytes go out unchanged in array order; no byte-order conversion is applied here.
            DataOutAdd(data);
            mCommandName = "CMD_RXTX_SPI_WORD";
        }
    }
}
