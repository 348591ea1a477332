using System;

namespace Intuit.Spc.Foundations.Portability.Util
{
    /// <summary>
    /// A date and time to the millisecond, with its fields, arithmetic and comparisons.
    /// </summary>
    [Serializable]
    public abstract class SpcfCalendar : IComparable
    {
        protected abstract SpcfCalendar DoParse(string pattern, string dateString);

        protected abstract SpcfCalendar DoGetMaxDate();

        protected abstract SpcfCalendar DoGetMinDate();

        protected abstract SpcfCalendar DoGetNow();

        /// <summary>
        /// Parses dateString with a date format pattern.
        /// </summary>
        public static SpcfCalendar Parse(string pattern, string dateString)
        {
            return SpcfFactory.Instance.CreateCalendar().DoParse(pattern, dateString);
        }

        /// <summary>
        /// The latest date a calendar can hold.
        /// </summary>
        public static SpcfCalendar MaxDate
        {
            get { return SpcfFactory.Instance.CreateCalendar().DoGetMaxDate(); }
        }

        /// <summary>
        /// The earliest date a calendar can hold.
        /// </summary>
        public static SpcfCalendar MinDate
        {
            get { return SpcfFactory.Instance.CreateCalendar().DoGetMinDate(); }
        }

        /// <summary>
        /// The current time, in UTC.
        /// </summary>
        public static SpcfCalendar Now
        {
            get { return SpcfFactory.Instance.CreateCalendar().DoGetNow(); }
        }

        public abstract void AddDays(int days);

        public abstract void AddHours(int hours);

        public abstract void AddMilliseconds(int milliseconds);

        public abstract void AddMinutes(int minutes);

        public abstract void AddMonths(int months);

        public abstract void AddSeconds(int seconds);

        public abstract void AddYears(int years);

        public abstract bool After(SpcfCalendar calendar);

        public abstract bool Before(SpcfCalendar calendar);

        public abstract int CompareTo(object o);

        /// <summary>
        /// Formats this date with a date format pattern.
        /// </summary>
        public abstract string Format(string pattern);

        public abstract int Year { get; }

        public abstract int Month { get; }

        public abstract int Day { get; }

        public abstract int Hour { get; }

        public abstract int Minute { get; }

        public abstract int Second { get; }

        public abstract int Millisecond { get; }

        /// <summary>
        /// Milliseconds since 1970-01-01 00:00.
        /// </summary>
        public abstract long TimeInMilliseconds { get; }

        public abstract int DayOfYear { get; }

        /// <summary>
        /// 1 for Sunday through 7 for Saturday.
        /// </summary>
        public abstract int DayOfWeek { get; }

        public abstract int DaysInMonth { get; }

        public abstract int DaysInYear { get; }

        public abstract void SetValues(int year, int month, int day, int hour, int minute, int second, int millisecond);

        public abstract void SetValues(int year, int month, int day);

        /// <summary>
        /// This date less calendar, in milliseconds.
        /// </summary>
        public abstract long Subtract(SpcfCalendar calendar);
    }
}
