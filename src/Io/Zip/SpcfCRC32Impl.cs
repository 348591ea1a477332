/*
 * Implements the SpcfCRC32 checksum by delegating to SharpZipLib's Crc32, which accumulates state
 * across Update calls until Reset.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io.Zip;
using ICSharpCode.SharpZipLib.Checksum;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io.Zip
{
    public class SpcfCRC32Impl : SpcfCRC32
    {
        private Crc32 mPlatformSpecific;

        public SpcfCRC32Impl()
        {
            mPlatformSpecific = new Crc32();
        }

        public override long Value
        {
            get
            {
                // Reads the running checksum without resetting it.
                return mPlatformSpecific.Value;
            }
        }

        public override void Reset()
        {
            mPlatformSpecific.Reset();
        }

	    public override void Update(byte[] buffer)
        {
            SpcfParamValidator.CheckIsNotNull(buffer, "buffer");
		    mPlatformSpecific.Update(buffer);
	    }

	    /// <summary>
	    /// ArraySegment validates the range. A buffer of length 4 with off 2 and len 3 throws
	    /// ArgumentException, which is reported as SpcfIndexOutOfBoundsException. A null buffer is
	    /// rejected earlier by the validator.
	    /// </summary>
	    public override void Update(byte[] buffer, int off, int len)
        {
            SpcfParamValidator.CheckIsNotNull(buffer, "buffer");
            try
            {
                mPlatformSpecific.Update(new ArraySegment<byte>(buffer, off, len));
            }
            catch (ArgumentException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }
	    }

	    public override void Update(int bval)
        {
		    mPlatformSpecific.Update(bval);
	    }

    }
}
