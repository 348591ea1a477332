using System;
using System.Net;
using Intuit.Spc.Foundations.Portability.Net;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Net
{
    /// <summary>
    /// Decodes URL text as UTF-8: %XX escapes become their bytes and '+' a space.
    /// </summary>
    public class SpcfURLDecoderImpl : SpcfURLDecoder
    {
        protected override String DoDecode(String s)
        {
            return s == null ? null : WebUtility.UrlDecode(s);
        }
    }
}
