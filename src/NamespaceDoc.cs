#region

using System.Reflection;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Resources;

#endregion

namespace Intuit.Spc.Foundations.PortabilitySpecific
{
    /// <summary>The NamespaceDoc class provides extra information about the 
    ///          implementation of the Portability Services Platform Specific Assembly. Since this
    ///          class is not part of the official Portability Services Platform Specific
    ///          Assembly, instances of this class should not be used by a Portability client.
    /// </summary>
    internal class NamespaceDoc
    {
        /// <summary>
        /// Carries no behavior. The type exists only to hold namespace-level documentation.
        /// </summary>
        public NamespaceDoc()
        {
        }
    }
}
