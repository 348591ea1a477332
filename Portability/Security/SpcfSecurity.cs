using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.Portability.Security
{
    /// <summary>
    /// A named role that a principal can hold.
    /// </summary>
    public abstract class SpcfRole
    {
        public abstract string Name { get; }

        /// <summary>
        /// Hashes by Name, the value that roles are compared by.
        /// </summary>
        public override int GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }
    }

    /// <summary>
    /// An identity in a realm, with its roles.
    /// </summary>
    public abstract class SpcfPrincipal
    {
        public abstract bool IsAuthenticated();

        public abstract string Id { get; }

        public abstract string Name { get; }

        public abstract string RealmId { get; }

        public abstract SpcfList<SpcfRole> Roles { get; }

        /// <summary>
        /// Hashes by Id, RealmId, Name and Roles, the values that principals are compared by.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 31 + (Id == null ? 0 : Id.GetHashCode());
            hash = hash * 31 + (RealmId == null ? 0 : RealmId.GetHashCode());
            hash = hash * 31 + (Name == null ? 0 : Name.GetHashCode());
            return hash * 31 + (Roles == null ? 0 : Roles.GetHashCode());
        }
    }

    /// <summary>
    /// Holds the principal that the application currently runs as.
    /// </summary>
    public abstract class SpcfCurrentPrincipalStrategy
    {
        public abstract SpcfPrincipal CurrentPrincipal { get; set; }
    }
}
