/*
 * Holds the synchronous serial bus settings used by a programmer: bus type, master mode, four
 * error-detection flags, loop-back, word width and a baud-rate code. Each property reads or writes
 * its backing field directly, with no checks. Pgsisi2Config and UWLinkConfig each build one in
 * SetToDefaultValues.
 */
namespace ProgrammerModule
{
	public class SSCConfigProgrammer
	{
		SSCType mSPIType;
		public SSCType SPIType
		{
			get { return mSPIType;}
			set { mSPIType = value;}
		}

		bool mIsMaster;
		public bool IsMaster
		{
			get { return mIsMaster;}
			set { mIsMaster = value;}
		}

		bool mAutomaticResetEnable;
		public bool AutomaticResetEnable
		{
			get { return mAutomaticResetEnable;}
			set { mAutomaticResetEnable = value;}
		}

		bool mBaudrateErrorEnable;
		public bool BaudrateErrorEnable
		{
			get { return mBaudrateErrorEnable;}
			set { mBaudrateErrorEnable = value;}
		}

		bool mPhaseErrorEnable;
		public bool PhaseErrorEnable
		{
			get { return mPhaseErrorEnable;}
			set { mPhaseErrorEnable = value;}
		}

		bool mReceiveErrorEnable;
		public bool ReceiveErrorEnable
		{
			get { return mReceiveErrorEnable;}
			set { mReceiveErrorEnable = value;}
		}

		bool mTransmitErrorEnable;
		public bool TransmitErrorEnable
		{
			get { return mTransmitErrorEnable;}
			set { mTransmitErrorEnable = value;}
		}

		bool mLoopBackEnable;
		public bool LoopBackEnable
		{
			get { return mLoopBackEnable;}
			set { mLoopBackEnable = value;}
		}

		SSCDataWidth mDataWidth;
		public SSCDataWidth DataWidth
		{
			get { return mDataWidth;}
			set { mDataWidth = value;}
		}

		/// <summary>
		/// Both config classes fill this with a cast SSCBaudRate enum member, so it holds that
		/// member's value and not bits per second.
		/// </summary>
		ushort mBaudRate;
		public ushort BaudRate
		{
			get { return mBaudRate;}
			set { mBaudRate = value;}
		}
	}
}
