/*
 * Base for programmer hardware links, reached through an FTDI device or a serial port. Subclasses
 * supply connection handling, reset, error reading, continuous reads and baud-rate changes. This
 * class sends named commands. AccessFunction looks up a DeviceFunction's CmdName in mCmdDefines,
 * sends the matching code and its data through mFirmwareI, and appends the reply bytes to the
 * function. This class never sets mIsOpen or mFirmwareStarted to true, so other code must set both
 * before any command is sent.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Text;
using HelperLibrary;
using FTDIDeviceModule;

namespace ProgrammerModule
{
	public abstract class Programmer
	{
		public delegate void dProgressEventHandler( object sender, FirmwareProgressEventArgs e );
		/// <summary>
		/// Progress values reported through progress events: start 0, middle 50, end 100.
		/// </summary>
		protected const int cProgressBarStartValue = 0;
		protected const int cProgressBarMiddleValue = 50;
		protected const int cProgressBarEndValue = 100;

		protected SerialPort comPort;
		protected FTDIDevice mFtdiDevice;
		/// <summary>
		/// Public field that is also exposed read-only through IsOpen.
		/// </summary>
		public bool mIsOpen;

		public List<StringValuePair> CmdDefines
		{
			get
			{
				return mCmdDefines;
			}
		}

		/// <summary>
		/// Starts empty, so every lookup fails until entries are added.
		/// </summary>
		protected List<StringValuePair> mCmdDefines = new List<StringValuePair>();

		protected Logger mLog;

		protected HexFileParser mHfpars;
		private event dProgressEventHandler mProgressEventHandler;
		/// <summary>
		/// Wraps the private event so outside code can only subscribe or unsubscribe, never raise
		/// it.
		/// </summary>
		public event dProgressEventHandler ProgressEventHandler
		{
			add
			{
				mProgressEventHandler += value;
			}
			remove
			{
				mProgressEventHandler -= value;
			}
		}

		protected bool mFirmwareStarted;
		private bool mSuppressBoot = false;

		internal FirmwareInterface mFirmwareI;

		public bool SuppressBoot
		{
			get
			{
				return mSuppressBoot;
			}
			set
			{
				mSuppressBoot = value;
			}
		}

		protected SSCConfigProgrammer mSSCConfig;
		protected ByteConversions.eByteOrdering mByteOrdering;

		public abstract void OpenConnection();

		public abstract void CloseConnection();

		public abstract void ConfigureProgrammerForDevice(string daughterBoardPath);

		public Programmer(ref FTDIDevice spd)
		{
			mFtdiDevice	= spd;
			mIsOpen		= false;
			mLog		= Singleton<Logger>.Instance;
		}

		/// <summary>
		/// Stores only the port. The FTDI device, the logger and the open flag keep their default
		/// values.
		/// </summary>
		public Programmer(ref SerialPort port)
		{
			comPort = port;
		}

		public Programmer()
		{ }

		public uint LocationId
		{
			get
			{
				// Reads the location from the FTDI device passed to the FTDI constructor.
				return mFtdiDevice.LocationID;
			}
		}

		public bool IsOpen
		{
			get
			{
				return mIsOpen;
			}
		}

		public SSCConfigProgrammer SSCConfig
		{
			get
			{
				return mSSCConfig;
			}
		}

		public ByteConversions.eByteOrdering ByteOrdering
		{
			get
			{
				return mByteOrdering;
			}
		}

		public bool FirmwareStarted
		{
			get
			{
				return mFirmwareStarted;
			}
		}

		public abstract ushort GetError();

		public abstract void Reset();

		/// <summary>
		/// Checks first that the link is open, then that firmware is started, and throws a
		/// LoggedException if either is false. An unknown command name returns false after logging.
		/// A known name sends the command and returns true.
		/// </summary>
		public bool AccessFunction(ref DeviceFunction func)
		{
			if(!mIsOpen)
				throw new LoggedException("AccessFunction: Port to programmer is closed");
			
			if(!mFirmwareStarted)
				throw new LoggedException("AccessFunction: Firmware is not started");

			StringValuePair value	= FindValueWithString(ref mCmdDefines, func.CmdName);
			if (value != null)
			{
				List<byte> resultBytes	= new List<byte>();
				mFirmwareI.SendData((byte)value.Value, func.DataOut.ToArray(),ref resultBytes);
				// Reply bytes are added to the function's DataIn, so the caller reads the result
				// from func.
				func.DataInAdd(resultBytes.ToArray());
				return true;
			}
			else
			{
				// Logs the runtime type name of the function, not its CmdName.
				mLog.Log("Function: " + func.GetType().ToString() + " not recognized.", Logger.LogLevel.ERROR);
				return false;
			}
		}

		/// <summary>
		/// Only looks up the name. It does not check whether the link is open or the firmware is
		/// started.
		/// </summary>
		public bool IsSupported(DeviceFunction func)
		{
			StringValuePair svp = FindValueWithString(ref mCmdDefines, func.CmdName);

			if (svp == null)
				return false;

			return true;
		}

		/// <summary>
		/// Sends CmdGetFirmwareVersion and decodes the reply as ASCII, where bytes above 0x7F
		/// become '?'. Any failure, including a closed port, is rethrown as an Exception naming
		/// this programmer, with the cause as its inner exception.
		/// </summary>
		protected string getFirmwareVersion()
		{
			DeviceFunction func = new CmdGetFirmwareVersion();
			string messageIfException = "No valid firmware found for " + this.ToString();
			try
			{
				AccessFunction(ref func);
				byte[] buffer = func.DataIn.ToArray();
				ASCIIEncoding ae = new ASCIIEncoding();
				return ae.GetString(buffer);
			}
			catch (Exception ex)
			{
				throw new Exception(messageIfException, ex);
			}
		}

		protected virtual void OnProgressEventChanged(FirmwareProgressEventArgs e)
		{
			// Copies the handler to a local first, so a subscriber removed between the null check
			// and the call cannot cause a null call.
			dProgressEventHandler handler = mProgressEventHandler;
			if (handler != null)
				handler(this,e);
		}

		public abstract void ContRead(bool enable, DeviceFunction df, FTDIDevice.dDataReceived dataReceived);

		protected StringValuePair FindValueWithString(ref List<StringValuePair> StringValueCollection, string Name)
		{
			// Linear search with case-sensitive string equality. With duplicate names the first
			// entry wins, and null means no match.
			foreach(StringValuePair svp in StringValueCollection)
			{
				if (svp.Name == Name)
					return svp;
			}
			return null;
		}

        public abstract void Baudrate(ref DeviceFunction df,int baudrate);

	}
}
