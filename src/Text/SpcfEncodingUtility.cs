using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Text
{
    /// <summary>
    /// Turns an encoding name into a .NET encoding.
    /// </summary>
    public static class SpcfEncodingUtility
    {
        /// <summary>
        /// The encoding of that name, such as "UTF-8" or "UTF-16BE"; an unknown name gives
        /// SpcfUnsupportedEncodingException.
        /// </summary>
        public static System.Text.Encoding GetEncoding(string name)
        {
            SpcfParamValidator.CheckIsNotNull(name, "name");
            try
            {
                return System.Text.Encoding.GetEncoding(name);
            }
            catch (ArgumentException e)
            {
                throw new SpcfUnsupportedEncodingException(name + ": " + e.Message);
            }
        }
    }
}
