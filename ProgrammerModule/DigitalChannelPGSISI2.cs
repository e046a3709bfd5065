/*
 * Numbers the eleven PGSISI2 digital channels 0 to 10. DIG_P0 to DIG_P3 come first, then the named
 * serial and PWM lines.
 */
namespace ProgrammerModule
{
    public enum DigitalChannelPGSISI2 : byte
    {
        DIG_P0 = 0,
        DIG_P1 = 1,
        DIG_P2 = 2,
        DIG_P3 = 3,
        DIG_CH_MTSR0 = 4,
        DIG_CH_MRST0 = 5,
        DIG_CH_SCLK0 = 6,
        DIG_CH_RXD1 = 7,
        DIG_CH_TXD1 = 8,
        DIG_CH_PWM0 = 9,
        DIG_CH_PWM1 = 10
    }
}
