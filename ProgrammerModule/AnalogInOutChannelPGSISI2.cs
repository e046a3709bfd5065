namespace ProgrammerModule
{
    /// <summary>
    /// Values start at 0, one below the number in each name. The sensor drivers name the
    /// channels by value: AnalogInputOutput0 and AIO_0 are AN_INOUT1, and so on.
    /// </summary>
    public enum AnalogInOutChannelPGSISI2 : byte
    {
        AN_INOUT1 = 0,
        AN_INOUT2 = 1,
        AN_INOUT3 = 2,
        AN_INOUT4 = 3,
        AnalogInputOutput0 = AN_INOUT1, AnalogInputOutput1 = AN_INOUT2,
        AnalogInOut2Hardtrim = AN_INOUT3, AnalogInOut3Programming = AN_INOUT4,
        AIO_0 = AN_INOUT1, AIO_1 = AN_INOUT2, AIO_2 = AN_INOUT3, AIO_3 = AN_INOUT4
    };
}
