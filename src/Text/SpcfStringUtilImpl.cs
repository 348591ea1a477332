using Intuit.Spc.Foundations.Portability.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Text
{
    /// <summary>
    /// String helpers; the portable API names none yet.
    /// </summary>
    public class SpcfStringUtilImpl : SpcfStringUtil
    {
    }
}
