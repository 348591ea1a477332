/*
 * Maps each abstract type request from the portable layer to its platform-specific implementation,
 * and is installed as the shared factory through the static SpcfFactory.sFactory field. Initialize
 * has to run before anything reads that field; it creates the one instance and then initializes
 * the date, time and date-time enum implementations. Nearly every Create method calls the matching
 * Impl constructor with its arguments unchanged and returns a new object on each call. A few add
 * their own logic. Array list creation depends on the running platform version, class creation
 * from an instance validates the instance and records its runtime type, and bit converter creation
 * refuses big-endian hosts.
 */
#region

using System;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Crypto;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Io.Zip;
using Intuit.Spc.Foundations.Portability.Net;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Portability.Resources;
using Intuit.Spc.Foundations.Portability.Security;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.Portability.Text.RegularExpressions;
using Intuit.Spc.Foundations.Portability.Threading;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.PortabilitySpecific.Collections;
using Intuit.Spc.Foundations.PortabilitySpecific.Crypto;
using Intuit.Spc.Foundations.PortabilitySpecific.Io;
using Intuit.Spc.Foundations.PortabilitySpecific.Io.Zip;
using Intuit.Spc.Foundations.PortabilitySpecific.Net;
using Intuit.Spc.Foundations.PortabilitySpecific.Reflect;
using Intuit.Spc.Foundations.PortabilitySpecific.Resources;
using Intuit.Spc.Foundations.PortabilitySpecific.Security;
using Intuit.Spc.Foundations.PortabilitySpecific.Text;
using Intuit.Spc.Foundations.PortabilitySpecific.Text.RegularExpressions;
using Intuit.Spc.Foundations.PortabilitySpecific.Threading;
using Intuit.Spc.Foundations.PortabilitySpecific.Util;

#endregion

namespace Intuit.Spc.Foundations.PortabilitySpecific
{
	/// <summary>SpcfFactoryImpl is an implementation class that must be provided by every host as part of the porting 
	/// process.  This class implements all the constructors for the various types.</summary>
	public class SpcfFactoryImpl : SpcfFactory
	{
		/// <summary>
		/// Only the first call does any work. Later calls find sFactory already set and return
		/// without creating a second factory or initializing the enums again.
		/// </summary>
		public static void Initialize()
		{
			if (SpcfFactory.sFactory == null)
			{
				// The factory is stored before the three enum initializers run, so sFactory is
				// already non-null while they execute.
				SpcfFactory.sFactory = new SpcfFactoryImpl();
				Text.SpcfDateEnumImpl.Initialize();
				Text.SpcfTimeEnumImpl.Initialize();
				Text.SpcfDateTimeEnumImpl.Initialize();
			}
		}

		/// <summary>
		/// Protected, so code outside the class hierarchy cannot call new; the instance comes from
		/// Initialize.
		/// </summary>
		protected SpcfFactoryImpl()
		{
		}

		public override SpcfVersion CreateVersion(String ver)
		{
			return new SpcfVersionImpl(ver);
		}

		public override SpcfArraysUtil CreateArraysUtil()
		{
			return new Collections.SpcfArraysUtilImpl();
		}

		public override SpcfCollectionsUtil CreateCollectionsUtil()
		{
			return new Collections.SpcfCollectionsUtilImpl();
		}

		public override SpcfArrayList<T> CreateArrayList<T>()
		{
			// The choice depends on a prefix of the running platform version string. For example,
			// "3.0" gets SpcfArrayList30Impl, while "3.5" or "2.0" gets SpcfArrayListImpl.
			if (SpcfSystem.RunningAsPlatformVersionString.StartsWith("3.0"))
				return CreateArrayList30Impl<T>();
            return new Collections.SpcfArrayListImpl<T>();
		}

        /// <summary>
        /// These private helpers wrap the 3.0-specific list constructors. They are called only from
        /// the two public CreateArrayList overloads.
        /// </summary>
        private SpcfArrayList<T> CreateArrayList30Impl<T>()
	    {
            return new Collections.SpcfArrayList30Impl<T>();
	    }

