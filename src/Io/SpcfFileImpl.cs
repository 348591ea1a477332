/*
 * Holds a file path as given and turns each operation into a System.IO call made at the time of
 * the call. FullName resolves the path against the current directory, and Exists checks the file
 * system. Delete reports both IOException, for example for a file in use, and missing access
 * rights as SpcfIOException.
 */
using System;
using System.IO;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io
{
    /// <summary>
    /// A path to a file over System.IO.File.
    /// </summary>
    public class SpcfFileImpl : SpcfFile
    {
        private readonly string mPath;

        public SpcfFileImpl(string path)
        {
            SpcfParamValidator.CheckIsNotNull(path, "path");
            mPath = path;
        }

        public FileInfo ToSpecific()
        {
            return new FileInfo(mPath);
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
            return File.Exists(mPath);
        }

        protected override void DoDelete()
        {
            try
            {
                // File.Delete does not throw when the file is already absent, so deleting a
                // missing file is not an error here.
                File.Delete(mPath);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new SpcfIOException(e);
            }
        }
    }
}
