using System;

namespace Intuit.Spc.Foundations.Portability.Text
{
    /// <summary>
    /// A mutable sequence of UTF-16 characters. The changing members return this same object.
    /// </summary>
    public abstract class SpcfStringBuilder : IComparable
    {
        public abstract int CompareTo(object o);

        public abstract int CompareToString(string s);

        public abstract bool EqualsString(string s);

        /// <summary>
        /// The number of characters; setting it truncates or pads with '\0'.
        /// </summary>
        public abstract int Length { get; set; }

        public abstract char CharAt(int index);

        public abstract SpcfStringBuilder SetCharAt(int index, char ch);

        public abstract int CompareToIgnoreCase(string str);

        /// <summary>
        /// True when the whole text matches regex.
        /// </summary>
        public abstract bool Matches(string regex);

        /// <summary>
        /// The text encoded in the default encoding.
        /// </summary>
        public abstract sbyte[] Bytes { get; }

        public abstract sbyte[] GetBytes(SpcfEncoding encoding);

        public abstract void GetChars(int srcBegin, int srcEnd, char[] dst, int dstBegin);

        public abstract string[] Split(string regex);

        public abstract string[] Split(string regex, int limit);

        public abstract SpcfStringBuilder ToUpperCase();

        public abstract SpcfStringBuilder ToUpperCase(SpcfLocaleInfo locale);

        public abstract SpcfStringBuilder ToLowerCase();

        public abstract SpcfStringBuilder ToLowerCase(SpcfLocaleInfo locale);

        public abstract SpcfStringBuilder ReplaceAll(string regex, string replacement);

        public abstract SpcfStringBuilder ReplaceFirst(string regex, string replacement);

        public abstract SpcfStringBuilder Append(bool b);

        public abstract SpcfStringBuilder Append(char c);

        public abstract SpcfStringBuilder Append(int i);

        public abstract SpcfStringBuilder Append(long l);

        public abstract SpcfStringBuilder Append(float f);

        public abstract SpcfStringBuilder Append(double d);

        public abstract SpcfStringBuilder Append(object o);

        public abstract SpcfStringBuilder Append(string f);

        public abstract SpcfStringBuilder Append(char[] str);

        public abstract SpcfStringBuilder Append(char[] str, int offset, int len);

        public abstract SpcfStringBuilder Insert(int offset, bool b);

        public abstract SpcfStringBuilder Insert(int offset, char c);

        public abstract SpcfStringBuilder Insert(int offset, int i);

        public abstract SpcfStringBuilder Insert(int offset, long l);

        public abstract SpcfStringBuilder Insert(int offset, float f);

        public abstract SpcfStringBuilder Insert(int offset, double d);

        public abstract SpcfStringBuilder Insert(int offset, object o);

        public abstract SpcfStringBuilder Insert(int offset, string f);

        public abstract SpcfStringBuilder Insert(int offset, char[] str);

        public abstract SpcfStringBuilder Insert(int index, char[] str, int offset, int len);

        public abstract SpcfStringBuilder DeleteCharAt(int index);

        /// <summary>
        /// Removes the characters from start up to, not including, end.
        /// </summary>
        public abstract SpcfStringBuilder Delete(int start, int end);

        public abstract SpcfStringBuilder Replace(int start, int end, string str);

        public abstract int Capacity { get; }

        public abstract void EnsureCapacity(int minimumCapacity);
    }

    /// <summary>
    /// A string builder that also appends and inserts other portable strings.
    /// </summary>
    public abstract class SpcfString : SpcfStringBuilder
    {
        public abstract SpcfString Append(SpcfString spcfString);

        public abstract SpcfString Insert(int offset, SpcfString spcfString);
    }

    /// <summary>
    /// String helpers.
    /// </summary>
    public abstract class SpcfStringUtil
    {
    }
}