        private SpcfArrayList<T> CreateArrayList30Impl<T>(int initialCapacity)
	    {
            return new Collections.SpcfArrayList30Impl<T>(initialCapacity);
	    }

        public override SpcfArrayList<T> CreateArrayList<T>(int initialCapacity)
		{
            // Uses the same version-prefix rule as the parameterless overload, and passes
            // initialCapacity to whichever implementation is chosen.
            if (SpcfSystem.RunningAsPlatformVersionString.StartsWith("3.0"))
                return CreateArrayList30Impl<T>(initialCapacity);
		    return new Collections.SpcfArrayListImpl<T>(initialCapacity);
		}

		public override SpcfTreeSet<T> CreateTreeSet<T>()
		{
			return new Collections.SpcfTreeSetImpl<T>();
		}

		public override SpcfTreeSet<T> CreateTreeSet<T>(ISpcfComparator<T> c)
		{
			return new Collections.SpcfTreeSetImpl<T>(c);
		}

		public override SpcfHashSet<T> CreateHashSet<T>()
		{
			return new Collections.SpcfHashSetImpl<T>();
		}

		public override SpcfQueue<T> CreateQueue<T>()
		{
			return new Collections.SpcfQueueImpl<T>();
		}

		/// <summary>
		/// A new empty-set object is built on every call rather than a shared instance being
		/// returned; the empty list and empty map below do the same.
		/// </summary>
		public override SpcfSet<T> CreateEmptySet<T>()
		{
			return new Collections.SpcfEmptySetImpl<T>();
		}

		public override SpcfList<T> CreateEmptyList<T>()
		{
			return new Collections.SpcfEmptyListImpl<T>();
		}

		public override SpcfMap<K, V> CreateEmptyMap<K, V>()
		{
			return new Collections.SpcfEmptyMapImpl<K, V>();
		}

		public override SpcfHashSet<T> CreateHashSet<T>(int initialCapacity)
		{
			return new Collections.SpcfHashSetImpl<T>(initialCapacity);
		}

		public override SpcfHashSet<T> CreateHashSet<T>(SpcfCollection<T> c)
		{
			return new Collections.SpcfHashSetImpl<T>(c);
		}

		public override SpcfHashMap<K, V> CreateHashMap<K, V>()
		{
			return new Collections.SpcfHashMapImpl<K, V>();
		}

		public override SpcfHashMap<K, V> CreateHashMap<K, V>(int initialCapacity)
		{
			return new Collections.SpcfHashMapImpl<K, V>(initialCapacity);
		}

		public override SpcfLinkedHashMap<K, V> CreateLinkedHashMap<K, V>()
		{
			return new Collections.SpcfLinkedHashMapImpl<K, V>();
		}

		public override SpcfLinkedHashMap<K, V> CreateLinkedHashMap<K, V>(int initialCapacity)
		{
			return new Collections.SpcfLinkedHashMapImpl<K, V>(initialCapacity);
		}

		public override SpcfTreeMap<K, V> CreateTreeMap<K, V>()
		{
			return new Collections.SpcfTreeMapImpl<K, V>();
		}

		public override SpcfTreeMap<K, V> CreateTreeMap<K, V>(ISpcfComparator<K> c)
		{
			return new Collections.SpcfTreeMapImpl<K, V>(c);
		}

		public override SpcfStack<T> CreateStack<T>()
		{
			return new Collections.SpcfStackImpl<T>();
		}

		public override SpcfStack<T> CreateStack<T>(int initialCapacity)
		{
			return new Collections.SpcfStackImpl<T>(initialCapacity);
		}

		public override SpcfSystem CreateSystem()
		{
			return new SpcfSystemImpl();
		}

		public override SpcfCalendar CreateCalendar()
		{
			return new Util.SpcfCalendarImpl();
		}

		public override SpcfCalendar CreateCalendar(int year, int month, int day, int hour, int minute, int second, int millisecond)
		{
			return new Util.SpcfCalendarImpl(year, month, day, hour, minute, second, millisecond);
		}

