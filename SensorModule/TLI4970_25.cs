using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using FTDIDeviceModule;
using ProgrammerModule;
using MemoryModule;
using HelperLibrary;
using SensorModule.Config;
using SensorModule.ProgrammerFunctions;
using SensorModule.TLI2GoKIT;
using SensorModule.TLI2GoKIT.Views;

namespace SensorModule
{
    /// <summary>
    /// Performs the basic functionalities for the TLI4970
    /// </summary>
    public class TLI4970_25 : Sensor
    {
        #region CustomerFields
        public const string SensorType = "TLx4970-D025Tx";
        #endregion

        #region private
        string mEepromFilename = "eeprom.xml";
        PGSISI2 mProgrammer;
        TLI4970Config mConfig;
        public const string cProtocol = "16 SPI";
        CommunicationProtocol com;
        short currentValueSICI;
        #endregion

        #region pubilc
        
        /// <summary>
        /// Representing the ToString()
        /// </summary>
        /// <returns>TLx4970-D025Tx</returns>
        public override string ToString()
        {
            return SensorType;
        }
        const ushort cCmdRefresh = 0x8118;
        public ushort cIntelligentProgZeros = 0x841A;
        public ushort cIntelligentProgOnes = 0x841B;

        public int noIterations;

        public StringValuePair[] svInvert = new StringValuePair[]{new StringValuePair("No", 0x00),
        																  new StringValuePair("Yes", 0x01)};
        public StringValuePair[] svPR = new StringValuePair[]{new StringValuePair("Off", 0x00),
        																new StringValuePair("On", 0x01)};
        public StringValuePair[] svLpSetting = new StringValuePair[]{new StringValuePair("---", 10),
        																     new StringValuePair("18 kHz", 0x08),
        																     new StringValuePair("10 kHz", 0x09),
        																     new StringValuePair("6.9 kHz", 0x00),
        																     new StringValuePair("5.2 kHz", 0x01),
        																     new StringValuePair("2.4 kHz", 0x02),
        																     new StringValuePair("1.1 kHz", 0x03),
        																     new StringValuePair("530 Hz", 0x04),
        																     new StringValuePair("260 Hz", 0x05),
        																     new StringValuePair("130 Hz", 0x06),
        																     new StringValuePair("70 Hz", 0x07)};
        public StringValuePair[] svOCDOff = new StringValuePair[]{new StringValuePair("OCD Enabled", 0x00),
        																  new StringValuePair("OCD Disabled", 0x01)};
        public StringValuePair[] svSR_DIO = new StringValuePair[]{new StringValuePair("Off", 0x00),
        																  new StringValuePair("1", 0x01),
        																  new StringValuePair("2", 0x02),
        																  new StringValuePair("Max", 0x03)};
        public StringValuePair[] svSR_OCD = new StringValuePair[]{new StringValuePair("Off", 0x00),
        																  new StringValuePair("1", 0x01),
        																  new StringValuePair("2", 0x02),
        																  new StringValuePair("Max", 0x03)};
        public StringValuePair[] svOCD_PP = new StringValuePair[]{new StringValuePair("Disabled", 0x00),
        																  new StringValuePair("Enabled", 0x01)};
        public StringValuePair[] svIC_STAT = new StringValuePair[]{new StringValuePair("Scrapped", 0x00),
        																   new StringValuePair("Productive", 0x01),
        																   new StringValuePair("BE Tested and Trimmed", 0x02),
        																   new StringValuePair("BE Tested and not Trimmed", 0x03),
        																   new StringValuePair("Prod. FE Trimmed", 0x04),
        																   new StringValuePair("Temp. FE Trimmed", 0x05),
        																   new StringValuePair("FE Tested and not Trimmed", 0x06),
        																   new StringValuePair("Untrimmed", 0x07)};
        public StringValuePair[] svUSR_Lock = new StringValuePair[]{new StringValuePair("Unlocked", 0x00),
        																    new StringValuePair("Locked", 0x01)};
        public StringValuePair[] svSampleRates = new StringValuePair[]{new StringValuePair("41.7 kSamples/s", 0x00),
        																 new StringValuePair("10 kSamples/s", 100),
        																 new StringValuePair("1 kSamples/s", 1000),
        																 new StringValuePair("100 Samples/s", 10000),
        																 new StringValuePair("10 Samples/s", 100000)};

        #region ShieldXMC2 integration
        private Form EepProcessFinishedDialog;
        #endregion ShieldXMC2 integration

