/*
 * Encodes SSC word widths from 2 to 16 bits as width minus one, so Width8Bits is 7. No 1-bit width
 * is listed.
 */
namespace ProgrammerModule
{
    public enum SSCDataWidth:ushort
    {
        Width2Bits = 1,
        Width3Bits = 2,
        Width4Bits = 3,
        Width5Bits = 4,
        Width6Bits = 5,
        Width7Bits = 6,
        Width8Bits = 7,
        Width9Bits = 8,
        Width10Bits = 9,
        Width11Bits = 10,
        Width12Bits = 11,
        Width13Bits = 12,
        Width14Bits = 13,
        Width15Bits = 14,
        Width16Bits = 15
    }
}
