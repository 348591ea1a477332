/*
 * Holds one DateTime, kept at whole milliseconds and limited to the range from 1600-01-01 through
 * 9999-12-31 23:59:59.999. Field reads and arithmetic go through a per-instance GregorianCalendar.
 * Each Add method builds a candidate value, checks its range and only then assigns it, so a failed
 * add leaves the value unchanged. Values convert to and from milliseconds counted from 1970-01-01.
 * Formatting and parsing are delegated to the static SpcfDateFormat helpers. Comparisons accept
 * only other SpcfCalendarImpl instances.
 */
using System;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.Portability.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Util
{
	[Serializable]
	public class SpcfCalendarImpl : SpcfCalendar
	{
		/// <summary>
		/// Inclusive bounds, used by CheckDateRange and returned by DoGetMaxDate and DoGetMinDate.
		/// </summary>
		private static readonly System.DateTime MaxDateValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
		private static readonly System.DateTime MinDateValue = new System.DateTime(1600, 1, 1, 0, 0, 0, 0);
		/// <summary>
		/// These are the same two instants expressed as millisecond offsets from 1970-01-01, the
		/// base that TimeInMilliseconds uses. The millisecond constructor checks them before
		/// adding, so the add cannot leave the DateTime range.
		/// </summary>
		private static readonly long MaxMillisecondValue = 253402300799999;
		private static readonly long MinMillisecondValue = -11676096000000;

		protected System.Globalization.GregorianCalendar mThirdPartyGregorianCalendar;
		protected System.DateTime mThirdPartyDateTime;


		/// <summary>
		/// Copies the current UTC clock fields through SetValues, which drops anything finer than a
		/// millisecond.
		/// </summary>
		public SpcfCalendarImpl()
		{
			mThirdPartyGregorianCalendar = new System.Globalization.GregorianCalendar();
			System.DateTime d = System.DateTime.UtcNow;
			SetValues(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second, d.Millisecond);
		}

		public SpcfCalendarImpl(int year, int month, int day, int hour, int minute, int second, int millisecond)
		{
			mThirdPartyGregorianCalendar = new System.Globalization.GregorianCalendar();
			SetValues(year, month, day, hour, minute, second, millisecond);
		}

		public SpcfCalendarImpl(int year, int month, int day)
		{
			mThirdPartyGregorianCalendar = new System.Globalization.GregorianCalendar();
			SetValues(year, month, day);
		}

		/// <summary>
		/// 0 gives 1970-01-01 00:00:00, and -1000 gives 1969-12-31 23:59:59.
		/// </summary>
		public SpcfCalendarImpl(long milliseconds)
		{
			if (milliseconds < SpcfCalendarImpl.MinMillisecondValue ||
				milliseconds > SpcfCalendarImpl.MaxMillisecondValue)
			{
				throw new SpcfIllegalArgumentException();
			}

				mThirdPartyGregorianCalendar = new System.Globalization.GregorianCalendar();
				mThirdPartyDateTime = new System.DateTime(1970, 1, 1, mThirdPartyGregorianCalendar);
				mThirdPartyDateTime = mThirdPartyDateTime.AddMilliseconds(milliseconds);

				CheckDateRange(mThirdPartyDateTime);
		}

		public SpcfCalendarImpl(System.DateTime dateTime)
		{
		    mThirdPartyGregorianCalendar = new System.Globalization.GregorianCalendar();
			CheckDateRange(dateTime);
			// The range is checked on the input first, then the ticks past the last whole
			// millisecond are removed, so a value 1.2345 ms past a second keeps exactly 1 ms.
			// Rebuilding from ticks alone leaves the DateTimeKind unspecified.
			mThirdPartyDateTime = new System.DateTime(dateTime.Ticks - dateTime.Ticks % TimeSpan.TicksPerMillisecond);
		}

		public System.DateTime ToSpecific()
		{
			return mThirdPartyDateTime;
		}

		private void CheckDateRange(System.DateTime date)
		{
				if (date < SpcfCalendarImpl.MinDateValue ||
					date > SpcfCalendarImpl.MaxDateValue)
				{
					throw new SpcfIllegalArgumentException();
				}
		}

		/// <summary>
		/// Checks year, then month, then day. The day limit comes from GetDaysInMonth, so
		/// 1900-02-29 fails because 1900 is not a leap year.
		/// </summary>
		private void CheckYearMonthDayValues(int year, int month, int day)
		{
			try
			{
                if (year > 9999 || year < 1600)
                    throw new SpcfIllegalArgumentException("year value out of range");
                if (month > 12 || month < 1)
                    throw new SpcfIllegalArgumentException("month value out of range");
				int daysInMonth = mThirdPartyGregorianCalendar.GetDaysInMonth(year, month);
                if (day > daysInMonth || day < 1)
                     throw new SpcfIllegalArgumentException("day value out of range");
			}
			catch (System.ArgumentOutOfRangeException ex)
			{
				throw new SpcfIndexOutOfBoundsException(ex);
			}
		}

		/// <summary>
		/// Seconds must fall in 0–59, so a leap second of 60 is rejected.
		/// </summary>
		private void CheckHourMinuteSecondMillisecondValues(int hour, int minute,
															int seconds, int milliseconds)
		{
			if (hour > 23 || hour < 0)
				throw new SpcfIllegalArgumentException("hour value out of range");

			if (minute > 59 || minute < 0)
				throw new SpcfIllegalArgumentException("minute value out of range");

			if (seconds > 59 || seconds < 0)
				throw new SpcfIllegalArgumentException("seconds value out of range");

			if (milliseconds > 999 || milliseconds < 0)
				throw new SpcfIllegalArgumentException("milliseconds value out of range");
		}

		protected override SpcfCalendar DoParse(string pattern, string dateString)
		{
			// The order of the two arguments is reversed between DoParse and SpcfDateFormat.Parse.
			return SpcfDateFormat.Parse(dateString, pattern);
		}

		protected override SpcfCalendar DoGetMaxDate()
		{
			return new SpcfCalendarImpl(SpcfCalendarImpl.MaxDateValue);
		}

		protected override SpcfCalendar DoGetMinDate()
		{
			return new SpcfCalendarImpl(SpcfCalendarImpl.MinDateValue);
		}

		protected override SpcfCalendar DoGetNow()
		{
			// The current UTC time, truncated to the millisecond by the DateTime constructor.
			return new SpcfCalendarImpl(System.DateTime.UtcNow);
		}

		/// <summary>
		/// Every Add method follows the same steps: compute, check the range, then assign. A result
		/// outside the range, or beyond what DateTime can hold, throws SpcfIllegalArgumentException
		/// and leaves the stored value as it was.
		/// </summary>
		public override void AddDays(int days)
		{
					try
					{
						System.DateTime tempCal = mThirdPartyGregorianCalendar.AddDays(mThirdPartyDateTime, days);
						CheckDateRange(tempCal);
						mThirdPartyDateTime = tempCal;
					}
					catch (System.ArgumentOutOfRangeException ex)
					{
						throw new SpcfIllegalArgumentException(ex);
					}
					catch (System.ArgumentException ex)
					{
						throw new SpcfIllegalArgumentException(ex);
					}
		}

		public override void AddHours(int hours)
		{
					try
					{
						System.DateTime tempCal = mThirdPartyGregorianCalendar.AddHours(mThirdPartyDateTime, hours);
						CheckDateRange(tempCal);
						mThirdPartyDateTime = tempCal;
					}
					catch (System.ArgumentOutOfRangeException ex)
					{
						throw new SpcfIllegalArgumentException(ex);
					}
					catch (System.ArgumentException ex)
					{
						throw new SpcfIllegalArgumentException(ex);
					}
				}

		/// <summary>
		/// The int parameter limits one call to about 24.8 days either way.
		/// </summary>
		public override void AddMilliseconds(int milliseconds)
		{
					try
					{
						System.DateTime tempCal = mThirdPartyGregorianCalendar.AddMilliseconds(mThirdPartyDateTime, milliseconds);
						CheckDateRange(tempCal);
						mThirdPartyDateTime = tempCal;
					}
					catch (System.ArgumentOutOfRangeException ex)
					{
						throw new SpcfIllegalArgumentException(ex);
					}
					catch (System.ArgumentException ex)
					{
						throw new SpcfIllegalArgumentException(ex);
					}
				}

		public override void AddMinutes(int minutes)
		{
					try
					{
						System.DateTime tempCal = mThirdPartyGregorianCalendar.AddMinutes(mThirdPartyDateTime, minutes);
						CheckDateRange(tempCal);
						mThirdPartyDateTime = tempCal;
					}
					catch (System.ArgumentOutOfRangeException ex)
					{
						throw new SpcfIllegalArgumentException(ex);
					}
					catch (System.ArgumentException ex)
					{
						throw new SpcfIllegalArgumentException(ex);
					}
				}

		/// <summary>
		/// Calendar.AddMonths clamps the day to the end of the target month, so January 31 plus one
		/// month becomes February 28 or 29.
		/// </summary>
		public override void AddMonths(int months)
		{
					try
					{
						System.DateTime tempCal = mThirdPartyGregorianCalendar.AddMonths(mThirdPartyDateTime, months);
						CheckDateRange(tempCal);
						mThirdPartyDateTime = tempCal;
					}
					catch (System.ArgumentOutOfRangeException ex)
					{
						throw new SpcfIllegalArgumentException(ex);
					}
				}

		public override void AddSeconds(int seconds)
		{
					try
					{
						System.DateTime tempCal = mThirdPartyGregorianCalendar.AddSeconds(mThirdPartyDateTime, seconds);
						CheckDateRange(tempCal);
						mThirdPartyDateTime = tempCal;
					}
					catch (System.ArgumentOutOfRangeException ex)
					{
						throw new SpcfIllegalArgumentException(ex);
					}
					catch (System.ArgumentException ex)
					{
						throw new SpcfIllegalArgumentException(ex);
					}
				}

		/// <summary>
		/// February 29 plus one year becomes February 28 through the same clamping.
		/// </summary>
		public override void AddYears(int years)
		{
					try
					{
						System.DateTime tempCal = mThirdPartyGregorianCalendar.AddYears(mThirdPartyDateTime, years);
						CheckDateRange(tempCal);
						mThirdPartyDateTime = tempCal;
					}
					catch (System.ArgumentOutOfRangeException ex)
					{
						throw new SpcfIllegalArgumentException(ex);
					}
				}

		public override bool After(SpcfCalendar calendar)
		{
			SpcfParamValidator.CheckIsNotNull(calendar, "calendar");

			if (calendar is SpcfCalendarImpl)
			{
				SpcfCalendarImpl specificCalendar = (SpcfCalendarImpl)calendar;
				System.DateTime anotherDate = specificCalendar.ToSpecific();

			    // The comparison is strict, so equal values make both After and Before return
			    // false.
			    return mThirdPartyDateTime > anotherDate;
			}
			else
			{
				throw new SpcfClassCastException();
			}
		}

		public override bool Before(SpcfCalendar calendar)
		{
			SpcfParamValidator.CheckIsNotNull(calendar, "calendar");

			if (calendar is SpcfCalendarImpl)
			{
				SpcfCalendarImpl specificCalendar = (SpcfCalendarImpl)calendar;
				System.DateTime anotherDate = specificCalendar.ToSpecific();

                return mThirdPartyDateTime < anotherDate;
			}
			else
			{
				throw new SpcfClassCastException();
			}
		}

		public override int CompareTo(object o)
		{
			SpcfParamValidator.CheckIsNotNull(o, "o");

			if (o is SpcfCalendarImpl)
			{
				SpcfCalendarImpl specificCalendar = (SpcfCalendarImpl)o;
                System.DateTime anotherDate = specificCalendar.ToSpecific();

                // Returns the sign of DateTime.CompareTo: negative when this value is earlier,
                // zero when equal and positive when later.
                return mThirdPartyDateTime.CompareTo(anotherDate);
			}
			else
			{
				throw new SpcfClassCastException();
			}
		}

		public override bool Equals(object value)
		{
			if (value == null)
			{
				return false;
			}
			else if (value is SpcfCalendarImpl)
			{
				SpcfCalendarImpl specificCalendar = (SpcfCalendarImpl)value;
                System.DateTime anotherDate = specificCalendar.ToSpecific();

                // Compares tick counts only. Since values are stored at whole milliseconds, two
                // calendars are equal exactly when they match to the millisecond.
                return mThirdPartyDateTime.Equals(anotherDate);
			}
			else
			{
				return false;
			}
		}

		public override string Format(string pattern)
		{
			return SpcfDateFormat.Format(this, pattern);
		}

		public override int Day
		{
			get { return mThirdPartyGregorianCalendar.GetDayOfMonth(mThirdPartyDateTime); }
		}

		public override int GetHashCode()
		{
			return mThirdPartyDateTime.GetHashCode();
		}

		public override int Hour
		{
			get { return mThirdPartyGregorianCalendar.GetHour(mThirdPartyDateTime); }
		}

		public override int Millisecond
		{
			// GetMilliseconds returns a double, and the cast gives 0–999 because the stored value
			// has no fraction of a millisecond.
			get { return (int)mThirdPartyGregorianCalendar.GetMilliseconds(mThirdPartyDateTime); }
		}

		public override int Minute
		{
			get { return mThirdPartyGregorianCalendar.GetMinute(mThirdPartyDateTime); }
		}

		public override int Month
		{
			get { return mThirdPartyGregorianCalendar.GetMonth(mThirdPartyDateTime); }
		}

		public override int Second
		{
			get { return mThirdPartyGregorianCalendar.GetSecond(mThirdPartyDateTime); }
		}

		public override long TimeInMilliseconds
		{
			get 
			{
                // For 1970-01-01 00:00:01.500 the tick difference is 15,000,000, giving 1500.
                // Earlier dates give negative values.
                System.DateTime refDate = new System.DateTime(1970, 1, 1, mThirdPartyGregorianCalendar);
                long refTicks = refDate.Ticks;
                long currentTicks = mThirdPartyDateTime.Ticks;
                long deltaTicks = currentTicks - refTicks;
                return deltaTicks / TimeSpan.TicksPerMillisecond;
            }
		}

		public override int Year
		{
			get { return mThirdPartyGregorianCalendar.GetYear(mThirdPartyDateTime); }
		}

		public override int DayOfYear
		{
			get { return mThirdPartyGregorianCalendar.GetDayOfYear(mThirdPartyDateTime); }
		}

		public override int DayOfWeek
		{
			get
			{
				int dayOfWeek = (int)mThirdPartyGregorianCalendar.GetDayOfWeek(mThirdPartyDateTime);
				// DayOfWeek counts Sunday as 0, so the result runs from 1 for Sunday to 7 for
				// Saturday.
				return dayOfWeek + 1;
			}
		}

		public override int DaysInMonth
		{
			get { return mThirdPartyGregorianCalendar.GetDaysInMonth(mThirdPartyDateTime.Year, mThirdPartyDateTime.Month); }
		}

		public override int DaysInYear
		{
			get { return mThirdPartyGregorianCalendar.GetDaysInYear(mThirdPartyDateTime.Year); }
		}

		/// <summary>
		/// The explicit checks run first so that bad input gets a specific message. The catch
		/// covers anything the DateTime constructor still rejects.
		/// </summary>
		public override void SetValues(int year, int month, int day, int hour, int minute,
									   int second, int millisecond)
		{
			try
			{
				CheckYearMonthDayValues(year, month, day);
				CheckHourMinuteSecondMillisecondValues(hour, minute, second, millisecond);

				mThirdPartyDateTime = new System.DateTime(year, month, day, hour, minute, second, millisecond, mThirdPartyGregorianCalendar);
			}
			catch (System.ArgumentOutOfRangeException ex)
			{
				throw new SpcfIllegalArgumentException(ex);
			}
		}

		/// <summary>
		/// The time of day is set to midnight.
		/// </summary>
		public override void SetValues(int year, int month, int day)
		{
			try
			{
				CheckYearMonthDayValues(year, month, day);

				mThirdPartyDateTime = new System.DateTime(year, month, day, mThirdPartyGregorianCalendar);
			}
			catch (System.ArgumentOutOfRangeException ex)
			{
				throw new SpcfIllegalArgumentException(ex);
			}
		}

		public override long Subtract(SpcfCalendar calendar)
		{
			// Positive when this calendar is later. For two values one second apart, the later
			// minus the earlier gives 1000.
			return TimeInMilliseconds - calendar.TimeInMilliseconds;
		}

		public override string ToString()
		{
			// "S" compiles to the millisecond value, written as three digits.
			return SpcfDateFormat.Format(this, "yyyy/MM/dd HH:mm:ss.S");
		}
	}
}
