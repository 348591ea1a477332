using Intuit.Spc.Foundations.Portability.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Text
{
    /// <summary>
    /// SpcfDateEnum represents a Date. Feel free to use SpcfDateOnly or SpcfNullableDateOnly for mostly transient use (where its not part of persistence, i.e in messages)
    /// </summary>
    public class SpcfDateEnumImpl : SpcfDateEnum
    {
        /// <summary>
        /// Private so that only the instances created in Initialize exist.
        /// </summary>
        private SpcfDateEnumImpl(object obj)
        {
            base.format = obj;
        }

        public static void Initialize()
        {
            // Standard .NET short and long date format codes; Initialize must run before these are
            // used.
            ShortFormat = new SpcfDateEnumImpl("d");
            LongFormat = new SpcfDateEnumImpl("D");
        }
    }
}
