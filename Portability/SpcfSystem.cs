namespace Intuit.Spc.Foundations.Portability
{
    /// <summary>
    /// Facts about the platform the library runs on.
    /// </summary>
    public abstract class SpcfSystem
    {
        private static string sRunningAsPlatformVersionString;

        /// <summary>
        /// The version of the platform this host runs on.
        /// </summary>
        public abstract string PlatformVersionString { get; }

        /// <summary>
        /// The platform version the library behaves as. It starts as the host's
        /// PlatformVersionString; a change to it affects objects created afterwards, for example
        /// "3.0" selects the 3.0 array list.
        /// </summary>
        public static string RunningAsPlatformVersionString
        {
            get
            {
                if (sRunningAsPlatformVersionString == null)
                {
                    sRunningAsPlatformVersionString = SpcfFactory.Instance.CreateSystem().PlatformVersionString;
                }
                return sRunningAsPlatformVersionString;
            }
            set { sRunningAsPlatformVersionString = value; }
        }
    }

    /// <summary>
    /// A version number: major.minor[.build[.revision]].
    /// </summary>
    public abstract class SpcfVersion : System.IComparable
    {
        public abstract int CompareTo(object o);
    }
}
