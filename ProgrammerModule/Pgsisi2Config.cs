/*
 * Holds the default settings for the PGSISI2 programmer: the bootloader handshake bytes and
 * command codes, the flash layout, wait times, baud rates, command name strings, file names, and
 * the setup of the synchronous serial (SSC) bus. Each private constant is the default for the
 * public field of matching name. SetToDefaultValues copies every constant into its field and
 * builds a fresh SSC settings object. Until that call runs, the fields hold zero, null or the
 * first enum value.
 */
using HelperLibrary;

namespace ProgrammerModule
{
	public class Pgsisi2Config : Configuration
	{
		/// <summary>
		/// Flash is written in blocks of this many bytes.
		/// </summary>
		private const int cFlashBlockLen = 256;
		private const byte cBlBootID = 0xD5;
		private const byte cBlFirstBootCode = 0x31;
		private const byte cBlSecondBootCode = 0x32;
		private const byte cBlThirdBootCode = 0x33;
		private const int cResetWaitTime = 200;
		/// <summary>
		/// Only this command code is public, so other classes can read it without an instance.
		/// </summary>
		public const byte cBlCmdReset = 0;
		private const byte cBlCmdGetFlashStatusWord = 1;
		private const byte cBlCmdGetCrc = 2;
		private const byte cBlCmdGetProgramedCrc = 4;
		private const byte cBlCmdGetFlashValidity = 5;
		private const byte cBlCmdGetFlashDate = 6;
		private const byte cBlCmdFlashProgramInit = 0x33;
		private const byte cBlCmdProgramFlashSector = 0x44;
		private const byte cBlCmdLaunchFlashProgram = 0xAA;
		private const byte cBlConfirmationByte = 0x44;
		private const int cBlOffset = 4;
		private const int cBlFirstStageSize = 32;
		private const int cBlSecondStageWaitTime = 100;
		private const int cStatusOK = 1;
		/// <summary>
		/// 0x8000 is 32768 bytes of flash.
		/// </summary>
		private const int cFlashSize = 0x008000;
		/// <summary>
		/// The information area starts at 0x7F00 = 32512, which leaves 0x100 = 256 bytes to the end
		/// of flash, exactly one cFlashBlockLen block.
		/// </summary>
		private const int cFlashInformationOffset = 0x7F00;
		private const int cFlashBlockWaitingTime = 10; 
		/// <summary>
		/// The two validity bytes, together cValidityLength = 2 bytes long, are opposite bit
		/// patterns (1010 0101 and 0101 1010).
		/// </summary>
		private const byte cFirstValidityByte = 0xA5;
		private const byte cSecondValidityByte = 0x5A;
		private const int cValidityLength = 2;
		private const int cCRCLength = 2;
		private const int cStdBaudrate = 57600;
		private const string cDeviceOffCmdString = "CMD_DEVICE_OFF";
		private const string cGetErrorCmdString = "CMD_GET_ERROR";
		private const string cStopCmdString = "CMD_SHUTDOWN";

        /// <summary>
        /// Public, and equal to cStdBaudrate, so by default the bootloader and the normal link run
        /// at the same 57600 baud.
        /// </summary>
        public const int cBlBaudRate = cStdBaudrate;

		private const string cDefFileName = "PGSISI2Defines.h";
		private const string cFirmwareFileName = "PGSISI2Firmware.txt";
		private const string cBootloaderFileName = "PGSISI2Bootloader.txt";
        private const int cContReadTimeout = 5000;

        /// <summary>
        /// PGSISI2 uses big-endian byte order, while UWLinkConfig uses little-endian.
        /// </summary>
        private const ByteConversions.eByteOrdering cByteOrdering = ByteConversions.eByteOrdering.BigEndian;

		//constants:
		public int FlashBlockLen;
		public byte BlBootID;
		public byte BlFirstBootCode;
		public byte BlSecondBootCode;
		public byte BlThirdBootCode;
		public int ResetWaitTime;
		public byte BlCmdReset;
		public byte BlCmdGetFlashStatusWord;
		public byte BlCmdGetCrc;
		public byte BlCmdGetProgramedCrc;
		public byte BlCmdGetFlashValidity;
        public byte BlCmdGetFlashDate;
		public byte BlCmdFlashProgramInit;
		public byte BlCmdProgramFlashSector;
		public byte BlCmdLaunchFlashProgram;
		public byte BlConfirmationByte;
		public int BlOffset;
		public int BlFirstStageSize;
		public int BlSecondStageWaitTime;
		public int FlashSize;
		public int FlashInformationOffset;
		public int FlashBlockWaitingTime;
		public byte FirstValidityByte;
		public byte SecondValidityByte;
		public int ValidityLength;
		public int CRCLength;
		public int BaudRate;
		public string DeviceOffCmdString;
		public string GetErrorCmdString;
		public string StopCmdString;
		public int BlBaudRate;

