/*
 * Represents a security principal whose identity id, realm id, name and role list are stored once
 * by the constructor and exposed through read-only overrides of SpcfPrincipal. Authentication
 * depends only on the identity id being non-empty. Equality compares all four values and counts a
 * null on either side as a mismatch.
 */
using System;
using Intuit.Spc.Foundations.Portability.Security;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Security
{
    public class SpcfPrincipalImpl : SpcfPrincipal
    {
        private string mGlobalIdentityId;
        private string mRealmId;
        private string mName;
        private SpcfList<SpcfRole> mRoles;

        /// <summary>
        /// The roles list reference is kept as passed, not copied.
        /// </summary>
        public SpcfPrincipalImpl(string id, string realmId, string name, SpcfList<SpcfRole> roles)
        {
            this.mGlobalIdentityId = id;
            this.mRealmId = realmId;
            this.mName = name;
            this.mRoles = roles;
        }

        public override bool IsAuthenticated() 
        {
            // A null or zero-length id gives false. An id of one or more characters gives true.
            return (this.mGlobalIdentityId != null && this.mGlobalIdentityId.Length>0);
        }          

        public override bool Equals(object o)
        {
            if (o == null)
            {
                return false;
            }
            else if (o is SpcfPrincipalImpl)
            {
                SpcfPrincipalImpl other = (SpcfPrincipalImpl)o;
                // Because null on either side makes a field unequal, a principal with a null id is
                // not equal even to itself.
                bool idsEqual = this.Id != null && other.Id != null && this.Id.Equals(other.Id);
                bool realmsEqual = this.RealmId != null && other.RealmId != null && this.RealmId.Equals(other.RealmId);
                bool namesEqual = this.Name != null && other.Name != null && this.Name.Equals(other.Name);
                // Roles follow the same rule, so a principal built with null roles is unequal.
                bool rolesEqual = this.Roles != null && other.Roles != null && this.Roles.Equals(other.Roles);
                
                // All four fields must match for the principals to be equal.
                return ((idsEqual && realmsEqual && namesEqual) && rolesEqual);
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            
            return base.GetHashCode();
        }
        public override string Id
        {
            get { return this.mGlobalIdentityId; }
        }

        public override string Name
        {
            get { return this.mName; }
        }

        public override string RealmId
        {
            get { return this.mRealmId; }
        }

        public override SpcfList<SpcfRole> Roles
        {
            get { return this.mRoles; }   
        }
    }

     

}
