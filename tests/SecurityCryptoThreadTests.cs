/*
 * Exercises the crypto, security, threading, resource and platform services, reaching each one
 * through the shared factory in Spcf.Factory. The cipher tests check a known-answer vector, CBC
 * round trips with padding, random bytes, weak-key detection, and encrypting and decrypting
 * streams. The digest tests feed the same input through the array, slice and stream overloads. The
 * principal tests show that roles, role lists and principals compare by value, and that the
 * current-principal strategy returns the same principal from a new instance. The remaining tests
 * check that thread Start and Join must come in order, read per-locale strings from the test
 * assembly, and read the runtime version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Crypto;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Resources;
using Intuit.Spc.Foundations.Portability.Security;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.Portability.Threading;
using Intuit.Spc.Foundations.PortabilitySpecific.Io;
using Xunit;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Tests
{
    public class CryptoTests
    {
        /// <summary>
        /// The text is 60 UTF-8 bytes, which is not a multiple of the 16-byte AES block or the
        /// 8-byte TripleDES block, so PKCS7 padding must add bytes (60 becomes 64 for both).
        /// </summary>
        private static readonly byte[] Text = Encoding.UTF8.GetBytes("A text that spans several cipher blocks, so padding matters.");

        /// <summary>
        /// Builds a CBC cipher with a fresh random key and IV, so each call yields a cipher whose
        /// output only that same instance can decrypt.
        /// </summary>
        private static SpcfCipher Cipher(SpcfCryptoAlgorithmEnum algo, SpcfPaddingModeEnum padding)
        {
            SpcfCipher cipher = Spcf.Factory.CreateCipher(algo, SpcfCipherModeEnum.CBC, padding);
            // AES gets a 16-byte key; any other algorithm, here TripleDES, gets a 24-byte key.
            cipher.Key = cipher.GenerateRandomBytes(algo == SpcfCryptoAlgorithmEnum.AES ? 16 : 24);
            // The IV must be one block long: 16 bytes for AES and 8 bytes for TripleDES.
            cipher.IV = cipher.GenerateRandomBytes(algo == SpcfCryptoAlgorithmEnum.AES ? 16 : 8);
            return cipher;
        }

        [Fact]
        public void AesEcbMatchesTheStandardVector()
        {
            // ECB with no padding needs no IV and maps one 16-byte block to one 16-byte block,
            // which lets the output be compared against a fixed known-answer vector.
            SpcfCipher cipher = Spcf.Factory.CreateCipher(SpcfCryptoAlgorithmEnum.AES, SpcfCipherModeEnum.ECB, SpcfPaddingModeEnum.None);
            cipher.Key = Convert.FromHexString("000102030405060708090a0b0c0d0e0f");
            byte[] plain = Convert.FromHexString("00112233445566778899aabbccddeeff");
            byte[] encrypted = cipher.CreateEncryptor().TransformFinalBlock(plain, 0, 16);
            Assert.Equal("69c4e0d86a7b0430d8cdb78070b4c55a", Convert.ToHexString(encrypted).ToLowerInvariant());
            Assert.Equal(plain, cipher.CreateDecryptor().TransformFinalBlock(encrypted, 0, 16));
            // Without padding, input that is not a whole block (5 bytes here) is refused with
            // SpcfCryptoException rather than being padded.
            Assert.Throws<SpcfCryptoException>(() => cipher.CreateEncryptor().TransformFinalBlock(plain, 0, 5));
        }

        [Fact]
        public void CbcCiphersRoundTrip()
        {
            foreach (SpcfCryptoAlgorithmEnum algo in new[] { SpcfCryptoAlgorithmEnum.AES, SpcfCryptoAlgorithmEnum.TripleDES })
            {
                // Both algorithms share the 60-byte text, so one loop covers both block sizes.
                SpcfCipher cipher = Cipher(algo, SpcfPaddingModeEnum.PKCS7);
                byte[] encrypted = cipher.CreateEncryptor().TransformFinalBlock(Text, 0, Text.Length);
                // PKCS7 always adds 1 to blocksize bytes, so the ciphertext length can never equal
                // the 60-byte plaintext length.
                Assert.NotEqual(Text.Length, encrypted.Length);
                Assert.Equal(Text, cipher.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length));
            }
        }

        [Fact]
        public void RandomBytesAndWeakKeys()
        {
            SpcfCipher des = Spcf.Factory.CreateCipher(SpcfCryptoAlgorithmEnum.TripleDES, SpcfCipherModeEnum.CBC, SpcfPaddingModeEnum.PKCS7);
            Assert.Equal(16, des.GenerateRandomBytes(16).Length);
            // Two 16-byte draws are compared; equal output from a working generator is vanishingly
            // unlikely, so this checks that bytes are not repeated.
            Assert.NotEqual(des.GenerateRandomBytes(16), des.GenerateRandomBytes(16));
            // A zero length is refused with SpcfIllegalArgumentException instead of returning an
            // empty array.
            Assert.Throws<SpcfIllegalArgumentException>(() => des.GenerateRandomBytes(0));
            // A 16-byte TripleDES key whose two 8-byte halves are identical is reported as weak,
            // while the distinct-halves key below is not.
            byte[] half = des.GenerateRandomBytes(8);
            byte[] weak = new byte[16];
            half.CopyTo(weak, 0);
            half.CopyTo(weak, 8);
            Assert.True(des.IsWeakKey(weak));
            Assert.False(des.IsWeakKey(Convert.FromHexString("0123456789abcdeffedcba9876543210")));
            // The same bytes pass as an AES key, because the weak-key check depends on the
            // algorithm, not only on the bytes.
            Assert.False(Spcf.Factory.CreateCipher(SpcfCryptoAlgorithmEnum.AES, SpcfCipherModeEnum.CBC, SpcfPaddingModeEnum.PKCS7).IsWeakKey(weak));
        }

        [Fact]
        public void CryptoStreamsRoundTrip()
        {
            SpcfCipher cipher = Cipher(SpcfCryptoAlgorithmEnum.AES, SpcfPaddingModeEnum.PKCS7);
            MemoryStream memory = new MemoryStream();
            SpcfCryptoOutputStream output = Spcf.Factory.CreateCryptoOutputStream(new SpcfStreamImpl(memory), cipher, true);
            // One single-byte write followed by a bulk write exercises both write paths before the
            // final block.
            output.Write(Text[0]);
            output.Write(Text, 1, Text.Length - 1);
            // Close emits the final padded block; after Close, both Write and a second Close throw
            // SpcfIOException.
            output.Close();
            Assert.Throws<SpcfIOException>(() => output.Write(1));
            Assert.Throws<SpcfIOException>(() => output.Close());
            byte[] encrypted = memory.ToArray();
            // 60 plaintext bytes plus 4 bytes of PKCS7 padding give 64 bytes, four AES blocks.
            Assert.Equal(64, encrypted.Length);

            // The same cipher instance decrypts, so the random key and IV from Cipher match on
            // both sides.
            SpcfCryptoInputStream input = Spcf.Factory.CreateCryptoInputStream(new SpcfStreamImpl(new MemoryStream(encrypted)), cipher, false);
            byte[] buffer = new byte[100];
            buffer[0] = input.ReadByte();
            int total = 1;
            int read;
            while ((read = input.Read(buffer, total, buffer.Length - total)) > 0) total += read;
            Assert.Equal(Text, buffer[..total]);
            input.Close();
            Assert.Throws<SpcfIOException>(() => input.ReadByte());

            // The stream factories refuse a cipher without padding, throwing SpcfCryptoException
            // on both the output and the input side.
            SpcfCipher noPadding = Cipher(SpcfCryptoAlgorithmEnum.AES, SpcfPaddingModeEnum.None);
            Assert.Throws<SpcfCryptoException>(() => Spcf.Factory.CreateCryptoOutputStream(new SpcfStreamImpl(new MemoryStream()), noPadding, true));
            Assert.Throws<SpcfCryptoException>(() => Spcf.Factory.CreateCryptoInputStream(new SpcfStreamImpl(new MemoryStream()), noPadding, false));
        }

        [Fact]
        public void DigestsOfAbc()
        {
            // Known digests of the ASCII input "abc" for each supported algorithm.
            Dictionary<SpcfHashAlgorithmEnum, string> expected = new Dictionary<SpcfHashAlgorithmEnum, string>
            {
                { SpcfHashAlgorithmEnum.MD5, "900150983cd24fb0d6963f7d28e17f72" },
                { SpcfHashAlgorithmEnum.SHA1, "a9993e364706816aba3e25717850c26c9cd0d89d" },
                { SpcfHashAlgorithmEnum.SHA256, "ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad" },
                { SpcfHashAlgorithmEnum.SHA512, "ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f" },
            };
            byte[] abc = Encoding.ASCII.GetBytes("abc");
            // The slice at offset 1 with count 3 of "xabcx" is exactly "abc", so a correct slice
            // overload must give the same digest as the whole array.
            byte[] framed = Encoding.ASCII.GetBytes("xabcx");
            foreach (KeyValuePair<SpcfHashAlgorithmEnum, string> pair in expected)
            {
                SpcfMessageDigest digest = Spcf.Factory.CreateMessageDigest(pair.Key);
                Assert.Equal(pair.Key, digest.Algorithm);
                Assert.Equal(pair.Value, Convert.ToHexString(digest.ComputeDigest(abc)).ToLowerInvariant());
                Assert.Equal(pair.Value, Convert.ToHexString(digest.ComputeDigest(framed, 1, 3)).ToLowerInvariant());
                Assert.Equal(pair.Value, Convert.ToHexString(digest.ComputeDigest(new SpcfStreamImpl(new MemoryStream(abc)))).ToLowerInvariant());
            }
            SpcfMessageDigest md5 = Spcf.Factory.CreateMessageDigest(SpcfHashAlgorithmEnum.MD5);
            // Offset 2 plus count 2 ends at 4, past the 3-byte array, so the call throws
            // SpcfIndexOutOfBoundsException.
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => md5.ComputeDigest(abc, 2, 2));
            // The cast selects the byte-array overload for a null argument, which throws
            // SpcfArgumentNullException.
            Assert.Throws<SpcfArgumentNullException>(() => md5.ComputeDigest((byte[])null));
        }
    }

    public class PrincipalTests
    {
        [Fact]
        public void RolesAndPrincipalsCompareByValue()
        {
            SpcfRole admin = Spcf.Factory.CreateRole("admin");
            // Roles compare by value and case-sensitively: the two "admin" roles collapse into
            // one, and "Admin" stays separate, leaving 2.
            HashSet<SpcfRole> roles = new HashSet<SpcfRole> { admin, Spcf.Factory.CreateRole("admin"), Spcf.Factory.CreateRole("Admin") };
            Assert.Equal(2, roles.Count);
            // A name that is only whitespace throws SpcfArgumentOutOfRangeException, while null
            // throws SpcfArgumentNullException.
            Assert.Throws<SpcfArgumentOutOfRangeException>(() => Spcf.Factory.CreateRole(" "));
            Assert.Throws<SpcfArgumentNullException>(() => Spcf.Factory.CreateRole(null));

            SpcfList<SpcfRole> list = Spcf.Factory.CreateArrayList<SpcfRole>();
            list.Add(admin);
            SpcfPrincipal alice = Spcf.Factory.CreatePrincipal("42", "realm", "alice", list);
            SpcfPrincipal same = Spcf.Factory.CreatePrincipal("42", "realm", "alice", list);
            SpcfPrincipal other = Spcf.Factory.CreatePrincipal("43", "realm", "alice", list);
            Assert.True(alice.IsAuthenticated());
            // A principal whose first argument is empty reports not authenticated.
            Assert.False(Spcf.Factory.CreatePrincipal("", "realm", "guest", list).IsAuthenticated());
            Assert.Equal(alice, same);
            Assert.Equal(alice.GetHashCode(), same.GetHashCode());
            // The two principals differ only in their first argument, which is enough to make them
            // unequal.
            Assert.NotEqual(alice, other);
            Assert.Single(new HashSet<SpcfPrincipal> { alice, same });
            Assert.Equal("alice", alice.Name);
            Assert.Equal("realm", alice.RealmId);
            // Roles returns the very list instance that was passed in.
            Assert.Same(list, alice.Roles);
        }

        [Fact]
        public void PrincipalsWithEqualRoleListsAreEqual()
        {
            SpcfList<SpcfRole> roles = Spcf.Factory.CreateArrayList<SpcfRole>();
            SpcfList<SpcfRole> same = Spcf.Factory.CreateArrayList<SpcfRole>();
            SpcfList<SpcfRole> swapped = Spcf.Factory.CreateArrayList<SpcfRole>();
            foreach (string name in new[] { "admin", "user" })
            {
                roles.Add(Spcf.Factory.CreateRole(name));
                same.Add(Spcf.Factory.CreateRole(name));
                // Inserting at index 0 builds the list in reverse order (user, admin).
                swapped.Add(0, Spcf.Factory.CreateRole(name));
            }
            SpcfPrincipal alice = Spcf.Factory.CreatePrincipal("42", "corp", "alice", roles);
            SpcfPrincipal copy = Spcf.Factory.CreatePrincipal("42", "corp", "alice", same);
            Assert.Equal(alice, copy);
            Assert.Equal(alice.GetHashCode(), copy.GetHashCode());
            Assert.Contains(copy, new HashSet<SpcfPrincipal> { alice });

            // Lists with equal elements in the same order have equal hash codes, but list equality
            // depends on order, so the reversed list is unequal.
            Assert.Equal(roles.GetHashCode(), same.GetHashCode());
            Assert.NotEqual(roles, swapped);
            same.RemoveAt(1);
            Assert.NotEqual(roles, same);
        }

        [Fact]
        public void StrategyHandsBackTheCurrentPrincipal()
        {
            SpcfPrincipal bob = Spcf.Factory.CreatePrincipal("7", "realm", "bob", Spcf.Factory.CreateArrayList<SpcfRole>());
            SpcfCurrentPrincipalStrategy strategy = Spcf.Factory.CreateCurrentPrincipalStrategy();
            strategy.CurrentPrincipal = bob;
            Assert.Same(bob, strategy.CurrentPrincipal);
            // A strategy created afterwards also returns bob, so the current principal is not kept
            // per strategy instance.
            Assert.Same(bob, Spcf.Factory.CreateCurrentPrincipalStrategy().CurrentPrincipal);
        }
    }

    public class ThreadAndResourceTests
    {
        private class Counter : ISpcfRunnable
        {
            /// <summary>
            /// The count is a public field incremented with Interlocked, because Run executes on
            /// the started thread while the test reads the value.
            /// </summary>
            public int Runs;

            public void Run()
            {
                // The 50 ms sleep makes the increment happen late, so reading 1 afterwards shows
                // that Join really waited.
                Thread.Sleep(50);
                Interlocked.Increment(ref Runs);
            }
        }

        [Fact]
        public void ThreadRunsTheRunnableOnceAndJoinWaits()
        {
            Counter counter = new Counter();
            SpcfThread thread = Spcf.Factory.CreateThread(counter);
            // Join before Start is an illegal state.
            Assert.Throws<SpcfIllegalStateException>(() => thread.Join());
            thread.Start();
            thread.Join();
            Assert.Equal(1, counter.Runs);
            // A thread can be started only once; a second Start throws SpcfIllegalStateException.
            Assert.Throws<SpcfIllegalStateException>(() => thread.Start());
            // A thread created without a runnable still starts and joins without error.
            SpcfThread idle = Spcf.Factory.CreateThread();
            idle.Start();
            idle.Join();
        }

        [Fact]
        public void ResourceManagerReadsEachLocale()
        {
            // The base name and the assembly name locate the Strings resources embedded in the
            // test assembly.
            const string baseName = "Intuit.Spc.Foundations.PortabilitySpecific.Tests.Strings";
            const string assembly = "Intuit.Spc.Foundations.PortabilitySpecific.Tests";
            SpcfResourceManager english = Spcf.Factory.CreateResourceManager(baseName, new SpcfLocaleInfo("en-US"), assembly);
            SpcfResourceManager german = Spcf.Factory.CreateResourceManager(baseName, new SpcfLocaleInfo("de-DE"), assembly);
            Assert.Equal("Hello", english.GetString("Greeting"));
            Assert.Equal("Hallo", german.GetString("Greeting"));
            // The German lookup of Farewell returns the English text, so keys missing for a locale
            // fall back to the neutral resources.
            Assert.Equal("Goodbye", german.GetString("Farewell"));
            // A key that exists in no resource set yields null rather than an exception.
            Assert.Null(german.GetString("Missing"));
            Assert.NotNull(Spcf.Factory.CreateResourceManager(baseName, assembly).GetString("Greeting"));
            // An assembly that cannot be found makes construction throw SpcfIOException.
            Assert.Throws<SpcfIOException>(() => Spcf.Factory.CreateResourceManager(baseName, "No.Such.Assembly"));
        }
    }

    /// <summary>
    /// Placing the class in a named xUnit collection controls whether it runs in parallel with
    /// tests in other collections.
    /// </summary>
    [Collection("Platform")]
    public class PlatformTests
    {
        [Fact]
        public void SystemReportsTheRuntimeVersion()
        {
            SpcfSystem system = Spcf.Factory.CreateSystem();
            // The reported version is the runtime's Environment.Version string, and the static
            // property returns the same value.
            Assert.Equal(Environment.Version.ToString(), system.PlatformVersionString);
            Assert.Equal(system.PlatformVersionString, SpcfSystem.RunningAsPlatformVersionString);
            Assert.NotNull(Spcf.Factory.CreateArraysUtil());
            Assert.NotNull(Spcf.Factory.CreateMath());
            Assert.NotNull(Spcf.Factory.CreateStringUtil());
        }
    }
}
