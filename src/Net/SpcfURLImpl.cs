#region

using System;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Net;

#endregion

namespace Intuit.Spc.Foundations.PortabilitySpecific.Net
{
 /// <summary> SpcfURLImpl is an abstraction of a Uniform Resource Locator. 
 /// 
 /// SpcfURLImpl objects are immutable.</summary>

    public class SpcfURLImpl : SpcfURL
    {
        private String mURL;
        private UriBuilder mPlatformSpecific;

        /// <summary>Creates a URL object from the String representation specified.</summary>
        /// <param name="spec">the String to parse as a URL.
        /// </param>
        /// <throws>SpcfMalformedURLException  if no protocol is specified or the URL is badly formed.</throws>
        public SpcfURLImpl(String spec)
        {
            SpcfParamValidator.CheckIsNotNull(spec, "spec");

            // Rejects a bare scheme name such as "http", "HTTPS" or "ftp", compared without regard
            // to case. UriBuilder would otherwise read it as a host name and default the scheme to
            // http. Only inputs shorter than six characters can match, so "https:" and longer
            // strings go to normal parsing.
            if ((spec.Length < 6 && (string.Compare(spec, "http", true) == 0 || string.Compare(spec, "https", true) == 0 || string.Compare(spec, "ftp", true) == 0)))
            {
                throw new SpcfMalformedURLException();
            }

            try
            {
                mPlatformSpecific = new UriBuilder(spec);
                // The text is captured once at construction and returned by ToString. Because
                // nothing modifies the builder afterwards, the object stays immutable.
                mURL = mPlatformSpecific.ToString();
                // The scheme is checked after parsing because UriBuilder accepts schemes such as
                // file or mailto, which this type does not support.
                if (!IsProtocolSupported(mPlatformSpecific.Scheme))
                {
                    throw new SpcfMalformedURLException(mPlatformSpecific.Scheme + " is not supported.");
                }
            }
            catch (UriFormatException exception)
            {
                throw new SpcfMalformedURLException(exception);
            }
        }

        /// <summary>Creates an SpcfURLImpl object from the specified protocol, host, and file
        /// name. The default port for the specified protocol is used.</summary>
        /// <param name="protocol">the name of the protocol to use.</param>
        /// <param name="host">the host value.</param>
        /// <param name="file">the file on the host</param>
        public SpcfURLImpl(String protocol, String host, String file) :
            this(protocol, host, -1, file)
        {
            // NOTE: We use -1 to indicate "our default"
        }

        /// <summary>
        /// Creates an SpcfURLImpl object from the specified protocol, host, port number, and file.
        /// </summary>
        /// <param name="protocol">the name of the protocol to use.</param>
        /// <param name="host">the host value.</param>
        /// <param name="port">the port value.</param>
        /// <param name="file">the file on the host.</param>
        public SpcfURLImpl(String protocol, String host, int port, String file)
        {
            try
            {
                // Validation failures are turned into SpcfMalformedURLException so callers see one
                // exception type for bad input. This relies on the validator throwing
                // SpcfArgumentOutOfRangeException; any other exception type passes through.
                SpcfParamValidator.CheckIsNotNullOrBlankString(protocol, "protocol");
                SpcfParamValidator.CheckIsNotNullOrBlankString(host, "host");
                SpcfParamValidator.CheckIsNotNull(file, "file");
            }
            catch (SpcfArgumentOutOfRangeException)
            {
                throw new SpcfMalformedURLException();
            }

            if (!IsProtocolSupported(protocol))
            {
                throw new SpcfMalformedURLException(protocol + " is not supported.");
            }

            try
            {
                // A port of -1 makes UriBuilder use the scheme's default port. This is what the
                // three-argument constructor depends on.
                mPlatformSpecific = new UriBuilder(protocol,
                                                   host,
                                                   port,
                                                   file);
                mURL = mPlatformSpecific.ToString();
            }
            catch (ArgumentOutOfRangeException exception)
            {
                throw new SpcfMalformedURLException(exception);
            }
        }

