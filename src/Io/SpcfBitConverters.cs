using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io
{
    /// <summary>
    /// Converts numbers in little-endian order, the order of the host, which the factory checks.
    /// A start index without room for the value gives SpcfIndexOutOfBoundsException.
    /// </summary>
    public class SpcfLittleEndianBitConverter : SpcfBitConverter
    {
        public override byte[] GetBytes(short value)
        {
            return Order(BitConverter.GetBytes(value));
        }

        public override byte[] GetBytes(int value)
        {
            return Order(BitConverter.GetBytes(value));
        }

        public override byte[] GetBytes(long value)
        {
            return Order(BitConverter.GetBytes(value));
        }

        public override byte[] GetBytes(float value)
        {
            return Order(BitConverter.GetBytes(value));
        }

        public override byte[] GetBytes(double value)
        {
            return Order(BitConverter.GetBytes(value));
        }

        public override short ToInt16(byte[] value, int startIndex)
        {
            return BitConverter.ToInt16(Slice(value, startIndex, 2), 0);
        }

        public override int ToInt32(byte[] value, int startIndex)
        {
            return BitConverter.ToInt32(Slice(value, startIndex, 4), 0);
        }

        public override long ToInt64(byte[] value, int startIndex)
        {
            return BitConverter.ToInt64(Slice(value, startIndex, 8), 0);
        }

        public override float ToSingle(byte[] value, int startIndex)
        {
            return BitConverter.ToSingle(Slice(value, startIndex, 4), 0);
        }

        public override double ToDouble(byte[] value, int startIndex)
        {
            return BitConverter.ToDouble(Slice(value, startIndex, 8), 0);
        }

        /// <summary>
        /// Turns the host's little-endian bytes into this converter's order, and back.
        /// </summary>
        protected virtual byte[] Order(byte[] bytes)
        {
            return bytes;
        }

        private byte[] Slice(byte[] value, int startIndex, int count)
        {
            SpcfParamValidator.CheckArrayParams(value, startIndex, count);
            byte[] bytes = new byte[count];
            Array.Copy(value, startIndex, bytes, 0, count);
            return Order(bytes);
        }
    }

    /// <summary>
    /// Converts numbers in big-endian order: the bytes of the little-endian converter, reversed,
    /// as SpcfBEBinaryReader and SpcfBEBinaryWriter do.
    /// </summary>
    public class SpcfBigEndianBitConverter : SpcfLittleEndianBitConverter
    {
        protected override byte[] Order(byte[] bytes)
        {
            Array.Reverse(bytes);
            return bytes;
        }
    }
}
