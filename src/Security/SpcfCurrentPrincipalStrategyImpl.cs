using Intuit.Spc.Foundations.Portability.Security;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Security
{
    /// <summary>
    /// Keeps one current principal for the whole process, shared by every strategy instance.
    /// </summary>
    public class SpcfCurrentPrincipalStrategyImpl : SpcfCurrentPrincipalStrategy
    {
        private static volatile SpcfPrincipal sCurrentPrincipal;

        public override SpcfPrincipal CurrentPrincipal
        {
            get { return sCurrentPrincipal; }
            set { sCurrentPrincipal = value; }
        }
    }
}
