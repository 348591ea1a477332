/*
 * Checks the text, calendar, date-format, regex, number, decimal and version types against exact
 * expected strings and values, obtaining every object from the shared Spcf.Factory. The string
 * builder tests trace appends, inserts, in-place edits, regex helpers and encodings, and check
 * that bad indexes and nulls raise the expected exceptions. The calendar tests cover field values,
 * carry across month and year ends, comparison, and range limits. The date-format tests compare
 * output with .NET's own en-US formatting and parse formatted text back into the same calendar.
 * The last tests cover matchers and POSIX-style classes, locale number formats, the sources a
 * decimal can be built from, and version ordering.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.Portability.Text.RegularExpressions;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.PortabilitySpecific.Text.RegularExpressions;
using Xunit;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Tests
{
    public class StringBuilderTests
    {
        [Fact]
        public void AppendsAndInsertsEveryType()
        {
            SpcfStringBuilder sb = Spcf.Factory.CreateStringBuilder();
            // Each overload appends its text form: 1.5f gives "1.5", 2.5d gives "2.5", and the
            // char-array slice at offset 1 with count 2 gives "bc".
            sb.Append(true).Append('c').Append(1).Append(2L).Append(1.5f).Append(2.5d)
              .Append((object)"o").Append("s").Append(new[] { 'x', 'y' }).Append(new[] { 'a', 'b', 'c' }, 1, 2);
            Assert.Equal("truec121.52.5osxybc", sb.ToString());

            SpcfStringBuilder ins = Spcf.Factory.CreateStringBuilder("|");
            // Every insert goes to index 0, so the pieces appear in reverse order in front of "|";
            // the final slice at offset 1 with count 1 contributes "b".
            ins.Insert(0, false).Insert(0, 'c').Insert(0, 3).Insert(0, 4L).Insert(0, 0.5f).Insert(0, 0.25d)
               .Insert(0, (object)"o").Insert(0, "s").Insert(0, new[] { 'x' }).Insert(0, new[] { 'a', 'b', 'c' }, 1, 1);
            Assert.Equal("bxso0.250.543cfalse|", ins.ToString());

            // The builder can be cast to SpcfString, and inserting a null SpcfString writes the
            // text "null": "abcd" with "null" at index 1 becomes "anullbcd".
            SpcfString spcfString = (SpcfString)Spcf.Factory.CreateStringBuilder("ab");
            spcfString.Append((SpcfString)Spcf.Factory.CreateStringBuilder("cd")).Insert(1, (SpcfString)null);
            Assert.Equal("anullbcd", spcfString.ToString());
        }

        [Fact]
        public void EditsInPlace()
        {
            SpcfStringBuilder sb = Spcf.Factory.CreateStringBuilder(new[] { 'h', 'e', 'l', 'l', 'o' });
            // "hello" minus its first char is "ello"; Delete(1, 100) cuts from index 1, with the
            // end limited to the length, leaving "e".
            sb.DeleteCharAt(0).Delete(1, 100);
            Assert.Equal("e", sb.ToString());
            sb = Spcf.Factory.CreateStringBuilder(Spcf.Factory.CreateStringBuilder("abcdef"));
            // Replace(1, 3, "XY") replaces the chars at indexes 1 and 2, with 3 excluded, turning
            // "abcdef" into "aXYdef"; SetCharAt then gives "ZXYdef".
            sb.Replace(1, 3, "XY").SetCharAt(0, 'Z');
            Assert.Equal("ZXYdef", sb.ToString());
            Assert.Equal('d', sb.CharAt(3));
            // Shrinking Length truncates the text, and growing it pads with '\0' chars.
            sb.Length = 2;
            Assert.Equal("ZX", sb.ToString());
            sb.Length = 3;
            Assert.Equal("ZX\0", sb.ToString());
            // At the end of "ZX\0", Delete(3, 3) removes nothing, and Replace(3, 3, "!") acts as
            // an append.
            Assert.Equal("ZX\0!", sb.Delete(3, 3).Replace(3, 3, "!").ToString());
            Assert.Equal("", Spcf.Factory.CreateStringBuilder("").Delete(0, 0).ToString());
            SpcfStringBuilder sized = Spcf.Factory.CreateStringBuilder(32);
            // The capacity constructor reserves at least the requested room and leaves the builder
            // empty.
            Assert.True(sized.Capacity >= 32);
            Assert.Equal(0, sized.Length);
        }

        [Fact]
        public void ComparesSplitsReplacesAndMatches()
        {
            SpcfStringBuilder sb = Spcf.Factory.CreateStringBuilder("b,a;c");
            // The comparison is lexical: "b,a;c" sorts before "c" because 'b' < 'c'.
            Assert.True(sb.CompareTo(Spcf.Factory.CreateStringBuilder("c")) < 0);
            Assert.Equal(0, sb.CompareToString("b,a;c"));
            Assert.Equal(0, sb.CompareToIgnoreCase("B,A;C"));
            Assert.True(sb.EqualsString("b,a;c"));
            Assert.Equal(Spcf.Factory.CreateStringBuilder("b,a;c"), sb);
            Assert.Equal(new[] { "b", "a", "c" }, sb.Split("[,;]"));
            // With a limit of 2 the split stops after the first separator, so the rest "a;c" stays
            // whole.
            Assert.Equal(new[] { "b", "a;c" }, sb.Split("[,;]", 2));
            Assert.True(sb.Matches("[a-c,;]+"));
            // Matches must cover the whole text: "b" matches only a prefix and fails, while
            // "b|b,a;c" succeeds through its second alternative.
            Assert.False(sb.Matches("b"));
            Assert.True(sb.Matches("b|b,a;c"));
            // Only the first char in a-c, the 'b', is replaced, giving "x,a;c".
            sb.ReplaceFirst("[a-c]", "x");
            Assert.Equal("x,a;c", sb.ToString());
            // ReplaceAll turns "x,a;c" into "x,y;y", and ToUpperCase then gives "X,Y;Y".
            sb.ReplaceAll("[a-c]", "y").ToUpperCase();
            Assert.Equal("X,Y;Y", sb.ToString());
            // $1 and $2 refer to capture groups: "(X),(Y)" matches "X,Y" and is rewritten as
            // "Y,X", giving "Y,X;Y"; the next call swaps it back.
            Assert.Equal("Y,X;Y", sb.ReplaceFirst("(X),(Y)", "$2,$1").ToString());
            Assert.Equal("X,Y;Y", sb.ReplaceAll("(Y),(X)", "$2,$1").ToString());
            sb.ToLowerCase(new SpcfLocaleInfo("en-US"));
            Assert.Equal("x,y;y", sb.ToString());
            char[] chars = new char[3];
            // GetChars copies from index 1 up to 4, excluding 4, which is the three chars ",y;".
            sb.GetChars(1, 4, chars, 0);
            Assert.Equal(",y;", new string(chars));
        }

        [Fact]
        public void BytesRoundTrip()
        {
            SpcfStringBuilder sb = Spcf.Factory.CreateStringBuilder("grüße");
            // Each of the five chars of "grüße" takes two bytes in UTF-16BE, giving 10 bytes; the
            // high byte of 'g' comes first, as 0.
            sbyte[] utf16 = sb.GetBytes(SpcfEncoding.UTF_16BE);
            Assert.Equal(10, utf16.Length);
            Assert.Equal(0, utf16[0]);
            Assert.Equal((sbyte)'g', utf16[1]);
            // Casting through Array reinterprets the sbyte array as a byte array without copying,
            // which the runtime allows because the element sizes match.
            byte[] bytes = (byte[])(Array)utf16;
            Assert.Equal("grüße", Spcf.Factory.CreateStringBuilder(bytes, 0, bytes.Length, SpcfEncoding.UTF_16BE).ToString());
            // Starting at byte offset 4 skips "gr" (two chars of 2 bytes each), and the 6 bytes
            // that follow decode to "üße".
            Assert.Equal("üße", Spcf.Factory.CreateStringBuilder(bytes, 4, 6, SpcfEncoding.UTF_16BE).ToString());
            // Bytes uses the default encoding, which the constructor without an encoding argument
            // reads back.
            byte[] plain = (byte[])(Array)sb.Bytes;
            Assert.Equal("grüße", Spcf.Factory.CreateStringBuilder(plain, 0, plain.Length).ToString());
        }

        [Fact]
        public void BadIndexesAndNullArgumentsAreRefused()
        {
            SpcfStringBuilder sb = Spcf.Factory.CreateStringBuilder("abc");
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => sb.CharAt(3));
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => sb.SetCharAt(-1, 'x'));
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => sb.Insert(4, "x"));
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => sb.DeleteCharAt(3));
            // A start greater than the end is refused, unlike the end past the length that
            // Delete(1, 100) accepted above.
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => sb.Delete(2, 1));
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => sb.Append(new[] { 'a' }, 0, 2));
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => sb.Length = -1);
            // Offset 1 plus count 2 exceeds the 2-byte array.
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => Spcf.Factory.CreateStringBuilder(new byte[2], 1, 2));
            Assert.Throws<SpcfNullPointerException>(() => Spcf.Factory.CreateStringBuilder((string)null));
            Assert.Throws<SpcfNullPointerException>(() => Spcf.Factory.CreateStringBuilder((SpcfStringBuilder)null));
            Assert.Throws<SpcfNullPointerException>(() => sb.Append((char[])null));
            Assert.Throws<SpcfNullPointerException>(() => sb.Split(null));
            Assert.Throws<SpcfNullPointerException>(() => sb.CompareTo(null));
            // CompareTo accepts only another builder, so a plain string throws
            // SpcfClassCastException.
            Assert.Throws<SpcfClassCastException>(() => sb.CompareTo("abc"));
            // An invalid regex passed to Matches throws SpcfIllegalArgumentException, while
            // CreateRegexPattern throws SpcfPatternSyntaxException for the same kind of error.
            Assert.Throws<SpcfIllegalArgumentException>(() => sb.Matches("("));
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateStringBuilder(-1));
        }
    }

    public class CalendarTests
    {
        [Fact]
        public void FieldsOfADate()
        {
            // Months are 1-based, so 2 is February; 2024 is a leap year, which makes the 29th
            // valid.
            SpcfCalendar cal = Spcf.Factory.CreateCalendar(2024, 2, 29, 13, 45, 30, 250);
            Assert.Equal(new[] { 2024, 2, 29, 13, 45, 30, 250 },
                new[] { cal.Year, cal.Month, cal.Day, cal.Hour, cal.Minute, cal.Second, cal.Millisecond });
            // The date is a Thursday and DayOfWeek reports 5, so the count starts at 1 on Sunday.
            Assert.Equal(5, cal.DayOfWeek);
            // January's 31 days plus 29 give day 60.
            Assert.Equal(60, cal.DayOfYear);
            Assert.Equal(29, cal.DaysInMonth);
            Assert.Equal(366, cal.DaysInYear);
            // The millisecond count starts at 1970-01-01, so one day later, 86400000 ms, falls on
            // day 2.
            Assert.Equal(86400000L, Spcf.Factory.CreateCalendar(86400000L).TimeInMilliseconds);
            Assert.Equal(2, Spcf.Factory.CreateCalendar(86400000L).Day);
            SpcfCalendar midnight = Spcf.Factory.CreateCalendar(1999, 12, 31);
            Assert.Equal(0, midnight.Hour);
            // ToString uses the fixed form year/month/day hour:minute:second.millisecond.
            Assert.Equal("2024/02/29 13:45:30.250", cal.ToString());
        }

        [Fact]
        public void ArithmeticCrossesMonthAndYearEnds()
        {
            SpcfCalendar cal = Spcf.Factory.CreateCalendar(2023, 12, 31);
            cal.AddDays(1);
            Assert.Equal(new[] { 2024, 1, 1 }, new[] { cal.Year, cal.Month, cal.Day });
            // Adding a month to January 31 moves to the last day of February, 29 in a leap year;
            // adding a year to February 29 then gives February 28.
            cal.SetValues(2024, 1, 31);
            cal.AddMonths(1);
            Assert.Equal(new[] { 2024, 2, 29 }, new[] { cal.Year, cal.Month, cal.Day });
            cal.AddYears(1);
            Assert.Equal(new[] { 2025, 2, 28 }, new[] { cal.Year, cal.Month, cal.Day });
            cal.SetValues(2025, 3, 1, 23, 59, 59, 999);
            // 23:59:59.999 plus 1 ms rolls over to March 2 at 00:00:00.000, and the hour, minute
            // and second additions then give 01:02:03.
            cal.AddMilliseconds(1);
            cal.AddHours(1);
            cal.AddMinutes(2);
            cal.AddSeconds(3);
            Assert.Equal("2025-03-02 01:02:03", cal.Format("yyyy-MM-dd HH:mm:ss"));
        }

        [Fact]
        public void ComparesDates()
        {
            SpcfCalendar early = Spcf.Factory.CreateCalendar(2020, 5, 1);
            SpcfCalendar late = Spcf.Factory.CreateCalendar(2020, 5, 2);
            Assert.True(late.After(early));
            Assert.True(early.Before(late));
            Assert.True(early.CompareTo(late) < 0);
            Assert.Equal(early, Spcf.Factory.CreateCalendar(2020, 5, 1, 0, 0, 0, 0));
            Assert.Equal(early.GetHashCode(), Spcf.Factory.CreateCalendar(2020, 5, 1).GetHashCode());
            // Subtract returns the difference in milliseconds, here exactly one day.
            Assert.Equal(86400000L, late.Subtract(early));
            Assert.Throws<SpcfArgumentNullException>(() => early.After(null));
        }

        [Fact]
        public void StaticsParseAndBound()
        {
            // Fields missing from the parse pattern, such as seconds, come out as zero.
            SpcfCalendar parsed = SpcfCalendar.Parse("yyyy-MM-dd HH:mm", "2021-07-04 09:15");
            Assert.Equal(Spcf.Factory.CreateCalendar(2021, 7, 4, 9, 15, 0, 0), parsed);
            Assert.Equal(9999, SpcfCalendar.MaxDate.Year);
            Assert.Equal(999, SpcfCalendar.MaxDate.Millisecond);
            // The earliest date is January 1, 1600, and the latest is the last millisecond of year
            // 9999.
            Assert.Equal(Spcf.Factory.CreateCalendar(1600, 1, 1), SpcfCalendar.MinDate);
            // The constructor with no arguments gives the current time; the one-minute tolerance
            // allows for the time between the two reads.
            Assert.True(Math.Abs(SpcfCalendar.Now.TimeInMilliseconds - Spcf.Factory.CreateCalendar().TimeInMilliseconds) < 60000);
        }

        [Fact]
        public void OutOfRangeValuesAreRefused()
        {
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateCalendar(2021, 13, 1));
            // February 29 is refused in 2021 because that year is not a leap year.
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateCalendar(2021, 2, 29));
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateCalendar(1599, 12, 31));
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateCalendar(2021, 1, 1, 24, 0, 0, 0));
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateCalendar(long.MaxValue));
            SpcfCalendar max = SpcfCalendar.MaxDate;
            // A failed add past MaxDate throws and leaves the instance unchanged.
            Assert.Throws<SpcfIllegalArgumentException>(() => max.AddDays(1));
            Assert.Equal(9999, max.Year);
        }
    }

    public class DateFormatTests
    {
        /// <summary>
        /// January 15, 2024 is a Monday; the 123 ms survive only in patterns that print
        /// milliseconds.
        /// </summary>
        private static readonly SpcfCalendar Date = Spcf.Factory.CreateCalendar(2024, 1, 15, 10, 30, 45, 123);

        /// <summary>
        /// The text .NET itself gives in en-US, whose times use a narrow space before AM.
        /// </summary>
        private static string Net(SpcfCalendar date, string pattern)
        {
            // The DateTime is built without milliseconds, so it matches patterns that do not print
            // them.
            return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second)
                .ToString(pattern, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
        }

        /// <summary>
        /// Checks that parsing the formatted Date yields the expected calendar and that formatting
        /// the parsed value gives back the same text.
        /// </summary>
        private static void CheckRoundTrip(SpcfDateFormat format, SpcfCalendar expected)
        {
            string text = format.Format(Date);
            Assert.Equal(expected, format.Parse(text));
            Assert.Equal(text, format.Format(format.Parse(text)));
        }

        [Fact]
        public void FormatsAndParsesEveryPatternKind()
        {
            SpcfDateFormat format = Spcf.Factory.CreateDateFormat(new SpcfLocaleInfo("en-US"));
            format.SetPattern(SpcfDateEnum.ShortFormat);
            Assert.Equal("1/15/2024", format.Format(Date));
            CheckRoundTrip(format, Spcf.Factory.CreateCalendar(2024, 1, 15));
            format.SetPattern(SpcfDateEnum.LongFormat);
            Assert.Equal("Monday, January 15, 2024", format.Format(Date));
            format.SetPattern(SpcfTimeEnum.ShortFormat);
            Assert.Equal(Net(Date, "t"), format.Format(Date));
            // A time-only pattern parses onto 1970-01-01, and the short time pattern drops the
            // seconds.
            CheckRoundTrip(format, Spcf.Factory.CreateCalendar(1970, 1, 1, 10, 30, 0, 0));
            format.SetPattern(SpcfTimeEnum.LongFormat);
            Assert.Equal(Net(Date, "T"), format.Format(Date));
            format.SetPattern(SpcfDateEnum.ShortFormat, SpcfTimeEnum.LongFormat);
            Assert.Equal("1/15/2024 " + Net(Date, "T"), format.Format(Date));
            CheckRoundTrip(format, Spcf.Factory.CreateCalendar(2024, 1, 15, 10, 30, 45, 0));
            format.SetPattern(SpcfDateTimeEnum.Rfc1123);
            Assert.Equal("Mon, 15 Jan 2024 10:30:45 GMT", format.Format(Date));
            // The string overload returns "r", which is .NET's standard format specifier for the
            // RFC 1123 pattern that was set just before.
            Assert.Equal("r", format.SetPattern("yyyy-MM-dd'T'HH:mm:ss.SSS"));
            // The pattern uses pattern letters where 'T' in quotes is literal text and SSS prints
            // milliseconds, so this pattern round-trips Date exactly.
            Assert.Equal("2024-01-15T10:30:45.123", format.Format(Date));
            CheckRoundTrip(format, Date);
        }

        [Fact]
        public void Iso8601KeepsMillisecondsAndFormatsAgainAfterParsing()
        {
            SpcfDateFormat format = Spcf.Factory.CreateDateFormat();
            format.SetPattern(SpcfDateTimeEnum.Iso8601);
            Assert.Equal("2024-01-15T10:30:45.123Z", format.Format(Date));
            Assert.Equal(Date, format.Parse("2024-01-15T10:30:45.123Z"));
            // Formatting again after a parse gives the same text, so parsing leaves the format's
            // state unchanged.
            Assert.Equal("2024-01-15T10:30:45.123Z", format.Format(Date));
            Assert.Equal(Spcf.Factory.CreateCalendar(2024, 1, 15, 10, 30, 0, 0), format.Parse("2024-01-15T10:30Z"));
            // A single fractional digit is read as tenths, so ".5" is 500 ms, and digits beyond
            // three, as in ".123456", leave 123 ms.
            Assert.Equal(Spcf.Factory.CreateCalendar(2024, 1, 15, 10, 30, 45, 500), format.Parse("2024-01-15T10:30:45.5Z"));
            Assert.Equal(Date, format.Parse("2024-01-15T10:30:45.123456Z"));
            // Milliseconds are always printed with three digits, so 5 ms appears as ".005".
            Assert.Equal("2024-01-15T10:30:45.005Z", format.Format(Spcf.Factory.CreateCalendar(2024, 1, 15, 10, 30, 45, 5)));
            Assert.Throws<SpcfFormatException>(() => format.Parse("2024-01-15 10:30"));
        }

        [Fact]
        public void LocalesAndBadInput()
        {
            SpcfDateFormat german = Spcf.Factory.CreateDateFormat(new SpcfLocaleInfo("de-DE"));
            german.SetPattern(SpcfDateEnum.LongFormat);
            // The long date pattern follows de-DE, with German names and ordering.
            Assert.Equal("Montag, 15. Januar 2024", german.Format(Date));
            german.SetPattern("EEEE d MMMM yyyy");
            Assert.Equal("Montag 15 Januar 2024", german.Format(Date));
            // Under de-DE only German day and month names parse, so the English text is refused.
            Assert.Throws<SpcfFormatException>(() => german.Parse("Monday 15 January 2024"));
            Assert.Throws<SpcfFormatException>(() => german.SetPattern("yyyy-qq"));
            Assert.Throws<SpcfFormatException>(() => german.SetPattern("x"));
            Assert.Throws<SpcfFormatException>(() => german.SetPattern("'open"));
            // A format with no pattern set refuses to format.
            Assert.Throws<SpcfFormatException>(() => Spcf.Factory.CreateDateFormat().Format(Date));
        }
    }

    public class PatternAndNumberTests
    {
        [Fact]
        public void MatcherMatchesFindsAndGroups()
        {
            SpcfMatcher m = Spcf.Factory.CreateRegexPattern(@"(\w+)@(\w+)\.com").Matcher("a@b.com, cc@dd.com");
            // Matches needs the whole input to be one address, while Find steps through successive
            // matches and makes their groups readable.
            Assert.False(m.Matches());
            Assert.True(m.Find());
            Assert.Equal("a@b.com", m.Group(0));
            Assert.Equal("b", m.Group(2));
            Assert.True(m.Find());
            Assert.Equal("cc", m.Group(1));
            Assert.False(m.Find());
            // After Find returns false there is no current match, so reading a group is an illegal
            // state.
            Assert.Throws<SpcfIllegalStateException>(() => m.Group(0));
            SpcfMatcher whole = Spcf.Factory.CreateRegexPattern("a|ab", 1).Matcher("AB");
            // Matches succeeds only through the "ab" alternative, because "a" alone cannot cover
            // the whole input.
            Assert.True(whole.Matches());
            Assert.Equal("AB", whole.Group(0));
            // The pattern has no capture groups, so only group 0 exists.
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => whole.Group(1));
            Assert.Throws<SpcfPatternSyntaxException>(() => Spcf.Factory.CreateRegexPattern("(a"));
        }

        [Fact]
        public void PosixClassesMatchAsNamed()
        {
            Assert.True(Spcf.Factory.CreateRegexPattern(@"\p{Alpha}+").Matcher("abcXYZ").Matches());
            Assert.False(Spcf.Factory.CreateRegexPattern(@"\p{Alpha}+").Matcher("abc1").Matches());
            Assert.True(Spcf.Factory.CreateRegexPattern(@"\p{Punct}").Matcher("!").Matches());
            Assert.False(Spcf.Factory.CreateRegexPattern(@"\p{Punct}").Matcher("a").Matches());
            Assert.True(Spcf.Factory.CreateRegexPattern(@"[\p{Digit}_]+\P{Space}\p{XDigit}").Matcher("1_2xF").Matches());
            Assert.True(Spcf.Factory.CreateRegexPattern(@"\p{Lower}\p{Upper}\p{Alnum}\p{Blank}\p{Cntrl}").Matcher("aB1\t\u0001").Matches());
            // The escaped backslash makes "\\p{Alpha}" match the literal text \p{Alpha} instead of
            // a class, and \p{L} matches é.
            Assert.True(Spcf.Factory.CreateRegexPattern(@"\p{ASCII}\p{Graph}\p{Print}\\p{Alpha}\p{L}").Matcher("~! \\p{Alpha}é").Matches());
            SpcfPattern rewritten = Spcf.Factory.CreateRegexPattern(@"\p{Alpha}\\p{Digit}");
            // ToSpecific rewrites the POSIX-style \p{Alpha} into [a-zA-Z] and leaves the escaped
            // \\p{Digit} untouched.
            Assert.Equal(@"[a-zA-Z]\\p{Digit}", ((SpcfPatternImpl)rewritten).ToSpecific().ToString());
        }

        [Fact]
        public void NumberFormatIsLocaleSpecific()
        {
            SpcfNumberFormat us = Spcf.Factory.CreateNumberFormat(new SpcfLocaleInfo("en-US"));
            SpcfNumberFormat de = Spcf.Factory.CreateNumberFormat(new SpcfLocaleInfo("de-DE"));
            // The output has three fraction digits, so 1234.5678 is rounded to 1234.568; de-DE
            // swaps the grouping and decimal separators.
            Assert.Equal("1,234.568", us.Format(1234.5678));
            Assert.Equal("1.234,568", de.Format(1234.5678));
            Assert.Equal(1234.5, us.Parse("1,234.5"));
            Assert.Equal(1234.5, de.Parse("1.234,5"));
            Assert.Throws<SpcfFormatException>(() => us.Parse("12a"));
            Assert.Equal(0.5, Spcf.Factory.CreateNumberFormat().Parse("0.5"));
        }

        [Fact]
        public void DecimalsFromEachSource()
        {
            // The arguments are sign, integer part, fraction digits and scale: a fraction of 5 at
            // scale 2 is padded to ".05".
            Assert.Equal("12.34", Spcf.Factory.CreateDecimal(1, 12, 34, 2).ToString());
            Assert.Equal("-12.05", Spcf.Factory.CreateDecimal(-1, 12, 5, 2).ToString());
            // The string source keeps its trailing zero, giving three decimal places.
            Assert.Equal("-7.250", Spcf.Factory.CreateDecimal("-7.250").ToString());
            Assert.Equal("0.5", Spcf.Factory.CreateDecimal(0.5d).ToString());
            Assert.Equal("42", Spcf.Factory.CreateDecimal(42L).ToString());
            byte[] bits = new byte[16];
            foreach (int i in new[] { 0, 1, 2, 3 })
                BitConverter.GetBytes(decimal.GetBits(-1.5m)[i]).CopyTo(bits, i * 4);
            Assert.Equal("-1.5", Spcf.Factory.CreateDecimal(bits).ToString());
            Assert.Throws<SpcfFormatException>(() => Spcf.Factory.CreateDecimal("1.2.3"));
            // A sign of 2 is refused, and so is a scale of 29, which is beyond the 28 that
            // System.Decimal allows.
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateDecimal(2, 1, 0, 0));
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateDecimal(1, 1, 0, 29));
            // A byte array of any length other than 16 is refused, as is a NaN double.
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateDecimal(new byte[3]));
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateDecimal(double.NaN));
        }

        [Fact]
        public void VersionsParsePrintAndCompare()
        {
            SpcfVersion v19 = Spcf.Factory.CreateVersion("1.9");
            SpcfVersion v110 = Spcf.Factory.CreateVersion("1.10.2");
            Assert.Equal("1.10.2", v110.ToString());
            // Components compare as numbers, so 9 < 10 puts 1.9 before 1.10.2, the reverse of
            // string order.
            Assert.True(v19.CompareTo(v110) < 0);
            Assert.Equal(v19, Spcf.Factory.CreateVersion("1.9"));
            // A component that is not a number makes the version string invalid.
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateVersion("1.x"));
        }
    }
}
