using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Tests
{
    /// <summary>
    /// The factory, initialized as a program does before its first call. Tests run in parallel,
    /// and Initialize is not atomic, so the first call is made under a lock.
    /// </summary>
    internal static class Spcf
    {
        private static readonly object sLock = new object();

        public static SpcfFactory Factory
        {
            get
            {
                lock (sLock)
                {
                    SpcfFactoryImpl.Initialize();
                }
                return SpcfFactory.Instance;
            }
        }
    }
}
