namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>
    /// Platform specific implementations of the Portability collections.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
