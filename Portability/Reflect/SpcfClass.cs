/*
 * Gives each platform one reflection type: the instance members describe a single wrapped type,
 * and the static helpers let callers find types, create instances and call methods by name without
 * holding one. Every static helper except CreateInstance fetches a helper object from the
 * installed SpcfFactory and forwards its arguments, unchanged, to one protected hook, so a host
 * changes behaviour by overriding the hooks, not the statics. Each call reads SpcfFactory.Instance
 * afresh, so the host's factory must be installed before the first call. The
 * usePortabilityResolver flags mean whatever the implementation makes of them.
 */
using System;

namespace Intuit.Spc.Foundations.Portability.Reflect
{
    /// <summary>
    /// A class of the running program and its members, with static helpers that find types and
    /// call methods by name.
    /// </summary>
    public abstract class SpcfClass
    {
        /// <summary>
        /// These are the hooks the static helpers forward to. They are protected abstract, so only
        /// a platform subclass supplies them, and other callers reach them only through the
        /// statics.
        /// </summary>
        protected abstract String GetClassNameForObject(Object o);
        /// <summary>
        /// The name-based and Type-based overloads are separate hooks, so an implementation must
        /// supply both. The Type form skips looking the class up by library and name.
        /// </summary>
        protected abstract Object DoInvokeMethod(String library, String fullClassName, String method, Object[] args, bool usePortabilityResolver);
        protected abstract Object DoInvokeMethod(Type type, String method, Object[] args, bool usePortabilityResolver);
        protected abstract Type DoGetType(String library, String fullClassName, bool usePortabilityResolver);
        /// <summary>
        /// Here argTypes is a string array, but it is a Type array in the Type-based hook below, so
        /// in this form the implementation must resolve the type names itself.
        /// </summary>
        protected abstract Object DoInvokeMethod(String library, String fullClassName, String method, Object[] args, String[] argTypes, bool usePortabilityResolver);
        protected abstract Object DoInvokeMethod(Type type, String method, Object[] args, Type[] argTypes, bool usePortabilityResolver);
        protected abstract Object DoCreateInstanceFromName(String library, String fullClassName, bool usePortabilityResolver);
        protected abstract bool DoAreAssignable(Type c1, Type c2);
        protected abstract Object DoCreateInstanceFromType(Type type);
        protected abstract Object DoCreateInstanceFromType(Type type, Object[] args, Type[] argTypes);
        protected abstract bool DoAreEqual(Object o1, Object o2);
        protected abstract string DoCreateAssemblyFullName(string assemblyName, Type typeToUse);
        protected abstract string DoGetTypeAssemblyQualifiedName(Type t);
        protected abstract string DoGetFullName(Type c);

        /// <summary>
        /// Wraps type through the installed factory.
        /// </summary>
        public static SpcfClass CreateInstance(Type type)
        {
            // Unlike the other statics, this does not go through Helper. It calls the factory's
            // CreateClass(Type), which yields an object for the given type instead of the general
            // helper.
            return SpcfFactory.Instance.CreateClass(type);
        }

        /// <summary>
        /// The helper is not cached: every access calls CreateClass() on the current factory, so
        /// each static call gets whatever that factory returns at that moment. Before a factory is
        /// installed, Instance is null and this access throws NullReferenceException.
        /// </summary>
        private static SpcfClass Helper
        {
            get { return SpcfFactory.Instance.CreateClass(); }
        }

        /// <summary>
        /// Calls a static method of a class found by library and class name; each argument's
        /// runtime type selects the overload.
        /// </summary>
        public static Object InvokeMethod(String library, String fullClassName, String method,
            Object[] args, bool usePortabilityResolver)
        {
            // args is passed on as given, null included; how a null array or a null element is
            // treated is left to the hook.
            return Helper.DoInvokeMethod(library, fullClassName, method, args, usePortabilityResolver);
        }