		public override SpcfCalendar CreateCalendar(int year, int month, int day)
		{
			return new Util.SpcfCalendarImpl(year, month, day);
		}

		public override SpcfCalendar CreateCalendar(long milliseconds)
		{
			return new Util.SpcfCalendarImpl(milliseconds);
		}

		public override SpcfMath CreateMath()
		{
			return new Util.SpcfMathImpl();
		}

		public override SpcfStringUtil CreateStringUtil()
		{
			return new SpcfStringUtilImpl();
		}

		public override SpcfStringBuilder CreateStringBuilder()
		{
			return new SpcfStringBuilderImpl();
		}

		public override SpcfStringBuilder CreateStringBuilder(String str)
		{
			return new SpcfStringBuilderImpl(str);
		}

		public override SpcfStringBuilder CreateStringBuilder(SpcfStringBuilder str)
		{
			return new SpcfStringBuilderImpl(str);
		}

		public override SpcfStringBuilder CreateStringBuilder(char[] buffer)
		{
			return new SpcfStringBuilderImpl(buffer);
		}

		public override SpcfStringBuilder CreateStringBuilder(int capacity)
		{
			return new SpcfStringBuilderImpl(capacity);
		}

		public override SpcfStringBuilder CreateStringBuilder(byte[] buffer, int offset, int length)
		{
			// A typed null variable is passed on, so this overload goes through the same
			// four-argument constructor. How a missing encoding is handled is left to
			// SpcfStringBuilderImpl.
			SpcfEncoding encoding = null;
			return CreateStringBuilder(buffer, offset, length, encoding);
		}

		public override SpcfStringBuilder CreateStringBuilder(byte[] buffer, int offset, int length, SpcfEncoding encoding)
		{
			return new SpcfStringBuilderImpl(buffer, offset, length, encoding);
		}

		public override SpcfDateFormat CreateDateFormat()
		{
			return new Text.SpcfDateFormatImpl();
		}

		public override SpcfDateFormat CreateDateFormat(SpcfLocaleInfo localeInfo)
		{
			return new Text.SpcfDateFormatImpl(localeInfo);
		}

		public override SpcfNumberFormat CreateNumberFormat()
		{
			return new Text.SpcfNumberFormatImpl();
		}
		
		public override SpcfNumberFormat CreateNumberFormat(SpcfLocaleInfo localeInfo)
		{
			return new Text.SpcfNumberFormatImpl(localeInfo);
		}

		public override SpcfDecimal CreateDecimal(string decimalString)
		{
            return new Util.SpcfDecimalImpl(decimalString);
		}

		public override SpcfDecimal CreateDecimal(int sign, long integerPart, int fractionalPart, int scale)
		{
            return new Util.SpcfDecimalImpl(sign, integerPart, fractionalPart, scale);
		}

		public override SpcfDecimal CreateDecimal(byte[] bytes)
		{
            return new Util.SpcfDecimalImpl(bytes);
		}
		
		public override SpcfDecimal CreateDecimal(double decimalVar)
		{
            return new Util.SpcfDecimalImpl(decimalVar);
		}

		public override SpcfDecimal CreateDecimal(long decimalVar)
		{
            return new Util.SpcfDecimalImpl(decimalVar);
		}

		public override SpcfClass CreateClass()
		{
			return new Reflect.SpcfClassImpl();
		}

		public override SpcfPortabilityResolver CreatePortabilityResolver()
		{
			return new Reflect.SpcfPortabilityResolverImpl();
		}

		public override SpcfClass CreateClass(Type c)
		{
			return new Reflect.SpcfClassImpl(c);
		}

