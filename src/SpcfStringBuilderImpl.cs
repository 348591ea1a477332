using Intuit.Spc.Foundations.Portability.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific
{
    /// <summary>
    /// The string builder that the factory creates: SpcfStringImpl under the factory's
    /// constructors.
    /// </summary>
    public class SpcfStringBuilderImpl : SpcfStringImpl
    {
        public SpcfStringBuilderImpl()
        {
        }

        public SpcfStringBuilderImpl(string aString)
            : base(aString)
        {
        }

        /// <summary>
        /// Copies the text of str; null gives SpcfNullPointerException.
        /// </summary>
        public SpcfStringBuilderImpl(SpcfStringBuilder str)
            : base(str == null ? null : str.ToString())
        {
        }

        public SpcfStringBuilderImpl(char[] buffer)
            : base(buffer)
        {
        }

        public SpcfStringBuilderImpl(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Decodes length bytes from offset in encoding; a null encoding means the default one.
        /// </summary>
        public SpcfStringBuilderImpl(byte[] buffer, int offset, int length, SpcfEncoding encoding)
            : base(buffer == null ? null : Utilities.ConvertByteArray(buffer), offset, length, encoding)
        {
        }
    }
}
