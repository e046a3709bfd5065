/*
 * Holds the SSC clock dividers for each programmer type as named rates.
 */
using System;

namespace ProgrammerModule
{
    public class SSCBaudRate
    {
        /// <summary>
        /// Each value is a divider: the rate is 20 Mbit/s / (value + 1), so 9 gives 2 Mbit/s and
        /// 199 gives 100 kbit/s.
        /// </summary>
        public enum PGSISI2:UInt16
        {
            Baud20Mbits = 0,
            Baud10Mbits = 1,
            Baud5Mbits = 3,
            Baud2Mbits = 9,
            Baud1Mbits = 19,
            Baud750Kbits = 26, // the nearest divider: 20 Mbit/s / 27 = 741 kbit/s
            Baud500Kbits = 39,
            Baud200Kbits = 99,
            Baud100Kbits = 199,
            Baud306Dot6bits = 0xFFFF
        }

        /// <summary>
        /// Uses the same divider scheme from 12 Mbit/s: 11 gives 1 Mbit/s and 273 gives about 43.8
        /// kbit/s.
        /// </summary>
        public enum UWLink:UInt16
        {
            Baud12Mbits = 0,
            Baud6Mbits = 1,
            Baud1Dot3Mbits = 8,
            Baud1Mbits = 11,
            Baud750kbits = 15,
            Baud666Dot7kbits = 17,
            Baud600kbits = 19,
            Baud500kbits = 23,
            Baud266Dot7kbits = 44,
            Baud200kbits = 59,
            Baud133Dot3kbits = 89,
            Baud100kbits = 119,
            Baud183Dot11bits = 0xFFFF,
            Baud43Dot8kbits = 273
        }
    }
}
