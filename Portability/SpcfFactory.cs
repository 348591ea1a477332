/*
 * Defines the single abstract factory through which the library reaches every platform
 * implementation: a host subclass assigns the protected static sFactory, and Instance hands that
 * object to all callers. The static helpers of SpcfClass, SpcfURLEncoder, SpcfURLDecoder,
 * SpcfPortabilityResolver and SpcfUniqueId, and the SpcfSystem.RunningAsPlatformVersionString
 * getter, reach Instance when called. Until sFactory is set, those calls throw
 * NullReferenceException; the getter is spared once a value has been assigned to it. Every Create
 * method is abstract, so the installed subclass decides each concrete type and what each overload
 * does with its arguments.
 */
using System;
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

namespace Intuit.Spc.Foundations.Portability
{
    /// <summary>
    /// Creates every portable type. A host installs its own factory (for .NET,
    /// SpcfFactoryImpl.Initialize()) before any other call; Instance then returns it.
    /// </summary>
    public abstract class SpcfFactory
    {
        /// <summary>
        /// The process-wide factory, set by the host's Initialize.
        /// </summary>
        protected static SpcfFactory sFactory;

        /// <summary>
        /// The constructor is protected, so only host subclasses are constructed. Constructing one
        /// does not install it: the subclass must assign sFactory itself.
        /// </summary>
        protected SpcfFactory()
        {
        }

        /// <summary>
        /// The installed factory, or null before the host has initialized one.
        /// </summary>
        public static SpcfFactory Instance
        {
            // The field is returned as is, with no lazy creation, null check or lock. The host
            // must assign sFactory before any thread calls a helper that reads it, and assigning
            // it again replaces the factory for every later call.
            get { return sFactory; }
        }

