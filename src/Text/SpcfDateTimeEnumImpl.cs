using Intuit.Spc.Foundations.Portability.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Text
{
    /// <summary>
    /// SpcfDateTimeEnum represents a Date and Time. Feel free to use SpcfDateTimeOnly or SpcfNullableDateTimeOnly for mostly transient use (where its not part of persistence, i.e in messages)
    /// </summary>
    public class SpcfDateTimeEnumImpl : SpcfDateTimeEnum
    {
        private SpcfDateTimeEnumImpl(object obj)
        {
            base.format = obj; 
        }

        public static void Initialize()
        {
            // "R" is the RFC 1123 pattern and "s" the sortable ISO 8601 pattern, both
            // culture-invariant.
            Rfc1123 = new SpcfDateTimeEnumImpl("R");
            Iso8601 = new SpcfDateTimeEnumImpl("s");
        }
    }
}
