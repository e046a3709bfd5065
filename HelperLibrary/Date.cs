/*
 * Holds a day, month and year, each range-checked in its own setter, and turns them into a
 * DateTime or a "day.month.year" string. Equality and hashing compare all three fields. Because
 * each setter checks its field alone, a day the month lacks passes here and fails only in
 * ToDateTime.
 */
using System;

namespace HelperLibrary
{
    /// <summary>
    /// Represent a date with day, month and year
    /// </summary>
    public class Date
    {
        private int mDay;
        private int mMonth;
        private int mYear;

        public int Day
        {
            get { return mDay; }
            set
            {
                if ((value > 0) && (value <= 31))
                    mDay = value;
                else
                    throw new Exception("Illegal Day Value");
            }
        }

        public int Month
        {
            get { return mMonth; }
            set
            {
                if ((value > 0) && (value <= 12))
                    mMonth = value;
                else
                    throw new Exception("Illegal Month Value");
            }
        }

        public int Year
        {
            get { return mYear; }
            set
            {
                if (value > 0)
                    mYear = value;
                else
                    throw new Exception("Illegal Year Value");
            }
        }

        /// <summary>
        /// Writes the fields directly, without the setters, so the default date is 1.1.1.
        /// </summary>
        public Date()
        {
            mYear = 1;
            mMonth = 1;
            mDay = 1;
        }

        /// <summary>
        /// Goes through the setters, so any value out of range throws. Day is allowed up to 31 for
        /// every month.
        /// </summary>
        public Date(int Day, int Month, int Year)
        {
            this.Year = Year;
            this.Month = Month;
            this.Day = Day;
        }

        /// <summary>
        /// Convert the date to DateTime
        /// </summary>
        public DateTime ToDateTime()
        {
            // DateTime rejects a day the month does not have, so a day of 31 with a month of 2
            // throws here.
            return new DateTime(mYear, mMonth, mDay);
        }

        public override string ToString()
        {
            // No zero padding: day 5 and month 3 give "5.3." followed by the year.
            return mDay + "." + mMonth + "." + mYear;
        }

        public static bool operator ==(Date d1, Date d2)
        {
            return ((d1.Year == d2.Year) && (d1.Month == d2.Month) && (d1.Day == d2.Day));
        }

        public static bool operator !=(Date d1, Date d2)
        {
            return ((d1.Year != d2.Year) || (d1.Month != d2.Month) || (d1.Day != d2.Day));
        }

        public override bool Equals(object obj)
        {
            return obj is Date && this == (Date)obj;
        }

        public override int GetHashCode()
        {
            // Equal dates give equal hashes, but different dates can share one, since only the sum
            // counts: 1.2 and 2.1 in the same year both give year + 3.
            return Year + Month + Day;
        }

    }
}