        /// <summary>
        /// Constructor with com port and configuration file
        /// </summary>
        /// <param name="_com">Port for ShieldXMC2</param>
        /// <param name="configFilePath">Path to configuration file</param>
        public TLI4970_25(string _com, string configFilePath)
        {
            com = new CommunicationProtocol();
            com.setPortName(_com);
            
            if (!com.connect(_com))
                MessageBox.Show("Error connecting to XMC2Go board");

            mConfigPath = configFilePath;

            Configuration configuration = new TLI4970Config();
            ConfigurationSerializer.GetConfiguration(ref configuration, mConfigPath + "TLI 4970Config.xml");

            mConfig = (TLI4970Config)configuration;
            ConfigMemory();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Prog">PGSISI instance</param>
        /// <param name="configFilePath">configuration folder path</param>
        public TLI4970_25(ref Programmer prog, string configFilePath)
        {
            mProgrammer = (PGSISI2)prog;
            mConfigPath = configFilePath;

            Configuration configuration = new TLI4970Config();
            ConfigurationSerializer.GetConfiguration(ref configuration, mConfigPath + "TLI 4970Config.xml");

            mConfig = (TLI4970Config)configuration;
            ConfigureSpi();
            ConfigMemory();
            SetVoltages();
            iterations = false;
        }

        void SetVoltages()
        {
            DeviceFunction setVio = new CmdSetVoltageAnalogInout(AnalogInOutChannelPGSISI2.AN_INOUT2, 3300);
            mProgrammer.AccessFunction(ref setVio);

            DeviceFunction setvAout1 = new CmdSetVoltageAnalogInout(AnalogInOutChannelPGSISI2.AN_INOUT4, 5000);
            mProgrammer.AccessFunction(ref setvAout1);
            
            // Programming voltage is set to 22000 (22 V if the unit is mV, as the 3300 and 5000
            // settings suggest). EnableVprog uses the 25 V range for this reason.
            DeviceFunction setvProg = new CmdSetVoltageAnalogInout(AnalogInOutChannelPGSISI2.AN_INOUT3, 22000);
            mProgrammer.AccessFunction(ref setvProg);

            DeviceFunction setVdsub = new CmdSetVoltageAnalogInout(AnalogInOutChannelPGSISI2.AN_INOUT1, 3300);
            mProgrammer.AccessFunction(ref setVdsub);

            // DIO_8 is made an output and driven low. RaiseStatusErrorPin and RiseOutOfRangePin
            // later pulse this same pin high and then low again.
            DeviceFunction cmdDirectionDDIO8 = new CmdDirectionDigitalPort(DigitalChannelPGSISI2.DIG_CH_TXD1, true);
            mProgrammer.AccessFunction(ref cmdDirectionDDIO8);

            DeviceFunction cmdEnableProgFan = new CmdSetDigitalPortPin(DigitalChannelPGSISI2.DIG_CH_TXD1, false);
            mProgrammer.AccessFunction(ref cmdEnableProgFan);
        }

        void ConfigMemory()
        {
            if (File.Exists(mConfigPath + "TLI 4970EEPROM.xml"))
            {
                EEPROM = Memory.LoadMemoryConfig(mConfigPath + "TLI 4970EEPROM.xml");
            }
        }

        void ConfigureSpi()
        {
            mProgrammer.SSCConfig.AutomaticResetEnable = true;
            // SPI is set up as a 16-bit Motorola master with all error checks on; this matches the
            // 16 SPI protocol name.
            mProgrammer.SSCConfig.BaudRate = (ushort)SSCBaudRate.PGSISI2.Baud5Mbits;
            mProgrammer.SSCConfig.BaudrateErrorEnable = true;
            mProgrammer.SSCConfig.DataWidth = SSCDataWidth.Width16Bits;
            mProgrammer.SSCConfig.IsMaster = true;
            mProgrammer.SSCConfig.LoopBackEnable = false;
            mProgrammer.SSCConfig.PhaseErrorEnable = true;
            mProgrammer.SSCConfig.ReceiveErrorEnable = true;
            mProgrammer.SSCConfig.SPIType = SSCType.Hardware;
            mProgrammer.SSCConfig.TransmitErrorEnable = true;
        }

        /// <summary>
        /// Com connection name that uses this sensor
        /// </summary>
        public string Protocol
        {
            get { return cProtocol; }
        }

        /// <summary>
        /// Powerup the sensor
        /// </summary>
        public void Powerup()
        {
            // Power is first removed, then the rails are re-set and DIO_0 is driven high, and only
            // then is power restored. This way each power-up starts from a known state.
            PowerOff();
            SetVoltages();
            DeviceFunction setVdddS1 = new CmdDirectionDigitalPort(DigitalChannelPGSISI2.DIG_P0, true);
            mProgrammer.AccessFunction(ref setVdddS1);

            setVdddS1 = new CmdSetDigitalPortPin(DigitalChannelPGSISI2.DIG_P0, true);
            mProgrammer.AccessFunction(ref setVdddS1);

            PowerOn();
        }

        public void ConfigSpi()
        {
            DeviceFunction configHwSpi = new CmdConfigHardwareSSC(mProgrammer.SSCConfig, mConfig.SPIConfig, mProgrammer.ByteOrdering);
            mProgrammer.AccessFunction(ref configHwSpi);
        }

        public void Highspeed(bool enable)
        {
            if (enable == true)
            {
                DeviceFunction setHighSpeed = new CmdHighSpeed();
                mProgrammer.Baudrate(ref setHighSpeed, FTDIDevice.FT_BAUD_1_25MBIT);
            }
            else
            {
                DeviceFunction setHighSpeed = new CmdNormalSpeed();
                mProgrammer.Baudrate(ref setHighSpeed, FTDIDevice.FT_BAUD_57600);
            }
        }

        public void StartContRead(bool enable, FTDIDevice.dDataReceived dataReceived)
        {
            if (enable == true)
            {
                DeviceFunction cmdConfigContRead = new CmdConfigContRead();
                mProgrammer.AccessFunction(ref cmdConfigContRead);
                DeviceFunction cmdStartContRead = new CmdStartContRead();
                mProgrammer.ContRead(enable, cmdStartContRead, dataReceived);
            }
            else
            {
                DeviceFunction cmdStopContRead = new CmdStopContRead();
                mProgrammer.ContRead(false, cmdStopContRead, dataReceived);
            }
        }

        public SpiFrame ConvertToAmpere(ushort lsb)
        {
            return new SpiFrame(lsb);
        }

        /// <summary>
        /// Class handling memory easer to use. Call before reading and burning EEPROM.
        /// Can call functions inside by preposing that you want to read all the settings
        /// ex: Memory20XY.EEPROM.CHIP_ID_0;
        /// </summary>
        public Memory EEPROM;

        /// <summary>
        /// Reads the EEPROM from the IC and saves it to the local EEPROM class for later 
        /// usage. Make sure you have initialized it first, because it assumes that you have
        /// the EEPROM variable already filled.
        /// </summary>
        public void ReadEEPROM()
        {
            Powerup();
            // Same entry command as BurnEEPROM; 0x8021 at the end returns the sensor to normal
            // mode. Each line of EEPROM is filled from the chip, so EEPROM must already have been
            // loaded by ConfigMemory. If the EEPROM file was missing, EEPROM is null here.
            SiciWrite(0xAABF);
            foreach (MemoryLine ml in EEPROM.MemoryContent)
            {
                ml.SetLine((UInt32)ReadRegister(Convert.ToUInt16(ml.Address)));
            }
            SiciWrite(0x8021);
        }

        private ushort ReadRegister(ushort address)
        {
            // Builds a SICI read frame: bit 15 set marks a command, the 6-bit address goes into
            // bits 8..13 and bit 0 stays clear for a read. The second word is a dummy that clocks
            // out the answer. Example: address 0x0C gives 0x8C00. Addresses above 0x3F wrap
            // because of the mask.
            ushort[] dataWrite = new ushort[] { Convert.ToUInt16(0x8000 | ((address & 0x3f) << 8)), 0 };
            return SiciWrite(dataWrite);
        }

        private ushort WriteRegister(ushort address, ushort value)
        {
            // Same layout as ReadRegister but with bit 0 set to mark a write; the second word
            // carries the value. Example: address 0x0C gives 0x8C01 followed by the value.
            ushort[] dataWrite = new ushort[] { Convert.ToUInt16(0x8001 | ((address & 0x3f) << 8)), value };
            return SiciWrite(dataWrite);
        }

        /// <summary>
        /// Checks if the sensor is locked
        /// </summary>
        /// <returns>True if locked - False if not locked</returns>
        public bool IsEEPROMLocked()
        {
            Boolean locked = false;
            return Convert.ToBoolean(EEPROM.ReadValue("USR_LOCK", ref locked));
        }

        /// <summary>
        /// Check if the EEPROM in the IC and the EEPROM handled by MemoryModule.Memory class
        /// are identically
        /// </summary>
        /// <returns>True if changed</returns>
        public Boolean EEPROMChanged(Memory mCurDisplMem)
        {
            foreach (MemoryLine ml in EEPROM.MemoryContent)
            {
                // Returns true at the first address that differs. Only addresses present in EEPROM
                // are compared, so extra lines in mCurDisplMem are ignored.
                if (ml.GetLine() != mCurDisplMem.GetMemoryLine(ml.Address)) return true;
            }
            return false;
        }

        /// <summary>
        /// Burns the EEPROM from the asked registers.
        /// </summary>
        public void BurnEEPROM(Memory mCurDisplMem)
        {
            
            // Order matters here. The registers are written twice, once before the zeros pass and
            // once before the ones pass, each pass preceded by a refresh. Vprog stays enabled
            // through both programming commands and is switched off only before the readback and
            // the return to normal mode.
            SiciWrite(0xAABF);
            SiciWrite(cCmdRefresh);
            WriteEEPROMRegister(mCurDisplMem);
            EnableVprog(true);
            SiciWrite(cIntelligentProgZeros);
            // Waits 300 ms while programming voltage is applied so the zeros pass can finish
            // before the next command is sent.
            System.Threading.Thread.Sleep(300);
            SiciWrite(cCmdRefresh);
            WriteEEPROMRegister(mCurDisplMem);
            SiciWrite(cIntelligentProgOnes);
            // Waits 300 ms after the ones pass, before the programming voltage is removed.
            System.Threading.Thread.Sleep(300);
            EnableVprog(false);
            checkIterations();
            SiciWrite(0x8021);		// move to normal mode
            
        }
        public bool iterations = false;
        private string mConfigPath;
        private StringValuePair mSampleRate;

        private void checkIterations()
        {
            // The first word selects what to read back and the second, dummy word clocks out the
            // answer. The two writes must stay in this order.
            SiciWrite(0xA900);
            ushort ret;
            ret = SiciWrite(0x0000);
            // Bits 8..14 of the answer hold a 7-bit count. A value of 127 is treated as the
            // failure case and sets iterations to false; any other value sets it to true. burnEEP
            // applies the same 127 check to noIterations.
            ushort iter = Convert.ToUInt16((ret & 0x7F00) >> 8);
            if (iter != 127)
                iterations = true;
            else
                iterations = false;
        }

        public ushort SiciWrite(ushort value)
        {
            ushort[] data = new ushort[] { value };
            DeviceFunction function = new CmdRxTxSici(data, mProgrammer.ByteOrdering);
            mProgrammer.AccessFunction(ref function);
            return ByteConversions.ToUint16(function.DataIn.ToArray(), mProgrammer.ByteOrdering);
        }

        private ushort SiciWrite(ushort[] data)
        {
            DeviceFunction function = new CmdRxTxSici(data, mProgrammer.ByteOrdering);
            mProgrammer.AccessFunction(ref function);
            return ByteConversions.ToUint16(function.DataIn.ToArray(), mProgrammer.ByteOrdering);
        }

        private void EnableVprog(Boolean enable)
        {
            DeviceFunction enableVprog = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT3, enable, AnalogInOutChannelRangePGSISI2.Range_25V);
            mProgrammer.AccessFunction(ref enableVprog);
        }