		//strings
		public string DefFileName;
		public string FirmwareFileName;
		public string BootloaderFileName;

		/// <summary>
		/// Timeout in milliseconds for continuous reads; the default is 5000.
		/// </summary>
		public int ContReadTimeout;

		//sub-configs
		public SSCConfigProgrammer SSCConfig;
		/// <summary>
		/// Copied from cByteOrdering by SetToDefaultValues.
		/// </summary>
		public ByteConversions.eByteOrdering ByteOrdering;

		/// <summary>
		/// Calling it again discards any edited values and restores every field to its constant.
		/// </summary>
		public override void SetToDefaultValues()
		{
			FlashBlockLen = cFlashBlockLen;
			BlBootID = cBlBootID;
			BlFirstBootCode = cBlFirstBootCode;
			BlSecondBootCode = cBlSecondBootCode;
			BlThirdBootCode = cBlThirdBootCode;
			ResetWaitTime = cResetWaitTime;
			BlCmdReset = cBlCmdReset;
			BlCmdGetFlashStatusWord = cBlCmdGetFlashStatusWord;
			BlCmdGetCrc = cBlCmdGetCrc;
			BlCmdGetProgramedCrc = cBlCmdGetProgramedCrc;
			BlCmdGetFlashValidity = cBlCmdGetFlashValidity;
            BlCmdGetFlashDate = cBlCmdGetFlashDate;
			BlCmdFlashProgramInit = cBlCmdFlashProgramInit;
			BlCmdProgramFlashSector = cBlCmdProgramFlashSector;
			BlCmdLaunchFlashProgram = cBlCmdLaunchFlashProgram;
			BlConfirmationByte = cBlConfirmationByte;
			BlOffset = cBlOffset;
			BlFirstStageSize = cBlFirstStageSize;
			BlSecondStageWaitTime = cBlSecondStageWaitTime;
			FlashSize = cFlashSize;
			FlashInformationOffset = cFlashInformationOffset;
			FlashBlockWaitingTime = cFlashBlockWaitingTime;
			FirstValidityByte = cFirstValidityByte;
			SecondValidityByte = cSecondValidityByte;
			ValidityLength = cValidityLength;
			CRCLength = cCRCLength;
			// No separate constant exists for BaudRate; it takes the standard 57600 directly.
			BaudRate = cStdBaudrate;
			DeviceOffCmdString = cDeviceOffCmdString;
			GetErrorCmdString = cGetErrorCmdString;
			BlBaudRate = cBlBaudRate;
			StopCmdString = cStopCmdString;

			FirmwareFileName = cFirmwareFileName;
			BootloaderFileName = cBootloaderFileName;
			DefFileName = cDefFileName;
            ContReadTimeout = cContReadTimeout;

			// A new object is built on each call, so code that still holds the old SSCConfig keeps
			// the old settings.
			SSCConfig = new SSCConfigProgrammer();
			SSCConfig.AutomaticResetEnable	= true;
			// The baud rate is stored as the ushort value of the PGSISI2 1 Mbit enum member, not
			// as a count of bits per second.
			SSCConfig.BaudRate				= (ushort)SSCBaudRate.PGSISI2.Baud1Mbits;
			SSCConfig.BaudrateErrorEnable	= true;
			// PGSISI2 moves 16-bit words on the bus, while UWLink uses 8-bit words.
			SSCConfig.DataWidth				= SSCDataWidth.Width16Bits;
			SSCConfig.IsMaster			    = true;
			SSCConfig.LoopBackEnable		= false;
			SSCConfig.PhaseErrorEnable		= true;
			SSCConfig.ReceiveErrorEnable	= true;
			SSCConfig.SPIType				= SSCType.Hardware;
			SSCConfig.TransmitErrorEnable	= true;

            ByteOrdering                    = cByteOrdering;
		}
	}
}
