using System;

namespace Intuit.Spc.Foundations.Portability.Net
{
    /// <summary>
    /// An immutable http, https or ftp URL and its parts.
    /// </summary>
    public abstract class SpcfURL
    {
        public abstract String Query { get; }

        public abstract String Path { get; }

        public abstract String UserInfo { get; }

        public abstract String Authority { get; }

        public abstract int Port { get; }

        public abstract int DefaultPort { get; }

        public abstract String Protocol { get; }

        public abstract String Host { get; }

        public abstract String File { get; }

        public abstract String Ref { get; }
    }

    /// <summary>
    /// Decodes the %XX escapes and '+' of URL text as UTF-8.
    /// </summary>
    public abstract class SpcfURLDecoder
    {
        protected abstract String DoDecode(String s);

        /// <summary>
        /// Decodes s; null stays null.
        /// </summary>
        public static String Decode(String s)
        {
            return SpcfFactory.Instance.CreateURLDecoder().DoDecode(s);
        }
    }

    /// <summary>
    /// Encodes text for a URL, as UTF-8 with %XX escapes and '+' for a space.
    /// </summary>
    public abstract class SpcfURLEncoder
    {
        protected abstract String DoEncode(String s);

        /// <summary>
        /// Encodes s; null stays null.
        /// </summary>
        public static String Encode(String s)
        {
            return SpcfFactory.Instance.CreateURLEncoder().DoEncode(s);
        }
    }
}
