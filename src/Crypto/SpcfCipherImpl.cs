/*
 * Builds platform SymmetricAlgorithm objects from the algorithm, cipher mode, padding, key and IV
 * held by the SpcfCipher base, and wraps their encryptors or decryptors as ISpcfCryptoTransform.
 * The two static ToPlatformSpecific overloads translate the Spcf mode and padding enums. A
 * CryptographicException raised during setup is rethrown as SpcfCryptoException. Key and IV are
 * read from the base at the moment a transform is built. Random bytes come from a generator
 * created on first use.
 */
using System.Security.Cryptography;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Crypto;


namespace Intuit.Spc.Foundations.PortabilitySpecific.Crypto
{
	/// <summary>
	/// SpcfCipher Implementation class.
	/// </summary>
	
	public class SpcfCipherImpl : SpcfCipher
	{
		private System.Security.Cryptography.RNGCryptoServiceProvider mRNG;

		private static SpcfHashMap<SpcfCryptoAlgorithmEnum, int> mAlgoVsBlockSize;
		
		/// <summary>
		/// Convenience constructor which creates an instance with the default value of
		/// the parapeters.
		/// </summary>		
		public SpcfCipherImpl()
			: this(SpcfCryptoAlgorithmEnum.AES, SpcfCipherModeEnum.CBC, SpcfPaddingModeEnum.PKCS7)
		{}
		
		/// <summary>
		/// Constructor. Creates an instance of SpcfCipher.
		/// </summary>		
		public SpcfCipherImpl(SpcfCryptoAlgorithmEnum algo, SpcfCipherModeEnum mode, SpcfPaddingModeEnum padding)
			:base(algo, mode, padding)
		{
			mAlgoVsBlockSize = SpcfHashMap<SpcfCryptoAlgorithmEnum, int>.CreateInstance<SpcfCryptoAlgorithmEnum, int>();
		}
		
		 /// <summary>
		 /// Both directions share CreateCryptoTransform and differ only in the flag passed.
		 /// </summary>
		 public override ISpcfCryptoTransform CreateEncryptor()
         {
         		return CreateCryptoTransform(true);	
         }
		
		public override ISpcfCryptoTransform CreateDecryptor()
         {
				return CreateCryptoTransform(false);	
         }
        
        /// <summary>
        /// Rejects zero and negative counts; otherwise fills a new buffer of exactly totalBytes
        /// from the shared generator, so 16 yields 16 random bytes.
        /// </summary>
        public override byte[] GenerateRandomBytes (int totalBytes)
        {
             if(!(totalBytes > 0))
            {
                throw new SpcfIllegalArgumentException("totalBytes must be greater than 0.");
            }
            byte[] buffer = new byte[totalBytes];
            RNG.GetBytes(buffer);
            return buffer;
        }
		
		/// <summary>
		/// Returns the configured platform algorithm itself rather than a transform, for callers
		/// within the assembly. Its setup steps match CreateCryptoTransform.
		/// </summary>
		internal SymmetricAlgorithm ToPlatformSpecific()
		{
			SymmetricAlgorithm crypto;

			try
			{
				SymmetricAlgorithm platformSpecificSymmetricAlgorithm = null;
				if(Algorithm == SpcfCryptoAlgorithmEnum.AES)
				{
					platformSpecificSymmetricAlgorithm = System.Security.Cryptography.Rijndael.Create();
				}
				else if(Algorithm == SpcfCryptoAlgorithmEnum.TripleDES)
				{
					platformSpecificSymmetricAlgorithm = System.Security.Cryptography.TripleDES.Create();
				}			
				platformSpecificSymmetricAlgorithm.Mode = ToPlatformSpecific(CipherMode);
				platformSpecificSymmetricAlgorithm.Padding = ToPlatformSpecific(Padding);
				platformSpecificSymmetricAlgorithm.Key = Key;
				// ECB uses no IV, so the IV is assigned only for other modes such as CBC.
				if (CipherMode != SpcfCipherModeEnum.ECB)
				{
					platformSpecificSymmetricAlgorithm.IV = IV;
				}
				crypto = platformSpecificSymmetricAlgorithm;
			}
			catch (System.Security.Cryptography.CryptographicException cryptographicException)
			{
				throw new SpcfCryptoException(cryptographicException);
			}
			return crypto;
		}

