using System;
using System.Globalization;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Text;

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

    /// <summary>
    /// Turns a portable locale into a .NET culture.
    /// </summary>
    public static class SpcfLocaleInfoUtility
    {
        /// <summary>
        /// The culture that locale names; null gives the current culture and an unknown name
        /// SpcfIllegalArgumentException.
        /// </summary>
        public static CultureInfo GetCultureInfo(SpcfLocaleInfo locale)
        {
            if (locale == null)
            {
                return CultureInfo.CurrentCulture;
            }
            try
            {
                return CultureInfo.GetCultureInfo(locale.Name);
            }
            catch (CultureNotFoundException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }
    }
}
