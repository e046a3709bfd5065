/*
 * Names the four PGSISI2 analog in/out channels as bytes 0 to 3.
 */
namespace ProgrammerModule
{
    public enum AnalogInOutChannelPGSISI2 : byte
    {
        AN_INOUT1 = 0,
        AN_INOUT2 = 1,
        AN_INOUT3 = 2,
        AN_INOUT4 = 3
    };
}