        public void WriteEEPROMRegister(Memory mCurDisplMem)
        {
            foreach (MemoryLine Reg4970 in mCurDisplMem.MemoryContent)
            {
                WriteRegister(Convert.ToUInt16(Reg4970.Address), Convert.ToUInt16(Reg4970.GetLine()));
            }
        }

        public UInt64 ChipId()
        {
            UInt64 sid = 0;
            // Joins three 16-bit blocks into one 48-bit ID, lowest block first. Example: blocks
            // 0x0001, 0x0002, 0x0003 give 0x000300020001.
            sid = Convert.ToUInt64(EEPROM.FindBlock("CHIP_ID_0").Value);
            sid += Convert.ToUInt64(EEPROM.FindBlock("CHIP_ID_1").Value) << 16;
            sid += Convert.ToUInt64(EEPROM.FindBlock("CHIP_ID_2").Value) << 32;
            return sid;
        }

        public ushort ConvertOVCLRegisterToAmpere(ushort registerOvcl)
        {
            // One register step equals 3 A. Example: register 10 gives 30 A. The result overflows
            // ushort above 21845.
            return Convert.ToUInt16(registerOvcl * 3);
        }
        public ushort ConvertOVCLAmpereToRegister(ushort registerOvcl)
        {
            // Integer division truncates, so 31 A maps to register 10, and converting back gives
            // 30 A.
            return Convert.ToUInt16(registerOvcl / 3);
        }

