/*
 * Declares conversions between numbers and their bytes in one of the two byte orders. A short
 * takes two bytes, an int four, a long eight, a float four and a double eight, and the To methods
 * read them starting at startIndex.
 */
namespace Intuit.Spc.Foundations.Portability.Io
{
    /// <summary>
    /// Little-endian puts the least significant byte first and big-endian the most significant
    /// first. For example, int 1 is 01 00 00 00 little-endian and 00 00 00 01 big-endian.
    /// </summary>
    public enum SpcfByteOrderEnum
    {
        SPCF_LITTLE_ENDIAN,
        SPCF_BIG_ENDIAN
    }

    /// <summary>
    /// Converts numbers to bytes and back in one byte order.
    /// </summary>
    public abstract class SpcfBitConverter
    {
        public abstract byte[] GetBytes(short value);

        public abstract byte[] GetBytes(int value);

        public abstract byte[] GetBytes(long value);

        public abstract byte[] GetBytes(float value);

        public abstract byte[] GetBytes(double value);

        public abstract short ToInt16(byte[] value, int startIndex);

        public abstract int ToInt32(byte[] value, int startIndex);

        public abstract long ToInt64(byte[] value, int startIndex);

        public abstract float ToSingle(byte[] value, int startIndex);

        public abstract double ToDouble(byte[] value, int startIndex);
    }
}
