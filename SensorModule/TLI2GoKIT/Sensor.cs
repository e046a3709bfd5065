#region Using Directives

using System;
using MemoryModule;
using HelperLibrary;

#endregion

namespace SensorModule.TLI2GoKIT
{
    /// <summary>
    /// Common operations for a sensor on the kit: register and current reads, memory burning and
    /// hardware checks.
    /// </summary>
    public abstract class Sensor
    {
        /// <summary>
        /// Reads the current of system. Running the custom firmware, it
        /// will return the Value 0 -> Gradzahl
        /// 
        /// Running the Product Firmware with SPI it will the SR-Register.
        /// </summary>
        public abstract ushort ReadCurrentSPI(ushort sr);

        public abstract short ReadCurrentSICI();

        /// <summary>
        /// Converts a raw value read over SICI into amperes.
        /// </summary>
        public abstract float currentValueInAmpsFromSICI(int input);

        /// <summary>
        /// Converts the SR-Register RAW-Value to Current in Ampère.
        /// </summary>
        public abstract float currentValueInAmpsFromSPI(ushort input);

        /// <summary>
        /// Reads one register by number.
        /// </summary>
        public abstract ushort ReadRegister_XMC2Go(int reg);

        /// <summary>
        /// Sensor runs custom firmware!
        /// </summary>
        /// <returns>OverCurrentLimit</returns>
        public abstract short getOVCL();

        public abstract int getLP_Setting();

        public abstract ushort getOVCF();

        public abstract int getFOC_PP();

        public abstract int getSR_FOC();

        public abstract int getSR_DIO();

        public abstract int getUSR_LOCK();

        public abstract int getFOC_OFF();

        public abstract string getChipID();

        public abstract int getIC_STAT();

        public abstract ushort siciCommand(ushort data);

        public abstract string getFW();



        public abstract void dummyRead();

        public abstract void changeTiming(ushort value);

        public abstract Memory ReadEEP();
        public abstract void setRegisters(Memory mem);
        /// <summary>
        /// Writes newEEPDev to the sensor's memory and returns a Memory result.
        /// </summary>
        public abstract Memory burnEEP(Memory newEEPDev);
        /// <summary>
        /// Reports whether the chip-select pull-down check passed.
        /// </summary>
        public abstract bool checkCsPullDown();
        /// <summary>
        /// Reports whether the programming voltage check passed.
        /// </summary>
        public abstract bool checkProgrammingVoltage();
    }
}
