// STAND-IN, not FTDI's driver: a plain replacement of FTDI's D2XX driver (the class FTD2XXNative) for machines
// without the driver and without the USB boxes. It holds only the members that FTDIDevice, FTDIDeviceManager and
// FTDIEEPROM call, and emulates the chips behind them: a PGSISI2 box (bootloader, flash, firmware, continuous
// read) with a TLx4970 sensor on it, and the two channels of a UWLink. The chips on the bus are listed by the
// environment variable FTD2XX_DEVICES, e.g. "6001:PG000001,6010:UW0001A,6010:UW0001B" (product id:serial number,
// an empty serial number is an unprogrammed chip), or by the file whose path it holds, in the same format; it is read
// again at each search. Unset, one PGSISI2 box is listed. FTD2XX_CURRENT sets the amplitude in amperes of the
// emulated primary current (default 20).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace FTDIDeviceModule
{
    internal static class FTD2XXNative
    {
        public enum FT_STATUS { FT_OK, FT_INVALID_HANDLE, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED, FT_IO_ERROR }

        [Flags]
        public enum FT_FLAGS : uint { FT_FLAGS_OPENED = 1, FT_FLAGS_HISPEED = 2 }

        public enum FT_OpenExFlags : uint { FT_OPEN_BY_SERIAL_NUMBER = 1, FT_OPEN_BY_DESCRIPTION = 2, FT_OPEN_BY_LOCATION = 4 }

        [Flags]
        public enum FT_PurgeFlags : uint { FT_PURGE_RX = 1, FT_PURGE_TX = 2, All = 3 }

        public enum WordLength : byte { FT_BITS_7 = 7, FT_BITS_8 = 8 }
        public enum StopBits : byte { FT_STOP_BITS_1 = 0, FT_STOP_BITS_2 = 2 }
        public enum Parity : byte { FT_PARITY_NONE = 0, FT_PARITY_ODD = 1, FT_PARITY_EVEN = 2 }
        public enum BitModes : byte { Reset = 0, MPSSE = 2 }

        [Flags]
        public enum FT_EventFlags : uint { None = 0, FT_EVENT_RXCHAR = 1 }

        public struct FT_DEVICE_LIST_INFO_NODE
        {
            public FT_FLAGS Flags;
            public uint ID;
            public uint LocId;
            public string SerialNumber;
            public string Description;
        }

        /// <summary>The EEPROM record of all chip families, as FTDIEEPROM fills it.</summary>
        public struct FT_PROGRAM_DATA
        {
            public uint Signature1, Signature2, Version;
            public ushort VendorId, ProductId, MaxPower, PnP, SelfPowered, RemoteWakeup, USBVersion, USBVersion5;
            public string Manufacturer, ManufacturerId, Description, SerialNumber;
            public byte Rev4, IsoIn, IsoOut, PullDownEnable, SerNumEnable, USBVersionEnable;
            public byte Rev5, IsoInA, IsoInB, IsoOutA, IsoOutB, PullDownEnable5, SerNumEnable5, USBVersionEnable5;
            public byte AIsHighCurrent, BIsHighCurrent, IFAIsFifo, IFAIsFifoTar, IFAIsFastSer, AIsVCP;
            public byte IFBIsFifo, IFBIsFifoTar, IFBIsFastSer, BIsVCP;
            public byte UseExtOsc, HighDriveIOs, EndpointSize, PullDownEnableR, SerNumEnableR;
            public byte InvertTXD, InvertRXD, InvertRTS, InvertCTS, InvertDTR, InvertDSR, InvertDCD, InvertRI;
            public byte Cbus0, Cbus1, Cbus2, Cbus3, Cbus4, RIsVCP;
            public byte PullDownEnable7, SerNumEnable7, ALSlowSlew, ALSchmittInput, ALDriveCurrent;
            public byte AHSlowSlew, AHSchmittInput, AHDriveCurrent, BLSlowSlew, BLSchmittInput, BLDriveCurrent;
            public byte BHSlowSlew, BHSchmittInput, BHDriveCurrent, IFAIsFifo7, IFAIsFifoTar7, IFAIsFastSer7, AIsVCP7;
            public byte IFBIsFifo7, IFBIsFifoTar7, IFBIsFastSer7, BIsVCP7, PowerSaveEnable;
            public byte PullDownEnable8, SerNumEnable8, ASlowSlew, ASchmittInput, ADriveCurrent;
            public byte BSlowSlew, BSchmittInput, BDriveCurrent, CSlowSlew, CSchmittInput, CDriveCurrent;
            public byte DSlowSlew, DSchmittInput, DDriveCurrent, ARIIsTXDEN, BRIIsTXDEN, CRIIsTXDEN, DRIIsTXDEN;
            public byte AIsVCP8, BIsVCP8, CIsVCP8, DIsVCP8;
        }

        private const uint cVendor = 0x0403;
        private static readonly object sLock = new object();
        private static readonly List<Chip> sBus = new List<Chip>();
        private static readonly Dictionary<uint, Chip> sChips = new Dictionary<uint, Chip>();
        private static readonly Dictionary<uint, string[]> sProgrammed = new Dictionary<uint, string[]>();
        private static readonly Dictionary<int, Chip> sHandles = new Dictionary<int, Chip>();
        private static readonly Dictionary<string, Box> sBoxes = new Dictionary<string, Box>();
        private static int sNextHandle = 1;

        #region device list and open/close

        public static FT_STATUS FT_CreateDeviceInfoList(out int numDevs)
        {
            lock (sLock)
            {
                sBus.Clear();
                string list = Environment.GetEnvironmentVariable("FTD2XX_DEVICES") ?? "6001:PG000001";
                if (File.Exists(list))
                    list = File.ReadAllText(list);
                uint loc = 0;
                foreach (string entry in list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = entry.Trim().Split(':');
                    loc++;
                    string[] id = { parts[0], parts.Length > 1 ? parts[1] : "" };
                    // A programmed chip is listed with its new EEPROM while the list still names it as before.
                    string[] programmed;
                    if (sProgrammed.TryGetValue(loc, out programmed) && programmed[0] == id[0] && programmed[1] == id[1])
                        id = new[] { programmed[2], programmed[3] };
                    Chip chip;
                    if (!sChips.TryGetValue(loc, out chip) || chip.Pid != id[0] || chip.Serial != id[1])
                    {
                        Unplug(chip);
                        sChips[loc] = chip = new Chip { LocId = loc, Pid = id[0], Serial = id[1] };
                    }
                    sBus.Add(chip);
                }
                foreach (uint gone in new List<uint>(sChips.Keys))
                    if (gone > loc)
                    {
                        Unplug(sChips[gone]);
                        sChips.Remove(gone);
                    }
                numDevs = sBus.Count;
                return FT_STATUS.FT_OK;
            }
        }

        public static FT_STATUS FT_GetDeviceInfoList(FT_DEVICE_LIST_INFO_NODE[] list, ref int numDevs)
        {
            lock (sLock)
            {
                numDevs = Math.Min(numDevs, Math.Min(list.Length, sBus.Count));
                for (int i = 0; i < numDevs; i++)
                {
                    Chip chip = sBus[i];
                    // Here Description is fixed by product id and FT_FLAGS_HISPEED is never set;
                    // the D2XX driver reports the description stored in the chip's EEPROM and sets
                    // the hi-speed flag for hi-speed chips.
                    list[i] = new FT_DEVICE_LIST_INFO_NODE
                    {
                        Flags = chip.IsOpen ? FT_FLAGS.FT_FLAGS_OPENED : 0,
                        ID = (cVendor << 16) | Convert.ToUInt32(chip.Pid, 16),
                        LocId = chip.LocId,
                        SerialNumber = chip.Serial,
                        Description = chip.Pid == "6010" ? "UWLink" : "PGSISI2"
                    };
                }
                return FT_STATUS.FT_OK;
            }
        }

        /// <summary>
        /// This stub only opens by location and answers the other flags with FT_DEVICE_NOT_OPENED;
        /// the D2XX driver also opens a device by serial number or by description.
        /// </summary>
        public static FT_STATUS FT_OpenEx(uint locId, FT_OpenExFlags flags, out IntPtr handle)
        {
            lock (sLock)
            {
                handle = IntPtr.Zero;
                Chip chip = sBus.Find(c => c.LocId == locId);
                if (flags != FT_OpenExFlags.FT_OPEN_BY_LOCATION || chip == null || chip.IsOpen)
                    return FT_STATUS.FT_DEVICE_NOT_OPENED;
                chip.Handle = sNextHandle++;
                chip.Box = BoxFor(chip);
                sHandles[chip.Handle] = chip;
                handle = new IntPtr(chip.Handle);
                return FT_STATUS.FT_OK;
            }
        }

        public static FT_STATUS FT_Close(IntPtr handle)
        {
            lock (sLock)
            {
                Chip chip = ChipOf(handle);
                if (chip == null)
                    return FT_STATUS.FT_INVALID_HANDLE;
                Unplug(chip);
                return FT_STATUS.FT_OK;
            }
        }

        /// <summary>
        /// Only ProductId and SerialNumber are taken from the record, and only as the identity the
        /// chip shows at the next listing. The D2XX driver writes the whole record into the chip's
        /// EEPROM.
        /// </summary>
        public static FT_STATUS FT_EE_Program(IntPtr handle, ref FT_PROGRAM_DATA data)
        {
            Chip chip = ChipOf(handle);
            if (chip == null)
                return FT_STATUS.FT_INVALID_HANDLE;
            lock (sLock)
            {
                string[] before;
                if (!sProgrammed.TryGetValue(chip.LocId, out before) || before[2] != chip.Pid || before[3] != chip.Serial)
                    before = new[] { chip.Pid, chip.Serial };
                sProgrammed[chip.LocId] = new[] { before[0], before[1], data.ProductId.ToString("x4"), data.SerialNumber ?? "" };
            }
            return FT_STATUS.FT_OK;
        }

        /// <summary>The chip leaves the bus and comes back with its new EEPROM; its handle is gone.</summary>
        public static FT_STATUS FT_CyclePort(IntPtr handle)
        {
            Chip chip = ChipOf(handle);
            if (chip == null)
                return FT_STATUS.FT_INVALID_HANDLE;
            lock (sLock)
            {
                Unplug(chip);
                sChips.Remove(chip.LocId);
            }
            return FT_STATUS.FT_OK;
        }

        /// <summary>A chip that left the bus: its handle is no longer valid.</summary>
        private static void Unplug(Chip chip)
        {
            if (chip != null && chip.IsOpen)
            {
                sHandles.Remove(chip.Handle);
                chip.Handle = 0;
            }
        }

        private static Chip ChipOf(IntPtr handle)
        {
            lock (sLock)
            {
                Chip chip;
                return sHandles.TryGetValue(handle.ToInt32(), out chip) ? chip : null;
            }
        }

        /// <summary>
        /// The box behind a chip keeps its flash and its sensor's EEPROM while the process runs; a chip without serial
        /// number is told apart by its location. The two channels of a UWLink share one box, found by the serial number
        /// without its last letter.
        /// </summary>
        private static Box BoxFor(Chip chip)
        {
            if (chip.Pid == "6001")
                return Find("PG:" + (chip.Serial != "" ? chip.Serial : "@" + chip.LocId), () => new Pgsisi2Box());
            if (chip.Pid == "6010" && chip.Serial.Length > 1)
                return Find("UW:" + chip.Serial.Substring(0, chip.Serial.Length - 1), () => new UWLinkBox());
            return null;
        }

        private static Box Find(string key, Func<Box> create)
        {
            Box box;
            if (!sBoxes.TryGetValue(key, out box))
                sBoxes[key] = box = create();
            return box;
        }

        #endregion

        #region reading and writing

        /// <summary>
        /// Here all count bytes are always reported as written at once; the D2XX driver can report
        /// fewer when its write timeout runs out.
        /// </summary>
        public static FT_STATUS FT_Write(IntPtr handle, byte[] data, int count, out int written)
        {
            written = 0;
            Chip chip = ChipOf(handle);
            if (chip == null)
                return FT_STATUS.FT_INVALID_HANDLE;
            byte[] bytes = new byte[count];
            Array.Copy(data, bytes, count);
            written = count;
            if (chip.Box != null)
                chip.Box.Receive(chip, bytes);
            return FT_STATUS.FT_OK;
        }

        public static FT_STATUS FT_Read(IntPtr handle, byte[] buffer, int count, out int read)
        {
            read = 0;
            Chip chip = ChipOf(handle);
            if (chip == null)
                return FT_STATUS.FT_INVALID_HANDLE;
            DateTime end = DateTime.Now.AddMilliseconds(chip.ReadTimeout);
            lock (chip.Rx)
            {
                while (chip.Rx.Count < count && chip.Handle != 0)
                {
                    int left = (int)(end - DateTime.Now).TotalMilliseconds;
                    if (left <= 0)
                        break;
                    Monitor.Wait(chip.Rx, left);
                }
                while (read < count && chip.Rx.Count > 0)
                    buffer[read++] = chip.Rx.Dequeue();
            }
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// txBytes and eventDWord are always zero in this stub; the D2XX driver reports the bytes
        /// still waiting to be sent and the pending event status.
        /// </summary>
        public static FT_STATUS FT_GetStatus(IntPtr handle, out int rxBytes, out int txBytes, out int eventDWord)
        {
            txBytes = eventDWord = rxBytes = 0;
            Chip chip = ChipOf(handle);
            if (chip == null)
                return FT_STATUS.FT_INVALID_HANDLE;
            lock (chip.Rx)
                rxBytes = chip.Rx.Count;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Only the receive queue is emptied, because writes reach the emulated box at once and
        /// nothing waits to be sent. The D2XX driver also discards unsent bytes when FT_PURGE_TX is
        /// given.
        /// </summary>
        public static FT_STATUS FT_Purge(IntPtr handle, FT_PurgeFlags flags)
        {
            Chip chip = ChipOf(handle);
            if (chip == null)
                return FT_STATUS.FT_INVALID_HANDLE;
            if ((flags & FT_PurgeFlags.FT_PURGE_RX) != 0)
                lock (chip.Rx)
                    chip.Rx.Clear();
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// The write timeout is ignored here, since FT_Write never waits; the D2XX driver applies
        /// both timeouts.
        /// </summary>
        public static FT_STATUS FT_SetTimeouts(IntPtr handle, int readTimeout, int writeTimeout)
        {
            return Set(handle, chip => chip.ReadTimeout = readTimeout);
        }

        public static FT_STATUS FT_SetEventNotification(IntPtr handle, FT_EventFlags mask, SafeWaitHandle eventHandle)
        {
            return Set(handle, chip =>
            {
                var wait = new EventWaitHandle(false, EventResetMode.AutoReset);
                wait.SafeWaitHandle = eventHandle;
                chip.RxEvent = (mask & FT_EventFlags.FT_EVENT_RXCHAR) != 0 ? wait : null;
            });
        }

        public static FT_STATUS FT_SetDtr(IntPtr handle) { return Set(handle, chip => chip.Line(true, null)); }
        public static FT_STATUS FT_ClrDtr(IntPtr handle) { return Set(handle, chip => chip.Line(false, null)); }
        public static FT_STATUS FT_SetRts(IntPtr handle) { return Set(handle, chip => chip.Line(null, true)); }
        public static FT_STATUS FT_ClrRts(IntPtr handle) { return Set(handle, chip => chip.Line(null, false)); }
        /// <summary>
        /// The mask is ignored and only whether the mode is MPSSE is kept; the D2XX driver passes
        /// the mask to the chip with the mode.
        /// </summary>
        public static FT_STATUS FT_SetBitMode(IntPtr handle, byte mask, BitModes mode) { return Set(handle, chip => chip.Mpsse = mode == BitModes.MPSSE); }
        public static FT_STATUS FT_ResetDevice(IntPtr handle) { return Set(handle, chip => chip.Mpsse = false); }
        /// <summary>
        /// These three calls only check the handle and drop their arguments, so baud rate, latency
        /// and data format change nothing here. The D2XX driver configures the chip with them.
        /// </summary>
        public static FT_STATUS FT_SetBaudRate(IntPtr handle, int baudRate) { return Set(handle, chip => { }); }
        public static FT_STATUS FT_SetLatencyTimer(IntPtr handle, int milliseconds) { return Set(handle, chip => { }); }
        public static FT_STATUS FT_SetDataCharacteristics(IntPtr handle, WordLength bits, StopBits stop, Parity parity) { return Set(handle, chip => { }); }

        private static FT_STATUS Set(IntPtr handle, Action<Chip> action)
        {
            Chip chip = ChipOf(handle);
            if (chip == null)
                return FT_STATUS.FT_INVALID_HANDLE;
            action(chip);
            return FT_STATUS.FT_OK;
        }

        #endregion

        #region the emulated devices

        private class Chip
        {
            public uint LocId;
            public string Pid, Serial;
            public int Handle;
            public int ReadTimeout = 1000;
            public bool Dtr, Rts, Mpsse;
            public Box Box;
            public EventWaitHandle RxEvent;
            public readonly Queue<byte> Rx = new Queue<byte>();

            public bool IsOpen { get { return Handle != 0; } }

            public void Line(bool? dtr, bool? rts)
            {
                Dtr = dtr ?? Dtr;
                Rts = rts ?? Rts;
                if (Box != null)
                    Box.Lines(this);
            }

            /// <summary>The box's answer arrives in the receive queue and signals the event, as the driver does.</summary>
            public void Answer(params byte[] bytes)
            {
                lock (Rx)
                {
                    foreach (byte b in bytes)
                        Rx.Enqueue(b);
                    Monitor.PulseAll(Rx);
                }
                EventWaitHandle rxEvent = RxEvent;
                if (rxEvent != null && bytes.Length > 0)
                    rxEvent.Set();
            }
        }

        /// <summary>A box reading framed commands (command, length, data) and answering command, status 1, count, data.</summary>
        private abstract class Box
        {
            protected readonly List<byte> mFrame = new List<byte>();
            protected ushort mError;

            public virtual void Lines(Chip chip) { }

            public abstract void Receive(Chip chip, byte[] bytes);

            /// <summary>Collects one frame; blockLength is what a length byte of 255 stands for.</summary>
            protected bool Collect(byte b, int blockLength)
            {
                mFrame.Add(b);
                if (mFrame.Count < 2)
                    return false;
                int length = mFrame[1] == 255 ? blockLength : mFrame[1];
                return mFrame.Count == 2 + length;
            }

            protected static void Reply(Chip chip, byte cmd, byte status, byte[] data)
            {
                var answer = new List<byte> { cmd, status, (byte)data.Length };
                answer.AddRange(data);
                chip.Answer(answer.ToArray());
            }

            protected byte[] Firmware(string version, byte cmd, byte[] data, Dictionary<string, byte> codes)
            {
                if (cmd == codes["CMD_GET_FIRMWARE_VERSION"])
                    return System.Text.Encoding.ASCII.GetBytes(version);
                if (cmd == codes["CMD_GET_ERROR"])
                    return new[] { (byte)mError, (byte)(mError >> 8) };
                if (!codes.ContainsValue(cmd))
                    mError |= 1;
                return new byte[0];
            }
        }

        /// <summary>PGSISI2: bootloader with flash, then the firmware with four analog channels, pins, SSC and the sensor.</summary>
        private class Pgsisi2Box : Box
        {
            private enum State { Idle, Held, WaitReset, Stage1, Stage2, Bootloader, Firmware, Streaming }

            /// <summary>The command codes of PGSISI2Defines.h, which the box's firmware was built from.</summary>
            private static readonly Dictionary<string, byte> Codes = new Dictionary<string, byte>
            {
                { "CMD_GET_FIRMWARE_VERSION", 0x01 }, { "CMD_GET_ERROR", 0x02 }, { "CMD_SHUTDOWN", 0x03 }, { "CMD_DEVICE_OFF", 0x04 },
                { "CMD_SET_VOLTAGE_ANALOG_INOUT", 0x10 }, { "CMD_ENABLE_ANALOG_INOUT", 0x11 }, { "CMD_GET_VOLTAGE_ANALOG_INOUT", 0x12 },
                { "CMD_DIRECTION_DIG_PORT", 0x13 }, { "CMD_SET_DIG_PORT_PIN", 0x14 }, { "CMD_CONFIG_HARDWARE_SSC", 0x20 },
                { "CMD_RXTX_SPI_WORD", 0x21 }, { "CMD_RxTx_Sici", 0x22 }, { "CMD_SAMPLE_RATE", 0x30 }, { "CMD_CONFIG_CONT_RW", 0x31 },
                { "CMD_START_CONT_RW", 0x32 }, { "CMD_STOP_CONT_RW", 0x33 }, { "CMD_HIGHSPEED", 0x40 }, { "CMD_NORMALSPEED", 0x41 }
            };
            private const int cFlashSize = 0x8000, cInfo = 0x7F00, cBlock = 256, cFirstStage = 32;

            private readonly byte[] mFlash = new byte[cFlashSize];
            private int mFlashPointer;
            private State mState = State.Idle;
            private int mStageCount;
            private readonly ushort[] mVoltage = new ushort[4];
            private readonly bool[] mEnabled = new bool[4];
            private readonly byte[] mRange = new byte[4];
            private readonly bool[] mPinOutput = new bool[11], mPin = new bool[11];
            private uint mSamplePeriod;
            private Thread mStream;
            private readonly Tlx4970 mSensor = new Tlx4970();

            public Pgsisi2Box()
            {
                for (int i = 0; i < cFlashSize; i++)
                    mFlash[i] = 0xFF;
            }

            public override void Lines(Chip chip)
            {
                lock (this)
                {
                    if (chip.Dtr && chip.Rts)
                    {
                        StopStream();
                        mState = State.Held;
                    }
                    else if (!chip.Dtr && mState == State.Held)
                        mState = State.WaitReset;
                }
            }

            public override void Receive(Chip chip, byte[] bytes)
            {
                lock (this)
                {
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        byte b = bytes[i];
                        switch (mState)
                        {
                            case State.WaitReset:
                                if (b == ProgrammerModule.Pgsisi2Config.cBlCmdReset)
                                {
                                    mState = State.Stage1;
                                    mStageCount = 0;
                                    chip.Answer(0xD5);
                                }
                                break;
                            case State.Stage1:
                                if (++mStageCount == cFirstStage)
                                {
                                    mState = State.Stage2;
                                    chip.Answer(0x31);
                                }
                                break;
                            case State.Stage2:
                                // the rest of the bootloader image comes in one write
                                i = bytes.Length;
                                mState = State.Bootloader;
                                mFrame.Clear();
                                chip.Answer(0x32, 0x33);
                                break;
                            case State.Bootloader:
                                if (Collect(b, cBlock))
                                    Bootloader(chip);
                                break;
                            case State.Firmware:
                                if (Collect(b, 255))
                                    Firmware(chip);
                                break;
                            case State.Streaming:
                                if (b == Codes["CMD_STOP_CONT_RW"])
                                    StopStream();
                                break;
                        }
                    }
                }
            }

            private void Bootloader(Chip chip)
            {
                byte cmd = mFrame[0];
                byte[] data = mFrame.GetRange(2, mFrame.Count - 2).ToArray();
                mFrame.Clear();
                byte status = 1;
                byte[] answer = new byte[0];
                switch (cmd)
                {
                    case 4: answer = Flash(cInfo, 2); break;
                    case 5: answer = Flash(cInfo + 2, 2); break;
                    case 6: answer = Flash(cInfo + 4, 6); break;
                    case 0x33:
                        for (int i = 0; i < cFlashSize; i++)
                            mFlash[i] = 0xFF;
                        mFlashPointer = 0;
                        break;
                    case 0x44:
                        if (mFlashPointer + data.Length <= cFlashSize)
                            Array.Copy(data, 0, mFlash, mFlashPointer, data.Length);
                        mFlashPointer += data.Length;
                        break;
                    case 0xAA:
                        if (mFlash[cInfo + 2] == 0xA5 && mFlash[cInfo + 3] == 0x5A)
                        {
                            Reply(chip, cmd, 1, answer);
                            mState = State.Firmware;
                            mError = 0;
                            return;
                        }
                        status = 0;
                        break;
                    default: status = 0; break;
                }
                Reply(chip, cmd, status, answer);
            }

            private byte[] Flash(int offset, int count)
            {
                byte[] bytes = new byte[count];
                Array.Copy(mFlash, offset, bytes, 0, count);
                return bytes;
            }

            private void Firmware(Chip chip)
            {
                byte cmd = mFrame[0];
                byte[] data = mFrame.GetRange(2, mFrame.Count - 2).ToArray();
                mFrame.Clear();
                if (cmd == Codes["CMD_START_CONT_RW"] && data.Length == 0)
                {
                    StartStream(chip);
                    return;
                }
                byte[] answer = Firmware("PGSISI2 firmware 2.0 (stand-in)", cmd, data, Codes);
                if (cmd == Codes["CMD_SET_VOLTAGE_ANALOG_INOUT"] && data.Length == 3 && data[0] < 4)
                    mVoltage[data[0]] = (ushort)(data[1] | (data[2] << 8));
                else if (cmd == Codes["CMD_ENABLE_ANALOG_INOUT"] && data.Length == 3 && data[0] < 4)
                {
                    mEnabled[data[0]] = data[1] != 0;
                    mRange[data[0]] = data[2];
                }
                else if (cmd == Codes["CMD_GET_VOLTAGE_ANALOG_INOUT"] && data.Length == 2 && data[0] < 4)
                {
                    ushort v = mEnabled[data[0]] ? mVoltage[data[0]] : (ushort)0;
                    answer = new[] { (byte)v, (byte)(v >> 8) };
                }
                else if (cmd == Codes["CMD_DIRECTION_DIG_PORT"] && data.Length == 2 && data[0] < 11)
                    mPinOutput[data[0]] = data[1] != 0;
                else if (cmd == Codes["CMD_SET_DIG_PORT_PIN"] && data.Length == 2 && data[0] < 11)
                    mPin[data[0]] = mPinOutput[data[0]] && data[1] != 0;
                else if (cmd == Codes["CMD_SAMPLE_RATE"] && data.Length == 4)
                    mSamplePeriod = BitConverter.ToUInt32(data, 0);
                else if (cmd == Codes["CMD_RxTx_Sici"])
                {
                    ushort reply = 0xFFFF;
                    for (int i = 0; i + 1 < data.Length; i += 2)
                        reply = mSensor.Sici((ushort)((data[i] << 8) | data[i + 1]));
                    answer = new[] { (byte)(reply >> 8), (byte)reply };
                }
                else if (cmd == Codes["CMD_RXTX_SPI_WORD"])
                {
                    ushort word = mSensor.CurrentWord();
                    answer = new[] { (byte)(word >> 8), (byte)word };
                }
                else if (cmd == Codes["CMD_DEVICE_OFF"])
                    Array.Clear(mEnabled, 0, 4);
                else if (cmd == Codes["CMD_SHUTDOWN"])
                {
                    Array.Clear(mEnabled, 0, 4);
                    mState = State.Idle;
                }
                // VDD is the fourth channel, Vprog the third in the high range
                mSensor.Supply(mEnabled[3] && mVoltage[3] > 0, mEnabled[2] && mRange[2] == 1);
                Reply(chip, cmd, 1, answer);
            }

            /// <summary>Current words, two bytes each (high byte first), at the set sample rate until the stop code.</summary>
            private void StartStream(Chip chip)
            {
                mState = State.Streaming;
                double period = Math.Max(mSamplePeriod, 24) / 1e6;
                mStream = new Thread(() =>
                {
                    DateTime last = DateTime.Now;
                    double due = 0;
                    while (true)
                    {
                        lock (this)
                        {
                            if (mState != State.Streaming || mStream != Thread.CurrentThread)
                                return;
                            DateTime now = DateTime.Now;
                            due += (now - last).TotalSeconds / period;
                            last = now;
                            var words = new List<byte>();
                            for (; due >= 1 && words.Count < 8000; due--)
                            {
                                ushort word = mSensor.CurrentWord();
                                words.Add((byte)(word >> 8));
                                words.Add((byte)word);
                            }
                            chip.Answer(words.ToArray());
                        }
                        Thread.Sleep(10);
                    }
                });
                mStream.IsBackground = true;
                mStream.Start();
            }

            private void StopStream()
            {
                if (mState == State.Streaming)
                    mState = State.Firmware;
                mStream = null;
            }
        }

        /// <summary>
        /// UWLink: channel A carries the firmware frames, channel B is the control bus (MPSSE); setting bit 1 of the
        /// control bus starts the firmware.
        /// </summary>
        private class UWLinkBox : Box
        {
            /// <summary>The command codes of UWLinkDefines.h.</summary>
            private static readonly Dictionary<string, byte> Codes = new Dictionary<string, byte>
            {
                { "CMD_GET_FIRMWARE_VERSION", 0x01 }, { "CMD_GET_ERROR", 0x02 }, { "CMD_SHUTDOWN", 0x03 }
            };
            private bool mRunning;

            public override void Receive(Chip chip, byte[] bytes)
            {
                lock (this)
                {
                    if (chip.Serial.EndsWith("B"))
                    {
                        if (chip.Mpsse && bytes.Length == 3 && bytes[0] == 0x82)
                        {
                            mRunning = (bytes[1] & 0x02) != 0;
                            mFrame.Clear();
                        }
                        return;
                    }
                    foreach (byte b in bytes)
                    {
                        if (!mRunning || !Collect(b, 255))
                            continue;
                        byte cmd = mFrame[0];
                        byte[] data = mFrame.GetRange(2, mFrame.Count - 2).ToArray();
                        mFrame.Clear();
                        Reply(chip, cmd, 1, Firmware("UWLink firmware 1.0 (stand-in)", cmd, data, Codes));
                        if (cmd == Codes["CMD_SHUTDOWN"])
                            mRunning = false;
                    }
                }
            }
        }

        /// <summary>
        /// The TLx4970 on the box: 64 registers of 16 bits and an EEPROM behind them, loaded at power-up. The lock bit
        /// is the USR_LOCK block of the shipped map "TLI 4970EEPROM.xml": bit 15 of line 4.
        /// </summary>
        private class Tlx4970
        {
            private const int cLockLine = 4, cLockBit = 15;
            private readonly ushort[] mEeprom = new ushort[64];
            private readonly ushort[] mRegister = new ushort[64];
            private bool mPowered, mVprog, mOpen;
            private int mWriteAddress = -1;
            private ushort mPending;
            private int mIterations;
            private readonly DateTime mStart = DateTime.Now;
            private readonly double mAmplitude;

            public Tlx4970()
            {
                // chip id, IC status, precalibration, user settings (see the shipped map)
                ushort[] factory = { 0x4970, 0x0A12, 0x0001, 0x2A5C, 0x44A3, 0x2800 };
                Array.Copy(factory, mEeprom, factory.Length);
                string amplitude = Environment.GetEnvironmentVariable("FTD2XX_CURRENT");
                mAmplitude = amplitude != null ? double.Parse(amplitude, System.Globalization.CultureInfo.InvariantCulture) : 20;
            }

            public void Supply(bool vdd, bool vprog)
            {
                if (vdd && !mPowered)
                {
                    Array.Copy(mEeprom, mRegister, 64);
                    mOpen = false;
                    mWriteAddress = -1;
                    mPending = 0;
                }
                mPowered = vdd;
                mVprog = vprog;
            }

            /// <summary>One SICI word; the reply is the answer to the word before it.</summary>
            public ushort Sici(ushort word)
            {
                if (!mPowered)
                    return 0xFFFF;
                ushort reply = mPending;
                mPending = 0;
                if (mWriteAddress >= 0)
                {
                    mRegister[mWriteAddress] = word;
                    mWriteAddress = -1;
                }
                else if ((word >> 8) == 0xAA)
                    mOpen = true;
                else if (word == 0x8021)
                    mOpen = false;
                else if (word == 0x8118)
                    Array.Copy(mEeprom, mRegister, 64);
                else if (word == 0x841A || word == 0x841B)
                    Program(word == 0x841B);
                else if (word == 0xA900)
                    mPending = (ushort)(mIterations << 8);
                else if (mOpen && (word & 0xC0FF) == 0x8000)
                    mPending = mRegister[(word >> 8) & 0x3F];
                else if (mOpen && (word & 0xC0FF) == 0x8001)
                    mWriteAddress = (word >> 8) & 0x3F;
                return reply;
            }

            /// <summary>The zeros pass clears, the ones pass sets the EEPROM bits as the registers hold them.</summary>
            private void Program(bool ones)
            {
                if (!mOpen || !mVprog || (mEeprom[cLockLine] & (1 << cLockBit)) != 0)
                {
                    mIterations = 127;
                    return;
                }
                int changed = 0;
                for (int i = 0; i < 64; i++)
                {
                    ushort next = ones ? (ushort)(mEeprom[i] | mRegister[i]) : (ushort)(mEeprom[i] & mRegister[i]);
                    changed += next != mEeprom[i] ? 1 : 0;
                    mEeprom[i] = next;
                }
                mIterations = ones ? (mIterations == 127 ? 127 : Math.Min(mIterations + changed + 1, 100)) : changed + 1;
            }

            /// <summary>A value word of the emulated primary current: parity, OCD and 4096 + I / 12.5 mA.</summary>
            public ushort CurrentWord()
            {
                if (!mPowered)
                    return 0xFFFF;
                double current = mAmplitude * Math.Sin(2 * Math.PI * (DateTime.Now - mStart).TotalSeconds / 2);
                int lsb = Math.Max(0, Math.Min(0x1FFF, (int)Math.Round(4096 + current / 0.0125)));
                int ovcl = (mRegister[5] >> 10) * 3;
                int word = lsb | (ovcl > 0 && Math.Abs(current) > ovcl ? 0x2000 : 0);
                if (HelperLibrary.ByteConversions.CountOnes((ulong)word) % 2 == 0)
                    word |= 0x4000;
                return (ushort)word;
            }
        }

        #endregion
    }
}
