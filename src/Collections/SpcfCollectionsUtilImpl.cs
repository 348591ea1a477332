using System;
using System.Reflection;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>
    /// Sorts and searches a list through its backing .NET list, whose Sort and BinarySearch are
    /// reached by reflection: the array lists' backing list applies the portable null rules.
    /// A list without such a backing list, or a failure while sorting or searching, gives
    /// SpcfUnsupportedOperationException.
    /// </summary>
    public class SpcfCollectionsUtilImpl : SpcfCollectionsUtil
    {
        public override void Sort<T>(SpcfList<T> list)
        {
            Invoke(list, "Sort", new object[] { });
        }

        public override int BinarySearch<T>(SpcfList<T> list, T key)
        {
            return (int)Invoke(list, "BinarySearch", new object[] { key });
        }

        private static object Invoke<T>(SpcfList<T> list, string method, object[] args)
        {
            SpcfParamValidator.CheckIsNotNull(list, "list");
            try
            {
                object backingList = list.GetType().InvokeMember("ToSpecific",
                    BindingFlags.InvokeMethod, null, list, new object[] { });
                return backingList.GetType().InvokeMember(method, BindingFlags.InvokeMethod, null,
                    backingList, args);
            }
            catch (Exception x)
            {
                throw new SpcfUnsupportedOperationException(x);
            }
        }
    }
}