        public ushort ConvertOVCFRegisterToNanoseconds(ushort registerOvcf)
        {
            if (registerOvcf == 0) return 0;
            // Register 0 means 0 ns. Otherwise step 1 is 150 ns and each further step adds 100 ns.
            // Example: register 3 gives 350 ns.
            return Convert.ToUInt16(150 + 100 * (registerOvcf - 1));
        }

        /// <summary>
        /// Any time under 150 ns, zero included, maps to register 0, which means off.
        /// </summary>
        public ushort ConvertOVCFnanosecondsToRegister(ushort time)
        {
            if (time < 150)
                return 0;
            // Inverse of the register-to-nanoseconds mapping, rounding up. Example: 150 ns gives
            // ceil(1/100) = 1, and 350 ns gives ceil(201/100) = 3. Times from 1 to 149 ns give 0.
            return Convert.ToUInt16(Math.Ceiling(Convert.ToDouble((time - 150.0 + 1) / 100)));
        }

        public void PowerOff()
        {
            DeviceFunction enable_vgnd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT1, false, AnalogInOutChannelRangePGSISI2.Range_5V);
            mProgrammer.AccessFunction(ref enable_vgnd);

            DeviceFunction enable_vdd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT2, false, AnalogInOutChannelRangePGSISI2.Range_5V);
            mProgrammer.AccessFunction(ref enable_vdd);

