/*
 * Names the two PGSISI2 analog in/out range settings, stored as bytes 0 and 1.
 */
namespace ProgrammerModule
{
    public enum AnalogInOutChannelRangePGSISI2:byte
    {
        Range_5V,
        Range_25V
    }
}