        public static Object InvokeMethod(Type type, String method, Object[] args,
            bool usePortabilityResolver)
        {
            return Helper.DoInvokeMethod(type, method, args, usePortabilityResolver);
        }

        /// <summary>
        /// Calls a static method whose parameter types are named by argTypes.
        /// </summary>
        public static Object InvokeMethod(String library, String fullClassName, String method,
            Object[] args, String[] argTypes, bool usePortabilityResolver)
        {
            // argTypes holds type names as strings. Use the Type-based overload below when the
            // Type objects are already at hand.
            return Helper.DoInvokeMethod(library, fullClassName, method, args, argTypes,
                usePortabilityResolver);
        }

        public static Object InvokeMethod(Type type, String method, Object[] args, Type[] argTypes,
            bool usePortabilityResolver)
        {
            return Helper.DoInvokeMethod(type, method, args, argTypes, usePortabilityResolver);
        }

        /// <summary>
        /// Finds a type by library (assembly) name and full class name.
        /// </summary>
        public static Type GetType(String library, String fullClassName, bool usePortabilityResolver)
        {
            // Both names are forwarded as given, so the hook decides what happens when the library
            // or the class cannot be found.
            return Helper.DoGetType(library, fullClassName, usePortabilityResolver);
        }

        /// <summary>
        /// Creates an instance of a class found by library and class name with its parameterless
        /// constructor.
        /// </summary>
        public static Object CreateInstanceFromName(String library, String fullClassName,
            bool usePortabilityResolver)
        {
            return Helper.DoCreateInstanceFromName(library, fullClassName, usePortabilityResolver);
        }

        /// <summary>
        /// True when a value of c2 can be assigned to c1.
        /// </summary>
        public static bool AreAssignable(Type c1, Type c2)
        {
            // The argument order is kept, so swapping c1 and c2 asks the reverse question: whether
            // a c1 value can be assigned to c2.
            return Helper.DoAreAssignable(c1, c2);
        }

        public static Object CreateInstanceFromType(Type type)
        {
            // This is the parameterless form. The overload below also takes args together with
            // their argTypes.
            return Helper.DoCreateInstanceFromType(type);
        }

        public static Object CreateInstanceFromType(Type type, Object[] args, Type[] argTypes)
        {
            return Helper.DoCreateInstanceFromType(type, args, argTypes);
        }

        /// <summary>
        /// True when both objects have exactly the same runtime type.
        /// </summary>
        public static bool AreEqual(Object o1, Object o2)
        {
            return Helper.DoAreEqual(o1, o2);
        }

        /// <summary>
        /// The full name of assemblyName with the version, culture and key of typeToUse's assembly.
        /// </summary>
        public static string CreateAssemblyFullName(string assemblyName, Type typeToUse)
        {
            return Helper.DoCreateAssemblyFullName(assemblyName, typeToUse);
        }

        public static string GetTypeAssemblyQualifiedName(Type t)
        {
            return Helper.DoGetTypeAssemblyQualifiedName(t);
        }

        public static string GetFullName(Type c)
        {
            return Helper.DoGetFullName(c);
        }

        /// <summary>
        /// The full name of o's runtime type.
        /// </summary>
        public static String GetClassName(Object o)
        {
            // This goes through the helper's GetClassNameForObject hook, the only hook here
            // without the Do prefix.
            return Helper.GetClassNameForObject(o);
        }

