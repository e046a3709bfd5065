/*
 * Decodes one streamed two-byte sample into a 13-bit raw value and two scaled current readings,
 * all computed once in the constructor.
 */
using System;

namespace SensorModule.TLI2GoKIT
{
    public class SPIFrameFast
    {
        UInt16 currentValue = 0;
        float currentValueInAmps = 0;
        float currentValueInAmps25 = 0;
        public SPIFrameFast (Byte[] uartResult)
        {
            // The low byte comes first, and the top three bits are dropped, so the raw value
            // ranges from 0 to 8191.
            currentValue = (ushort)(((uartResult[1] << 8) + uartResult[0]) & 0x1FFF);

            // 4096 is subtracted before scaling: raw 4176 gives 1.0 and 0.5, and raw 0 gives -51.2
            // and -25.6.
            currentValueInAmps = ((ushort)(currentValue & 0x1FFF) - 4096) / 80.0f;
            currentValueInAmps25 = ((ushort)(currentValue & 0x1FFF) - 4096) / 160.0f;

        }
        public UInt16 getCurrentValue()
        {
            return currentValue;
        }
        public float getCurrentValueInAmps()
        {
            return currentValueInAmps;
        }
        public float getCurrentValueInAmps25()
        {
            return currentValueInAmps25;
        }
    }
}
