using System.Globalization;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Text
{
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
