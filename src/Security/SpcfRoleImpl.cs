/*
 * Models a role identified only by its name, which is checked and fixed at construction. Two
 * instances are equal when both are SpcfRoleImpl with matching names.
 */
using System.Security.Principal;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Security;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Security
{
   public class SpcfRoleImpl : SpcfRole
   {
      #region Constructors and destructors

      public SpcfRoleImpl(string name)
      {
         // The name is checked before it is stored in the read-only field, which cannot be
         // reassigned later.
         SpcfParamValidator.CheckIsNotNullOrBlankString(name, "name");
         mName = name;
      }

      #endregion

      #region Methods

      public override bool Equals(object o)
      {
         if (o == null)
         {
            return false;
         }
         else if (o is SpcfRoleImpl)
         {
            SpcfRoleImpl thatRole = (SpcfRoleImpl)o;
            // String.Equals is ordinal and case-sensitive, so "Admin" and "admin" are different
            // roles.
            return (this.Name != null && thatRole.Name != null && this.Name.Equals(thatRole.Name));
         }
         return false;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      #endregion

      #region Properties

      public override string Name
      {
         get { return mName; }
      }

      #endregion

      #region Fields

      private readonly string mName;

      #endregion

   }
}
