using Intuit.Spc.Foundations.Portability.Util;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Util
{
    /// <summary>
    /// Mathematical helpers; the portable API names none yet.
    /// </summary>
    public class SpcfMathImpl : SpcfMath
    {
    }
}
