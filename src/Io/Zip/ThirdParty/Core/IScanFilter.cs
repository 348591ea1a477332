namespace Intuit.Spc.Foundations.PortabilitySpecific.Io.Zip.ThirdParty.Core
{
    /// <summary>
    /// Name filtering using file wildcards
    /// </summary>
    public interface IScanFilter
    {
        /// <summary>
        /// Test a name to see if it 'matches' the filter.
        /// </summary>
        /// <param name="name">The name to test.</param>
        /// <returns>Returns true if the name matches, false otherwise.</returns>
        bool IsMatch(string name);
    }
}
