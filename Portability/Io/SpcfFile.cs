namespace Intuit.Spc.Foundations.Portability.Io
{
    /// <summary>
    /// A path to a file, which need not exist.
    /// </summary>
    public abstract class SpcfFile
    {
        /// <summary>
        /// The absolute path.
        /// </summary>
        public abstract string FullName { get; }

        /// <summary>
        /// The path as it was given.
        /// </summary>
        public abstract string Path { get; }

        public abstract bool Exists();

        protected abstract void DoDelete();

        /// <summary>
        /// True when a file exists at path.
        /// </summary>
        public static bool Exists(string path)
        {
            return SpcfFactory.Instance.CreateFile(path).Exists();
        }

        /// <summary>
        /// Deletes the file at path; a missing file is not an error.
        /// </summary>
        public static void Delete(string path)
        {
            SpcfFactory.Instance.CreateFile(path).DoDelete();
        }
    }

    /// <summary>
    /// A path to a directory, which need not exist.
    /// </summary>
    public abstract class SpcfDirectory
    {
        public abstract string FullName { get; }

        public abstract string Path { get; }

        public abstract bool Exists();
    }
}
