/*
 * Computes and checks parity over a Memory whose line addresses run from 0 upward. Row parity
 * keeps one bit per line at RowParityPosition, and column parity XORs every line into the line at
 * ColumnParityAddress. The mode given to the constructor decides which of the two apply. A
 * predicate picks odd or even row parity per line address. CalcParity writes the parity bits
 * through the memory's line getters and setters, and CheckParity recomputes them against the
 * stored bits.
 */
using System;
using HelperLibrary;

namespace MemoryModule
{
    [Serializable()]
    public class MemoryParityCalc
    {
        public enum ParityCalc { ColumnParity, RowParity, both }

        private UInt32 mColumnParityAddress;
        public UInt32 ColumnParityAddress
        {
            get { return mColumnParityAddress; }
            set { mColumnParityAddress = value; }
        }

        private UInt32 mRowParityPosition;
        public UInt32 RowParityPosition
        {
            get { return mRowParityPosition; }
            set { mRowParityPosition = value; }
        }

        /// <summary>
        /// The XOR over all lines starts from this preset, so the stored column parity is preset ^
        /// other lines, and CheckParity's XOR over all lines, parity line included, comes back to
        /// 0.
        /// </summary>
        private UInt32 mColumnParityPreset;
        public UInt32 ColumnParityPreset
        {
            get { return mColumnParityPreset; }
            set { mColumnParityPreset = value; }
        }

        private ParityCalc mCalcSetting;
        private Predicate<UInt32> mIsOddParity;

        public MemoryParityCalc(ParityCalc CalcSetting)
        {
            mCalcSetting = CalcSetting;
            mColumnParityAddress = 0;
            mRowParityPosition = 0;
            mColumnParityPreset = 0;

            // By default every row uses odd parity until SetRowParityPredicate replaces this.
            mIsOddParity = delegate(UInt32 Add)
            {
                return true;
            };
        }

        public void SetRowParityPredicate(Predicate<UInt32> IsOddParity)
        {
            mIsOddParity = IsOddParity;
        }

        /// <summary>
        /// Lines are looked up by loop index, so line addresses are expected to run from 0 to
        /// Count-1. The column parity line is overwritten at the end, except in RowParity mode.
        /// </summary>
        public void CalcParity(ref Memory Mem)
        {
            // The row parity bit must lie inside the line; ColumnParity mode never uses it, so it
            // is not checked there.
            if (mCalcSetting != ParityCalc.ColumnParity && mRowParityPosition >= Mem.LineBitSize)
                throw new LoggedException("Rowparity position is out of range");

            UInt32 CurrentParity = mColumnParityPreset;
            for (UInt32 i = 0; i < Mem.MemoryContent.Count; i++)
            {
                // The column parity line is skipped, so it neither feeds its own XOR nor gets a
                // row bit; in RowParity mode it is an ordinary line.
                if (i != mColumnParityAddress || mCalcSetting == ParityCalc.RowParity)
                {
                    UInt32 CurrentLine = Mem.GetMemoryLine(i);
                    if (mCalcSetting != ParityCalc.ColumnParity)
                        CalcParityAndSetOfRow(ref CurrentLine, Mem.LineBitSize, mIsOddParity(i));
                    // Row parity is set before XORing, so the column parity also covers the row
                    // parity bits.
                    CurrentParity ^= CurrentLine;
                    Mem.SetMemoryLine(i, CurrentLine);
                }
            }
            if (mCalcSetting != ParityCalc.RowParity)
                Mem.SetMemoryLine(mColumnParityAddress, CurrentParity);
        }

        public bool CheckParity(Memory Mem)
        {
            if (mCalcSetting != ParityCalc.ColumnParity && mRowParityPosition >= Mem.LineBitSize)
                throw new LoggedException("Rowparity position is out of range");

            UInt32 ColumnParity = mColumnParityPreset;
            for (UInt32 i = 0; i < Mem.MemoryContent.Count; i++)
            {
                UInt32 CurrentLine = Mem.GetMemoryLine(i);
                if (mCalcSetting != ParityCalc.ColumnParity)
                {
                    UInt32 RowParity = CalcParityOfRow(CurrentLine, Mem.LineBitSize, mIsOddParity(i));
                    // The recomputed parity XOR the stored bit is 0 only if they match.
                    RowParity ^= (CurrentLine & (UInt32)(1 << (int)mRowParityPosition)) >> (int)mRowParityPosition;
                    if (RowParity != 0)
                        return false;
                }
                ColumnParity ^= CurrentLine;
            }
            //if Column check is specified and the columnparity isn't 0
            if (mCalcSetting != ParityCalc.RowParity && ColumnParity != 0)
            { return false; }
            return true;
        }

        private UInt32 CalcParityOfRow(UInt32 line, UInt32 LineBitSize, bool RowParityIsOdd)
        {
            UInt32 position = 1;
            UInt32 CurrentParity = 0;
            if (RowParityIsOdd)
                CurrentParity = 1;
            for (int j = 0; j < LineBitSize; j++)
            {
                if (j != LineBitSize - 1 - mRowParityPosition)
                    CurrentParity ^= (line & (position << (int)LineBitSize - j - 1)) >> (int)LineBitSize - j - 1;
            }
            return CurrentParity;
        }

        /// <summary>
        /// Sets the parity bit when the computed parity is 1 and clears it otherwise, leaving all
        /// other bits as they were.
        /// </summary>
        private void CalcParityAndSetOfRow(ref UInt32 line, UInt32 LineBitSize, bool RowParityIsOdd)
        {
            UInt32 RowParity = CalcParityOfRow(line, LineBitSize, RowParityIsOdd);
            UInt32 position = 1;
            if (RowParity != 0)
                line |= position << (int)mRowParityPosition;
            else
                line &= ~(position << (int)mRowParityPosition);
        }
    }
}
