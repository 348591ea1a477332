using System;
using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.PortabilitySpecific
{
    /// <summary>
    /// Facts about the .NET runtime this library runs on.
    /// </summary>
    public class SpcfSystemImpl : SpcfSystem
    {
        /// <summary>
        /// The version of the running .NET runtime, for example "10.0.0".
        /// </summary>
        public override string PlatformVersionString
        {
            get { return Environment.Version.ToString(); }
        }
    }
}
