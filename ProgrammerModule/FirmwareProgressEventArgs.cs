/*
 * Carries a progress text and percentage for the boot and flash steps that PGSISI2 and UWLink
 * report through OnProgressEventChanged.
 */
using HelperLibrary;
using System;

namespace ProgrammerModule
{
    public class FirmwareProgressEventArgs : EventArgs
    {
        private string mStatus;
        private double mPercent;

        public double Percent
        {
            get
            {
                return mPercent;
            }
        }
        public string Status
        {
            get
            {
                return mStatus;
            }
        }

        public FirmwareProgressEventArgs(string Status, double Percent)
        {
            mStatus = Status;
            // Negative values and NaN fail this test and throw. There is no upper limit.
            if (Percent >= 0)
            {
                mPercent = Percent;
            }
            else
            {
                throw new LoggedException("Firmware ProgressEventArgs: There can not be an negative percent value");
            }
        }
    }
}
