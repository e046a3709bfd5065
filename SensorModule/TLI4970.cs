/*
 * Drives a TLx4970 current sensor through one of two links: a PGSISI2 programmer for supply
 * channels, SPI words and SICI frames, or a serial board link (com) that sends byte commands and
 * polls tagged UART replies. Each constructor sets only one link and leaves the other null, so
 * programmer members and board-link overrides of Sensor work only on an instance built the
 * matching way. Both constructors load TLI4970Config and, if its file exists, the EEPROM layout
 * from XML under the config path. The EEPROM Memory is the shared cache that ReadEEPROM and
 * ReadEEP fill, the burn methods check against and the get members read. Board-link replies are
 * polled after fixed sleeps, and setRegisters and burnEEP block until the board reports finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using System.Windows.Forms;
using ProgrammerModule;
using HelperLibrary;
using MemoryModule;
using SensorModule.Config;
using SensorModule.ProgrammerFunctions;
using FTDIDeviceModule;
using SensorModule.TLI2GoKIT;
using SensorModule.TLI2GoKIT.Views;
using System.Threading;

namespace SensorModule
{
    /// <summary>
    /// Derives from Sensor; the override members use the board link, while most other public
    /// members go through the programmer.
    /// </summary>
    public class TLI4970 : Sensor
    {
        public const string SensorType = "TLx4970-D050Tx";
        public const string cProtocol = "16 SPI";

        /// <summary>
        /// Sent twice per BurnEEPROM, each time just before the registers are loaded from the given
        /// memory.
        /// </summary>
        private const ushort cCmdRefresh = 0x8118;

        /// <summary>
        /// Both programming commands are public fields rather than constants, so they can be
        /// reassigned before BurnEEPROM sends them; they are sent only while V_prog is enabled.
        /// </summary>
        public ushort cIntelligentProgZeros = 0x841A;
        public ushort cIntelligentProgOnes = 0x841B;
        
       /// <summary>
       /// Set only by the PGSISI2 constructor; every programmer-based member, including the two
       /// pin-pulse helpers, dereferences it.
       /// </summary>
       private PGSISI2 mProgrammer;

        private TLI4970Config mConfig;

        /// <summary>
        /// Set only by the XMC2Go constructor; all board-link members send through it.
        /// </summary>
        private CommunicationProtocol com;
        /// <summary>
        /// Holds the last value returned by ReadCurrentSICI after its two-bit shift; a failed read
        /// leaves it unchanged.
        /// </summary>
        private short currentValueSICI;// SICI Readout
        /// <summary>
        /// Set by burnEEP from the board's reply; burnEEP treats 127 as a failed burn whatever the
        /// readback shows.
        /// </summary>
        public int noIterations;// SICI Readout

        /// <summary>
        /// Recreated for each burnEEP outcome and disposed once the modal dialog closes.
        /// </summary>
        private Form EepProcessFinishedDialog;

        /// <summary>
        /// Loaded from the XML file, refilled in place by ReadEEPROM and ReadEEP, and read by the
        /// get members, ChipId and IsEEPROMLocked. Stays null when the XML file is missing.
        /// </summary>
        public Memory EEPROM;

        private string mEepromFilename = "eeprom.xml";

        /// <summary>
        /// Used as a plain prefix for file names, so it must end with a separator: "cfg/" plus "TLI
        /// 4970Config.xml" gives "cfg/TLI 4970Config.xml".
        /// </summary>
        private string mConfigPath;

       /// <summary>
       /// Set by checkIterations at the end of BurnEEPROM; LockEEPROM throws when it is false
       /// afterwards.
       /// </summary>
       public bool iterations;

       public override String ToString()
        {
            return SensorType;
        }
       //Constructor for XMC2Go
       public TLI4970(string _com,string configFilePath,bool _transferFunction)
        {
            // Board-link constructor: mProgrammer stays null here, so the programmer members
            // cannot be used on this instance.
            com = new CommunicationProtocol();
            com.setPortName(_com);
         
           // A failed connect only shows a message box; construction continues and the config is
           // still loaded, so later com calls run without a successful connect.
           if (!com.connect(_com))
           {
               MessageBox.Show("Error connecting to XMC2Go board");
           }
            mConfigPath = configFilePath;
            // Selects the divisor in currentValueInAmpsFromSPI: true uses 80, false uses 160.
            transferFunction = _transferFunction;
                Configuration xConfiguration = new TLI4970Config();
                // GetConfiguration fills xConfiguration by ref; the cast below assumes it still
                // holds a TLI4970Config.
                ConfigurationSerializer.GetConfiguration(ref xConfiguration, mConfigPath + @"TLI 4970Config.xml");
                mConfig = (TLI4970Config)xConfiguration;
                ConfigMemory();
        }


        #region StringValuePair

/// <summary>
/// Each sv table pairs display text with a raw field value; values do not follow list order, e.g.
/// "18 kHz" is the second svLpSetting entry but carries 0x8.
/// </summary>
public StringValuePair[] svInvert = new StringValuePair[]
        {
            new StringValuePair("No", 0x0),
            new StringValuePair("Yes", 0x1)
        };

       public StringValuePair[] svPR = new StringValuePair[]
        {
            new StringValuePair("Off", 0x0),
            new StringValuePair("On", 0x1)
        };
       /// <summary>
       /// "---" carries 10, a value no other entry in this table uses.
       /// </summary>
       public StringValuePair[] svLpSetting = new StringValuePair[]
        {
           new StringValuePair("---", 10),
            new StringValuePair("18 kHz", 0x8),
            new StringValuePair("10 kHz", 0x9),
            new StringValuePair("6.9 kHz", 0x0),
            new StringValuePair("5.2 kHz", 0x1),
            new StringValuePair("2.4 kHz", 0x2),
            new StringValuePair("1.1 kHz", 0x3),
            new StringValuePair("530 Hz", 0x4),
            new StringValuePair("260 Hz", 0x5),
            new StringValuePair("130 Hz", 0x6),
            new StringValuePair("70 Hz", 0x7)
        };

       public StringValuePair[] svOCDOff = new StringValuePair[]
        {
            new StringValuePair("OCD Enabled", 0x0),
            new StringValuePair("OCD Disabled", 0x1)
        };

       public StringValuePair[] svSR_DIO = new StringValuePair[]
        {
            new StringValuePair("Off", 0x0),
            new StringValuePair("1", 0x1),
            new StringValuePair("2", 0x2),
            new StringValuePair("Max", 0x3)
        };

       public StringValuePair[] svSR_OCD = new StringValuePair[]
        {
            new StringValuePair("Off", 0x0),
            new StringValuePair("1", 0x1),
            new StringValuePair("2", 0x2),
            new StringValuePair("Max", 0x3)
        };

       public StringValuePair[] svOCD_PP = new StringValuePair[]
        {
            new StringValuePair("Disabled", 0x0),
            new StringValuePair("Enabled", 0x1)
        };
       public StringValuePair[] svIC_STAT = new StringValuePair[]
        {
            new StringValuePair("Scrapped", 0x0),
            new StringValuePair("Productive", 0x1),
            new StringValuePair("BE Tested and Trimmed", 0x2),
            new StringValuePair("BE Tested and not Trimmed", 0x3),
            new StringValuePair("Prod. FE Trimmed", 0x4),
            new StringValuePair("Temp. FE Trimmed", 0x5),
            new StringValuePair("FE Tested and not Trimmed", 0x6),
            new StringValuePair("Untrimmed", 0x7)
        };
       public StringValuePair[] svUSR_Lock = new StringValuePair[]
        {
            new StringValuePair("Unlocked", 0x0),
            new StringValuePair("Locked", 0x1)
        };
       /// <summary>
       /// The SampleRate setter sends the chosen entry's Value, so "41.7 kSamples/s" sends 0 and
       /// "10 Samples/s" sends 100000.
       /// </summary>
       public StringValuePair[] svSampleRates = new StringValuePair[]
        {
            new StringValuePair("41.7 kSamples/s", 0),
            new StringValuePair("10 kSamples/s", 100),
            new StringValuePair("1 kSamples/s", 1000),
            new StringValuePair("100 Samples/s", 10000),
            new StringValuePair("10 Samples/s",100000)
        };
        #endregion
        /// <summary>
        /// Programmer constructor: com stays null, so the board-link members cannot be used, and
        /// transferFunction keeps its default false.
        /// </summary>
        public TLI4970(ref Programmer prog, string configFilePath)//Konstruktor für PGSISI2
        {
            mProgrammer = (PGSISI2)prog;
            mConfigPath = configFilePath;
            Configuration xConfiguration = new TLI4970Config();
            ConfigurationSerializer.GetConfiguration(ref xConfiguration, mConfigPath + @"TLI 4970Config.xml");
            mConfig = (TLI4970Config)xConfiguration;
            // ConfigureSpi only fills mProgrammer.SSCConfig; ConfigSpi is where those settings are
            // sent to the programmer.
            ConfigureSpi();
            ConfigMemory();
            // Only levels and the TXD1 pin are set here; enabling the supply channels is left to
            // PowerOn.
            SetVoltages();

            iterations = false;
        }

        /// <summary>
        /// One command and one round trip per channel; the numbers pass unchanged into
        /// CmdSetVoltageAnalogInout. PowerOff labels AN_INOUT4 as VDD and AN_INOUT3 as V_prog.
        /// </summary>
        private void SetVoltages()
        {
            DeviceFunction xCmd = new CmdSetVoltageAnalogInout(AnalogInOutChannelPGSISI2.AN_INOUT2, 3300);
            mProgrammer.AccessFunction(ref xCmd);
            xCmd = new CmdSetVoltageAnalogInout(AnalogInOutChannelPGSISI2.AN_INOUT4,5000);
            mProgrammer.AccessFunction(ref xCmd);
            xCmd = new CmdSetVoltageAnalogInout(AnalogInOutChannelPGSISI2.AN_INOUT3,22000);
            mProgrammer.AccessFunction(ref xCmd);
            xCmd = new CmdSetVoltageAnalogInout(AnalogInOutChannelPGSISI2.AN_INOUT1, 3300);
            mProgrammer.AccessFunction(ref xCmd);
            // DIG_CH_TXD1 is made an output and driven low. The pulse helpers further down rely on it
            // starting low.
            xCmd = new CmdDirectionDigitalPort(DigitalChannelPGSISI2.DIG_CH_TXD1, true);
            mProgrammer.AccessFunction(ref xCmd);
            xCmd = new CmdSetDigitalPortPin(DigitalChannelPGSISI2.DIG_CH_TXD1, false);
            mProgrammer.AccessFunction(ref xCmd);
        }
        private void ConfigMemory()
        {
            // Without the file, EEPROM keeps its previous value, null right after construction,
            // and every member that reads EEPROM depends on it.
            if (File.Exists(mConfigPath + @"TLI 4970EEPROM.xml"))
            {
                EEPROM = Memory.LoadMemoryConfig(mConfigPath + @"TLI 4970EEPROM.xml");
            }
        }

         /// <summary>
        /// Configure all SPI settings of the programmer according to config file
        /// </summary>
        private void ConfigureSpi()
        {
            mProgrammer.SSCConfig.AutomaticResetEnable = true;
            mProgrammer.SSCConfig.BaudRate = (ushort)SSCBaudRate.PGSISI2.Baud5Mbits;
            mProgrammer.SSCConfig.BaudrateErrorEnable = true;
            // The 16-bit width matches the two-byte word that ReadCurrent exchanges.
            mProgrammer.SSCConfig.DataWidth = SSCDataWidth.Width16Bits;
            mProgrammer.SSCConfig.IsMaster = true;
            mProgrammer.SSCConfig.LoopBackEnable = false;
            mProgrammer.SSCConfig.PhaseErrorEnable = true;
            mProgrammer.SSCConfig.ReceiveErrorEnable = true;
            mProgrammer.SSCConfig.SPIType = SSCType.Hardware;
            mProgrammer.SSCConfig.TransmitErrorEnable = true;
        }

        public string Protocol
        {
            get { return cProtocol; }
        }

        /// <summary>
        /// Power up the sensor signals
        /// </summary>
        public void Powerup()
        {
            // Switching all four channels off first means each call starts from a known off state,
            // so Powerup also power-cycles a sensor that is already on.
            PowerOff();
            SetVoltages();

            // power up
            DeviceFunction xCmd = new CmdDirectionDigitalPort(DigitalChannelPGSISI2.DIG_P0, true);
            mProgrammer.AccessFunction(ref xCmd);
            // DIG_P0, made an output just above, is driven high before PowerOn enables the
            // supplies.
            xCmd = new CmdSetDigitalPortPin(DigitalChannelPGSISI2.DIG_P0, true);
            mProgrammer.AccessFunction(ref xCmd);

            // PowerOn enables AN_INOUT2, VDD and input 1 but keeps V_prog off; only EnableVprog
            // turns it on.
            PowerOn();
        }
        /// <summary>
        /// Configure SPI
        /// </summary>
        public void ConfigSpi()
        {
            // Sends the SSCConfig fields set by ConfigureSpi together with mConfig.SPIConfig from
            // the XML file.
            DeviceFunction xCmd = new CmdConfigHardwareSSC(mProgrammer.SSCConfig, mConfig.SPIConfig, mProgrammer.ByteOrdering);
            mProgrammer.AccessFunction(ref xCmd);
        }
        /// <summary>
        /// Setze PGSI-S in den Highspeed-Modus für Aufzeichnung kontinuierlicher Daten
        /// Standardbaudrate wird bei false auf Standardwert (kleinste verwendbare Baudrate) gesetzt
        /// </summary>
        /// <param name="enable"></param>
        public void Highspeed(bool enable)
        {
            DeviceFunction xSerialCmd;
            // true sends CmdHighSpeed with 1.25 Mbit to Baudrate; false returns to 57600 baud with
            // CmdNormalSpeed.
            if (enable)
            {
                xSerialCmd = new CmdHighSpeed();
                mProgrammer.Baudrate(ref xSerialCmd, FTDIDevice.FT_BAUD_1_25MBIT);
            }
            else
            {
                xSerialCmd = new CmdNormalSpeed();
                mProgrammer.Baudrate(ref xSerialCmd, FTDIDevice.FT_BAUD_57600);
            }
        }

        public void StartContRead(bool enable, FTDIDevice.dDataReceived dataReceived)
        {
            DeviceFunction xConfigContRead;
            DeviceFunction xContRead;
            // Starting takes two steps: CmdConfigContRead goes out as a normal command, then
            // ContRead starts the stream that calls dataReceived. Stopping sends only
            // CmdStopContRead.
            if (enable)//Start continous transmission
            {
                xConfigContRead = new CmdConfigContRead();
                mProgrammer.AccessFunction(ref xConfigContRead);

                xContRead = new CmdStartContRead();
                mProgrammer.ContRead(enable, xContRead, dataReceived);
            }
            else
            {
                DeviceFunction xStopContRead = new CmdStopContRead();
                mProgrammer.ContRead(false, xStopContRead, dataReceived);
            }
        }
        /// <summary>
        /// Convert the LSB input value to ampere
        /// </summary>
        /// <param name="lsb">LSB input value</param>
        /// <returns>ampere value</returns>
        /// 
        public SpiFrame ConvertToAmpere(ushort lsb)
        {
            // No scaling happens here; the raw word is passed to SpiFrame as it is.
            return new SpiFrame(lsb);
        }
        /// <summary>
        /// Read eeprom from TLI4970
        /// </summary>
        public void ReadEEPROM()
        {
            // Powerup runs first, so every ReadEEPROM power-cycles the sensor.
            Powerup();
            // The register reads are framed by 0xAABF and 0x8021, the same pair BurnEEPROM places
            // around its writes.
            SiciWrite(0xAABF);
            foreach (MemoryLine xLine in EEPROM.MemoryContent)
            {
                // Each line of the layout is overwritten with the device value, in layout order;
                // an address outside ushort range makes Convert.ToUInt16 throw.
                xLine.SetLine(ReadRegister(Convert.ToUInt16(xLine.Address)));
            }
            
            SiciWrite(0x8021);

        }
        /// <summary>
        /// Read given Register
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        private ushort ReadRegister(ushort address)
        {
            // Two-word frame: 0x8000 with the low six address bits in bits 13..8, then a zero word
            // for the reply. Address 0x05 gives 0x8500; 0x45 is masked to 0x05 and gives 0x8500
            // too.
            return SiciWrite(new ushort[] { Convert.ToUInt16(0x8000 | (0x3F & address) << 8), 0 });
        }
        /// <summary>
        /// Write value to register on given address
        /// </summary>
        /// <param name="address"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private ushort WriteRegister(ushort address, ushort value)
        {
            // Same layout as ReadRegister with bit 0 set and the value as second word: address
            // 0x05 with value 0x1234 sends {0x8501, 0x1234}.
            ushort[] xFrame = new ushort[] {Convert.ToUInt16(0x8001 | (0x3F & address) << 8) , value };
            return SiciWrite(xFrame);
        }
        /// <summary>
        /// Check if eeprom is locked
        /// </summary>
        /// <returns></returns>
        public bool IsEEPROMLocked()
        {
            bool xReadPerformed = false; 
            // Reads the cached EEPROM, not the device, so ReadEEPROM must run first for a current
            // answer; any nonzero USR_LOCK gives true, and the read flag is not checked.
            return Convert.ToBoolean(EEPROM.ReadValue("USR_LOCK", ref xReadPerformed));
        }
        /// <summary>
        /// Check if the current eeprom content is equal to the EEPROM.xml content
        /// </summary>
        /// <param name="mCurDisplMem">memory of current sensor</param>
        /// <returns>true if changes got detected, otherwise false</returns>
        public bool EEPROMChanged(Memory mCurDisplMem)
        {
            // Only lines present in EEPROM are compared, by address; the first mismatch returns
            // true, and lines that exist only in mCurDisplMem are never looked at.
            foreach (MemoryLine xLine in EEPROM.MemoryContent)
            {
                if (xLine.GetLine() != mCurDisplMem.GetMemoryLine( xLine.Address))
                {
                    return true;
                }
            }
            return false;
        }
/// <summary>
/// Burn EEPROM of current connected device
/// </summary>
/// <param name="mCurDisplMem"></param>
        public void BurnEEPROM(Memory mCurDisplMem)
        {
            // The sensor is not powered here; LockEEPROM gets it powered by calling ReadEEPROM
            // first.
            SiciWrite(0xAABF);
            SiciWrite(cCmdRefresh);
            // The registers are loaded from mCurDisplMem before V_prog is enabled.
            WriteEEPROMRegister(mCurDisplMem);

            EnableVprog(true);
   
            // The zeros step runs with V_prog on and gets 300 ms before the next frame.
            SiciWrite(cIntelligentProgZeros);
            Thread.Sleep(300);

            // The refresh and register load are repeated before the ones step, so that step also
            // starts from mCurDisplMem's values.
            SiciWrite(cCmdRefresh);
            WriteEEPROMRegister(mCurDisplMem);
            SiciWrite(cIntelligentProgOnes);

            Thread.Sleep(300);
            // V_prog goes off before checkIterations and the closing 0x8021, so the check runs
            // without programming voltage.
            EnableVprog(false);
            checkIterations();
            SiciWrite(0x8021);
        }
        /// <summary>
        /// Lock the EEPROM: sets the USR_LOCK block of the sensor's EEPROM and burns it
        /// </summary>
        public void LockEEPROM()
        {
            ReadEEPROM();
            // The lock is set on a Memory built from the freshly read EEPROM, so every other field
            // is burned with its current device value.
            Memory xLocked = new Memory(EEPROM);
            xLocked.WriteValue("USR_LOCK", 1);
            BurnEEPROM(xLocked);
            // iterations here is the result of the checkIterations call made inside BurnEEPROM.
            if (!iterations)
                throw new LoggedException("Burning the lock bit failed");
        }
        private void checkIterations()
        {
            SiciWrite(0xA900);
            // The answer arrives as the reply to the following zero word. Bits 14..8 are kept:
            // reply 0x0500 gives 5 and sets iterations true, while 0x7F00 or 0xFF00 gives 127, the
            // largest value of this seven-bit field, and sets it false.
            ushort newData = (ushort)((SiciWrite(0) & 0x7F00) >> 8);
            if(newData != 127)
            {
                iterations = true;
            }else{
                iterations = false;
            }
        }

        /// <summary>
        /// Write value to SICI
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ushort SiciWrite(ushort value)
        {
            ushort[] xData = new ushort[] { value };
            // One-word SICI exchange; the reply bytes become a ushort using the programmer's byte
            // ordering.
            DeviceFunction xCommand = new CmdRxTxSici(xData, mProgrammer.ByteOrdering);
            mProgrammer.AccessFunction(ref xCommand);

            return ByteConversions.ToUint16(xCommand.DataIn.ToArray(), mProgrammer.ByteOrdering);
        }
        /// <summary>
        /// Write given data to address written in Data[0] bit 7 downto 2
        /// </summary>
        /// <param name="data">write data</param>
        /// <returns></returns>
        private ushort SiciWrite(ushort[] data)
        {
            // Same exchange for a multi-word frame such as ReadRegister's; the ushort is taken
            // from the reply bytes as ByteConversions.ToUint16 reads them.
            DeviceFunction xCommand = new CmdRxTxSici(data, mProgrammer.ByteOrdering);
            mProgrammer.AccessFunction(ref xCommand);

            return ByteConversions.ToUint16(xCommand.DataIn.ToArray(), mProgrammer.ByteOrdering);
        }
        /// <summary>
        /// Set Voltage of IO2 = Vprog
        /// </summary>
        /// <param name="enable"></param>
        private void EnableVprog(bool enable)
        {
            // Range_25V is required on this channel. PowerOff switches it off with the same range.
            DeviceFunction xCmd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT3, enable, AnalogInOutChannelRangePGSISI2.Range_25V);
            mProgrammer.AccessFunction(ref xCmd);
        }
        public void WriteEEPROMRegister(Memory mCurDisplMem)
        {
            // Writes every line of mCurDisplMem in its own order; WriteRegister masks each address
            // to six bits, and values outside ushort range make Convert.ToUInt16 throw.
            foreach (MemoryLine xLine in mCurDisplMem.MemoryContent)
            {
                WriteRegister(Convert.ToUInt16(xLine.Address), Convert.ToUInt16(xLine.GetLine()));
            }
        }

        public ulong ChipId()
        {
            // Joins three 16-bit blocks of the cached EEPROM, lowest first: 0x1234, 0x5678 and
            // 0x9ABC give 0x9ABC56781234. The += acts as OR only while each block fits in 16 bits.
            ulong lRet = 0;
          
            lRet = Convert.ToUInt64(EEPROM.FindBlock("CHIP_ID_0").Value);
            lRet += Convert.ToUInt64(EEPROM.FindBlock("CHIP_ID_1").Value) << 16;
            lRet += Convert.ToUInt64(EEPROM.FindBlock("CHIP_ID_2").Value) << 32;
 
            return lRet;
        }

        public ushort ConvertOVCLRegisterToAmpere(ushort registerOvcl)
        {
            // One register step equals 3: register 10 gives 30. A register above 21845 gives more
            // than 65535, and Convert.ToUInt16 throws.
            return Convert.ToUInt16(registerOvcl*3);
        }
        /// <summary>
        /// Convert ampere value to register value
        /// </summary>
        /// <param name="registerOvcl"></param>
        /// <returns></returns>
        public ushort ConvertOVCLAmpereToRegister(ushort registerOvcl)
        {
            // Integer division truncates, so 31 gives 10, and 10 gives 3, which converts back to
            // 9.
            return Convert.ToUInt16(registerOvcl/3);
        }

        public ushort ConvertOVCFRegisterToNanoseconds(ushort registerOvcf)
        {
            // Register 0 means 0 ns; any other register n maps to 150 + 100*(n-1), so 1 gives 150
            // and 3 gives 350.
            if (registerOvcf == 0){
                return 0;
            }
            return Convert.ToUInt16(150 + 100 * (registerOvcf - 1d));
        }

        public ushort ConvertOVCFnanosecondsToRegister(ushort time)
        {
            // Inverse of the mapping above, rounding up: 150..249 give 1, 250..349 give 2, below
            // 150 gives 0. For 250, ceil(101/100) is 2, which converts back to 250.
            if (time < 150){
                return 0;
            }
            return Convert.ToUInt16(Math.Ceiling(Convert.ToDouble(((time) - 150d + 1) / 100d)));
        }

        /// <summary>
        /// Switch off power supplies
        /// </summary>
        public void PowerOff()
        {
            // All four channels are switched off whatever their state; V_prog uses Range_25V as in
            // EnableVprog, the others Range_5V.
            DeviceFunction xCmd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT1, false, AnalogInOutChannelRangePGSISI2.Range_5V); // input 1
            mProgrammer.AccessFunction(ref xCmd);

            xCmd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT2, false, AnalogInOutChannelRangePGSISI2.Range_5V); // input 2
            mProgrammer.AccessFunction(ref xCmd);

            xCmd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT3, false, AnalogInOutChannelRangePGSISI2.Range_25V); // V_prog
            mProgrammer.AccessFunction(ref xCmd);

            xCmd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT4, false, AnalogInOutChannelRangePGSISI2.Range_5V); // VDD
            mProgrammer.AccessFunction(ref xCmd);

        }
        /// <summary>
        /// Switch on power supplies
        /// </summary>
        public void PowerOn()
        {
            // V_prog is explicitly disabled between the other channels, so PowerOn always ends
            // with programming voltage off.
            DeviceFunction xCmd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT2, true, AnalogInOutChannelRangePGSISI2.Range_5V); // input 2
            mProgrammer.AccessFunction(ref xCmd);

            xCmd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT3, false, AnalogInOutChannelRangePGSISI2.Range_25V); // V_prog
            mProgrammer.AccessFunction(ref xCmd);

            xCmd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT4, true, AnalogInOutChannelRangePGSISI2.Range_5V); // VDD
            mProgrammer.AccessFunction(ref xCmd);

            xCmd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT1, true, AnalogInOutChannelRangePGSISI2.Range_5V); // input 1
            mProgrammer.AccessFunction(ref xCmd);

        }
        /// <summary>
        /// Read Firmware-Version of PGSI-S
        /// </summary>
        /// <returns>String holding the firmware version</returns>
        public string GetFWVersion()
        {
            DeviceFunction cmd = new CmdFirmwareVersion();
            mProgrammer.AccessFunction(ref cmd);
            // The reply bytes are decoded as ASCII; bytes above 127 become '?'.
            ASCIIEncoding encoding = new ASCIIEncoding();    // Used to get correct string from byte array
            return encoding.GetString(cmd.DataIn.ToArray());
        }
        /// <summary>
        /// Set and read Samplerate of TLI4970
        /// </summary>
        /// 

        StringValuePair mSampleRate;
        public StringValuePair SampleRate
        {
            // Setting sends the entry's Value to the programmer at once; reading returns only the
            // cached entry and does not query the device.
            set 
            {
                mSampleRate = value;
                
                DeviceFunction xCmd = new CmdSampleRate(mSampleRate.Value);
                mProgrammer.AccessFunction(ref xCmd);
            }
            get { return mSampleRate;}
        }
        /// <summary>
        /// Read Current from TLI 4970
        /// </summary>
        /// <returns></returns>
        public SpiFrame ReadCurrent()
        {
            byte[] byTmp = new byte[2];
            // Two zero bytes go out as one SPI word; the reply word is passed unscaled through
            // ConvertToAmpere.
            DeviceFunction CurByte = new CmdRxTxSpiWord(byTmp);
            mProgrammer.AccessFunction(ref CurByte);

            return ConvertToAmpere(ByteConversions.ToUint16(CurByte.DataIn.ToArray(), mProgrammer.ByteOrdering));
        }

        #region Helper-Methods XMC2Go

        public void RaiseStatusErrorPin()
        {
            // Produces a short high pulse on DIG_CH_TXD1, which SetVoltages leaves as a low output.
            DeviceFunction xCmd = new CmdSetDigitalPortPin(DigitalChannelPGSISI2.DIG_CH_TXD1, true);
            mProgrammer.AccessFunction(ref xCmd);
            xCmd = new CmdSetDigitalPortPin(DigitalChannelPGSISI2.DIG_CH_TXD1, false);
            mProgrammer.AccessFunction(ref xCmd);
        }
        /// <summary>
        /// Sends the same DIG_CH_TXD1 high-then-low pulse as RaiseStatusErrorPin, through
        /// mProgrammer, so it needs the programmer constructor.
        /// </summary>
        public void RiseOutOfRangePin()
        {
            DeviceFunction xCmd = new CmdSetDigitalPortPin(DigitalChannelPGSISI2.DIG_CH_TXD1, true);
            mProgrammer.AccessFunction(ref xCmd);
            xCmd = new CmdSetDigitalPortPin(DigitalChannelPGSISI2.DIG_CH_TXD1, false);
            mProgrammer.AccessFunction(ref xCmd);
        }
        public void disableFastReadout()
        {
            com.disableFastDataReceivedHandler();
        }
        public void disableSICIReadout()
        {
            com.disableSICIReadout();
        }
        public void enableSICIReadout()
        {
            com.enableSICIReadout();
        }
        public void enableDataReceivedHandler()
        {
            com.enableDataReceivedHandler();
        }
        public void stopSPI()
        {
            // 0x06 is the same first byte that ReadCurrentSPI sends; the call then blocks for 500
            // ms, which checkCsPullDown adds to each failed try.
            com.sendByte(0x06);
            Thread.Sleep(500);
        }
        public void disableDataReceivedHandler()
        {
            com.disableDataReceivedHandler();
        }
        public override ushort ReadCurrentSPI(ushort samplingRate)
        {
            // The normal receive handler is swapped for the fast one before any byte goes out, so
            // replies to this sequence go to the fast handler.
            com.disableDataReceivedHandler();
            com.enableFastDataReceivedHandler();
            // The sequence is 0x06, a 1 s wait, command 0x1C, the sampling byte, then 0x05;
            // samplingRate is cut to its low byte, so 300 is sent as 44.
            com.sendByte(0x06);
            Thread.Sleep(1000);
            com.sendByte(0x1C);//Send command byte
            Thread.Sleep(1);
            com.sendByte((byte)samplingRate);
            Thread.Sleep(10);
            com.sendByte(0x05);
            // The 0x0A returned is fixed; nothing is read back here, and getFrameList exposes
            // com's frame list.
            return 0x0A;
        }
        public override short ReadCurrentSICI()
        {
            // A single request with a fixed 5 ms wait; only a reply tagged SiCIcurrentMSB counts,
            // anything else clears the command and buffers and returns 0x4000.
            com.sendCommand(CommandsEnum.command.ReadCurrentSICI, 1);
            Thread.Sleep(5);
            if (com.getUARTCommand() == (int)CommandsEnum.UARTCommands.SiCIcurrentMSB)
            {
                currentValueSICI = (short)com.getResult();
                // The arithmetic shift keeps the sign: 320 gives 80, which is 1.0 A via
                // currentValueInAmpsFromSICI, and -4 gives -1. Any short shifted this way lies in
                // -8192..8191, so the failure value 0x4000 (16384) never equals a reading.
                currentValueSICI = (short)(currentValueSICI >> 2);
                return currentValueSICI;
            }
            else { com.clearUartCommand(); com.discardBuffers(); Thread.Sleep(10); return 0x4000; }
        }
        public override float currentValueInAmpsFromSICI(int input)
        {
            // 80 counts per ampere: 80 gives 1.0 A and -160 gives -2.0 A.
            float inAmps = (input) / 80f;
            return inAmps;
        }
        private bool transferFunction;
        public override float currentValueInAmpsFromSPI(ushort input)
        {
            float inAmps;
            // 0x4000 is tested before masking and reported as 0 A; masked, it would become 0 and
            // give (0-4096)/80 = -51.2 A.
            if (input != (ushort)0x4000)
            {
                // The low 13 bits are kept and centred on 4096: 0x1100 (4352) gives 256/80 = 3.2 A
                // with transferFunction true, 256/160 = 1.6 A otherwise.
                int temp = input & 8191;
                if (transferFunction)
                {
                    // XMC2Go Transferfuntion
                    inAmps = (temp - 4096) / 80f; // original
                }
                else
                {
                    // XMC4400-688 Transferfunction
                    inAmps = (temp - 4096) / 160f;
                } 
                return inAmps;
            }
            else { return 0; }
        }
        public void removeRangeFromList(ushort index, ushort count)
        {
            com.removeListRange(index, count);
        }
        public List<SPIFrameFast> getFrameList()
        {
            return com.getFrameList();
        }
        public void clearFrameList()
        {
            com.clearFrameList();
            // The list and both com counters are reset together; clearing only the list would
            // leave counter and firstNibbleCounter at their old values.
            com.counter = 0;
            com.firstNibbleCounter = 0;
        }

        public override ushort ReadRegister_XMC2Go(int reg)
        {
            // Up to 10 attempts, each clearing the last command and the buffers and waiting 100
            // ms, so an unanswered link blocks about one second. After the last failure 0 is
            // returned, the same value as a register that reads 0.
            for (ushort j = 0; j < 10; j++)
            {
                com.clearUartCommand();
                com.discardBuffers();
                com.sendCommand(CommandsEnum.command.ReadRegister, (byte)reg);
                Thread.Sleep(100);

                if (com.getUARTCommand() == (int)CommandsEnum.UARTCommands.ReadingSuccesfulData)
                {
                    com.clearUartCommand();
                    return (ushort)com.getResult();
                }
            }
            return 0;
        }
        /* UNTERSCHIED MIT UND OHNE PAYLOAD VARIABLEN */
        /* ---Greife auf Sensor-Config-lokale Variable zu */
        public override short getOVCL()
        {
            // Same times-3 scale as ConvertOVCLRegisterToAmpere, cast to short. This and the other
            // get members read the cached EEPROM, so they reflect the device only after ReadEEP or
            // ReadEEPROM.
            return (short)(EEPROM.FindBlock("OVCL").Value * 3);
        }
        /* READ PAYLOAD-Varianten */
        public override int getLP_Setting()
        {
            return EEPROM.FindBlock("LP_SETTING").Value;
        }
        public override ushort getOVCF()
        {
            // Same mapping as ConvertOVCFRegisterToNanoseconds: 0 gives 0, 2 gives 250.
            if (EEPROM.FindBlock("OVCF").Value == 0)
            {
                return 0;
            }
            else
            {
                return (ushort)(150 + (EEPROM.FindBlock("OVCF").Value - 1) * 100);
            }
        }
        public override int getFOC_PP()
        {
            // The block names differ from the getter names: getFOC_PP reads OCD_PP, getSR_FOC
            // reads SR_OCD and getFOC_OFF reads OCD_OFF.
            return EEPROM.FindBlock("OCD_PP").Value;
        }
        public override int getSR_FOC()
        {
            return EEPROM.FindBlock("SR_OCD").Value;
        }
        public override int getSR_DIO()
        {
            return EEPROM.FindBlock("SR_DIO").Value;
        }
        public override int getUSR_LOCK()
        {
            return EEPROM.FindBlock("USR_LOCK").Value;
        }
        public override int getFOC_OFF()
        {
            return EEPROM.FindBlock("OCD_OFF").Value;
        }
        public override String getChipID()
        {
            ulong lRet = 0;
            
            // Same 48-bit join as ChipId, then printed as 0x plus 12 upper-case hex digits: 0x1234
            // alone prints as 0x000000001234.
            lRet = Convert.ToUInt64(EEPROM.FindBlock("CHIP_ID_0").Value);
            lRet += Convert.ToUInt64(EEPROM.FindBlock("CHIP_ID_1").Value) << 16;
            lRet += Convert.ToUInt64(EEPROM.FindBlock("CHIP_ID_2").Value) << 32;
            String lsRet = "0x" + string.Format("{0:X012}", lRet);
            return lsRet;
        }
        public override int getIC_STAT()
        {
            return EEPROM.FindBlock("IC_STAT").Value;
        }

        /* Achtung! Ändert den Aufbau der den Daten bei ReadRegister_XMC2Go verwendet gewesen sind */
        public override ushort siciCommand(ushort data)
        {
            // The word goes out high byte first, so 0xA900 becomes 0xA9 then 0x00. Up to five
            // attempts of about 60 ms; a siciData reply returns the result, otherwise 0 after the
            // fifth.
            int timeOutLimit = 5;
            int timeout = 0;
            byte[] siciData = new byte[2];
            siciData[0] = (byte)((data & 0xFF00) >> 8);
            siciData[1] = (byte)((data & 0x00FF));

            while (timeout < timeOutLimit)
            {
                com.sendCommand(CommandsEnum.command.siciCommand, 1);
                Thread.Sleep(20);
                com.sendByte(siciData[0]);
                Thread.Sleep(20);
                com.sendByte(siciData[1]);
                Thread.Sleep(20);
                if (com.getUARTCommand() == (int)CommandsEnum.UARTCommands.siciData)
                {
                    return (ushort)com.getResult();
                }
                timeout = timeout + 1;
            }
            return 0;
        }
        public override String getFW()
        {
            UInt16 timeout = 0;
            int timeOutLimit = 5;
            // Up to five requests with 20 ms waits, clearing buffers and the last command before
            // each; "Error" after the fifth failure.
            while (timeout < timeOutLimit)
            {
                com.discardBuffers();
                com.clearUartCommand();
                com.sendCommand(CommandsEnum.command.FWVersion, 1);
                Thread.Sleep(20);
                if (com.getUARTCommand() == (int)CommandsEnum.UARTCommands.fwVersion)
                {
                    ushort fwRaw = (ushort)com.getResult();
                    ushort major;
                    ushort minor;
                    ushort build;
                    // The reply packs three 5-bit fields: bits 14..10 major, 9..5 minor, 4..0
                    // build, so 0x0843 gives "2.2.3".
                    major = (ushort)((fwRaw >> 10) & 0x1F);
                    minor = (ushort)((fwRaw >> 5) & 0x1F);
                    build = (ushort)((fwRaw) & 0x1F);
                    return major + "." + minor + "." + build;
                }
                timeout = (ushort)(timeout + 1);
            }
            return "Error";
        }
        public override void dummyRead()
        {
            // Only clears com's buffers five times; nothing is sent.
            for (int i = 0; i < 5; i++)
            {
                com.discardBuffers();
            }
        }
        public override void changeTiming(ushort value)
        {
            com.sendCommand(CommandsEnum.command.changeTiming, 1);
            Thread.Sleep(20);
            byte[] timingValue = new byte[1];
            // Only the low byte of value goes out: 260 is sent as 4.
            timingValue[0] = (byte)value;
            com.sendByte(timingValue, 1);
        }
        /* WRITE PAYLOAD-Varianten */
        public override Memory ReadEEP()
        {
            // Refills and returns the EEPROM field itself; each line can take up to one second of
            // retries plus 10 ms, and a line that fails every retry is stored as 0.
            Cursor.Current = Cursors.WaitCursor;
            foreach (MemoryLine xLine in EEPROM.MemoryContent)
            {
                xLine.SetLine(ReadRegister_XMC2Go((int)xLine.Address));
                Thread.Sleep(10);
            }
            Cursor.Current = Cursors.Default;
            return EEPROM;
        }
        public override void setRegisters(Memory mem)
        {
            Thread.Sleep(100);
            com.resetInputBuffer();
            Cursor.Current = Cursors.WaitCursor;
            int i = 0;
            byte[] data = new byte[mem.MemoryContent.Count * 3];
            com.sendCommand(CommandsEnum.command.SetRegister, (byte)(mem.MemoryContent.Count * 3));
            Thread.Sleep(10);
            // EEP is built from mem before the readback and is what the readback is compared with,
            // since ReadEEP refills EEPROM in place.
            Memory EEP = new Memory(mem);
            foreach (MemoryLine xLine in mem.MemoryContent)
            {
                data[i + 0] = (byte)xLine.Address;
                data[i + 1] = (byte)(xLine.GetLine() >> 8);
                data[i + 2] = (byte)(xLine.GetLine() & 0xff);
                i = i + 3;
            }
            for (ushort k = 0; k < mem.MemoryContent.Count * 3; k++)
            {
                com.sendByte(data[k]);
                Thread.Sleep(10);
            }
            // Spins on the calling thread until getFinishStatus returns true, twice, clearing the
            // input buffer after each.
            while (!com.getFinishStatus()) { }
            com.resetInputBuffer();
            while (!com.getFinishStatus()) { }
            com.resetInputBuffer();


            Memory memBuffer = new Memory();
            // ReadEEP runs twice and only the second result is kept for the comparison.
            for (int j = 0; j < 2; j++)
            {
                memBuffer = ReadEEP();
            }

            Cursor.Current = Cursors.Default;
            // The outcome is only shown in a message box; nothing is returned or thrown.
            if (EEP.Equals(memBuffer))
            {
                MessageBox.Show("Setting registers complete", "Succes!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("Setting registers failed");
            }
        }
        public override Memory burnEEP(Memory EEP)
        {
            Cursor.Current = Cursors.WaitCursor;
            int i = 0;
            byte[] data = new byte[EEP.MemoryContent.Count * 3];
            // Same three-bytes-per-line message as setRegisters, sent with the burnEEP command.
            com.sendCommand(CommandsEnum.command.burnEEP, (byte)(EEP.MemoryContent.Count * 3));

            // mem is built from EEP before the readback and is the reference for the success
            // check.
            Memory mem = new Memory(EEP);

            foreach (MemoryLine xLine in EEP.MemoryContent)
            {
                
                data[i + 0] = (byte)xLine.Address;
                data[i + 1] = (byte)(xLine.GetLine() >> 8);
                data[i + 2] = (byte)(xLine.GetLine() & 0xff);
                i = i + 3;
            }
            for (ushort k = 0; k < EEP.MemoryContent.Count * 3; k++)
            {
                com.sendByte(data[k]);
                Thread.Sleep(10);
            }
            // After the finish status, the board's result is stored in noIterations, then 5 s pass
            // before the single readback.
            while (!com.getFinishStatus()) { }
            com.resetInputBuffer();
            noIterations = (ushort)com.getResult();
            com.resetInputBuffer();
            Thread.Sleep(5000);
            Memory memBuffer = ReadEEP();

            Cursor.Current = Cursors.Default;

            // Three outcomes: 127 reports failure without looking at the readback; otherwise a
            // readback equal to mem reports success and any difference failure. Each dialog is
            // modal and receives com.
            if (noIterations != 127)
            {
                if (mem.Equals(memBuffer))
                {
                    EepProcessFinishedDialog = new EepProcessFinished2GoKIT("Burn succesfull! Please disconnect programming voltage", com);
                    EepProcessFinishedDialog.ShowDialog();
                }
                else
                {
                    EepProcessFinishedDialog = new EepProcessFinished2GoKIT("EEPROM Burning Failed!", com);
                    EepProcessFinishedDialog.ShowDialog();
                }
            }
            else
            {
                EepProcessFinishedDialog = new EepProcessFinished2GoKIT("EEPROM Burning Failed! \nTry increasing programming time and make sure correct programming voltage is applied!", com);
                EepProcessFinishedDialog.ShowDialog();
            }
            EepProcessFinishedDialog.Dispose();
            // Returns the readback, which is the EEPROM field refilled by ReadEEP.
            return memBuffer;
        }
        public override bool checkCsPullDown()
        {
            // Up to five tries with 50 ms waits; after any reply not tagged CS_pullDownResult,
            // stopSPI (another 500 ms) runs and buffers are cleared before the next try. A nonzero
            // result gives true, five failures false.
            UInt16 timeout = 0;
            int timeOutLimit = 5;
            while (timeout < timeOutLimit)
            {
                com.discardBuffers();
                com.clearUartCommand();
                com.sendCommand(CommandsEnum.command.checkCsPullDown, 1);
                Thread.Sleep(50);

                if (com.getUARTCommand() == (int)CommandsEnum.UARTCommands.CS_pullDownResult)
                {
                    ushort pullDownResult = (ushort)com.getResult();
                    if (pullDownResult == 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    stopSPI();
                    com.discardBuffers();
                    com.clearUartCommand();
                }
                timeout = (ushort)(timeout + 1);
            }
            return false;
        }
        public override bool checkProgrammingVoltage()
        {
            // One try only: a nonzero ProgrammingVoltChek result gives true; any other reply, or
            // none, gives false after a further 50 ms.
            com.sendCommand(CommandsEnum.command.checkProgrammingVoltage, 1);
            Thread.Sleep(50);
            if (com.getUARTCommand() == (int)CommandsEnum.UARTCommands.ProgrammingVoltChek)
            {
                ushort pullDownResult = (ushort)com.getResult();
                if (pullDownResult == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                Thread.Sleep(50);
                return false;
            }
        }
        /// <summary>
        /// Check chipID for Errors written by firmware
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private bool checkStatus(ushort input)
        {
            bool status;
            int temp = 0;
            // Only bit 15 decides: 0x8000 gives false, 0x7FFF gives true.
            temp = input >> 15;
            if (temp == 1)
            {
                status = false;
            }
            else
            {
                status = true;
            }
            return status;
        }
        public void disconnectXMC()
        {
            com.disconnect();
        }
        public void discardBuffers()
        {
            com.discardBuffers();
        }
        #endregion
    }
}
