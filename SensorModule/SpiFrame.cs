/*
 * Decodes one 16-bit SPI word from a current sensor. Bit 15 marks it as a value word or a status
 * word, and bit 14 is parity. The constructor then fills either the overcurrent flag and current
 * fields or the four error flags and reserved bits. The other group keeps its defaults. ParityOk
 * and Raw both work from the stored raw word.
 */
#region Using Directives

using System;

#endregion

namespace SensorModule
{
    public class SpiFrame
    {
        #region Enums

        public enum eStatus
        {
            ValueWord = 0,
            StatusWord = 1
        }

        #endregion

        #region Members

        // These bits are standard -> TLI5012B data sheet page 12f.

        public bool ParityBit;

        #region When ValueWord:

        public bool OCD;

        #endregion

        #region When StatusWord:

        public bool HardwareError;
        public bool OverloadError;
        public bool TempError;
        public bool CommError;

        #endregion

        private ushort mRaw;
        public ushort CurrentLsb;
        public ushort Reserved;
        public double CurrentAmpere;
        public eStatus Status;
        #endregion


        #region Constructor

        public SpiFrame(ushort lsb)
        {
            this.mRaw = lsb;

            // MSB:
            this.Status = (eStatus)((lsb & 0x8000) >> 15);
            this.ParityBit = Convert.ToBoolean((lsb & 0x4000) >> 14);

            if (this.Status == eStatus.ValueWord)
            {
                this.OCD = Convert.ToBoolean((lsb & 0x2000) >> 13);
                this.CurrentLsb = Convert.ToUInt16(lsb & 0x1FFF);
                // The 13-bit count is centred on 4096 at 12.5 mA per step. For example, 4096 gives
                // 0 A, 4176 gives 80 × 0.0125 = 1.0 A, and 0 gives -51.2 A.
                this.CurrentAmpere = ((float)this.CurrentLsb - 4096) * 0.0125d;
            }
            else
            {
                // When StatusWord:

                this.HardwareError = Convert.ToBoolean((lsb & 0x2000) >> 13);
                this.OverloadError = Convert.ToBoolean((lsb & 0x1000) >> 12);
                this.TempError = Convert.ToBoolean((lsb & 0x800) >> 11);
                this.CommError = Convert.ToBoolean((lsb & 0x400) >> 10);
                this.Reserved = Convert.ToUInt16(lsb & 0x3FF);
            }
        }

        #endregion


        public string ParityOk()
        {
            int parityCount = 0;
            for (int i = 0; i < 16; i++)
            {
                parityCount += (mRaw >> i) & 0x01;
            }

            // The count covers all 16 bits, including the parity bit itself, and an odd total is
            // reported as ok. For example, 0x8001 has two set bits, so it gives "wrong".
            if (parityCount % 2 == 1)
                return "ok";
            else
                return "wrong"; 
        }
        #region Properties

        public string Raw
        {
            get { return "0x" + string.Format("{0:X4}", mRaw); }
        }

        #endregion
    }
}
