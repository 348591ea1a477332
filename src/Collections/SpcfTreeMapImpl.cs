using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using SPCFCollections = Intuit.Spc.Foundations.Portability.Collections;
using System.Security.Permissions;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    #region RBTreeModifiedHandler

    /// <summary>
    /// Takes no arguments; handlers are only told that a change occurred, not what changed.
    /// </summary>
    internal delegate void RBTreeModifiedHandler<K, V>();

    #endregion
}