        /// <summary>
        /// The instance members describe the one type this object wraps. The statics above never
        /// call them and reach the implementation only through the hooks.
        /// </summary>
        public abstract Object EncapsulatedClassType { get; set; }
        /// <summary>
        /// Both encapsulation properties have setters, so the wrapped value of an existing
        /// SpcfClass object can be replaced after creation.
        /// </summary>
        public abstract Type EncapsulatedType { get; set; }
        public abstract String FullName { get; }
        public abstract bool IsAssignableFrom(SpcfClass toCompare);
        public abstract Object CreateInstanceOfEncapsulatedClass(object[] args, Type[] paramTypes);
        public abstract SpcfField GetField(String name, bool includeNonPublic);
        public abstract SpcfField GetField(String name);
        public abstract SpcfField GetDeclaredField(String name);
        public abstract SpcfProperty GetProperty(String name);
        public abstract SpcfProperty GetDeclaredProperty(String name);
        /// <summary>
        /// GetMethod and GetDeclaredMethod come in overloads that differ only in includeNonPublic
        /// and usePortabilityResolver. None is defined in terms of another here, so an
        /// implementation must supply each one.
        /// </summary>
        public abstract SpcfMethod GetMethod(String name, Type[] parameterTypes, bool usePortabilityResolver);
        public abstract SpcfMethod GetDeclaredMethod(String name, Type[] parameterTypes, bool usePortabilityResolver);
        public abstract SpcfMethod GetDeclaredMethod(String name, Type[] parameterTypes);
        public abstract SpcfMethod GetMethod(String name, bool includeNonPublic, Type[] parameterTypes, bool usePortabilityResolver);
        public abstract SpcfMethod GetMethod(String name, bool includeNonPublic, Type[] parameterTypes);
        public abstract SpcfMethod GetMethod(String name, Type[] parameterTypes);
        public abstract bool IsAbstract();
        public abstract bool IsArray();
        public abstract bool IsEnum();
        public abstract bool IsInstance(object obj);
        public abstract bool IsInterface();
        public abstract bool IsFinal();
        public abstract bool IsPrimitive();
        public abstract bool IsPublic();
        public abstract bool IsSerializable();
        public abstract SpcfConstructor GetConstructor(Type[] parameterTypes);
        public abstract SpcfConstructor GetDeclaredConstructor(Type[] parameterTypes);
        public abstract SpcfConstructor[] Constructors { get; }
        public abstract SpcfConstructor[] DeclaredConstructors { get; }
        public abstract SpcfClass DeclaringClass { get; }
        public abstract SpcfField[] GetFields(bool includeNonPublic);
        public abstract SpcfField[] Fields { get; }
        public abstract SpcfField[] DeclaredFields { get; }
        public abstract SpcfProperty[] DeclaredProperties { get; }
        public abstract SpcfProperty[] Properties { get; }
        public abstract bool HasProperty(string name, bool includeNonPublic);
        public abstract bool HasAncestorPropertyWithPrivateAccessor(String name);
        public abstract SpcfProperty GetAncestorPropertyWithPrivateAccessor(String name);
        public abstract SpcfProperty[] AncestorPropertiesWithPrivateAccessor { get; }
        public abstract SpcfProperty GetProperty(string name, bool includeNonPublic);
        public abstract SpcfProperty[] GetProperties(bool includeNonPublic);
        public abstract SpcfClass[] Interfaces { get; }
        public abstract SpcfMethod[] GetMethods(bool includeNonPublic);
        public abstract SpcfMethod[] Methods { get; }
        public abstract SpcfMethod[] DeclaredMethods { get; }
        public abstract SpcfClass SuperClass { get; }
        public abstract String PackageName { get; }
        public abstract String SimpleName { get; }
        public abstract SpcfClass GetInterface(string name);
        public abstract bool IsGenericType();
        public abstract String[] TypeParameters { get; }
        /// <summary>
        /// Each subclass test comes in a Type and a SpcfClass form, and in a strict and a Same-or
        /// form, giving four separate abstract members.
        /// </summary>
        public abstract bool IsSubclassOf(Type c);
        public abstract bool IsSameOrSubclassOf(Type c);
        public abstract bool IsSubclassOf(SpcfClass c);
        public abstract bool IsSameOrSubclassOf(SpcfClass c);
        public abstract String PortableRepresentation();
        public abstract SpcfAnnotation[] Annotations { get; }
        public abstract SpcfAnnotation GetAnnotation(Type type);
        public abstract bool IsAnnotationPresent(Type type);
    }
}
