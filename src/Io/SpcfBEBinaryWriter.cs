/*
 * Writes Int16, Int32, Int64, Single and Double values most significant byte first, mirroring
 * SpcfBEBinaryReader. Each override gets host-order bytes from BitConverter, reverses them only on
 * a little-endian host, then writes them through the byte-array overload, which is not overridden
 * and so emits them unchanged.
 */
using System;
using System.IO;
using System.Security;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.Portability.Threading;
using Intuit.Spc.Foundations.PortabilitySpecific.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io
{
	public class SpcfBEBinaryWriter : BinaryWriter
    {
        public SpcfBEBinaryWriter(Stream input, System.Text.Encoding encoding) : base(input, encoding)
        {

        }

        public override void Write(double adouble)
        {
            byte[] doubleBytes = BitConverter.GetBytes(adouble);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(doubleBytes);
            }
            // Resolves to Write(byte[]), not one of these overrides, so there is no recursion.
            this.Write(doubleBytes);
        }

        public override void Write(float afloat)
        {
            byte[] floatBytes = BitConverter.GetBytes(afloat);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(floatBytes);
            }
            this.Write(floatBytes);
        }

        public override void Write(int aint)
        {
            byte[] int32Bytes = BitConverter.GetBytes(aint);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(int32Bytes);
            }
            // For example 258 gives 02 01 00 00 on a little-endian host, reversed to 00 00 01 02
            // before writing.
            this.Write(int32Bytes);
        }

        public override void Write(long along)
        {
            byte[] int64Bytes = BitConverter.GetBytes(along);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(int64Bytes);
            }
            this.Write(int64Bytes);
        }

        public override void Write(short ashort)
        {
            byte[] int16Bytes = BitConverter.GetBytes(ashort);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(int16Bytes);
            }
            this.Write(int16Bytes);
        }
	}
}