        /// <summary>
        /// ver is a version string in the major.minor[.build[.revision]] form that SpcfVersion
        /// describes; the subclass decides what a malformed string does.
        /// </summary>
        public abstract SpcfVersion CreateVersion(String ver);
        public abstract SpcfArraysUtil CreateArraysUtil();
        public abstract SpcfCollectionsUtil CreateCollectionsUtil();
        /// <summary>
        /// The initialCapacity overloads take a starting size alongside the default forms; the
        /// subclass decides how a negative size is handled.
        /// </summary>
        public abstract SpcfArrayList<T> CreateArrayList<T>();
        public abstract SpcfArrayList<T> CreateArrayList<T>(int initialCapacity);
        public abstract SpcfTreeSet<T> CreateTreeSet<T>();
        public abstract SpcfTreeSet<T> CreateTreeSet<T>(ISpcfComparator<T> c);
        public abstract SpcfHashSet<T> CreateHashSet<T>();
        public abstract SpcfQueue<T> CreateQueue<T>();
        public abstract SpcfSet<T> CreateEmptySet<T>();
        public abstract SpcfList<T> CreateEmptyList<T>();
        public abstract SpcfMap<K, V> CreateEmptyMap<K, V>();
        public abstract SpcfHashSet<T> CreateHashSet<T>(int initialCapacity);
        public abstract SpcfHashSet<T> CreateHashSet<T>(SpcfCollection<T> c);
        public abstract SpcfHashMap<K, V> CreateHashMap<K, V>();
        public abstract SpcfHashMap<K, V> CreateHashMap<K, V>(int initialCapacity);
        public abstract SpcfLinkedHashMap<K, V> CreateLinkedHashMap<K, V>();
        public abstract SpcfLinkedHashMap<K, V> CreateLinkedHashMap<K, V>(int initialCapacity);
        public abstract SpcfTreeMap<K, V> CreateTreeMap<K, V>();
        public abstract SpcfTreeMap<K, V> CreateTreeMap<K, V>(ISpcfComparator<K> c);
        public abstract SpcfStack<T> CreateStack<T>();
        public abstract SpcfStack<T> CreateStack<T>(int initialCapacity);
        /// <summary>
        /// SpcfSystem.RunningAsPlatformVersionString calls this only while its cached value is
        /// null. After the first read or an explicit assignment, a different PlatformVersionString
        /// is not picked up.
        /// </summary>
        public abstract SpcfSystem CreateSystem();
        public abstract SpcfCalendar CreateCalendar();
        public abstract SpcfCalendar CreateCalendar(int year, int month, int day, int hour, int minute, int second, int millisecond);
        public abstract SpcfCalendar CreateCalendar(int year, int month, int day);
        public abstract SpcfCalendar CreateCalendar(long milliseconds);
        public abstract SpcfMath CreateMath();
        public abstract SpcfStringUtil CreateStringUtil();
        public abstract SpcfStringBuilder CreateStringBuilder();
        public abstract SpcfStringBuilder CreateStringBuilder(String str);
        public abstract SpcfStringBuilder CreateStringBuilder(SpcfStringBuilder str);
        public abstract SpcfStringBuilder CreateStringBuilder(char[] buffer);
        public abstract SpcfStringBuilder CreateStringBuilder(int capacity);
        /// <summary>
        /// offset and length select a slice of buffer. For example, offset 2 and length 3 on a
        /// 4-byte buffer would fail SpcfParamValidator.CheckArrayParams, since 2 &gt; 4 - 3.
        /// </summary>
        public abstract SpcfStringBuilder CreateStringBuilder(byte[] buffer, int offset, int length);
        public abstract SpcfStringBuilder CreateStringBuilder(byte[] buffer, int offset, int length, SpcfEncoding encoding);
        public abstract SpcfDateFormat CreateDateFormat();
        public abstract SpcfDateFormat CreateDateFormat(SpcfLocaleInfo localeInfo);
        public abstract SpcfNumberFormat CreateNumberFormat();
        public abstract SpcfNumberFormat CreateNumberFormat(SpcfLocaleInfo localeInfo);
        public abstract SpcfDecimal CreateDecimal(string decimalString);
        public abstract SpcfDecimal CreateDecimal(int sign, long integerPart, int fractionalPart, int scale);
        public abstract SpcfDecimal CreateDecimal(byte[] bytes);
        public abstract SpcfDecimal CreateDecimal(double decimalVar);
        public abstract SpcfDecimal CreateDecimal(long decimalVar);
        /// <summary>
        /// SpcfClass's private Helper calls this on every static reflection call. CreateClass(Type)
        /// below instead serves SpcfClass.CreateInstance.
        /// </summary>
        public abstract SpcfClass CreateClass();
        /// <summary>
        /// A resolver is requested anew on each SpcfPortabilityResolver.TranslateMethodName and
        /// TranslateTypeFullName call.
        /// </summary>
        public abstract SpcfPortabilityResolver CreatePortabilityResolver();
        public abstract SpcfClass CreateClass(Type c);
        public abstract SpcfClass CreateClassFromInstance(object classInstance);
        /// <summary>
        /// options is the bit mask listed on SpcfPattern, so 5 means ignore case plus multi-line (1
        /// + 4). The SpcfPattern base constructor rejects a null regex with
        /// SpcfArgumentNullException.
        /// </summary>
        public abstract SpcfPattern CreateRegexPattern(String regex);
        public abstract SpcfPattern CreateRegexPattern(String regex, int options);
        public abstract SpcfZipReader CreateZipReader(SpcfStream zipIn);
        public abstract SpcfZipWriter CreateZipWriter(SpcfStream zipOut);
        public abstract SpcfZipFile CreateZipFile(SpcfFile file);
        public abstract SpcfZipFile CreateZipFile(String name);
        public abstract SpcfZipFile CreateZipFile(SpcfFile file, int mode);
        public abstract SpcfZipEntry CreateZipEntry(String zipEntryName);
        public abstract SpcfCRC32 CreateCRC32();
        public abstract SpcfURL CreateURL(String spec);
        /// <summary>
        /// Each SpcfURLDecoder.Decode and SpcfURLEncoder.Encode call obtains its decoder or encoder
        /// through these two methods.
        /// </summary>
        public abstract SpcfURLDecoder CreateURLDecoder();
        public abstract SpcfURLEncoder CreateURLEncoder();
        public abstract SpcfURL CreateURL(String protocol, String host, String file);
        public abstract SpcfURL CreateURL(String protocol, String host, int port, String file);
        public abstract SpcfFile CreateFile(String path);
        public abstract SpcfDirectory CreateDirectory(String path);
        public abstract SpcfReader CreateReader(SpcfStream binaryStream, SpcfEncoding encoding);
        public abstract SpcfWriter CreateWriter(SpcfStream binaryStream, SpcfEncoding encoding);
        public abstract SpcfBitConverter CreateBitConverter(SpcfByteOrderEnum byteOrder);
        public abstract SpcfThread CreateThread(ISpcfRunnable runnableObject);
        public abstract SpcfThread CreateThread();
        public abstract SpcfResourceManager CreateResourceManager(string baseName, String assemblyName);
        public abstract SpcfResourceManager CreateResourceManager(string baseName, SpcfLocaleInfo locale, string assemblyName);
        public abstract SpcfCipher CreateCipher(SpcfCryptoAlgorithmEnum algo, SpcfCipherModeEnum mode, SpcfPaddingModeEnum padding);
        public abstract SpcfCryptoInputStream CreateCryptoInputStream(SpcfStream stream, SpcfCipher cipher, bool encrypt);
        public abstract SpcfCryptoOutputStream CreateCryptoOutputStream(SpcfStream stream, SpcfCipher cipher, bool encrypt);
        /// <summary>
        /// SpcfUniqueId.GenerateRandomUniqueIdString calls the parameterless form only to reach the
        /// protected generator on the returned object.
        /// </summary>
        public abstract SpcfUniqueId CreateUniqueId();
        public abstract SpcfUniqueId CreateUniqueId(bool initializeToRandomValue);
        public abstract SpcfUniqueId CreateUniqueId(string s);
        /// <summary>
        /// SpcfPrincipal hashes by id, realmId, name and roles, with each null counting as 0.
        /// Principals built from equal values therefore hash alike whenever their roles lists have
        /// equal hash codes.
        /// </summary>
        public abstract SpcfPrincipal CreatePrincipal(string id, string realmId, string name, SpcfList<SpcfRole> roles);
        public abstract SpcfCurrentPrincipalStrategy CreateCurrentPrincipalStrategy();
        public abstract SpcfRole CreateRole(string name);
        public abstract SpcfMessageDigest CreateMessageDigest(SpcfHashAlgorithmEnum algo);
    }
}
