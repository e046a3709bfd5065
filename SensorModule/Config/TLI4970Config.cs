/*
 * Holds the settings for this sensor type: file names for its EEPROM and RAM configuration, and
 * the SPI mode. SetToDefaultValues sets the two default XML file names and an SPI mode of shift on
 * the leading edge, clock idle low and MSB first.
 */
using System;
using HelperLibrary;

namespace SensorModule.Config
{
    public class TLI4970Config : Configuration
    {
        public String EEPROMConfig;
        public String RAMConfig;

        public SPIConfigSensor SPIConfig;

        public override void SetToDefaultValues()
        {
            EEPROMConfig = "TLI4970EEPROM.xml";
            RAMConfig = "TLI4970RAM.xml";
            SPIConfig = new SPIConfigSensor();

            SPIConfig.ClockPhase = SSCClockPhase.ShiftDataOnLeadingEdge;
            SPIConfig.ClockPolarity = SSCClockPolarity.IdleClockLow;
            SPIConfig.Heading = SSCHeading.MSBFirst;

        }
    }
    /// <summary>
    /// Each of these enums uses UInt16 storage and starts at 0, so its second member is 1.
    /// </summary>
    public enum SSCClockPhase : UInt16
    {
        ShiftDataOnLeadingEdge = 0,
        ShiftDataOnTrailingEdge,
    }

    public enum SSCClockPolarity : UInt16
    {
        IdleClockLow = 0,
        IdleClockHigh,
    }

    public enum SSCHeading : UInt16
    {
        LSBFirst = 0,
        MSBFirst,
    }
}
