using System;
using Intuit.Spc.Foundations.Portability.Reflect;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Reflect
{
    /// <summary>
    /// Translates portable names into .NET names by capitalising: "toString" becomes "ToString"
    /// and "intuit.spc.foundations.portability.collections.SpcfArrayList" becomes
    /// "Intuit.Spc.Foundations.Portability.Collections.SpcfArrayList". .NET names are already
    /// capitalised and so come back unchanged.
    /// </summary>
    public class SpcfPortabilityResolverImpl : SpcfPortabilityResolver
    {
        protected override String DoTranslateMethodName(String name)
        {
            return Capitalize(name);
        }

        protected override String DoTranslateTypeFullName(String name)
        {
            if (name == null) return null;
            string[] segments = name.Split('.');
            for (int i = 0; i < segments.Length; i++)
            {
                segments[i] = Capitalize(segments[i]);
            }
            return String.Join(".", segments);
        }

        private static String Capitalize(String name)
        {
            if (String.IsNullOrEmpty(name) || !Char.IsLower(name[0])) return name;
            return Char.ToUpperInvariant(name[0]) + name.Substring(1);
        }
    }
}
