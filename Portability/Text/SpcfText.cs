using System;
using Intuit.Spc.Foundations.Portability.Util;

namespace Intuit.Spc.Foundations.Portability.Text
{
    /// <summary>
    /// Names a character encoding, such as "UTF-8".
    /// </summary>
    [Serializable]
    public class SpcfEncoding
    {
        public static readonly SpcfEncoding UTF_16BE = new SpcfEncoding("UTF-16BE");

        private readonly string mEncoding;

        public SpcfEncoding(string encoding)
        {
            SpcfParamValidator.CheckIsNotNullOrBlankString(encoding, "encoding");
            mEncoding = encoding;
        }

        /// <summary>
        /// The encoding's name.
        /// </summary>
        public string Encoding
        {
            get { return mEncoding; }
        }
    }

    /// <summary>
    /// Names a locale by its culture name, such as "en-US" or "de-DE".
    /// </summary>
    [Serializable]
    public class SpcfLocaleInfo
    {
        private readonly string mName;

        public SpcfLocaleInfo(string name)
        {
            SpcfParamValidator.CheckIsNotNull(name, "name");
            mName = name;
        }

        public string Name
        {
            get { return mName; }
        }
    }

    /// <summary>
    /// The short and long date formats.
    /// </summary>
    public abstract class SpcfDateEnum
    {
        public static SpcfDateEnum ShortFormat;
        public static SpcfDateEnum LongFormat;

        /// <summary>
        /// The platform's own form of the format.
        /// </summary>
        protected object format;
    }

    /// <summary>
    /// The short and long time formats.
    /// </summary>
    public abstract class SpcfTimeEnum
    {
        public static SpcfTimeEnum ShortFormat;
        public static SpcfTimeEnum LongFormat;

        protected object format;
    }

    /// <summary>
    /// The standard date and time formats: ISO 8601 and RFC 1123.
    /// </summary>
    public abstract class SpcfDateTimeEnum
    {
        public static SpcfDateTimeEnum Iso8601;
        public static SpcfDateTimeEnum Rfc1123;

        protected object format;
    }

    /// <summary>
    /// Formats calendars as text and parses text back, by a pattern.
    /// </summary>
    public abstract class SpcfDateFormat
    {
        /// <summary>
        /// Each SetPattern returns the pattern it replaced.
        /// </summary>
        public abstract string SetPattern(SpcfDateEnum dateEnum);

        public abstract string SetPattern(SpcfTimeEnum timeEnum);

        public abstract string SetPattern(SpcfDateEnum dateEnum, SpcfTimeEnum timeEnum);

        public abstract string SetPattern(SpcfDateTimeEnum dateTimeEnum);

        public abstract string SetPattern(string pattern);

        public abstract string Format(SpcfCalendar date);

        public abstract SpcfCalendar Parse(string text);

        /// <summary>
        /// Parses text with pattern in the current locale.
        /// </summary>
        public static SpcfCalendar Parse(string text, string pattern)
        {
            SpcfDateFormat format = SpcfFactory.Instance.CreateDateFormat();
            format.SetPattern(pattern);
            return format.Parse(text);
        }

        /// <summary>
        /// Formats date with pattern in the current locale.
        /// </summary>
        public static string Format(SpcfCalendar date, string pattern)
        {
            SpcfDateFormat format = SpcfFactory.Instance.CreateDateFormat();
            format.SetPattern(pattern);
            return format.Format(date);
        }
    }

    /// <summary>
    /// Formats and parses numbers in a locale.
    /// </summary>
    public abstract class SpcfNumberFormat
    {
        public abstract string Format(double number);

        public abstract double Parse(string text);
    }
}