		/// <summary>
		/// Builds an SpcfClass that describes the object's runtime type, which can differ from the
		/// type it was declared as.
		/// </summary>
		public override SpcfClass CreateClassFromInstance(object classInstance)
		{
			// The null check must come before GetType is called on the instance, so a null
			// argument is rejected by the validator instead of failing at the GetType call.
			SpcfParamValidator.CheckIsNotNull(classInstance, "class instance");
            // Uses the parameterless constructor and then sets EncapsulatedClassType. As a result,
            // passing a string yields an SpcfClass for System.String even if the caller held it as
            // object.
            Reflect.SpcfClassImpl spcfClassImp = new Reflect.SpcfClassImpl();
            spcfClassImp.EncapsulatedClassType = classInstance.GetType();
            return spcfClassImp;
		}

		public override SpcfPattern CreateRegexPattern(String regex)
		{
            return new SpcfPatternImpl(regex);
		}
		public override SpcfPattern CreateRegexPattern(String regex, int options)
		{
			return new SpcfPatternImpl(regex, options);
		}

        public override SpcfZipReader CreateZipReader(SpcfStream zipIn)
        {
            return new SpcfZipReaderImpl(zipIn);
        }

        public override SpcfZipWriter CreateZipWriter(SpcfStream zipOut)
        {
            return new SpcfZipWriterImpl(zipOut);
        }

        public override SpcfZipFile CreateZipFile(SpcfFile file)
        {
            return new SpcfZipFileImpl(file);
        }

        public override SpcfZipFile CreateZipFile(String name)
        {
            return new SpcfZipFileImpl(name);
        }

        public override SpcfZipFile CreateZipFile(SpcfFile file, int mode)
        {
            return new SpcfZipFileImpl(file, mode);
        }

        public override SpcfZipEntry CreateZipEntry(String zipEntryName)
        {
            return new SpcfZipEntryImpl(zipEntryName);
        }

        public override SpcfCRC32 CreateCRC32()
        {
            return new SpcfCRC32Impl();
        }
        /// <summary>
        /// SpcfURLImpl throws SpcfMalformedURLException for a bare "http", "https" or "ftp" string,
        /// for a spec that UriBuilder cannot parse, and for any scheme other than http, https or
        /// ftp. It also rejects a null spec through the parameter validator.
        /// </summary>
        public override SpcfURL CreateURL(String spec)
        {
            return new SpcfURLImpl(spec);
        }

        public override SpcfURLDecoder CreateURLDecoder()
        {
            return new SpcfURLDecoderImpl();
        }

        public override SpcfURLEncoder CreateURLEncoder()
        {
            return new SpcfURLEncoderImpl();
        }

        /// <summary>
        /// The three-argument SpcfURLImpl constructor forwards a port of -1. The resulting URL
        /// therefore has no explicit port and reports -1 from Port.
        /// </summary>
        public override SpcfURL CreateURL(String protocol, String host, String file)
        {
            return new SpcfURLImpl(protocol, host, file);
        }

        /// <summary>
        /// Null or blank protocol or host, a null file, or an unsupported protocol all become
        /// SpcfMalformedURLException in the constructor. An out-of-range port from UriBuilder is
        /// converted the same way.
        /// </summary>
        public override SpcfURL CreateURL(String protocol, String host, int port, String file)
        {
            return new SpcfURLImpl(protocol, host, port, file);
        }

        public override SpcfFile CreateFile(String path)
        {
            return new SpcfFileImpl(path);
        }

        public override SpcfDirectory CreateDirectory(String path)
        {
            return new SpcfDirectoryImpl(path);
        }

        public override SpcfReader CreateReader(SpcfStream binaryStream, SpcfEncoding encoding)
        {
            return new SpcfReaderImpl(binaryStream, encoding);
        }

        public override SpcfWriter CreateWriter(SpcfStream binaryStream, SpcfEncoding encoding)
        {
            return new SpcfWriterImpl(binaryStream, encoding);
        }

