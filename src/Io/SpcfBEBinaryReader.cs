/*
 * Reads Int16, Int32, Int64, Single and Double values stored most significant byte first: each
 * override takes the exact byte count with ReadBytes, reverses the array and hands it to
 * BitConverter. Booleans, bytes, chars and strings still go through the base BinaryReader, with
 * chars decoded by the encoding given to the constructor.
 */
using System;
using System.IO;
using System.Security;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.Portability.Threading;
using Intuit.Spc.Foundations.PortabilitySpecific;
using Intuit.Spc.Foundations.PortabilitySpecific.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io
{
	public class SpcfBEBinaryReader : BinaryReader
    {
        public SpcfBEBinaryReader(Stream input, System.Text.Encoding encoding) : base(input, encoding)
        {
            
        }

        public override double ReadDouble()
        {
            byte[] doubleBytes = this.ReadBytes(8);
            Array.Reverse(doubleBytes);
            return BitConverter.Int64BitsToDouble(BitConverter.ToInt64(doubleBytes, 0));
        }

        public override float ReadSingle()
        {
            byte[] floatBytes = this.ReadBytes(4);
            Array.Reverse(floatBytes);
            return BitConverter.ToSingle(floatBytes, 0);
        }

        public override int ReadInt32()
        {
            byte[] int32Bytes = this.ReadBytes(4);
            Array.Reverse(int32Bytes);
            // For example bytes 00 00 01 02 become 02 01 00 00, which a little-endian BitConverter
            // reads as 258; if ReadBytes returns fewer than 4 bytes at end of stream, BitConverter
            // throws ArgumentException.
            return BitConverter.ToInt32(int32Bytes, 0);
        }

        public override long ReadInt64()
        {
            byte[] int64Bytes = this.ReadBytes(8);
            Array.Reverse(int64Bytes);
            return BitConverter.ToInt64(int64Bytes, 0);
        }

        public override short ReadInt16()
        {
            byte[] int16Bytes = this.ReadBytes(2);
            Array.Reverse(int16Bytes);
            return BitConverter.ToInt16(int16Bytes, 0);
        }
	}
}
