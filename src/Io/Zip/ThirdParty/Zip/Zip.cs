using System;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io.Zip.ThirdParty.Zip
{
    /// <summary>
    /// General purpose bit flags used in Zip format files
    /// </summary>
	[Flags]
	internal enum GeneralBitFlags
	{
        /// <summary>
        /// Set if the central header or local header are encrypted.
        /// </summary>
		Encrypted      = 1 << 0,            // 1        
		/// <summary>
		/// Not a single bit: 6 covers bits 1 and 2 together, so it serves as a two-bit mask.
		/// </summary>
		Method		   = 6,                 // 2,4
		/// <summary>
		/// When set, sizes and CRC follow the entry data in a descriptor instead of sitting in the
		/// local header.
		/// </summary>
		Descriptor	   = 1 << 3,            // 8
		Reserved	   = 1 << 4,            // 16
		Patched        = 1 << 5,            // 32
        /// <summary>
        /// Indicates a strong encryption method is in use.
        /// </summary>
		StrongEncryption = 1 << 6,			// 64
		/// <summary>
		/// Values skip bits 7 to 11, so new flags must keep to the bit positions of the zip format.
		/// </summary>
		EnhancedCompress = 1 << 12,			// 4096
		HeaderMasked	= 1 << 13,			// 8192
    }
	
	/// <summary>
    /// This enumeration defines known (by SharpZipLib) compression methods.
    /// </summary>
	public enum CompressionMethod
	{
        /// <summary>
        /// Stored, no compression
        /// </summary>
		Stored = 0,
        /// <summary>
        /// Deflated
        /// </summary>
		Deflated = 8,
        /// <summary>
        /// Deflate64, or Deflate Enhanced
        /// </summary>
		Deflate64 = 9,
        /// <summary>
        /// BZip
        /// </summary>
		BZip2 = 11,
		/// <summary>
		/// WinZip AES encryption method.
		/// </summary>
		WinZipAES = 99,
	} 
}
