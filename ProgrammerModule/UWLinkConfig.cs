/*
 * Holds the default settings for the UWLink programmer: baud rates for the programmer and the
 * sensor, command name strings, the defines file name, the SSC bus setup and the byte order.
 * SetToDefaultValues fills every public field. UWLink uses 8-bit bus words and little-endian
 * ordering, whereas PGSISI2 uses 16-bit words and big-endian.
 */
using HelperLibrary;

namespace ProgrammerModule
{
	public class UWLinkConfig : Configuration
	{
		private const int cStatusOK = 1;
		private const int cStdBaudrate = 57600;

		/// <summary>
		/// Public, so the programmer baud rate can be read without an instance.
		/// </summary>
		public const int cBaudRateProgrammer = cStdBaudrate;

		public int BaudRateProgrammer;
		public int BaudRateSensor;

		public string GetErrorCmdString;
		public string StopCmdString;

		public string DefFileName;

		public SSCConfigProgrammer SSCConfig;
		public ByteConversions.eByteOrdering ByteOrdering;

		private const string cGetErrorCmdString = "CMD_GET_ERROR";
		private const string cStopCmdString = "CMD_SHUTDOWN";
		private const string cDefFileName = "UWLinkDefines.h";
        private const ByteConversions.eByteOrdering cByteOrdering = ByteConversions.eByteOrdering.LittleEndian;

		public override void SetToDefaultValues()
		{
			BaudRateProgrammer = cBaudRateProgrammer;
			// By default the sensor baud rate is the same 57600 as the programmer's.
			BaudRateSensor = cStdBaudrate;
			GetErrorCmdString = cGetErrorCmdString;
			StopCmdString = cStopCmdString;
			DefFileName = cDefFileName;
			// A new object is built on each call, so earlier references keep the old settings.
			SSCConfig = new SSCConfigProgrammer();
			SSCConfig.AutomaticResetEnable	= true;
			// Stores the ushort value of the UWLink 1 Mbit enum member.
			SSCConfig.BaudRate				= (ushort)SSCBaudRate.UWLink.Baud1Mbits;
			SSCConfig.BaudrateErrorEnable	= true;
			SSCConfig.DataWidth				= SSCDataWidth.Width8Bits;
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
