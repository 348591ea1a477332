using System;

namespace Intuit.Spc.Foundations.Portability.Reflect
{
    /// <summary>
    /// A constructor of a class.
    /// </summary>
    public abstract class SpcfConstructor
    {
        /// <summary>
        /// Creates an instance with args.
        /// </summary>
        public abstract Object Invoke(Object[] args);
    }

    /// <summary>
    /// A method of a class.
    /// </summary>
    public abstract class SpcfMethod
    {
        /// <summary>
        /// Calls the method on target (null for a static method) with args.
        /// </summary>
        public abstract Object Invoke(Object target, Object[] args);

        public abstract bool IsPrivate();
    }

    /// <summary>
    /// A field of a class.
    /// </summary>
    public abstract class SpcfField
    {
        /// <summary>
        /// The field's value in target (null for a static field).
        /// </summary>
        public abstract Object GetValue(Object target);

        public abstract void SetValue(Object target, Object value);
    }

    /// <summary>
    /// A property of a class.
    /// </summary>
    public abstract class SpcfProperty
    {
        /// <summary>
        /// The getter, or null; includeNonPublic lets a non-public getter be returned.
        /// </summary>
        public abstract SpcfMethod GetGetMethod(bool includeNonPublic);

        /// <summary>
        /// The setter, or null; includeNonPublic lets a non-public setter be returned.
        /// </summary>
        public abstract SpcfMethod GetSetMethod(bool includeNonPublic);
    }

    /// <summary>
    /// An annotation (attribute) applied to a class.
    /// </summary>
    public abstract class SpcfAnnotation
    {
        public abstract Type AnnotationType();
    }

    /// <summary>
    /// Translates portable (camelCase, lower-case package) names into the platform's names.
    /// </summary>
    public abstract class SpcfPortabilityResolver
    {
        protected abstract String DoTranslateMethodName(String name);

        protected abstract String DoTranslateTypeFullName(String name);

        /// <summary>
        /// "toString" becomes "ToString"; a platform name is left as it is.
        /// </summary>
        public static String TranslateMethodName(String name)
        {
            return SpcfFactory.Instance.CreatePortabilityResolver().DoTranslateMethodName(name);
        }

        /// <summary>
        /// Capitalises each dotted segment, so "intuit.spc.Foo" becomes "Intuit.Spc.Foo"; a
        /// platform name is left as it is.
        /// </summary>
        public static String TranslateTypeFullName(String name)
        {
            return SpcfFactory.Instance.CreatePortabilityResolver().DoTranslateTypeFullName(name);
        }
    }
}
