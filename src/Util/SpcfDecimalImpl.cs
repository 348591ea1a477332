using System;
using System.Globalization;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.Portability.Util;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Util
{
    /// <summary>
    /// An exact decimal number over System.Decimal: 28 to 29 significant digits, with the scale
    /// it was given, so 12.50 prints as "12.50".
    /// </summary>
    [Serializable]
    public class SpcfDecimalImpl : SpcfDecimal
    {
        private readonly decimal mDecimal;

        /// <summary>
        /// Parses an invariant-culture number such as "-12.05"; other text gives
        /// SpcfFormatException.
        /// </summary>
        public SpcfDecimalImpl(string decimalString)
        {
            SpcfParamValidator.CheckIsNotNull(decimalString, "decimalString");
            try
            {
                mDecimal = decimal.Parse(decimalString, NumberStyles.Number, CultureInfo.InvariantCulture);
            }
            catch (FormatException e)
            {
                throw new SpcfFormatException(e);
            }
            catch (OverflowException e)
            {
                throw new SpcfFormatException(e);
            }
        }

        /// <summary>
        /// sign × (integerPart + fractionalPart / 10^scale): (1, 12, 34, 2) is 12.34 and
        /// (-1, 12, 5, 2) is -12.05. The sign is -1, 0 or 1, the parts are not negative and the
        /// scale lies in 0..28; anything else gives SpcfIllegalArgumentException.
        /// </summary>
        public SpcfDecimalImpl(int sign, long integerPart, int fractionalPart, int scale)
        {
            if (sign < -1 || sign > 1 || integerPart < 0 || fractionalPart < 0 || scale < 0 || scale > 28)
            {
                throw new SpcfIllegalArgumentException("sign " + sign + ", integer part " + integerPart +
                    ", fractional part " + fractionalPart + " or scale " + scale + " out of range");
            }
            decimal magnitude = integerPart + new decimal(fractionalPart, 0, 0, false, (byte)scale);
            mDecimal = sign * magnitude;
        }

        /// <summary>
        /// The 16 bytes of Decimal.GetBits, each int little-endian.
        /// </summary>
        public SpcfDecimalImpl(byte[] bytes)
        {
            SpcfParamValidator.CheckIsNotNull(bytes, "bytes");
            if (bytes.Length != 16)
            {
                throw new SpcfIllegalArgumentException("bytes must be 16 bytes in length");
            }
            int[] bits = new int[4];
            for (int i = 0; i < 4; i++)
            {
                bits[i] = BitConverter.ToInt32(bytes, i * 4);
            }
            try
            {
                mDecimal = new decimal(bits);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }

        /// <summary>
        /// NaN, infinities and values beyond the decimal range give SpcfIllegalArgumentException.
        /// </summary>
        public SpcfDecimalImpl(double decimalVar)
        {
            try
            {
                mDecimal = new decimal(decimalVar);
            }
            catch (OverflowException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }

        public SpcfDecimalImpl(long decimalVar)
        {
            mDecimal = decimalVar;
        }

        public decimal ToSpecific()
        {
            return mDecimal;
        }

        /// <summary>
        /// The invariant-culture text, such as "-12.05".
        /// </summary>
        public override string ToString()
        {
            return mDecimal.ToString(CultureInfo.InvariantCulture);
        }
    }
}
