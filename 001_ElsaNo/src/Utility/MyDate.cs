/*
 * Static helpers that return the first or last day of the month, quarter or year containing a
 * given date, always at midnight because they build new dates from year and month only.
 */
using System;

namespace ElsaNo.Utility
{
    public class MyDate
    {
        public MyDate() { }

        #region 得到指定日期的
        public static DateTime DayOfMonth(DateTime time, bool firstDay)
        {
            DateTime thisMonth = new DateTime(time.Year, time.Month, 1);
            // The last day is the first of the next month minus one day, which handles month
            // lengths and leap-year Februaries.
            if (firstDay) return thisMonth;
            else return thisMonth.AddMonths(1).AddDays(-1);
        }

        public static DateTime DayOfQuarter(DateTime time, bool firstDay)
        {
            int firstMonth = 0;
            // Maps the month to its quarter's first month, 1, 4, 7 or 10. Month 5 gives 4, and its
            // last day is the day before the first of month 7.
            switch (time.Month)
            {
                case 1:
                case 2:
                case 3:
                    firstMonth = 1;
                    break;
                case 4:
                case 5:
                case 6:
                    firstMonth = 4;
                    break;
                case 7:
                case 8:
                case 9:
                    firstMonth = 7;
                    break;
                case 10:
                case 11:
                case 12:
                    firstMonth = 10;
                    break;
            }
            DateTime Quarter = new DateTime(time.Year, firstMonth, 1);
            if (firstDay) return Quarter;
            else return Quarter.AddMonths(3).AddDays(-1);
        }

        public static DateTime DayOfYear(DateTime time, bool firstDay)
        {
            if (firstDay) return new DateTime(time.Year, 1, 1);
            else return new DateTime(time.Year, 12, 31);
        }
        #endregion
    }
}
