namespace ProgrammerModule
{
    /// <summary>
    /// Implicit values 0 and 1, so reordering changes the values.
    /// </summary>
    public enum AnalogInOutChannelRangePGSISI2:byte
    {
        Range_5V,
        Range_25V,
        LowRange = Range_5V, HighRange = Range_25V,
        RANGE_2_5_V = Range_5V, RANGE_25_V = Range_25V
    }
}
