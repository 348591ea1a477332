using Intuit.Spc.Foundations.Portability.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Text
{
    /// <summary>
    /// SpcfTimeEnum represents a length of time in time ticks (dates, and time together are using date ticks)
    /// Feel free to use SpcfTimeOnly or SpcfNullableTimeOnly for mostly transient use (where its not part of persistence, i.e in messages
    /// </summary>
    public class SpcfTimeEnumImpl : SpcfTimeEnum
    {
        private SpcfTimeEnumImpl(object obj)
        {
            base.format = obj;
        }

        public static void Initialize()
        {
            // Standard .NET short and long time format codes; Initialize must run before these
            // fields are read.
            ShortFormat = new SpcfTimeEnumImpl("t");
            LongFormat = new SpcfTimeEnumImpl("T");
        }
    }
}
