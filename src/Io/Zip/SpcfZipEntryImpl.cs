using ICSharpCode.SharpZipLib.Zip;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io.Zip;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io.Zip
{
    /// <summary>
    /// One zip entry over SharpZipLib's ZipEntry.
    /// </summary>
    public class SpcfZipEntryImpl : SpcfZipEntry
    {
        private readonly ZipEntry mPlatformSpecific;

        public SpcfZipEntryImpl(ZipEntry entry)
        {
            SpcfParamValidator.CheckIsNotNull(entry, "entry");
            mPlatformSpecific = entry;
        }

        /// <summary>
        /// A new entry to write, named by its path in the archive, such as "dir/a.txt".
        /// </summary>
        public SpcfZipEntryImpl(string name)
        {
            SpcfParamValidator.CheckIsNotNull(name, "name");
            mPlatformSpecific = new ZipEntry(name);
        }

        public override string Name
        {
            get { return mPlatformSpecific.Name; }
        }

        public ZipEntry ToSpecific()
        {
            return mPlatformSpecific;
        }
    }
}
