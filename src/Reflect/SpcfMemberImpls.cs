/*
 * Wraps the reflection objects ConstructorInfo, MethodInfo, FieldInfo and PropertyInfo, and
 * attributes, in the portable reflection types, forwarding each call. Argument errors from
 * reflection become SpcfIllegalArgumentException. Property accessors come back as SpcfMethodImpl,
 * so getters and setters are invoked with the same error mapping as other methods. Each wrapper
 * keeps its reflection object as given and hands it out through ToSpecific, which
 * MatchesNameAndType relies on to compare properties.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Reflect;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Reflect
{
    /// <summary>
    /// A constructor over a ConstructorInfo. Arguments that do not fit give
    /// SpcfIllegalArgumentException.
    /// </summary>
    public class SpcfConstructorImpl : SpcfConstructor
    {
        private readonly ConstructorInfo mPlatformSpecific;

        public SpcfConstructorImpl(ConstructorInfo constructor)
        {
            SpcfParamValidator.CheckIsNotNull(constructor, "constructor");
            mPlatformSpecific = constructor;
        }

        public override Object Invoke(Object[] args)
        {
            try
            {
                // An exception thrown inside the constructor itself arrives wrapped in
                // TargetInvocationException and is not caught here; only mismatched arguments are
                // mapped.
                return mPlatformSpecific.Invoke(args);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
            catch (TargetParameterCountException e)
            {
                // Raised for the wrong number of arguments, for example two arguments for a
                // one-parameter constructor.
                throw new SpcfIllegalArgumentException(e);
            }
        }

        public ConstructorInfo ToSpecific()
        {
            return mPlatformSpecific;
        }
    }

    /// <summary>
    /// A method over a MethodInfo. Arguments that do not fit give SpcfIllegalArgumentException.
    /// </summary>
    public class SpcfMethodImpl : SpcfMethod
    {
        private readonly MethodInfo mPlatformSpecific;

        public SpcfMethodImpl(MethodInfo method)
        {
            SpcfParamValidator.CheckIsNotNull(method, "method");
            mPlatformSpecific = method;
        }

        public override Object Invoke(Object target, Object[] args)
        {
            try
            {
                // A static method ignores target, while an instance method with a null target
                // throws TargetException, which is reported below as an illegal argument.
                return mPlatformSpecific.Invoke(target, args);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
            catch (TargetParameterCountException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
            catch (TargetException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }

        public override bool IsPrivate()
        {
            return mPlatformSpecific.IsPrivate;
        }

        public MethodInfo ToSpecific()
        {
            return mPlatformSpecific;
        }
    }

    /// <summary>
    /// A field over a FieldInfo. A target or value of the wrong type gives
    /// SpcfIllegalArgumentException.
    /// </summary>
    public class SpcfFieldImpl : SpcfField
    {
        private readonly FieldInfo mPlatformSpecific;

        public SpcfFieldImpl(FieldInfo field)
        {
            SpcfParamValidator.CheckIsNotNull(field, "field");
            mPlatformSpecific = field;
        }

        public override Object GetValue(Object target)
        {
            try
            {
                // For a static field, target is ignored. For an instance field, a null target
                // gives TargetException and an object of an unrelated type gives
                // ArgumentException.
                return mPlatformSpecific.GetValue(target);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
            catch (TargetException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }

        public override void SetValue(Object target, Object value)
        {
            try
            {
                // A value that cannot be assigned to the field's type throws ArgumentException
                // here.
                mPlatformSpecific.SetValue(target, value);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
            catch (TargetException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }

        public FieldInfo ToSpecific()
        {
            return mPlatformSpecific;
        }
    }

    /// <summary>
    /// A property over a PropertyInfo.
    /// </summary>
    public class SpcfPropertyImpl : SpcfProperty
    {
        private readonly PropertyInfo mPlatformSpecific;

        public SpcfPropertyImpl(PropertyInfo property)
        {
            SpcfParamValidator.CheckIsNotNull(property, "property");
            mPlatformSpecific = property;
        }

        public override SpcfMethod GetGetMethod(bool includeNonPublic)
        {
            // GetGetMethod returns null when the property has no getter, or when the getter is not
            // public and includeNonPublic is false; that null is passed on unwrapped.
            MethodInfo m = mPlatformSpecific.GetGetMethod(includeNonPublic);
            return m == null ? null : new SpcfMethodImpl(m);
        }

        public override SpcfMethod GetSetMethod(bool includeNonPublic)
        {
            MethodInfo m = mPlatformSpecific.GetSetMethod(includeNonPublic);
            // The same null rule as for the getter, for a missing or hidden setter.
            return m == null ? null : new SpcfMethodImpl(m);
        }

        /// <summary>
        /// True when a property in properties has this one's name and type.
        /// </summary>
        public bool MatchesNameAndType(List<SpcfProperty> properties)
        {
            // Compares only by name and PropertyType, so a match may come from another declaring
            // type. Every element must be a SpcfPropertyImpl or the cast throws
            // InvalidCastException, and an empty list gives false.
            foreach (SpcfProperty p in properties)
            {
                PropertyInfo other = ((SpcfPropertyImpl)p).ToSpecific();
                // For example, a Name property of type string matches another Name of type string
                // but not a Name of type object.
                if (other.Name == mPlatformSpecific.Name && other.PropertyType == mPlatformSpecific.PropertyType)
                {
                    return true;
                }
            }
            return false;
        }

        public PropertyInfo ToSpecific()
        {
            return mPlatformSpecific;
        }
    }

    /// <summary>
    /// An annotation over a .NET attribute.
    /// </summary>
    public class SpcfAnnotationImpl : SpcfAnnotation
    {
        private readonly Attribute mPlatformSpecific;

        public SpcfAnnotationImpl(Attribute attribute)
        {
            SpcfParamValidator.CheckIsNotNull(attribute, "attribute");
            mPlatformSpecific = attribute;
        }

        /// <summary>
        /// The attribute's own type.
        /// </summary>
        public override Type AnnotationType()
        {
            // Gives the runtime type of the attribute instance, so an attribute of a derived class
            // reports the derived type.
            return mPlatformSpecific.GetType();
        }

        public Attribute ToSpecific()
        {
            return mPlatformSpecific;
        }
    }
}
