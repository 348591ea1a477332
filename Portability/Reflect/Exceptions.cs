using System;

namespace Intuit.Spc.Foundations.Portability.Reflect
{
    /// <summary>
    /// A type or its library could not be found.
    /// </summary>
    public class SpcfClassNotFoundException : Exception
    {
        public SpcfClassNotFoundException(string message) : base(message)
        {
        }

        public SpcfClassNotFoundException(Exception innerException) : base(innerException.Message, innerException)
        {
        }

        public SpcfClassNotFoundException(string library, string className, Exception innerException)
            : base("cannot find class '" + className + "' in '" + library + "'", innerException)
        {
        }
    }

    /// <summary>
    /// A method, constructor or property could not be found.
    /// </summary>
    public class SpcfClassNoSuchMethodException : Exception
    {
        public SpcfClassNoSuchMethodException(string message) : base(message)
        {
        }

        public SpcfClassNoSuchMethodException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }

    /// <summary>
    /// A field could not be found.
    /// </summary>
    public class SpcfClassNoSuchFieldException : Exception
    {
        public SpcfClassNoSuchFieldException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A type cannot be instantiated, for example because it is abstract.
    /// </summary>
    public class SpcfInstantiationException : Exception
    {
        public SpcfInstantiationException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }
}
