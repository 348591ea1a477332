using System;
using System.Text.RegularExpressions;
using System.Text;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific
{
    public class SpcfStringImpl : SpcfString
    {
        protected StringBuilder mStringBuilder;

        /// <summary>
        /// convert SpcfStringImpl object to System.text.StringBuilder object
        /// </summary>
        /// <returns>System.text.StringBuilder object</returns>
        public StringBuilder ToSpecific()
        {
            // This returns the live builder, not a copy. Changes made through it show up in this
            // object, and later calls such as Replace(string) keep the same builder. GetSpecific
            // behaves the same way.
            return mStringBuilder;
        }

        /// <summary>
        /// Creates an empty string.
        /// </summary>
        public SpcfStringImpl()
        {
            mStringBuilder = new StringBuilder();
        }

        /// <summary>
        /// Construct a UTF-16 string from the given arguments, in the manner 
        /// of a string constructor. The parameters are otherwise the same as 
        /// the similar string constructor. 
        /// </summary>
        /// <param name="aString">the initial value of the string.</param>
        public SpcfStringImpl(string aString)
        {
            if (aString == null) throw new SpcfNullPointerException();
            mStringBuilder = new StringBuilder(aString);
        }

        /// <summary>
        /// Construct a UTF-16 string from the given arguments, in the manner 
        /// of a string constructor. The parameters are otherwise the same as 
        /// the similar string constructor. 
        /// </summary>
        /// <param name="str">the initial value of this string buffer.</param>
        public SpcfStringImpl(SpcfString str)
        {
            if (str == null) throw new SpcfNullPointerException();
            // The text is copied once, so later changes to str do not affect this buffer.
            mStringBuilder = new StringBuilder(str.ToString());
        }

        /// <summary>
        /// Construct a UTF-16 string from the given arguments, in the manner 
        /// of a string constructor. The parameters are otherwise the same as 
        /// the similar string constructor. 
        /// </summary>
        /// <param name="buffer">the initial value of the string.</param>
        public SpcfStringImpl(char[] buffer)
        {
            if (buffer == null) throw new SpcfNullPointerException();
            // The capacity is presized to the array length, so the append never has to grow the
            // buffer.
            mStringBuilder = new StringBuilder(buffer.Length);
            mStringBuilder.Append(buffer);
        }

        /// <summary>
        /// Construct a UTF-16 string from the given arguments, in the manner 
        /// of a string constructor. The parameters are otherwise the same as 
        /// the similar string constructor. 
        /// </summary>
        /// <param name="capacity">capacity the initial capacity of the string buffer.</param>
        public SpcfStringImpl(int capacity)
        {
            // A capacity of 0 is allowed; the builder grows as needed.
            if (capacity < 0)
                throw new SpcfIllegalArgumentException();

            mStringBuilder = new StringBuilder(capacity);
        }

        /// <summary>
        /// Construct a UTF-16 string from the given arguments, in the manner 
        /// of a string constructor. The parameters are otherwise the same as 
        /// the similar string constructor. 
        /// </summary>
        /// <param name="buffer">the source sbyte array</param>
        /// <param name="offset">first sbyte index used for decoding.</param>
        /// <param name="length">the number of sbytes used for decoding.</param>
        /// <param name="encoding">the name of character encoding used for decoding.</param>
        public SpcfStringImpl(sbyte[] buffer, int offset, int length, SpcfEncoding encoding)
        {
            if (buffer == null)
                throw new SpcfNullPointerException();
            System.Text.Encoding netEncoding = null;
            if (encoding != null)
                netEncoding = Intuit.Spc.Foundations.PortabilitySpecific.Text.SpcfEncodingUtility.GetEncoding(encoding.Encoding);
            else
                netEncoding = Encoding.Default;

            try
            {
                // The bytes are converted to an unsigned byte array first, because .NET encodings
                // take byte[]. A bad offset or length throws ArgumentOutOfRangeException, which is
                // reported as the library's out-of-bounds error.
                char[] chars = netEncoding.GetChars(Utilities.ConvertSByteArray(buffer), offset, length);
                string s = new string(chars);
                mStringBuilder = new StringBuilder(s);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }
        }

        /// <summary>
        /// convert SpcfStringImpl object to StringBuilder object
        /// </summary>
        /// <returns>generic type object</returns>
        public StringBuilder GetSpecific()
        {
            return mStringBuilder;
        }

        /// <summary>
        /// Compares two object. Result is same as c#'s String.CompareTo()
        /// </summary>
        /// <param name="o">comapred value</param>
        /// <returns>< 0, 0 or > 0)</returns>
        public override int CompareTo(object o)
        {
            if (o == null)
                throw new SpcfNullPointerException();

            if (o is SpcfString)
            {
                string s1 = this.ToString();
                string s2 = ((SpcfString)o).ToString();
                // An ordinal comparison by UTF-16 code unit, not culture-aware. This keeps the
                // order consistent with Equals, which also compares code units. Any SpcfString is
                // accepted, not just this class.
                return string.CompareOrdinal(s1, s2);
            }
            else
                throw new SpcfClassCastException();
        }

        /// <summary>
        /// Compares this object with the specified string
        /// </summary>
        /// <param name="s">string that this object compared to</param>
        /// <returns>Result (< 0, 0 or > 0)</returns>
        public override int CompareToString(string s)
        {
            if (s == null)
                throw new SpcfNullPointerException();

            string s1 = this.ToString();
            return string.CompareOrdinal(s1, s);
        }

        /// <summary>
        /// Compares the specified object to this string and returns true if 
        /// they are equal. The object must be an instance of String with same 
        /// characters in the same order.
        /// </summary>
        /// <param name="o">Object</param>
        /// <returns> True (same object)</returns>
        public override bool Equals(object o)
        {
           if (o == null)
               return false;

            // Equality is by text, not by type, so any SpcfString with the same characters counts
            // as equal. A plain string is not equal here; use EqualsString for that.
            if (o is SpcfString)
            {
                string s1 = this.ToString();
                string s2 = ((SpcfString)o).ToString();
                // String.Equals is ordinal and case-sensitive, matching the ordinal CompareTo. Two
                // objects equal here have the same text and therefore the same GetHashCode.
                return s1.Equals(s2);
            }
            else
                return false;
        }

        /// <summary>
        /// Compares the specified string to this string and returns true if 
        /// they are equal. The string must be an instance of String with 
        /// the same characters in the same order.
        /// </summary>
        /// <param name="s">string compared with this string</param>
        /// <returns>Equal as true.</returns>
        public override bool EqualsString(string s)
        {
            if (s == null)
                return false;

            string s1 = this.ToString();
            return s1.Equals(s);
        }

        /// <summary>
        /// Returns an integer suitable for storing this string in a hashtable, 
        /// taken from the hash code of the current character sequence.
        /// </summary>
        /// <returns>hash code.</returns>
        public override int GetHashCode()
        {
            // The hash depends on the current contents, so changing the buffer after it is used as
            // a hashtable key leaves the entry under a stale hash.
            return mStringBuilder.ToString().GetHashCode();
        }

        /// <summary>
        /// Converts to a string representing the data in this sequence.A new String object is allocated and initialized to contain the character sequence currently represented by this object. This String is then returned. Subsequent changes to this sequence do not affect the contents of the String.
        /// </summary>
        /// <returns>the string.</returns>
        public override string ToString()
        {
            return mStringBuilder.ToString();
        }

        /// <summary>
        /// Returns the length of this string.Return is number of character in the sequence.
        /// </summary>
        /// <returns>Length as int.</returns>
        public override int Length
        {
            get
            {
                return mStringBuilder.Length;
            }
            set
            {
                try
                {
                    // Setting a larger length pads with '\0' characters, and a smaller one
                    // truncates. A negative value is reported as out of bounds.
                    mStringBuilder.Length = value;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    throw new SpcfIndexOutOfBoundsException(e);
                }
            }
        }

        /// <summary>
        /// Returns the character at the specified index.
        /// </summary>
        /// <param name="index">index of the character.</param>
        /// <returns>character.</returns>
        public override char CharAt(int index)
        {
            try
            {
                // On .NET 4.5 the StringBuilder indexer may throw either IndexOutOfRangeException
                // or ArgumentOutOfRangeException for a bad index. Only the first is converted
                // here; SetCharAt catches the other.
                return mStringBuilder[index];
            }
            catch (IndexOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }
        }

        /// <summary>
        /// Sets the character at the specified index to the specified character.
        /// </summary>
        /// <param name="index">index of the character to modify.</param>
        /// <param name="ch">new character. </param>
        /// <returns>the string</returns>
        public override SpcfString SetCharAt(int index, char ch)
        {
            try
            {
                mStringBuilder[index] = ch;
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Compares this SpcfString instance lexically to another instance with case insensitivity. Two strings are considered equal ignoring case if they are of the same length, and corresponding characters in the two strings are equal ignoring case.
        /// </summary>
        /// <param name="str">the  SpcfString  instance to compare to this instance.</param>
        /// <returns>   a negative integer if this  String object  is less than the  String argument; zero if they are equal; and a positive integer if this  String object  is greater than the  String argument.  </returns>
        public override int CompareToIgnoreCase(string str)
        {
            if (str == null)
                throw new SpcfNullPointerException();

            // Unlike CompareTo, this comparison is culture-sensitive and uses the current culture,
            // so the ordering can differ from ordinal order and between machines.
            return string.Compare(mStringBuilder.ToString(), str, true);
        }

        /// <summary>
        /// Tells whether or not this string matches the given regular expression.
        /// </summary>
        /// <param name="regex">the regular expression to which this string is to be matched</param>
        /// <returns>true if, and only if, this string matches the given regular expression</returns>
        public override bool Matches(string regex)
        {
            if (regex == null) throw new SpcfNullPointerException();

            try
            {
                // Anchored at both ends, so "abc" matches "a|abc", and against "b" it fails.
                Regex r = new Regex(@"\A(?:" + regex + @")\z");
                string s = this.ToString();
                Match m = r.Match(s);
                return m.Success && m.Length == s.Length;
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }

        /// <summary>
        /// Returns a SpcfString object encoded with default specific encoding
        /// </summary>
        public override sbyte[] Bytes
        {
            get
            {
                // use default encoding
                SpcfEncoding encoding = null;
                return GetBytes(encoding);
            }
        }

        /// <summary>
        /// Encodes this String into a sequence of bytes using the specified encoding, storing the result into a new byte array
        /// </summary>
        /// <param name="encoding">the name of a supported character  encoding (defaults to the system encoding)</param>
        /// <returns>the resulting bytes</returns>
        public override sbyte[] GetBytes(SpcfEncoding encoding)
        {
            System.Text.Encoding netEncoding = null;
            if (encoding != null)
                netEncoding = Intuit.Spc.Foundations.PortabilitySpecific.Text.SpcfEncodingUtility.GetEncoding(encoding.Encoding);
            else
                netEncoding = Encoding.Default;

            byte[] nativeBytes = netEncoding.GetBytes(this.ToString());
            return Utilities.ConvertByteArray(nativeBytes);
        }


        /// <summary>
        /// Copies characters from this string into the destination character array.
        /// </summary>
        /// <param name="srcBegin">index of the first character in the string to copy.</param>
        /// <param name="srcEnd">index after the last character in the string to copy.</param>
        /// <param name="dst">destination of the character array.</param>
        /// <param name="dstBegin">index where the copying will start.</param>
        public override void GetChars(int srcBegin, int srcEnd, char[] dst, int dstBegin)
        {
            if (dst == null)
                throw new SpcfNullPointerException();

            try
            {
                // Java-style arguments, with an exclusive srcEnd, are turned into a count.
                // srcBegin 2 and srcEnd 5 copy 3 characters. An end before the begin gives a
                // negative count, and CopyTo reports that as out of range.
                this.ToString().CopyTo(srcBegin, dst, dstBegin, srcEnd - srcBegin);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }
        }

        /// <summary>
        /// Splits this string around matches of the given regular expression.
        /// </summary>
        /// <param name="regex">the delimiting regular expression</param>
        /// <returns>the array of strings computed by splitting this string around matches of the given regular expression</returns>
        public override string[] Split(string regex)
        {
            if (regex == null) throw new SpcfNullPointerException();

            try
            {
                Regex r = new Regex(regex, RegexOptions.None);
                // When the pattern has capture groups, Regex.Split puts the captured text into the
                // result array between the pieces.
                return r.Split(this.ToString());
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }

        /// <summary>
        /// Splits this string around matches of the given regular expression
        /// </summary>
        /// <param name="regex">the delimiting regular expression</param>
        /// <param name="limit">the result threshold</param>
        /// <returns>the array of strings computed by splitting this string around matches of the given regular expression</returns>
        public override string[] Split(string regex, int limit)
        {
            if (regex == null) throw new SpcfNullPointerException();
            // A negative limit is reported as out of bounds before Regex.Split sees it. A limit of
            // 0 passes this check and is handed on to Regex.Split.
            if (limit < 0) throw new SpcfIndexOutOfBoundsException();

            try
            {
                Regex r = new Regex(regex, RegexOptions.None);
                return r.Split(this.ToString(), limit);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }

        /// <summary>
        /// Converts all of the characters in this String to upper case.
        /// </summary>
        /// <returns>the SpcfString, converted to uppercase.</returns>
        public override SpcfString ToUpperCase()
        {
            // use default locale
            SpcfLocaleInfo locale = null;
            return ToUpperCase(locale);
        }

        /// <summary>
        /// Converts all of the characters in this String to upper case.
        /// </summary>
        /// <param name="locale">a locale</param>
        /// <returns>the SpcfString, converted to uppercase.</returns>
        public override SpcfString ToUpperCase(SpcfLocaleInfo locale)
        {
            string upper = null;
            // With a null locale the current culture is used, so results can differ by machine;
            // for example, the Turkish culture maps 'i' to a dotted capital I.
            if (locale == null)
                upper = mStringBuilder.ToString().ToUpper();
            else
            {
                System.Globalization.CultureInfo cultureInfo = Intuit.Spc.Foundations.PortabilitySpecific.Text.SpcfLocaleInfoUtility.GetCultureInfo(locale);
                upper = mStringBuilder.ToString().ToUpper(cultureInfo);
            }
            // The case change is written back into this buffer, not into a new object, so the
            // caller's own instance is changed.
            return Replace(upper);
        }

        /// <summary>
        /// Converts all of the characters in this String to lower case.
        /// </summary>
        /// <returns>the SpcfString, converted to lowercase.</returns>
        public override SpcfString ToLowerCase()
        {
            // use default locale
            SpcfLocaleInfo locale = null;
            return ToLowerCase(locale);
        }

        /// <summary>
        /// Converts all of the characters in this String to lower case.
        /// </summary>
        /// <param name="locale">the locale</param>
        /// <returns>the SpcfString, converted to lowercase.</returns>
        public override SpcfString ToLowerCase(SpcfLocaleInfo locale)
        {
            string lower = null;
            if (locale == null)
                lower = mStringBuilder.ToString().ToLower();
            else
            {
                System.Globalization.CultureInfo cultureInfo = Intuit.Spc.Foundations.PortabilitySpecific.Text.SpcfLocaleInfoUtility.GetCultureInfo(locale);
                lower = mStringBuilder.ToString().ToLower(cultureInfo);
            }

            return Replace(lower);
        }

        /// <summary>
        /// Replaces each substring of this string that matches the given regular expression with the given replacement.
        /// </summary>
        /// <param name="regex">the regular expression to which this string is to be matched</param>
        /// <param name="replacement">the string to be substituted for each match</param>
        /// <returns>SpcfString after replacement.</returns>
        public override SpcfString ReplaceAll(string regex, string replacement)
        {
            if (regex == null || replacement == null)
                throw new SpcfNullPointerException();

            try
            {
                // Unnamed groups capture, so "$1" in the replacement refers to the first group.
                Regex r = new Regex(regex);
                // The result is built as a new string and then written back with Replace(string),
                // so this buffer is changed in place, and the method returns this same object, not
                // a copy.
                string s = r.Replace(mStringBuilder.ToString(), replacement);
                return Replace(s);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }

        /// <summary>
        /// Replaces the first substring of this string that matches the given regular expression with the given replacement.
        /// </summary>
        /// <param name="regex">the regular expression to which this string is to be matched</param>
        /// <param name="replacement">the string to be substituted for the first match</param>
        /// <returns>SpcfString after replacement.</returns>
        public override SpcfString ReplaceFirst(string regex, string replacement)
        {
            if (regex == null || replacement == null)
                throw new SpcfNullPointerException();

            try
            {
                // The same options as ReplaceAll, so both methods read a replacement string in the
                // same way. The count 1 limits the change to the leftmost match.
                Regex r = new Regex(regex);
                string s = r.Replace(mStringBuilder.ToString(), replacement, 1);
                return Replace(s);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }

        /// <summary>
        /// Appends the string representation of the boolean argument to the sequence.
        /// </summary>
        /// <param name="b">a boolean.</param>
        /// <returns>this Object.</returns>
        public override SpcfString Append(bool b)
        {
            // Written out as lowercase literals because bool.ToString gives "True" and "False".
            // The same is done in Insert(int, bool).
            mStringBuilder.Append(b ? "true" : "false");

            return this;
        }

        /// <summary>
        /// Appends the string representation of the char argument to the sequence.
        /// </summary>
        /// <param name="c">a char.</param>
        /// <returns>this Object.</returns>
        public override SpcfString Append(char c)
        {
            mStringBuilder.Append(c);
            return this;
        }

        /// <summary>
        /// Appends the string representation of the int argument to this sequence.
        /// </summary>
        /// <param name="i">an int.</param>
        /// <returns>this Object.</returns>
        public override SpcfString Append(int i)
        {
            mStringBuilder.Append(i);
            return this;
        }

        /// <summary>
        /// Appends the string representation of the long argument to the sequence.
        /// </summary>
        /// <param name="l">a long. </param>
        /// <returns>this Object.</returns>
        public override SpcfString Append(long l)
        {
            mStringBuilder.Append(l);
            return this;
        }

        /// <summary>
        /// Appends the string representation of the float argument to the sequence.
        /// </summary>
        /// <param name="f">a float</param>
        /// <returns>this Object.</returns>
        public override SpcfString Append(float f)
        {
            // The number is formatted with the current culture, so the decimal separator can be a
            // comma on some machines. Double and the Insert overloads behave the same way.
            mStringBuilder.Append(f);
            return this;
        }

        /// <summary>
        /// Appends the string representation of the double argument to this sequence.
        /// </summary>
        /// <param name="d">a double</param>
        /// <returns>this Object.</returns>
        public override SpcfString Append(double d)
        {
            mStringBuilder.Append(d);
            return this;
        }

        /// <summary>
        /// Appends the string representation of the Object argument to this sequence.
        /// </summary>
        /// <param name="o">a Object.</param>
        /// <returns>this Object.</returns>
        public override SpcfString Append(object o)
        {
            mStringBuilder.Append(o);
            return this;
        }

        /// <summary>
        /// Appends the specified string to this character sequence.
        /// </summary>
        /// <param name="f">a string.</param>
        /// <returns>this Object.</returns>
        public override SpcfString Append(string f)
        {
            mStringBuilder.Append(f);
            return this;
        }

        /// <summary>
        /// Appends the specified string to this character sequence. {@code null} string is converted to the string "null".
        /// </summary>
        /// <param name="spcfString">a string.</param>
        /// <returns>this Object.</returns>
        public override SpcfString Append(SpcfString spcfString)
        {
            // A null argument appends the four characters "null" instead of throwing. The char[]
            // overload throws instead.
            if (spcfString == null)
                mStringBuilder.Append("null");
            else
                mStringBuilder.Append(spcfString.ToString());

            return this;
        }

        /// <summary>
        /// Appends the string representation of the char array argument to this sequence.
        /// </summary>
        /// <param name="str">the characters to be appended.</param>
        /// <returns> this Object.</returns>
        public override SpcfString Append(char[] str)
        {
            if (str == null)
                throw new SpcfNullPointerException();

            mStringBuilder.Append(str);
            return this;
        }

        /// <summary>
        /// Appends the string representation of a subarray of the str array argument to this sequence. 
        /// </summary>
        /// <param name="str">the characters to be appended.</param>
        /// <param name="offset">the index of the first char to append.</param>
        /// <param name="len">the number of chars to append.</param>
        /// <returns>this Object.</returns>
        public override SpcfString Append(char[] str, int offset, int len)
        {
            if (str == null)
                throw new SpcfNullPointerException();

            try
            {
                // A bad offset or len is caught while the substring is built, before the buffer is
                // touched, so a failed call leaves the contents unchanged.
                string subString = new string(str, offset, len);
                mStringBuilder.Append(subString);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Inserts a boolean argument into the object at the position specified. 
        /// </summary>
        /// <param name="offset">the specified position.</param>
        /// <param name="b">a boolean</param>
        /// <returns>SpcfString insert(int offset, bool b)</returns>
        public override SpcfString Insert(int offset, bool b)
        {
            try
            {
                mStringBuilder.Insert(offset, b ? "true" : "false");
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Inserts a char argument into the object at the position specified.
        /// </summary>
        /// <param name="offset">the specified position.</param>
        /// <param name="c">a char.</param>
        /// <returns>SpcfString insert(int offset, char c)</returns>
        public override SpcfString Insert(int offset, char c)
        {
            try
            {
                mStringBuilder.Insert(offset, c);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Inserts a int argument into the object at the position specified.
        /// </summary>
        /// <param name="offset">the specified position.</param>
        /// <param name="i">a int.</param>
        /// <returns>SpcfString insert(int offset, int i)</returns>
        public override SpcfString Insert(int offset, int i)
        {
            try
            {
                mStringBuilder.Insert(offset, i);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Inserts a long argument into the object at the position specified.
        /// </summary>
        /// <param name="offset">the specified position.</param>
        /// <param name="l">a long.</param>
        /// <returns>SpcfString insert(int offset, long l)</returns>
        public override SpcfString Insert(int offset, long l)
        {
            try
            {
                mStringBuilder.Insert(offset, l);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Inserts a float argument into the object at the position specified.
        /// </summary>
        /// <param name="offset">the specified position.</param>
        /// <param name="f">a float.</param>
        /// <returns>SpcfString insert(int offset, float f)</returns>
        public override SpcfString Insert(int offset, float f)
        {
            try
            {
                mStringBuilder.Insert(offset, f);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Inserts a double argument into the object at the position specified.  
        /// </summary>
        /// <param name="offset">the specified position.</param>
        /// <param name="d">a double</param>
        /// <returns>SpcfString insert(int offset, double d)</returns>
        public override SpcfString Insert(int offset, double d)
        {
            try
            {
                mStringBuilder.Insert(offset, d);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Inserts a Object argument into the object at the position specified.
        /// </summary>
        /// <param name="offset">the specified position.</param>
        /// <param name="o">a Object.</param>
        /// <returns>SpcfString insert(int offset, Object o)</returns>
        public override SpcfString Insert(int offset, object o)
        {
            try
            {
                mStringBuilder.Insert(offset, o);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Inserts a string argument into the object at the position specified.
        /// </summary>
        /// <param name="offset">the specified position.</param>
        /// <param name="f">a string.</param>
        /// <returns>SpcfString insert(int offset, string f)</returns>
        public override SpcfString Insert(int offset, string f)
        {
            try
            {
                mStringBuilder.Insert(offset, f);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Inserts a SpcfString argument into the object at the position specified.
        /// </summary>
        /// <param name="offset">the specified position.</param>
        /// <param name="spcfString">a SpcfString</param>
        /// <returns>SpcfString insert(int offset, SpcfString spcfString)</returns>
        public override SpcfString Insert(int offset, SpcfString spcfString)
        {
            try
            {
                // A null argument inserts "null", matching Append(SpcfString). The offset must be
                // between 0 and Length inclusive.
                if (spcfString == null)
                    mStringBuilder.Insert(offset, "null");
                else
                    mStringBuilder.Insert(offset, spcfString.ToString());
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Inserts a string argument into the object at the position specified.
        /// </summary>
        /// <param name="offset">the specified position.</param>
        /// <param name="str">the characters to be inserted.</param>
        /// <returns>this SpcfString insert(int offset, char[] str)</returns>
        public override SpcfString Insert(int offset, char[] str)
        {
            if (str == null)
                throw new SpcfNullPointerException();

            try
            {
                mStringBuilder.Insert(offset, str);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Inserts a subarray of the string argument to the object at the position specified.
        /// </summary>
        /// <param name="index">the specified position.</param>
        /// <param name="str">the characters to be appended.</param>
        /// <param name="offset">the index of the first char to append.</param>
        /// <param name="len">the number of chars to append.</param>
        /// <returns>this SpcfString insert(int index, char[] str, int offset, int len)</returns>
        public override SpcfString Insert(int index, char[] str, int offset, int len)
        {
            if (str == null)
                throw new SpcfNullPointerException();

            try
            {
                string subString = new string(str, offset, len);
                mStringBuilder.Insert(index, subString);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Removes the character at the specified position.
        /// </summary>
        /// <param name="index">index of character to remove.</param>
        /// <returns>SpcfString deleteCharAt(int index)</returns>
        public override SpcfString DeleteCharAt(int index)
        {
            try
            {
                // Remove(index, 1) throws when index is at or past the length, or negative, and
                // that is reported as out of bounds.
                mStringBuilder.Remove(index, 1);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }

            return this;
        }

        /// <summary>
        /// Removes the String from and including index start to index end.
        /// </summary>
        /// <param name="start">The beginning index, inclusive.</param>
        /// <param name="end">The ending index, exclusive.</param>
        /// <returns>SpcfString delete(int start, int end)</returns>
        public override SpcfString Delete(int start, int end)
        {
            // Start may equal the length, so Delete(0, Length) clears even an empty buffer.
            // End may be past the length; only start > end is an error. Start == end is allowed
            // and removes nothing.
            if (start < 0 || start > end || start > mStringBuilder.Length)
                throw new SpcfIndexOutOfBoundsException();

            // End is clamped to the length instead of rejected, so Delete(1, 1000) on "abc" leaves
            // "a".
            if (end > mStringBuilder.Length)
                end = mStringBuilder.Length;
 
            mStringBuilder.Remove(start, end - start);
            return this;
        }

        /// <summary>
        /// Replaces the String at index start to index end with given string.
        /// </summary>
        /// <param name="start">The beginning index, inclusive.</param>
        /// <param name="end">The ending index, exclusive.</param>
        /// <param name="str">The replacement string. </param>
        /// <returns>SpcfString replace(int start, int end, string str)</returns>
        public override SpcfString Replace(int start, int end, string str)
        {
            if (str == null)
                throw new SpcfNullPointerException();

            // A start equal to the length is allowed, so this appends at the end, even on an
            // empty buffer.
            if (start < 0 || start > end || start > mStringBuilder.Length)
                throw new SpcfIndexOutOfBoundsException();

            // Delete runs first so the insert lands at the same start index. Delete clamps end to
            // the current length, so with "abcdef", Replace(2, 100, "X") removes "cdef" and yields
            // "abX". The checks above repeat Delete's own, so the call can't throw for a bad
            // start.
            Delete(start, end).Insert(start, str);
            return this;
        }

        /// <summary>
        /// Returns the current capacity of this expandable string. The capacity is the number of characters this object can hold before it has to grow.
        /// </summary>
        /// <returns>capactiy as Int</returns>
        public override int Capacity
        {
            get
            {
                return mStringBuilder.Capacity;
            }
        }

        /// <summary>
        /// Ensures that the capacity of the buffer is at least equal to the specified minimum.
        /// </summary>
        /// <param name="minimumCapacity">the minimum desired capacity.</param>
        public override void EnsureCapacity(int minimumCapacity)
        {
            // Zero or anything below the current capacity leaves the buffer unchanged.
            if (minimumCapacity < 0)
                throw new SpcfIllegalArgumentException();

            mStringBuilder.EnsureCapacity(minimumCapacity);
        }

        /// <summary>
        /// Replaces the string with the given one.
        /// </summary>
        /// <param name="str">the replacement for this string.</param>
        /// <returns>this.</returns>
        protected SpcfString Replace(string str)
        {
            // Remove then Append keeps the same StringBuilder, so a reference handed out earlier
            // by ToSpecific or GetSpecific sees the new contents.
            mStringBuilder.Remove(0, mStringBuilder.Length);
            mStringBuilder.Append(str);
            return this;
        }
    }
}
