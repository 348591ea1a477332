using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Resources;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.PortabilitySpecific.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Resources
{
    /// <summary>
    /// Reads the strings of the resource baseName, such as "MyApp.Strings", in the assembly of
    /// that name, in one locale or, without one, in the current UI culture. A missing string
    /// falls back to the neutral resources as .NET does.
    /// </summary>
    public class SpcfResourceManagerImpl : SpcfResourceManager
    {
        private readonly ResourceManager mPlatformSpecific;
        private readonly CultureInfo mCulture;

        public SpcfResourceManagerImpl(string baseName, String assemblyName)
            : this(baseName, null, assemblyName)
        {
        }

        /// <summary>
        /// An assembly that cannot be loaded gives SpcfIOException.
        /// </summary>
        public SpcfResourceManagerImpl(string baseName, SpcfLocaleInfo locale, string assemblyName)
        {
            SpcfParamValidator.CheckIsNotNull(baseName, "baseName");
            SpcfParamValidator.CheckIsNotNull(assemblyName, "assemblyName");
            if (locale != null)
            {
                mCulture = SpcfLocaleInfoUtility.GetCultureInfo(locale);
            }
            try
            {
                mPlatformSpecific = new ResourceManager(baseName, Assembly.Load(assemblyName));
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override string GetString(string name)
        {
            SpcfParamValidator.CheckIsNotNull(name, "name");
            return mPlatformSpecific.GetString(name, mCulture);
        }

        public ResourceManager ToSpecific()
        {
            return mPlatformSpecific;
        }
    }
}
