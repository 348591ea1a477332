using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>
    /// Array helpers; the portable API names none yet.
    /// </summary>
    public class SpcfArraysUtilImpl : SpcfArraysUtil
    {
    }
}
