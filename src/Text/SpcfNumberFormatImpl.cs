using System;
using System.Globalization;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Text
{
    /// <summary>
    /// Formats numbers with the locale's group and decimal separators and at most three fraction
    /// digits, so 1234.5678 is "1,234.568" in en-US and "1.234,568" in de-DE.
    /// </summary>
    public class SpcfNumberFormatImpl : SpcfNumberFormat
    {
        private const string Pattern = "#,##0.###";

        protected CultureInfo mLocale;

        public SpcfNumberFormatImpl()
        {
            mLocale = CultureInfo.CurrentCulture;
        }

        public SpcfNumberFormatImpl(SpcfLocaleInfo localeInfo)
        {
            mLocale = SpcfLocaleInfoUtility.GetCultureInfo(localeInfo);
        }

        public CultureInfo ToSpecific()
        {
            return mLocale;
        }

        public override string Format(double number)
        {
            return number.ToString(Pattern, mLocale);
        }

        /// <summary>
        /// Parses a number written in the locale; other text gives SpcfFormatException.
        /// </summary>
        public override double Parse(string text)
        {
            SpcfParamValidator.CheckIsNotNull(text, "text");
            try
            {
                return double.Parse(text, NumberStyles.Number, mLocale);
            }
            catch (FormatException e)
            {
                throw new SpcfFormatException(e);
            }
        }
    }
}
