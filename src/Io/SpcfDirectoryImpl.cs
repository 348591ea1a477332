/*
 * Holds a directory path as given and resolves it only when asked. FullName makes it absolute
 * against the current directory, and Exists asks the file system at the time of the call.
 * ToSpecific builds a fresh DirectoryInfo on each call.
 */
using System.IO;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io
{
    /// <summary>
    /// A path to a directory over System.IO.Directory.
    /// </summary>
    public class SpcfDirectoryImpl : SpcfDirectory
    {
        private readonly string mPath;

        public SpcfDirectoryImpl(string path)
        {
            SpcfParamValidator.CheckIsNotNull(path, "path");
            mPath = path;
        }

        public DirectoryInfo ToSpecific()
        {
            return new DirectoryInfo(mPath);
        }

        public override string FullName
        {
            get { return System.IO.Path.GetFullPath(mPath); }
        }

        public override string Path
        {
            get { return mPath; }
        }

        public override bool Exists()
        {
            return Directory.Exists(mPath);
        }
    }
}
