namespace Intuit.Spc.Foundations.Portability.Resources
{
    /// <summary>
    /// Looks up localized strings in an assembly's resources.
    /// </summary>
    public abstract class SpcfResourceManager
    {
        /// <summary>
        /// The string of that name, or null when there is none.
        /// </summary>
        public abstract string GetString(string name);
    }
}
