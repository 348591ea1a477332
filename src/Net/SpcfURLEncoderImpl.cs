using System;
using System.Net;
using Intuit.Spc.Foundations.Portability.Net;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Net
{
    /// <summary>
    /// Encodes text for a URL as UTF-8: a space becomes '+' and every byte outside letters,
    /// digits and "-_.!*()" a %XX escape.
    /// </summary>
    public class SpcfURLEncoderImpl : SpcfURLEncoder
    {
        protected override String DoEncode(String s)
        {
            return s == null ? null : WebUtility.UrlEncode(s);
        }
    }
}
