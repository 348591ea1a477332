using System;
using System.Linq;
using System.Text;
using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.PortabilitySpecific
{
    /// <summary>
    /// This is our specific version of a class to generate unique IDs, for .Net only - we wrap System.Guid.
    /// </summary>
    [Serializable]
    public class SpcfUniqueIdImpl : SpcfUniqueId
    {
        private const long serialVersionUID = -5416092023493031186L;
        /// <summary>
        /// Implementation for default constructor
        /// </summary>        
        /// <returns>New random ID</returns>
        public SpcfUniqueIdImpl() : this(false) { }

        /// <summary>
        /// {{INTERNAL USE ONLY}} This is the UUID in the standard dash-separated hexadecimal format "8-4-4-4-12"
        /// </summary>
        private string mUniqueID;
        private int mHashCode = -1;

        /// <summary>
        /// {{INTERNAL USE ONLY}} Normalized string version of the UUID input into the constructor.
        /// We could use the public property StandardFormat String directly internally, 
        /// but this caches the result which is important for saving memory when processing large
        /// collections.
        /// </summary>
        private string mStandardizedString = null;

        private byte[] mBytes = null;

        /// <summary>
        /// This constructor that takes a boolean as a parameter is strictly there for convenience and backwards
        /// compatibility. It merely exists so that we can do this: new StdUniqueId(false) where prior to
        /// Dec 2010 we needed new StdUniqueId(). This is necessary because the overloaded old default constructor
        /// silently delegated to the other constructor which takes a boolean.  In Java this would cause the compiler
        /// to give an error which would cause an unrelated compilation error that would be almost impossible to
        /// diagnose (at first). In fact, we actually broke the .NET build before doing any testing or QA because
        /// the build machine did not actually need the offending call which we accidentally added and introduced a
        /// similar bug where constructor calls were ambiguous in .NET code but not in Java.
        /// 
        /// So this weird-looking oddity is a fire-wall to protect us -- if anyone with Java-experience accidentally
        /// tries to pass in a parameter into StdUniqueId() in legacy C# code, this unused parameter will fail at
        /// compile time, which is what we would have wanted anyway.
        /// 
        /// </summary>
        /// <param name="initializeToRandomValue"></param>
        public SpcfUniqueIdImpl(bool initializeToRandomValue)
        {
            // Either way the value is parsed and cached immediately, so a malformed ID fails in
            // the constructor.
            if (initializeToRandomValue)
            {
                mUniqueID = DoGenerateRandomUniqueIdString();
            }
            else
            {
                mUniqueID = "00000000-0000-0000-0000-000000000000";
            }

            //This ensures that parsing happens at the time of construction,
            // so user errors in input are caught immediately
            StandardizedString = mUniqueID;
        }

        /// <summary>
        /// Parameterized constructor.
        /// 
        /// Users should be aware of the Constructor Parameter switching behavior that was 
        /// by SpcfUniqueId during transition to Portability standards.  If you observe broken tests
        /// where uniqueId s are validated first, be sure to double check whether you are passing 
        /// the correct parameters to this Constructor, and not getting s and uniqueId swapped because
        /// your coded comes from an older time and was not QA'd properly.
        /// 
        /// </summary>
        /// <param name="s">The UUID in standard dashed-hexadecimal format</param>
        public SpcfUniqueIdImpl(string s)
        {
            // Validation runs before the raw input is stored, so a malformed string never produces
            // an instance. ToString still returns the input exactly as given.
            SpcfParamValidator.CheckIsNotNull(s, "s");

            // Canonicalize this into a string of 36 chars with lower case and dashes
            //  instead of say using overly permissive {DCBAD239-2F08-4D50-BB8F-D3F4A30CBE61}
            StandardizedString = ValidateFormat(s);
           
            //Store the user input in case they need it exactly as we got it.
            mUniqueID = s;
        }

        /// <summary>
        /// Parameterized constructor.
        /// 
        /// Users should be aware of the Constructor Parameter switching behavior that was
        /// by SpcfUniqueId during transition to Portability standards.  If you observe broken tests
        /// where uniqueId s are validated first, be sure to double check whether you are passing 
        /// the correct parameters to this Constructor, and not getting s and uniqueId swapped because
        /// your coded comes from an older time and was not QA'd properly.
        /// </summary>
        /// <param name="bytes">The UUID as a 16 byte array</param>
        public SpcfUniqueIdImpl(byte[] bytes)
        {
            SpcfParamValidator.CheckIsNotNull(bytes, "bytes");

            // The Guid constructor needs exactly 16 bytes, and checking first gives the portable
            // exception instead of the platform one.
            if (bytes.Length != 16)
                throw new SpcfIllegalArgumentException("bytes must be 16 bytes in length");

            // Guid reads the first three groups of the byte array in little-endian order.
            // ToByteArray uses the same order, so the bytes round-trip.
            Guid result = new Guid(bytes);

            // Canonicalize this into a string of 36 chars with lower case and dashes
            // Just like the shifting behavior in the other CTORs, we will canonicalize here
            // instead of say using the regular .Net behavior that could send us all over the place
            mUniqueID = result.ToString();
            StandardizedString = mUniqueID;
        }

        /// <summary>
        /// Parameterized constructor.
        /// 
        /// Be careful to use the Constructor used by Portability.  A version of this component
        /// in specific uses the (.Net) Platform specific object instead of a string parameter.
        /// </summary>
        /// <param name="guid">The UUID as a platform specific Guid</param>
        public SpcfUniqueIdImpl(Guid guid)
        {
            // Guid.ToString gives the lowercase dashed 36-character form.
            mUniqueID = guid.ToString();
        }


        /// <summary>
        /// Returns a value for use in hashing.
        /// This function will return the same value for two UUIDs that are equivalent but have different formats.<br/>
        /// e.g:  new SpcfUniqueId("0020679c-f818-4b58-a514-ac338f7371b7").GetHashCode() returns<br/>
        ///       the same value as  new SpcfUniqueId("{0020679c-f818-4b58-a514-ac338f7371b7}").GetHashCode();
        /// </summary>
        /// <returns>The hashCode of the normalized UUID as a 32 bit Hex digit string represented by an Int32</returns>
        public override int GetHashCode()
        {
            // -1 marks "not computed yet". A hash that actually comes out as -1 is simply
            // recomputed on each call.
            if (mHashCode == -1)
            {
                // The hash is computed over the standardized text, so braced, bare and dashed
                // spellings of the same ID hash alike.
                string ID = StandardizedString;

                int h = 0;
                for (int i = 0; i < ID.Length; i++)
                    h += ID[i] * 31 ^ (ID.Length - (i + 1));

                mHashCode = h;
            }
            return mHashCode;
        }



        /// <summary>
        /// This function assumes that the caller is a friendly member of this namespace
        /// and is returning (unsafe) knowledge of the underlying type of this component.        
        /// </summary>
        /// <returns>
        /// This function assumes that the caller is a friendly member of this namespace
        /// and is returning (unsafe) knowledge of the underlying type of this component. 
        /// </returns>
        public override string ToString()
        {
            //We return the unmodified user input that was passed into the
            // CTOR. Some GUID APIs (such as .Net) will silently canonicalize
            // the string to their own format, which may not be the same as the
            // canonicalization done by StandardFormatString().  For example .Net
            // will silently convert this:
            //   {0020679c-f818-4b58-a514-ac338f7371b7}
            // into this
            //   0020679c-f818-4b58-a514-ac338f7371b7
            // but this might not be desired because the user might be expecting a specific
            // exception to be thrown for improper formatting.
            return mUniqueID;
        }

        public override string StandardFormatString
        {
            get { return StandardizedString; }
        }

        /// <summary>
        /// This interface method is how this Portability wrapper class distinguishes itself in the abstract
        /// by having "ID" be generated by the platform-specific code.  As such, in this
        /// Portability Spc the IDs will actually be platform-specific variants of UUID.  This
        /// call is caught by the interface method in the parent class. 
        /// </summary>
        /// <returns></returns>
        protected override string DoGenerateRandomUniqueIdString()
        {
            // This produces the lowercase dashed 36-character form, which ValidateFormat accepts.
            return System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Returns a byte[] with 16 elements corresponding to the 32 hex-digits in the UUID.<br/>
        /// 1. Bytes do not have dashes between them, and multiple calls to GetData()<br/>
        ///    on an equivalent UUID that has dashes will still return the same byte[] answer.<br/>
        /// 2. Multiple calls to this function will return a reference to the same byte[].
        /// </summary>
        /// <returns>byte[] of 16 bytes corresponding to the hex-digits of the UUID</returns>
        public byte[] ToByteArray()
        {
            // The array is cached and the same instance is returned every time, so a caller that
            // changes it changes later results.
            if (mBytes == null)
            {
                mBytes = Specific.ToByteArray();
            }
            return mBytes;
        }

        /// <summary>
        /// This function assumes that the caller is a friendly member of this namespace
        /// and is returning (unsafe) knowledge of the underlying type of this component.
        /// 
        /// In addition to creating full dependencies on third part code, this method exposes complex
        /// behaviors regarding case-insensitive comparison of hexadecimal values, and inclusion 
        /// of dash characters that may behave unexpectedly later on.
        /// </summary>
        /// <returns></returns>
        public Guid Specific
        {
            // Each read builds a new Guid from the standardized text.
            get { return new Guid(StandardizedString); }
        }

        /// <summary>
        /// {{INTERNAL USE ONLY}} Tests whether the input string provided has
        /// the right number of dashes and normalizes the case of hex-chars
        /// Presumably this normalization helps string comparisons later on.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        protected String ValidateFormat(String s)
        {
            // The length is checked on the raw input, braces included. 32 is bare hex, 34 braced
            // hex, 36 dashed and 38 braced and dashed.
            int length = s.Length;

            // Cache this immutable count and do the lower-case immediately.
            // In standard (dashed) version, there should only be non-hex chars inside { and } or adjacent dashes
            // we can't guarantee those conditions have been met until furhter inspection below.
            string ID = s.ToLower();

            if (length == 0)
                throw new SpcfIllegalArgumentException("Unique ID: " + s + " cannot be zero length.");

            // This range check runs before any character is indexed, so the first-character and
            // last-character reads below stay in bounds.
            if ((length > 38) || (length < 32))
                throw new SpcfIllegalArgumentException("Unique ID: " + s + " is not the correct size");

            // if the format starts out with {   we are expecting: {}
            // if the format starts out with (   we are expecting: ()
            if (s[0] == '{')
            {
                if (!(s[length - 1] == '}'))
                    throw new SpcfIllegalArgumentException("Unique ID: " + s + " does not have the correct format.");
                // Stripping the braces leaves 36 or 32 characters for the checks below. For
                // example, a 38-character braced form becomes the 36-character dashed form.
                ID = ID.Substring(1, length - 2);
            }

            if (s[0] == '(')
            {
                if (!(s[length - 1] == ')'))
                    throw new SpcfIllegalArgumentException("Unique ID: " + s + " does not have the correct format.");
                ID = ID.Substring(1, length - 2);
            }

            // In the dashed form, the separators sit at positions 8, 13, 18 and 23. Any character
            // that is not a letter or digit may be used, as long as all four are the same.
            if (ID.Length == 36)
            {
                // In the dashed format, dashes can be a defined set of characters.
                char dash = ID[8];
                bool nonDashFound = false;
                if (char.IsLetterOrDigit(dash))
                    throw new SpcfIllegalArgumentException("Unique ID: " + s + " does not have the correct format.");
                if (ID[13] != dash)
                    nonDashFound = true;
                if (ID[18] != dash)
                    nonDashFound = true;
                if (ID[23] != dash)
                    nonDashFound = true;
                if (nonDashFound)
                    throw new SpcfIllegalArgumentException("Unique ID: " + s + " does not have the correct format.");

                // Create a new 32 character ID.
                StringBuilder sb = new StringBuilder();
                // The separators are removed: 8+4+4+4+12 characters make up the 32-digit form.
                sb.Append(ID.Substring(0, 8));
                sb.Append(ID.Substring(9, 4));
                sb.Append(ID.Substring(14, 4));
                sb.Append(ID.Substring(19, 4));
                sb.Append(ID.Substring(24));

                ID = sb.ToString();
            }

            // A wrong length here also catches a brace left unmatched at the start or a
            // 36-character form rejected above.
            if (ID.Length != 32)
                throw new SpcfIllegalArgumentException("Unique ID: " + s + " does not have the correct format.");

            // Ensure ID has hex characters.
            char c;
            for (int i = 0; i < ID.Length; i++)
            {
                c = ID[i];
                // The text was lowercased earlier, so the output is lowercase hex even though both
                // cases pass this check.
                if (!Uri.IsHexDigit(c))
                    throw new SpcfIllegalArgumentException("Unique ID: " + s + " has invalid hexadecimal digits.");
            }

            // Format the 32 hex digit string to the standard dash representation
            StringBuilder result = new StringBuilder();
            // The 32 digits are rebuilt as lowercase 8-4-4-4-12 with dashes, 36 characters in
            // total.
            result.Append(ID.Substring(0, 8));
            result.Append("-");
            result.Append(ID.Substring(8, 4));
            result.Append("-");
            result.Append(ID.Substring(12, 4));
            result.Append("-");
            result.Append(ID.Substring(16, 4));
            result.Append("-");
            result.Append(ID.Substring(20));
            return result.ToString();
        }

        /// <summary>
        /// Returns string version of UUID according to the standard-format.
        /// 
        /// Caches and returns standard version of string.  Accessor and GetValue are
        /// seperate functions as Spc needs to throw in the right spot for certain validation
        /// tests.
        /// 
        /// In addition to creating full dependencies on third part code, this method exposes complex
        /// behaviors regarding case-insensitive comparison of hexadecimal values, and inclusion 
        /// of dash characters that may behave unexpectedly later on.
        /// </summary>
        protected String StandardizedString   // INTERNAL USE ONLY!
        {
            get
            {
                // The result is computed lazily and cached. If ValidateFormat throws, nothing is
                // cached and the next read throws again.
                if (mStandardizedString == null)
                {
                    mStandardizedString = ValidateFormat(mUniqueID);
                }
                return mStandardizedString;
            }
            set
            {
                // The setter stores the value without validating it, so callers pass text that is
                // already standardized.
                mStandardizedString = value;
            }
        }
    }
}