        private bool IsProtocolSupported(String protocol)
        {
            bool result = false;
            if (protocol != null)
            {
                // Case-insensitive comparison, so "HTTP" and "Ftp" are accepted.
                protocol = protocol.ToLower();
                if (protocol.CompareTo("http") == 0 || protocol.CompareTo("https") == 0 || protocol.CompareTo("ftp") == 0)
                {
                    result = true;
                }
            }
            return result;
        }

        public override String Query
        {
            get
            {
                // UriBuilder keeps the leading "?" in Query. An empty query becomes null and
                // "?a=b" becomes "a=b" before decoding.
                String query = mPlatformSpecific.Query;

                if (query != null)
                {
                    if (query.Length == 0)
                    {
                        query = null;
                    }
                    else
                    {
                        query = query.Substring(1); // Remove ?
                    }
                }

                return SpcfURLDecoder.Decode(query);
            }
        }

        public override String Path
        {
            get
            {
                String path = mPlatformSpecific.Path;

                if (path != null && path.Length == 1 && path.Equals("/"))
                    path = "";

                // This code below is to address the issue with FTP sites where all requests are treated
                // as directory requests unless a question mark once again comes into play
                else if (mPlatformSpecific.Scheme == "ftp")
                {
                    // For ftp, a "?" in the path is kept encoded as "%3F". Everything from the
                    // first "%3F" onward is dropped, so "/dir%3Fx" yields "/dir". The match is
                    // case-sensitive, so "%3f" is not cut.
                    int queryIndex = path.IndexOf("%3F");

                    if (queryIndex >= 0)
                    {
                        path = path.Substring(0, queryIndex);
                    }
                }

                return SpcfURLDecoder.Decode(path);
            }
        }

        public override String UserInfo
        {
            get
            {
                // Uri reports missing user info as an empty string, which is normalized to null
                // before decoding.
                String userInfo = mPlatformSpecific.Uri.UserInfo;
                if (userInfo != null)
                {
                    if (userInfo.Length == 0)
                    {
                        userInfo = null;
                    }
                }
                return SpcfURLDecoder.Decode(userInfo);
            }
        }

        public override String Authority
        {
            get { return SpcfURLDecoder.Decode(mPlatformSpecific.Uri.Authority); }
        }

        public override int Port
        {
            // The port held by the builder. When -1 was passed at construction, this stays -1, as
            // for a URL without a port; DefaultPort gives the scheme's port.
            get { return mPlatformSpecific.Port; }
        }

        public override int DefaultPort
        {
            get
            {
                // Scheme names other than http, https and ftp give -1. Protocol returns
                // UriBuilder's scheme, which is already lower case, so the exact comparisons here
                // match.
                int port = -1;

                if (Protocol == "http")
                {
                    port = 80;
                }
                else if (Protocol == "https")
                {
                    port = 443;
                }
                else if (Protocol == "ftp")
                {
                    port = 21;
                }

                return port;
            }
        }

        public override String Protocol
        {
            get { return mPlatformSpecific.Scheme; }
        }

        public override String Host
        {
            get { return SpcfURLDecoder.Decode(mPlatformSpecific.Host); }
        }

        public override String File
        {
            get
            {
                String file = mPlatformSpecific.Uri.PathAndQuery;
                if (file != null)
                {
                    if (file.Equals("/"))
                    {
                        file = "";
                    }
                }
                return SpcfURLDecoder.Decode(file);
            }
        }

        public override String Ref
        {
            get
            {
                String @ref = null;
                // UriBuilder keeps the leading "#" in Fragment. An empty fragment yields null, and
                // "#top" yields "top".
                if (mPlatformSpecific.Fragment != null && mPlatformSpecific.Fragment.Length == 0)
                {
                    @ref = null;
                }
                else
                {
                    @ref = mPlatformSpecific.Fragment.Substring(1);  // Remove #
                }

                return SpcfURLDecoder.Decode(@ref);
            }
        }

        /// <summary>
        /// Returns the same captured text as ToString.
        /// </summary>
        public String ToSpecific()
        {
            return mURL;
        }

        public override String ToString()
        {
            return mURL;
        }
    }
}
