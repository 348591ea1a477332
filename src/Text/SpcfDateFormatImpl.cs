/*
 * Converts a user date pattern into a .NET DateTime format string and uses it to format and parse
 * SpcfCalendarImpl values under a chosen culture. A pattern is either a single standard specifier
 * letter or a longer custom pattern built from the letters yMdhHmsEaS. Every SetPattern overload
 * ends in SetPattern(string), which compiles the pattern and stores both the user text and the
 * compiled text. Format and Parse throw until a pattern has been set. Format replaces the "fff"
 * placeholder with literal digits before calling DateTime.ToString. Parse uses ParseExact, except
 * for "s"/"S", where it picks an ISO 8601 layout from the text length and adds the milliseconds
 * back afterwards.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.PortabilitySpecific.Util;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Text
{
	public class SpcfDateFormatImpl: SpcfDateFormat
	{
        /// <summary>
        /// Letters accepted in a custom pattern. Any other ASCII letter outside quotes makes
        /// CompileCustomPattern throw.
        /// </summary>
        private static string sCustomPatternChars = "yMdhHmsEaS";
        /// <summary>
        /// Single-letter patterns accepted by CompileStandardCharacterPattern. All of them except
        /// 's' and 'S' are passed through unchanged as .NET standard specifiers.
        /// </summary>
        private static string sStandardPatternChars = "dDfFgGrRsStT";

		/// <summary>
		/// mUserPattern is what SetPattern received; it is returned as the old pattern on the next
		/// call, and Parse checks it for "s"/"S". mCompiledPattern stays null until the first
		/// SetPattern succeeds, and Format and Parse throw while it is null.
		/// </summary>
		private string mUserPattern;
		private string mCompiledPattern;
		/// <summary>
		/// Culture passed to ToString and ParseExact, so month names, day names and the layouts of
		/// the standard specifiers follow it.
		/// </summary>
		protected CultureInfo mLocale;

		public SpcfDateFormatImpl()
		{
			mLocale = CultureInfo.CurrentCulture;
		}

		public SpcfDateFormatImpl(SpcfLocaleInfo localeInfo)
		{
			mLocale = SpcfLocaleInfoUtility.GetCultureInfo(localeInfo);
		}

		/// <summary>
		/// An enum value that matches no branch leaves the pattern unchanged and returns null.
		/// ShortFormat maps to "d" and LongFormat to "D".
		/// </summary>
		public override string SetPattern(SpcfDateEnum dateEnum)
		{
			SpcfParamValidator.CheckIsNotNull(dateEnum, "dateEnum");
			string oldPattern = null;
			if (dateEnum == SpcfDateEnum.ShortFormat)
			{
				oldPattern = SetPattern("d");
			}
			else if (dateEnum == SpcfDateEnum.LongFormat)
			{
				oldPattern = SetPattern("D");
			}
			return oldPattern;
		}

		public override string SetPattern(SpcfTimeEnum timeEnum)
		{
			SpcfParamValidator.CheckIsNotNull(timeEnum, "timeEnum");
			string oldPattern = null;
			if (timeEnum == SpcfTimeEnum.ShortFormat)
			{
				oldPattern = SetPattern("t");
			}
			else if (timeEnum == SpcfTimeEnum.LongFormat)
			{
				oldPattern = SetPattern("T");
			}
			return oldPattern;
		}

		/// <summary>
		/// Long date with short time gives "f", long with long gives "F", short with short gives
		/// "g", and short date with long time gives "G". Any other combination changes nothing and
		/// returns null.
		/// </summary>
		public override string SetPattern(SpcfDateEnum dateEnum, SpcfTimeEnum timeEnum)
		{
			SpcfParamValidator.CheckIsNotNull(dateEnum, "dateEnum");
			SpcfParamValidator.CheckIsNotNull(timeEnum, "timeEnum");
			string oldPattern = null;
			if (dateEnum == SpcfDateEnum.LongFormat && timeEnum == SpcfTimeEnum.ShortFormat)
			{
				oldPattern = SetPattern("f");
			}
			else if (dateEnum == SpcfDateEnum.LongFormat && timeEnum == SpcfTimeEnum.LongFormat)
			{
				oldPattern = SetPattern("F");
			}
			else if (dateEnum == SpcfDateEnum.ShortFormat && timeEnum == SpcfTimeEnum.ShortFormat)
			{
				oldPattern = SetPattern("g");
			}
			else if (dateEnum == SpcfDateEnum.ShortFormat && timeEnum == SpcfTimeEnum.LongFormat)
			{
				oldPattern = SetPattern("G");
			}
			return oldPattern;
		}

		/// <summary>
		/// Iso8601 maps to "s", which compiles to the sortable layout with milliseconds and a
		/// trailing 'Z'. Rfc1123 maps to "r".
		/// </summary>
		public override string SetPattern(SpcfDateTimeEnum dateTimeEnum)
		{
			SpcfParamValidator.CheckIsNotNull(dateTimeEnum, "dateTimeEnum");
			string oldPattern = null;
			if (dateTimeEnum == SpcfDateTimeEnum.Iso8601)
			{
				oldPattern = SetPattern("s");
			}
			else if (dateTimeEnum == SpcfDateTimeEnum.Rfc1123)
			{
				oldPattern = SetPattern("r");
			}
			return oldPattern;
		}

		public override string SetPattern(string pattern)
		{
			string oldUserPattern = mUserPattern;
			// Compiling before either field is assigned means an invalid pattern throws and leaves
			// the previous pattern fully in place.
			mCompiledPattern = CompilePattern(pattern);
			mUserPattern = pattern;
			return oldUserPattern;
		}

		private string CompilePattern(string pattern)
		{
			string compiledPattern = null;
			SpcfParamValidator.CheckIsNotNullOrEmptyString(pattern, "pattern");
			// Length alone decides the kind of pattern, so "d" is the culture's short date while
			// "dd" is the two-digit day of month. The validator has already rejected null and
			// empty input.
			if (pattern.Length == 1)
			{ // Standard pattern
				compiledPattern = CompileStandardCharacterPattern(pattern[0]);
			}
			else
			{ // Custom pattern
				compiledPattern = CompileCustomPattern(pattern);
			}
			return compiledPattern;
		}

		private string CompileStandardCharacterPattern(char patternChar)
		{
			// Only letters from sStandardPatternChars are allowed here, so a lone "y" throws even
			// though 'y' is valid in a custom pattern.
			if (SpcfDateFormatImpl.sStandardPatternChars.IndexOf(patternChar) == -1)
			{
				throw new SpcfFormatException("Illegal pattern character '" + patternChar + '\'');
			}
			string compiledPattern = "" + patternChar;
			switch (patternChar)
			{
				// 's' and 'S' become an explicit layout containing "fff", so Format later writes
				// the milliseconds as three digits; 7 ms gives ".007Z".
				case 'S':
				case 's':
					//sortable ISO
					compiledPattern = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'";
					break;
			}
			return compiledPattern;
		}

		/// <summary>
		/// Walks the pattern once, copying quoted text verbatim with its quotes and other
		/// non-letters as they are. Each run of one repeated letter goes to
		/// CompileCustomCharacterPattern. For example, "EEE, d MMM yyyy" yields runs E×3, d×1, M×3
		/// and y×4, giving "ddd, d MMM yyyy".
		/// </summary>
		private string CompileCustomPattern(string pattern)
		{
			StringBuilder compiledPattern = new StringBuilder();
			int length = pattern.Length;
			for (int i = 0; i < length; i++)
			{
				char patternChar = pattern[i];
				// Both quotes are kept so that .NET also treats the enclosed text as a literal. A
				// quote with no closing partner throws.
				if (patternChar == '\'')
				{ // Look for quoted text, exactly the way it comes
					compiledPattern.Append(patternChar); // Append the opening single quote
					bool found = false;
					if (i++ != length)
					{
						for (; i < length; i++)
						{
							patternChar = pattern[i];
							compiledPattern.Append(patternChar);
							if (patternChar == '\'')
							{
								found = true;
								break;
							}
						}
					}
					if (!found)
					{
						throw new SpcfFormatException("Unterminated quote");
					}
				}
				else if ((patternChar >= 'a' && patternChar <= 'z') ||
						 (patternChar >= 'A' && patternChar <= 'Z'))
				{ // Found a valid pattern character
					if (SpcfDateFormatImpl.sCustomPatternChars.IndexOf(patternChar) == -1)
					{
						throw new SpcfFormatException("Illegal pattern character '" + patternChar + '\'');
					}
					// Counts how many times the letter repeats and advances i past the run, so the
					// outer loop resumes at the next different character. For "MMM" starting at
					// i=0, i ends at 2 and count is 3.
					int count = 1;
					for (int j = i + 1; j < length; j++)
					{
						char c = pattern[j];
						if (c == patternChar)
						{
							i++;
							count++;
						}
						else
						{
							break;
						}
					}
					CompileCustomCharacterPattern(patternChar, count, compiledPattern);
				}
				else
				{ // Not a pattern character, add it to the pattern instead
					compiledPattern.Append(patternChar);
				}
			}
			return compiledPattern.ToString();
		}

		/// <summary>
		/// Appends the .NET custom specifier for one run of a letter. For d, h, H, m and s, any run
		/// of two or more becomes exactly two letters, so "ddd" becomes "dd" and never turns into a
		/// .NET day-name specifier.
		/// </summary>
		private void CompileCustomCharacterPattern(char patternChar, int charCount,
												   StringBuilder compiledPattern)
		{
			// d -> dd
			// h -> hh
			// H -> HH
			// m -> mm
			// s -> ss
			if (patternChar == 'd' || patternChar == 'h' ||
				patternChar == 'H' || patternChar == 'm' ||
				patternChar == 's')
			{
				// A single letter stays single, which in .NET means no leading zero, so 5 minutes
				// gives "5" rather than "05".
				if (charCount == 1)
				{
					compiledPattern.Append(patternChar);
				}
				else
				{
					compiledPattern.Append(patternChar);
					compiledPattern.Append(patternChar);
				}
			}
			// aaaaa -> show AM designator (regardless of number of a's)
			else if (patternChar == 'a')
			{
				// "tt" is the culture's full AM/PM designator.
				compiledPattern.Append("tt");
			}
            //S
            else if (patternChar == 'S')
            {
                // Any run of 'S' emits "fff", which FormatMillisecondsPattern later replaces with
                // digits.
                compiledPattern.Append("fff");
            }
			// y,yy,yyy -> yy
			// yyyy,yyyyyy,... -> yyyy
			else if (patternChar == 'y')
			{
				// One to three y's give a two-digit year, and four or more give the four-digit
				// year.
				if (charCount == 1 || charCount == 2 || charCount == 3)
				{
					compiledPattern.Append("yy");
				}
				else if (charCount >= 4)
				{
					compiledPattern.Append("yyyy");
				}
			}
			// M,MM,MMM,MMMM -> M,MM,MMM,MMMM
			// MMMMM, ... -> MMMMM
			else if (patternChar == 'M')
			{
				// The i <= 4 bound caps the output at five M's, so a run of seven M's still yields
				// "MMMMM".
				for (int i = 0; i < charCount && i <= 4; i++)
				{
					compiledPattern.Append("M");
				}
			}
			// E,EE,EEE -> ddd
			// EEEE, ... -> dddd
			else if (patternChar == 'E')
			{
				// "ddd" is the culture's abbreviated day name and "dddd" the full name.
				if (charCount >= 4)
				{
					compiledPattern.Append("dddd");
				}
				else
				{
					compiledPattern.Append("ddd");
				}
			}
		}

		public override string Format(SpcfCalendar date)
		{
			SpcfParamValidator.CheckIsNotNull(date, "date");
			if (mCompiledPattern == null) throw new SpcfFormatException();
			string formattedDateTime = "";
			try
			{
                // A calendar that is not an SpcfCalendarImpl raises InvalidCastException here,
                // which is rethrown as SpcfClassCastException.
                System.DateTime specificDate = ((SpcfCalendarImpl)date).ToSpecific();
				// The milliseconds are substituted first, so ToString only ever sees literal
				// digits in their place.
				string pattern = FormatMillisecondsPattern(mCompiledPattern, specificDate);
				formattedDateTime = specificDate.ToString(pattern, this.mLocale);
			}
			catch (InvalidCastException ex)
			{
				throw new SpcfClassCastException(ex);
			}
			catch (FormatException ex)
			{
				throw new SpcfFormatException(ex);
			}
			return formattedDateTime;
		}

		// Replaces the "fff" milliseconds placeholder with the plain millisecond value
		private static string FormatMillisecondsPattern(string pattern, System.DateTime date)
		{
			// Patterns without "fff" are returned as they are, with no copy.
			if(!pattern.Contains("fff")) return pattern;
			
			StringBuilder buf = new StringBuilder(pattern.Length);

			int length = pattern.Length;
			for (int i = 0; i < length; i++)
			{
				char patternChar = pattern[i];
				// Quoted sections are copied as they are, so an 'f' inside literal text such as
				// "'of'" is never replaced.
				if (patternChar == '\'')
				{ // Look for quoted text, exactly the way it comes
					buf.Append(patternChar); // Append the opening single quote
					if (i++ != length)
					{
						for (; i < length; i++)
						{
							patternChar = pattern[i];
							buf.Append(patternChar);
							if (patternChar == '\'')
							{
								break;
							}
						}
					}
				}
				// f, fff
				// Note: found a valid pattern character
				else if (patternChar == 'f')
				{
					// Writes the millisecond count as three digits, which .NET copies literally,
					// so 5 ms gives "005". Skipping two characters assumes the 'f' begins an "fff"
					// run, which is the only form the compiler emits.
					buf.Append(date.Millisecond.ToString("000"));
					i=i+2;
				}
				else
				{ // Not a pattern character, add it to the pattern instead
					buf.Append(patternChar);
				}
			}
			return buf.ToString();
		}

		//ISO8601
		private int CompileISO8601PatternForParsing(ref string dateTimeText, out string parsePattern)
		{
			// Chooses the exact pattern from the length of the text before the first '.'; for
			// example, "yyyy-MM-ddTHH:mm:ssZ" is 20 characters. On success it cuts the fraction
			// off dateTimeText, hands the chosen pattern back in parsePattern, leaving the
			// compiled pattern for Format as it is, and returns the milliseconds.
			string dateTimePart = dateTimeText;
			string fraction = null;
			// Splits at the first '.', and the fraction keeps the trailing 'Z'.
			// "2000-01-02T03:04:05.678Z" gives a 19-character dateTimePart and the fraction
			// "678Z".
			int dotIndex = dateTimeText.IndexOf('.');
			if (dotIndex != -1)
			{
				dateTimePart = dateTimeText.Substring(0, dotIndex);
				fraction = dateTimeText.Substring(dotIndex + 1, dateTimeText.Length-dotIndex-1);
			}
			StringBuilder pattern = new StringBuilder();
			String regexpattern = null;
			// 20 characters means whole seconds, 19 means seconds followed by a fraction, 17 means
			// minutes, 14 means hours and 11 means a date only. Any other length leaves
			// regexpattern null and ends in the exception below.
			switch (dateTimePart.Length)
			{
				case 20: // "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'"
					pattern.Append("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'");
					regexpattern = @"(\d\d\d\d-\d\d-\d\dT\d\d:\d\d:\d\dZ)";
				break;

				case 19: // "yyyy'-'MM'-'dd'T'HH':'mm':'ss" followed by the milliseconds
					pattern.Append("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
                    // This expression requires the '.', the digits and the 'Z', so a 19-character
                    // text with no fraction and no 'Z' fails the match.
                    regexpattern = @"(\d\d\d\d-\d\d-\d\dT\d\d:\d\d:\d\d.\d+Z)";
					break;
				
				case 17: //"yyyy'-'MM'-'dd'T'HH':'mm'Z'";
					pattern.Append("yyyy'-'MM'-'dd'T'HH':'mm'Z'");
                    regexpattern = @"(\d\d\d\d-\d\d-\d\dT\d\d:\d\dZ)";
					break;
				
                case 14: // "yyyy'-'MM'-'dd'T'HH'Z'";
                    pattern.Append("yyyy'-'MM'-'dd'T'HH'Z'");
                    regexpattern = @"(\d\d\d\d-\d\d-\d\dT\d\dZ)";
                    break;

                case 11: // "yyyy'-'MM'-'dd'Z'";
					pattern.Append("yyyy'-'MM'-'dd'Z'");
                    regexpattern = @"(\d\d\d\d-\d\d-\d\dZ)";
					break;
				
				case 15:
				case 16:
				case 18:
				default:
				{
					// not valid
				}
				break;
			}

		    bool isValid = false; 
			int milli = 0;
			// The length only fixes the size of the text, while the regex checks the digit
			// positions and separators.
			if (regexpattern != null && Regex.IsMatch(dateTimeText, regexpattern))
			{
                    isValid = true;
                    if( fraction != null)
			        {
                        try
				        {
                           // The trailing 'Z' is dropped before the fraction is read as a
                           // fraction of a second. So ".789Z" gives 789 and ".5Z" gives 500;
                           // digits past the milliseconds are dropped.
                           milli = (int)(Decimal.Parse("0." + fraction.Remove(fraction.Length-1), System.Globalization.CultureInfo.InvariantCulture) * 1000);
                           // Cutting at the dot leaves only the seconds part, which matches the
                           // 19-character pattern that has no 'Z'.
                           dateTimeText = dateTimeText.Substring(0, dotIndex); 
				        }
				        catch
				        {
				           // A fraction that cannot be read ends in the same SpcfFormatException
				           // as a text that does not match.
				           isValid = false;
				        }
				    }
            }
			if (!isValid)
            {
                    throw new SpcfFormatException("Not a valid SPC-F supported ISO8601 formatted date-time string.");
			}
			parsePattern = pattern.ToString();
			return milli;
		}

		public override SpcfCalendar Parse(string text)
		{
			SpcfParamValidator.CheckIsNotNull(text, "text");
			if (mCompiledPattern == null) throw new SpcfFormatException();
			SpcfCalendarImpl date = null;
			try
			{
				string dateTimeText = text;
				// The compiled pattern is the default, and the ISO 8601 path replaces it with a
				// layout chosen from the text.
				string parsePattern = mCompiledPattern;
				int milliseconds = 0; //Only iso8601 is supporting the string with milliseconds 
				// The user pattern is tested rather than the compiled one, because "s" compiles to
				// a long layout. SetPattern(SpcfDateTimeEnum.Iso8601) leads here.
				if (mUserPattern == "s" || mUserPattern == "S")
				{
					milliseconds= CompileISO8601PatternForParsing(ref dateTimeText, out parsePattern);
				}
				// The whitespace flags let blanks around and between fields pass.
				// NoCurrentDateDefault makes a result with no date fields fall on 0001-01-01
				// rather than on today.
				System.DateTime specificDate = System.DateTime.ParseExact(dateTimeText,
															   parsePattern,
															   mLocale,
															   System.Globalization.DateTimeStyles.AllowLeadingWhite |
															   System.Globalization.DateTimeStyles.AllowTrailingWhite |
															   System.Globalization.DateTimeStyles.AllowInnerWhite |
                                                               System.Globalization.DateTimeStyles.NoCurrentDateDefault);
			    // The ISO parse pattern has no fraction, so the milliseconds found earlier are
			    // added here.
			    if (milliseconds > 0)
			    {
			        specificDate = specificDate.AddMilliseconds(milliseconds);        
			    }
                // Any result dated 0001-01-01, for example from a time-only pattern, is moved 1969
                // years forward to 1970-01-01 with the same time. Without this it would fall below
                // the 1600 minimum that SpcfCalendarImpl enforces.
                if (specificDate.Year == 1 && specificDate.Month == 1 && specificDate.Day == 1)
                    specificDate = specificDate.AddYears(1969);
                // The constructor checks the range and drops sub-millisecond ticks. Its
                // SpcfIllegalArgumentException is not caught here, because only FormatException is
                // converted.
                date = new SpcfCalendarImpl(specificDate);
			}
			catch (FormatException ex)
			{
				throw new SpcfFormatException(ex);
			}
			return date;
		}
    }
}