	    /// <summary>
	    /// Only TripleDES keys are passed to the platform's TripleDES.IsWeakKey check; for any
	    /// other algorithm the result is false.
	    /// </summary>
	    public override bool IsWeakKey(byte[] key)
	    {
	        bool weakKey = false;
            if (Algorithm == SpcfCryptoAlgorithmEnum.TripleDES)
            {
                weakKey = TripleDES.IsWeakKey(key);
            }
	        return weakKey;
	    }
		
		/// <summary>
		/// Maps only CBC and ECB; any other value raises SpcfCryptoException, so the base's mode
		/// must be one of these before a transform is built.
		/// </summary>
		internal static CipherMode ToPlatformSpecific(SpcfCipherModeEnum mode)
		{
			CipherMode platformSpecificCipherMode;
			if (mode == SpcfCipherModeEnum.CBC)
			{
				platformSpecificCipherMode = System.Security.Cryptography.CipherMode.CBC;
			}
			else if (mode == SpcfCipherModeEnum.ECB)
			{
				platformSpecificCipherMode = System.Security.Cryptography.CipherMode.ECB;
			}
			else
			{
				throw new SpcfCryptoException("Unknown cipher mode");
			}
			return platformSpecificCipherMode;

		}

		/// <summary>
		/// Maps only None and PKCS7; with None, data handed to the transform must already fill
		/// whole cipher blocks.
		/// </summary>
		internal static PaddingMode ToPlatformSpecific(SpcfPaddingModeEnum padding)
		{
			PaddingMode platformSpecificPaddingMode;
			if (padding == SpcfPaddingModeEnum.None)
			{
				platformSpecificPaddingMode = PaddingMode.None;
			}
			else if (padding == SpcfPaddingModeEnum.PKCS7)
			{
				platformSpecificPaddingMode = PaddingMode.PKCS7;
			}
			else
			{
				throw new SpcfCryptoException("Unknown padding mode");
			}
			return platformSpecificPaddingMode;

		}
		
		/// <summary>
		/// The chosen platform transform is wrapped in SpcfCryptoTransform. A
		/// CryptographicException from any step becomes SpcfCryptoException; one example is a key
		/// whose length the algorithm rejects when Key is assigned.
		/// </summary>
		private ISpcfCryptoTransform CreateCryptoTransform(bool forEncryption)
		{
			try
			{
				SymmetricAlgorithm platformSpecificSymmetricAlgorithm = null;
				if(Algorithm == SpcfCryptoAlgorithmEnum.AES)
				{
					platformSpecificSymmetricAlgorithm = System.Security.Cryptography.Rijndael.Create();
				}
				else if(Algorithm == SpcfCryptoAlgorithmEnum.TripleDES)
				{
					platformSpecificSymmetricAlgorithm = System.Security.Cryptography.TripleDES.Create();
				}			

				platformSpecificSymmetricAlgorithm.Mode = ToPlatformSpecific(CipherMode);
				platformSpecificSymmetricAlgorithm.Padding = ToPlatformSpecific(Padding);
				platformSpecificSymmetricAlgorithm.Key = Key;
				if (CipherMode != SpcfCipherModeEnum.ECB)
				{
					platformSpecificSymmetricAlgorithm.IV = IV;
				}		
				ISpcfCryptoTransform spcfCrypto = null;
				if (forEncryption)
				{
					spcfCrypto = new SpcfCryptoTransform(platformSpecificSymmetricAlgorithm.CreateEncryptor());
				}
				else 
				{
					spcfCrypto = new SpcfCryptoTransform(platformSpecificSymmetricAlgorithm.CreateDecryptor());
				}
				return spcfCrypto;
			}
			catch(System.Security.Cryptography.CryptographicException cryptographicException)
			{
				throw new SpcfCryptoException(cryptographicException);
			}
		}

		/// <summary>
		/// Created on first use and reused by this instance afterwards.
		/// </summary>
		private System.Security.Cryptography.RNGCryptoServiceProvider RNG
        {
            get{
                if(mRNG == null)
                {
                    mRNG = new System.Security.Cryptography.RNGCryptoServiceProvider();
                }
                return mRNG;
            }
        }
		
	}
}