        /// <summary>
        /// Returns a converter for the requested byte order, but only on a little-endian host.
        /// </summary>
        public override SpcfBitConverter CreateBitConverter(SpcfByteOrderEnum byteOrder)
        {
            // This tests the host's own byte order, not the order requested. On a big-endian host
            // every call throws, even when SPCF_LITTLE_ENDIAN is asked for.
            if (!BitConverter.IsLittleEndian)
            {
                throw new SpcfUnsupportedEncodingException(".Net code expects platform to be little endian, but platform is big endian.");
            } 

            // Only SPCF_LITTLE_ENDIAN selects the little-endian converter. Every other value of
            // the enum falls through to the big-endian converter.
            if (byteOrder == SpcfByteOrderEnum.SPCF_LITTLE_ENDIAN)
            {
                return new SpcfLittleEndianBitConverter();
            }
            else
            {
                return new SpcfBigEndianBitConverter();
            }
        }

        /// <summary>
        /// The runnable is passed to SpcfThreadImpl as given; this overload and the parameterless
        /// one below each return a new thread object per call.
        /// </summary>
        public override SpcfThread CreateThread(ISpcfRunnable runnableObject)
        {
            return new SpcfThreadImpl(runnableObject);
        }

        public override SpcfThread CreateThread()
        {
            return new SpcfThreadImpl();
        }

        /// <summary>
        /// This overload passes no locale, and the next one adds a locale argument; both pass the
        /// base name and assembly name through unchanged to SpcfResourceManagerImpl.
        /// </summary>
        public override SpcfResourceManager CreateResourceManager(string baseName, String assemblyName)
        {
            return new SpcfResourceManagerImpl(baseName, assemblyName);
        }

        public override SpcfResourceManager CreateResourceManager(string baseName, SpcfLocaleInfo locale, string assemblyName)
        {
            return new SpcfResourceManagerImpl(baseName, locale, assemblyName);
        }

        /// <summary>
        /// Algorithm, cipher mode and padding are passed straight to SpcfCipherImpl; any check on
        /// whether a combination is valid happens there, not here.
        /// </summary>
        public override SpcfCipher CreateCipher(SpcfCryptoAlgorithmEnum algo, SpcfCipherModeEnum mode, SpcfPaddingModeEnum padding)
		{
			return new SpcfCipherImpl(algo, mode, padding);
		}

		/// <summary>
		/// The cipher and the encrypt flag are handed to the stream implementation unchanged; the
		/// output stream factory below does the same.
		/// </summary>
		public override SpcfCryptoInputStream CreateCryptoInputStream(SpcfStream stream, SpcfCipher cipher, bool encrypt)
		{
			return new SpcfCryptoInputStreamImpl(stream, cipher, encrypt);
		}

		public override SpcfCryptoOutputStream CreateCryptoOutputStream(SpcfStream stream, SpcfCipher cipher, bool encrypt)
		{
			return new SpcfCryptoOutputStreamImpl(stream, cipher, encrypt);
		}

		public override SpcfUniqueId CreateUniqueId()
		{
			return new SpcfUniqueIdImpl();
		}

		/// <summary>
		/// The flag goes straight to SpcfUniqueIdImpl. The parameterless and string overloads call
		/// that class's other constructors instead.
		/// </summary>
		public override SpcfUniqueId CreateUniqueId(bool initializeToRandomValue)
		{
			return new SpcfUniqueIdImpl(initializeToRandomValue);
		}

		public override SpcfUniqueId CreateUniqueId(string s)
		{
			return new SpcfUniqueIdImpl(s);
		}

		/// <summary>
		/// The roles list is handed over as the caller's object, so the factory makes no copy of it
		/// here.
		/// </summary>
		public override SpcfPrincipal CreatePrincipal(string id, string realmId, string name, SpcfList<SpcfRole> roles)
		{
			return new SpcfPrincipalImpl(id, realmId, name, roles);
		}

		public override SpcfCurrentPrincipalStrategy CreateCurrentPrincipalStrategy()
		{
			return new SpcfCurrentPrincipalStrategyImpl();
		}

		public override SpcfRole CreateRole(string name)
		{
			return new SpcfRoleImpl(name);
		}

		/// <summary>
		/// Each call builds a new digest object for the given hash algorithm enum value.
		/// </summary>
		public override SpcfMessageDigest CreateMessageDigest(SpcfHashAlgorithmEnum algo)
		{
			return new SpcfMessageDigestImpl(algo);
		}
	}
}
