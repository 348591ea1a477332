using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Tests
{
    /// <summary>
    /// The factory, initialized as a program does before its first call.
    /// </summary>
    internal static class Spcf
    {
        public static SpcfFactory Factory
        {
            get
            {
                SpcfFactoryImpl.Initialize();
                return SpcfFactory.Instance;
            }
        }
    }
}