            DeviceFunction enable_vprog = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT3, false, AnalogInOutChannelRangePGSISI2.Range_25V);
            mProgrammer.AccessFunction(ref enable_vprog);

            DeviceFunction enable_vdsub = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT4, false, AnalogInOutChannelRangePGSISI2.Range_5V);
            mProgrammer.AccessFunction(ref enable_vdsub);
        }

        public void PowerOn()
        {
            DeviceFunction enable_vdd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT2, true, AnalogInOutChannelRangePGSISI2.Range_5V);
            mProgrammer.AccessFunction(ref enable_vdd);

            // Programming voltage is explicitly kept off during a normal power-up; only
            // EnableVprog switches it on, inside BurnEEPROM.
            DeviceFunction enable_vprog = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT3, false, AnalogInOutChannelRangePGSISI2.Range_25V);
            mProgrammer.AccessFunction(ref enable_vprog);

            DeviceFunction enable_vdsub = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT4, true, AnalogInOutChannelRangePGSISI2.Range_5V);
            mProgrammer.AccessFunction(ref enable_vdsub);

            DeviceFunction enable_vgnd = new CmdEnableAnalogInOut(AnalogInOutChannelPGSISI2.AN_INOUT1, true, AnalogInOutChannelRangePGSISI2.Range_5V);
            mProgrammer.AccessFunction(ref enable_vgnd);
        }

        public string GetFWVersion()
        {
            DeviceFunction cmdGetFirmwareVersion = new CmdFirmwareVersion();
            mProgrammer.AccessFunction(ref cmdGetFirmwareVersion);

            ASCIIEncoding encoding = new ASCIIEncoding();
            return encoding.GetString(cmdGetFirmwareVersion.DataIn.ToArray());
        }

        public StringValuePair SampleRate
        {
            get
            {
                return mSampleRate;
            }
            set
            {
                mSampleRate = value;
                DeviceFunction setSampleRate = new CmdSampleRate(mSampleRate.Value);
                mProgrammer.AccessFunction(ref setSampleRate);
            }
        }

        public SpiFrame ReadCurrent()
        {
            DeviceFunction readCurrent;
            byte[] dataWrite = new byte[2] { 0x00, 0x00 };

            readCurrent = new CmdRxTxSpiWord(dataWrite);

            mProgrammer.AccessFunction(ref readCurrent);

            return ConvertToAmpere(ByteConversions.ToUint16(readCurrent.DataIn.ToArray(), mProgrammer.ByteOrdering));
        }

        public void RaiseStatusErrorPin()
        {
            DeviceFunction setDio9Low = new CmdSetDigitalPortPin(DigitalChannelPGSISI2.DIG_CH_TXD1, true);
            mProgrammer.AccessFunction(ref setDio9Low);
            setDio9Low = new CmdSetDigitalPortPin(DigitalChannelPGSISI2.DIG_CH_TXD1, false);
            mProgrammer.AccessFunction(ref setDio9Low);
        }

        public void RiseOutOfRangePin()
        {
            DeviceFunction setDio9Low = new CmdSetDigitalPortPin(DigitalChannelPGSISI2.DIG_CH_TXD1, true);
            mProgrammer.AccessFunction(ref setDio9Low);
            setDio9Low = new CmdSetDigitalPortPin(DigitalChannelPGSISI2.DIG_CH_TXD1, false);
            mProgrammer.AccessFunction(ref setDio9Low);
        }

        /// <summary>
        /// Reads one current value from the sensor in 8 bits format via SPI from XMC2Go board, uses CommunicationProtocol instance
        /// </summary>
        /// <param name="sr">Unused parameter overriden by Sensor class method we are overriding</param>
        /// <returns>Converted reading of the sensor in 8 bits format</returns>        
        public override ushort ReadCurrentSPI(ushort sr)
        {
            com.sendCommand(CommandsEnum.command.ReadCurrentSPI, 1);
            System.Threading.Thread.Sleep(5);
            // 5 is the board's reply code for a current read. Any other reply returns 0x4000,
            // which currentValueInAmpsFromSPI turns into 0 A.
            if (com.getUARTCommand() == 5)
            {
                int result = com.getResult();
                // A result with bit 15 clear is treated as a status error. It is still returned,
                // but only after an extra 10 ms pause.
                if (checkStatus((ushort)result))
                {
                    return (ushort)result;
                }
                else
                {
                    System.Threading.Thread.Sleep(10);
                    return (ushort)result;
                }
            }
            else
            {
                System.Threading.Thread.Sleep(10);
                return 0x4000;
            }
        }

        /// <summary>
        /// Reads one current value from the sensor from XMC2Go board via SICI, uses CommunicationProtocol instance
        /// </summary>
        /// <returns></returns>
        public override short ReadCurrentSICI()
        {
            com.sendCommand(CommandsEnum.command.ReadCurrentSICI, 1);
            System.Threading.Thread.Sleep(5);
            if (com.getUARTCommand() == 7)
            {
                currentValueSICI = (short)com.getResult();
                // The shift is arithmetic, so the sign is kept while the two lowest bits are
                // dropped.
                currentValueSICI = (short)(currentValueSICI >> 2);
                return currentValueSICI;
            }
            else
            {
                System.Threading.Thread.Sleep(10);
                return 0x4000;
            }
        }

        /// <summary>
        /// Returns the current value converted from SICI format to amperes
        /// </summary>
        /// <param name="input">Current value in SICI format</param>
        /// <returns>Converted current value to Amperes</returns>
        public override float currentValueInAmpsFromSICI(int input)
        {
            // Divides by 80 LSB per ampere. Example: 800 gives 10 A.
            float value = (float)input / 80;
            return value;
        }

        /// <summary>
        /// Returns the current value converted from SPI format to amperes
        /// </summary>
        /// <param name="input">Current value in SPI format</param>
        /// <returns>Converted current value to Amperes</returns>
        public override float currentValueInAmpsFromSPI(ushort input)
        {
            if (input != 0x4000)
            {
                float value;
                // Keeps the low 13 bits, which are offset by 0x1000 so that 4096 means 0 A, then
                // scales by 80 LSB/A. Example: 0x1320 is 800 above the offset, giving 10 A. The
                // sentinel 0x4000 maps to 0 A.
                int intermediateValue = input & 0x1FFF;
                value = (float)(intermediateValue - 0x1000) / 80;
                return value;
            }
            else
            {
                return (float)0.0;
            }
        }

        /// <summary>
        /// Reads the value from specified address register
        /// </summary>
        /// <param name="reg">Address of the read register in a format of int !EXAMPLE: read register 0x0C, input -> 12</param>
        /// <returns>Value of the read register</returns>
        public override ushort ReadRegister_XMC2Go(int reg)
        {
            // 8 is the reply code for a successful register read. On any other reply the buffers
            // are flushed and the read is tried again, up to 10 times; a final failure returns 0.
            for (ushort j = 0; j < 10; j++)
            {
                com.clearUartCommand();
                com.discardBuffers();

                com.sendCommand(CommandsEnum.command.ReadRegister, (byte)reg);
                System.Threading.Thread.Sleep(40);

                if (com.getUARTCommand() == 8)//Read Register command successful
                {
                    com.clearUartCommand();
                    return (ushort)com.getResult();
                }

                com.discardBuffers();
                System.Threading.Thread.Sleep(100);
                com.clearUartCommand();
            }
            return 0;
        }

        /// <summary>
        /// Returns the value calculated from OVCL register
        /// </summary>
        /// <returns>Value in Amperes</returns>
        public override short getOVCL()
        {
            // Same 3 A per step as ConvertOVCLRegisterToAmpere.
            return (short)(EEPROM.FindBlock("OVCL").Value * 3);
        }

        /// <summary>
        /// Returns the value of LP_SETTING register 
        /// </summary>
        /// <returns>Value of LP_SETTING register</returns>
        public override int getLP_Setting()
        {
            return EEPROM.FindBlock("LP_SETTING").Value;
        }

        /// <summary>
        /// Returns the value calculated from OVCF register
        /// </summary>
        /// <returns>Value in Nanoseconds</returns>
        public override ushort getOVCF()
        {
            if (EEPROM.FindBlock("OVCF").Value == 0)
                return 0;
            // Same mapping as ConvertOVCFRegisterToNanoseconds.
            return (ushort)(150 + (EEPROM.FindBlock("OVCF").Value - 1) * 100);
        }

        /// <summary>
        /// Returns the value of OCD_PP register
        /// </summary>
        /// <returns>Value of OCD_PP register</returns>
        public override int getFOC_PP()
        {
            return EEPROM.FindBlock("OCD_PP").Value;
        }

        /// <summary>
        /// Returns the value of SR_OCD register
        /// </summary>
        /// <returns>Value of SR_OCD register</returns>
        public override int getSR_FOC()
        {
            return EEPROM.FindBlock("SR_OCD").Value;
        }

        /// <summary>
        /// Returns the value of SR_DIO register
        /// </summary>
        /// <returns>Value of SR_DIO register</returns>
        public override int getSR_DIO()
        {
            return EEPROM.FindBlock("SR_DIO").Value;
        }

        /// <summary>
        /// Returns the value of USR_LOCK register
        /// </summary>
        /// <returns>Value of USR_LOCK register</returns>
        public override int getUSR_LOCK()
        {
            return EEPROM.FindBlock("USR_LOCK").Value;
        }

        /// <summary>
        /// Returns the value of OCD_OFF register
        /// </summary>
        /// <returns>Value of OCD_OFF register</returns>
        public override int getFOC_OFF()
        {
            return EEPROM.FindBlock("OCD_OFF").Value;
        }

        /// <summary>
        /// Returns the Chip ID by concatenetion 3 registers together
        /// </summary>
        /// <returns>Chip ID in a format of string</returns>
        public override string getChipID()
        {
            UInt64 sid = 0;
            sid = Convert.ToUInt64(EEPROM.FindBlock("CHIP_ID_0").Value);
            sid += Convert.ToUInt64(EEPROM.FindBlock("CHIP_ID_1").Value) << 16;
            sid += Convert.ToUInt64(EEPROM.FindBlock("CHIP_ID_2").Value) << 32;
            // Formatted as 12 hex digits, which covers the 48 bits of the three joined blocks.
            string stringSID = "0x" + string.Format("{0:X012}", sid);
            return stringSID;
        }

        /// <summary>
        /// Returns the IC_STAT register value
        /// </summary>
        /// <returns>IC_STAT register value</returns>
        public override int getIC_STAT()
        {
            return EEPROM.FindBlock("IC_STAT").Value;
        }
        
        /// <summary>
        /// Sedns the command for the SICI communication to the sensor.
        /// Allowes the usage without any library. Returns the response of the sensor.
        /// </summary>
        /// <param name="data">SICI command to be send to the sensor</param>
        /// <returns>Response of the sensor</returns>
        public override ushort siciCommand(ushort data)
        {
            byte[] sendBuffer = new byte[2];
            // The command word is sent high byte first, whatever the programmer's byte order is.
            sendBuffer[0] = (byte)((data & 0xFF00) >> 8);
            sendBuffer[1] = (byte)(data & 0x00FF);
            com.sendCommand(CommandsEnum.command.siciCommand, 1);
            System.Threading.Thread.Sleep(20);
            com.sendByte(sendBuffer, 2);
            System.Threading.Thread.Sleep(20);

            // 24 is the reply code for a SICI command. Any other reply returns 0, which cannot be
            // told apart from a real zero answer.
            if (com.getUARTCommand() == 24)
            {
                int response = com.getResult();
                return (ushort)response;
            }
            return 0;
        }
        
        /// <summary>
        /// Returns the firmware version of the sensor
        /// </summary>
        /// <returns>Firmware version</returns>
        public override string getFW()
        {
            com.sendCommand(CommandsEnum.command.FWVersion, 1);
            System.Threading.Thread.Sleep(20);
            if (com.getUARTCommand() == 25)
            {
                ushort result = (ushort)com.getResult();
                // The version is packed as three 5-bit fields, major in bits 10..14, minor in bits
                // 5..9 and debug in bits 0..4. Example: 0x0422 reads as 1.1.2.
                ushort major = (ushort)((result >> 10) & 0x001F);
                ushort minor = (ushort)((result >> 5) & 0x001F);
                ushort debug = (ushort)(result & 0x001F);
                return major + "." + minor + "." + debug;
            }
            return "Error";
        }

        /// <summary>
        /// Clears the input buffer by reading redundant, not necessary data for proper communication to the sensor
        /// </summary>
        public override void dummyRead()
        {
            // Flushes the buffers five times in a row, so replies that arrive late are dropped as
            // well.
            for (int i = 0; i < 5; i++)
            {
                com.discardBuffers();
            }
        }

        /// <summary>
        /// Function for changing the SPI frequency and SICI speed, when sensor is on NORMAL SPEED mode, while SPI test(current reading test) should be performed
        /// </summary>
        /// <param name="value">0 - NORMAL SPEED     1 - HIGH SPEED</param>
        public override void changeTiming(ushort value)
        {
            com.sendCommand(CommandsEnum.command.changeTiming, 1);
            System.Threading.Thread.Sleep(20);
            byte[] data = new byte[1];
            data[0] = (byte)value;
            com.sendByte(data, 1);
        }

        /// <summary>
        /// Function for reading the registers via XMC2Go integration in the GUI
        /// </summary>
        /// <returns></returns>
        public override Memory ReadEEP()
        {
            ushort read;
            foreach (MemoryLine ml in EEPROM.MemoryContent)
            {
                read = 0;
                read = ReadRegister_XMC2Go(Convert.ToInt32(ml.Address));
                ml.SetLine(read);
            }
            return EEPROM;
        }

        /// <summary>
        /// Function for writing the register via XMC2Go intergration in the GUI
        /// </summary>
        /// <param name="mem">Memory structure with new register values</param>
        public override void setRegisters(Memory mem)
        {
            Cursor.Current = Cursors.WaitCursor;
            int counter = 0;
            // Each register takes 3 bytes: the address, then the high byte, then the low byte. The
            // count is sent as a single byte, so more than 85 lines overflow it.
            byte[] registers = new byte[mem.MemoryContent.Count * 3];
            com.sendCommand(CommandsEnum.command.SetRegister, (byte)(mem.MemoryContent.Count * 3));
            System.Threading.Thread.Sleep(10);
            Memory memSnapShot = new Memory(mem);
            foreach (MemoryLine memoryContent in mem.MemoryContent)
            {
                registers[counter] = (byte)memoryContent.Address;
                registers[counter + 1] = (byte)(memoryContent.GetLine() >> 8);
                registers[counter + 2] = (byte)(memoryContent.GetLine() & 0x00FF);
                counter += 3;
            }
            com.sendByte(registers, mem.MemoryContent.Count * 3);

            while (!com.getFinishStatus()) ;
            com.resetInputBuffer();
            while (!com.getFinishStatus()) ;
            com.resetInputBuffer();

            Memory returnedReg = new Memory();
            int i;
            // The registers are read back five times and only the last read is compared; the
            // earlier reads serve to flush stale replies.
            for (i = 0; i < 5; i++)//dummy read
                returnedReg = ReadEEP();
            Cursor.Current = Cursors.Default;
            // Success is decided by comparing the read-back registers with the snapshot taken
            // before sending.
            if (memSnapShot.Equals(returnedReg))
            {
                MessageBox.Show("Setting registers complete");
            }
            else
                MessageBox.Show("Setting registers failed");
        }

        public override Memory burnEEP(Memory EEP)
        {
            Cursor.Current = Cursors.WaitCursor;
            int counter = 0;
            byte[] registers = new byte[EEP.MemoryContent.Count * 3];
            com.sendCommand(CommandsEnum.command.burnEEP, (byte)(EEP.MemoryContent.Count * 3));
            Memory memSnapShot = new Memory(EEP);
            foreach (MemoryLine memoryContent in EEP.MemoryContent)
            {
                registers[counter] = (byte)memoryContent.Address;
                registers[counter + 1] = (byte)(memoryContent.GetLine() >> 8);
                registers[counter + 2] = (byte)(memoryContent.GetLine() & 0x00FF);
                counter += 3;
            }
            com.sendByte(registers, EEP.MemoryContent.Count * 3);

            while (!com.getFinishStatus()) ;
            com.resetInputBuffer();
            while (!com.getFinishStatus()) ;
            // The second completion signal carries the iteration count. 127 means the burn failed,
            // whatever the readback shows.
            noIterations = (ushort)com.getResult();
            com.resetInputBuffer();

            Memory returnedReg = ReadEEP();
            Cursor.Current = Cursors.Default;
            // A burn counts as successful only when the count is not 127 and the readback matches
            // the snapshot.
            if (noIterations != 127)
            {
                if (memSnapShot.Equals(returnedReg))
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
            return returnedReg;
        }

        /// <summary>
        /// Check if the CS is pulled down, by reading the XMC2GO pin
        /// </summary>
        /// <returns>True for the for correct state, False for wrong state</returns>
        public override bool checkCsPullDown()
        {
            com.sendCommand(CommandsEnum.command.checkCsPullDown, 1);
            System.Threading.Thread.Sleep(50);
            if (com.getUARTCommand() == 26)
            {
                // A result of 0 means the pin reads low, and that is reported as the wrong state.
                if (com.getResult() == 0)//pulled low, return false
                    return false;
                else
                    return true;
            }
            System.Threading.Thread.Sleep(50);
            return false;
        }
        /// <summary>
        /// Check if the programming voltage is pulled up, by reading the XMC2GO pin
        /// </summary>
        /// <returns>True if the correct voltage is applied</returns>
        public override bool checkProgrammingVoltage()
        {
            com.sendCommand(CommandsEnum.command.checkProgrammingVoltage, 1);
            System.Threading.Thread.Sleep(50);
            if (com.getUARTCommand() == 15)
            {
                if (com.getResult() == 0)//pulled low, return false
                    return false;
                else
                    return true;
            }
            System.Threading.Thread.Sleep(50);
            return false;
        }

        private bool checkStatus(ushort input)
        {
            bool err;
            int newVar = 0;
            // Bit 15 set means a valid reading, so the method returns true for a good frame
            // despite the variable name err.
            newVar = input >> 15;
            if (newVar == 1)
            {
                err = false;
            }
            else
                err = true;
            return err;
        }

        /// <summary>
        /// Disconnect communication with XMC2Go board
        /// </summary>
        public void disconnectXMC()
        {
            com.disconnect();
        }

        /// <summary>
        /// Clear input buffer via XMC2GO
        /// </summary>
        public void discardBuffers()
        {
            com.discardBuffers();
        }
        #endregion
    }
}
