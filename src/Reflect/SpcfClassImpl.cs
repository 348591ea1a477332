using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Reflect;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Reflect 
{
   /// <summary>
   /// An implementation of SpcfClass for .NET.
   /// </summary>
   public class SpcfClassImpl : SpcfClass
   {
      #region Fields

      /// <summary>
      /// Null until a type is supplied through the Type constructor or either setter. Most members
      /// reject a null type through SpcfParamValidator; Equals, GetHashCode, ToString and the
      /// non-throwing property lookup treat it as "no type" instead.
      /// </summary>
      private Type mEncapsulatedType;
      private const string PortabilityLibrary = "Intuit.Spc.Foundations.Portability";
      /// <summary>
      /// A process-wide cache of loaded assemblies shared by every instance and keyed by the simple
      /// name with ".dll" stripped, so "Foo" and "Foo.dll" find the same entry. The map is filled
      /// by GetAssembly and never cleared.
      /// </summary>
      private static SpcfHashMap<string, Assembly> mAssemblyMap =
         SpcfFactory.Instance.CreateHashMap<string, Assembly>();
      #endregion

      #region Constructors

      /// <summary>
      /// An implementation call to create an empty portable class instance
      /// </summary>
      public SpcfClassImpl()
      {
      }

      /// <summary>
      /// Creates a portable class instance from a specific class.
      /// </summary>
      /// <param name="c">A specific class object.</param>
      public SpcfClassImpl(Type c)
      {
         mEncapsulatedType = c;
      }

      #endregion

      #region Equals

      /// <summary>
      /// Compares the portable class and an inputted class to determine if they are equal.
      /// </summary>
      /// <param name="obj">The object to compare to the portable class.</param>
      /// <returns>True if the object is a representation of the same class as this portable 
      /// class.</returns>
      public override bool Equals(Object obj)
      {
         // A wrapper with no type never equals anything, not even another empty wrapper.
         // GetHashCode returns 0 for that case.
         if (mEncapsulatedType == null)
         {
            return false;
         }

         if (obj == null)
         {
            return false;
         }

         // Equality is by the wrapped Type, so a wrapper equals both another wrapper around the
         // same Type and the bare Type itself.
         if (obj is SpcfClassImpl)
         {
            Type other = ((SpcfClassImpl)obj).ToSpecific();
            if (other == null)
            {
               return false;
            }
            return mEncapsulatedType.Equals(other);
         }

         if (obj is Type)
         {
            return mEncapsulatedType.Equals((Type)obj);
         }

         return false;
      }

      #endregion
      #region Protected Methods

      /// <summary>
      /// Retrieves the name of the Type of an inputted object.
      /// </summary>
      /// <param name="o">The object.</param>
      /// <returns>The name of the Type.</returns>
      protected override String GetClassNameForObject(Object o)
      {
         SpcfParamValidator.CheckIsNotNull(o, "o");
         // FullName of the runtime type is used, so a generic type includes its type arguments in
         // assembly-qualified form.
         return (o.GetType().FullName);
      }

      /// <summary>
      /// Executes a method.
      /// </summary>
      /// <param name="library">Name of the library to find the specified method in.</param>
      /// <param name="fullClassName">Name of the class.</param>
      /// <param name="method">The name of the specified method.</param>
      /// <param name="args">Array of arguments to be passed into the method.</param>
      /// <param name="usePortabilityResolver">True if the portability resolver should be used.
      /// </param>
      /// <returns>The return value of <paramref name="method"/>.</returns>
      protected override Object DoInvokeMethod(String library, String fullClassName, 
         String method, Object[] args, bool usePortabilityResolver)
      {
         // This passes a null type and resolveClass true, so the class is looked up from library
         // and fullClassName.
         return HandleInvokeMethod(null, library, fullClassName, method, args, null, false, true,
            usePortabilityResolver);
      }

      /// <summary>
      /// Executes a method.
      /// </summary>
      /// <param name="type">The class in which the specified method is being invoked from.
      /// </param>
      /// <param name="method">The name of the specified method.</param>
      /// <param name="args">Array of arguments to be passed into the method.</param>
      /// <param name="usePortabilityResolver">True if the portability resolver should be used.
      /// </param>
      /// <returns>The return value of <paramref name="method"/>.</returns>
      protected override Object DoInvokeMethod(Type type, String method, Object[] args,
         bool usePortabilityResolver)
      {
         // An empty library and class name are ignored, because resolveClass is false and the
         // given type is used.
         return HandleInvokeMethod(type, "", "", method, args, null, false, false,
            usePortabilityResolver);
      }

      /// <summary>
      /// Find the type object given a Portability library name.
      /// </summary>
      /// <param name="library">The library in which to find a class.</param>
      /// <param name="fullClassName">The full qualified name of the class to retrieve.</param>
      /// <param name="usePortabilityResolver">True if the Portability Resolver should be used to
      /// find the specified type.</param>
      /// <returns>The Type object.</returns>
      protected override Type DoGetType(String library, String fullClassName, 
         bool usePortabilityResolver)
      {
         SpcfParamValidator.CheckIsNotNull(library, "library");
         SpcfParamValidator.CheckIsNotNull(fullClassName, "full class name");

         string className = fullClassName;
         if (usePortabilityResolver)
         {
            className = SpcfPortabilityResolver.TranslateTypeFullName(fullClassName);
         }

         try
         {
            String libraryName = library;
            // The qualified name is built from the library name less its ".dll" suffix.
            if (libraryName.EndsWith(".dll") || libraryName.EndsWith(".Dll"))
            {
               libraryName = libraryName.Substring(0, libraryName.Length - 4);
            }

            // CreateQualifiedName gives "className, library". Type.GetType then loads the assembly
            // by that name and returns null if the type is missing. A missing assembly file raises
            // FileNotFoundException instead.
            String qualifiedName = Assembly.CreateQualifiedName(libraryName,
               className);
            Type aType = Type.GetType(qualifiedName);
            if (aType != null)
            {
               return aType;
            }
         }
         catch (System.IO.FileNotFoundException)
         {
            // When the assembly is not found by name, the GetAssembly fallback below is tried.
         }

         try
         {
            // if it is in a DLL?
            Assembly assembly = GetAssembly(library);
            // The second attempt goes through GetAssembly, which handles a ".dll" suffix, the
            // cache, and loading from the directory of the executing assembly.
            Type t = assembly.GetType(className);
            if (t == null)
            {
               throw new SpcfClassNotFoundException("cannot find " + className + " in " +
                  library);
            }

            return t;
         }
         catch (ArgumentException e)
         {
            throw new SpcfClassNotFoundException(library, className, e);
         }
         catch (System.IO.FileNotFoundException ffh)
         {
            throw new SpcfClassNotFoundException(library, className, ffh);
         }
         catch (SpcfArgumentOutOfRangeException o)
         {
            throw new SpcfClassNotFoundException(library, className, o);
         }
      }

      #endregion
      #region Public Static Methods

      /// <summary>
      /// Converts a library name into an Assembly.
      /// 
      /// Format of the library name may include or omit the .dll file name extension.
      /// </summary>
      public static Assembly GetAssembly(String library)
      {
         SpcfParamValidator.CheckIsNotNull(library, "library");

         // This is checked before suffix handling. A bare ".dll" passes here and is rejected below
         // once its suffix is removed.
         if (library == "")
         {
            throw new SpcfArgumentOutOfRangeException("library", "empty string");
         }

         string simpleName = library;
         string asmName = library;

         try
         {
            // Only the suffixes ".dll" and ".Dll" are recognised, since the check is
            // case-sensitive. "Foo.DLL" is treated as a simple name and becomes "Foo.DLL.dll".
            if (library.EndsWith(".dll") || library.EndsWith(".Dll"))
            {
               asmName = library;
               simpleName = library.Substring(0, library.Length - 4);
            }
            else
            {
               simpleName = library;
               asmName = library + ".dll";
            }
         }
         catch (ArgumentOutOfRangeException)
         {
            throw new SpcfArgumentOutOfRangeException("library", 
               "no valid file name after suffix removed");
         }

         // This catches a name that was only ".dll", which leaves an empty simple name. For
         // example, ".dll" has length 4, and Substring(0, 0) gives "".
         if (simpleName == null || simpleName.Length == 0)
         {
            throw new SpcfArgumentOutOfRangeException("library",
               "no valid file name after suffix removed");
         }

         // The cache is checked only after normalising, so every spelling of the same library hits
         // one entry.
         if (mAssemblyMap.ContainsKey(simpleName))
         {
            return mAssemblyMap.GetItem(simpleName);
         }

         Assembly asm;

         // first try simple name
         try
         {
            // Assembly.Load by display name either returns an assembly or throws. A failure here
            // goes on to the LoadFrom attempts below.
            asm = Assembly.Load(simpleName);
            if (asm != null)
            {
               mAssemblyMap.Add(simpleName, asm);
               return asm;
            }
         }
         catch (Exception)
         {
         }

         // then try loading from the file name
         try
         {
            asm = Assembly.LoadFrom(asmName);
            if (asm != null)
            {
               mAssemblyMap.Add(simpleName, asm);
               return asm;
            }
         }
         catch (Exception)
         {
            // goes on to the directory of the executing assembly
         }

         try
         {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // CodeBase is a URI, and LocalPath turns it into a file system path so that
            // GetDirectoryName can take the directory of this library.
            Uri uri = new Uri(executingAssembly.CodeBase);
            string dirName = System.IO.Path.GetDirectoryName(uri.LocalPath);
            string path = System.IO.Path.Combine(dirName, asmName);
            asm = Assembly.LoadFrom(path);
            if (asm != null)
            {
               mAssemblyMap.Add(simpleName, asm);
            }
            return asm;
         }
         catch (Exception e)
         {
            throw new SpcfClassNotFoundException(asmName, "", e);
         }
      }

      #endregion
      #region Public Methods

      /// <summary>
      /// Executes a method.
      /// </summary>
      /// <param name="library">The name of the library in which the method belongs to.</param>
      /// <param name="fullClassName">The name of the class in which the method belongs to.</param>
      /// <param name="method">The name of the specified method.</param>
      /// <param name="args">Array of arguments to be passed into the method.</param>
      /// <param name="argTypes">Array of the types of the arguments in <paramref name="args"/>
      /// </param>
      /// <param name="usePortabilityResolver">True if the portability resolver should be used.
      /// </param>
      /// <returns>The return value of <paramref name="method"/>.</returns>
      protected override Object DoInvokeMethod(String library, String fullClassName,
         String method, Object[] args, String[] argTypes, 
         bool usePortabilityResolver)
      {
         // A null element is rejected here, before name translation, so the caller gets an error
         // that names the array element.
         SpcfParamValidator.CheckIsNotNull(argTypes, "argument types");

         foreach (string argType in argTypes)
         {
            SpcfParamValidator.CheckIsNotNull(argType, "argTypes array element");
         }

         // ConvertTypes can leave null entries for names it cannot resolve. HandleInvokeMethod
         // then rejects them as null argTypes elements.
         Type[] types = ConvertTypes(argTypes, usePortabilityResolver);

         return HandleInvokeMethod(null, library, fullClassName, method, args, types, true, true,
            usePortabilityResolver);
      }

      /// <summary>
      /// Executes a method.
      /// </summary>
      /// <param name="type">The class that contains the specified method.</param>
      /// <param name="method">The name of the specified method.</param>
      /// <param name="args">Array of arguments to be passed into the method.</param>
      /// <param name="argTypes">Array of the type of arguments in <paramref name="args"/> for 
      /// method</param>
      /// <param name="usePortabilityResolver">True if the portability resolver should be used.
      /// </param>
      /// <returns>The return value of <paramref name="method"/>.</returns>
      protected override Object DoInvokeMethod(Type type, String method, Object[] args,
         Type[] argTypes, bool usePortabilityResolver)
      {
         return HandleInvokeMethod(type, "", "", method, args, argTypes, true, false,
            usePortabilityResolver);
      }

      /// <summary>
      /// Internal routine to create an instance from the model class name.
      /// </summary>
      /// <param name="library">Assembly or full path to library containing the model.
      /// Must be a valid Assembly to .dll (or file on Android) If library is null,
      /// ClassName is interpreted as a fully qualified .Net Assembly Class name.
      /// </param>
      /// <param name="fullClassName">The full class name.</param>
      /// <param name="usePortabilityResolver">True if the Portability Resolver should be used to
      /// find the specified type.</param>
      /// <returns>Object of Model class instance - or null.</returns>
      protected override Object DoCreateInstanceFromName(String library, String fullClassName, 
         bool usePortabilityResolver)
      {
         // DoGetType throws rather than returning null, so the fallback below is reached only for
         // a concrete type with no parameterless constructor. In practice GetDeclaredConstructor
         // throws first.
         Type aType = DoGetType(library, fullClassName, usePortabilityResolver);

         if (aType != null)
         {
            SpcfClass clazz = SpcfClass.CreateInstance(aType);
            // Abstract types and interfaces cannot be constructed, so they are rejected before any
            // constructor lookup.
            if (clazz.IsAbstract() || clazz.IsInterface())
            {
               throw new SpcfInstantiationException(new Exception());
            }

            // The lookup includes non-public constructors, so a private parameterless constructor
            // is used too.
            SpcfConstructor noParams = clazz.GetDeclaredConstructor(new Type[] { });
            if (noParams != null)
            {
               Object[] args = new object[] { };
               return noParams.Invoke(args);
            }
         }

         // old way, not typical.
         try
         {
            string className = fullClassName;
            if (usePortabilityResolver)
            {
               className = SpcfPortabilityResolver.TranslateTypeFullName(fullClassName);
            }
            Assembly assembly = GetAssembly(library);
            Type t = assembly.GetType(className);
            if (t == null)
            {
               throw new SpcfClassNotFoundException(className);
            }
            else if (t.IsAbstract || !t.IsClass)
            {
               // Value types and other non-class types are rejected here as well as abstract ones.
               throw new SpcfInstantiationException(new MissingMethodException());
            }
            // Assembly.CreateInstance uses only public parameterless constructors and returns null
            // if the name is not found.
            return assembly.CreateInstance(className);
         }
         catch (ArgumentNullException e)
         {
            throw new SpcfArgumentNullException(e);
         }
         catch (SpcfArgumentNullException e)
         {
            // This rethrow resets the stack trace of the validation error.
            throw e;
         }
         catch (MissingMethodException e)
         {
            throw new SpcfClassNoSuchMethodException(e);
         }
      }

      #endregion
      #region public Properties

      /// <summary>
      /// The class with which this portable class is associated.
      /// </summary>
      public override Object EncapsulatedClassType
      {
         get
         {
            return mEncapsulatedType;
         }
         set
         {
            try
            {
               // Only a Type is accepted. Assigning any other object raises InvalidCastException,
               // which is turned into SpcfClassCastException. Assigning null is allowed and clears
               // the type.
               mEncapsulatedType = (Type)value;
            }
            catch (InvalidCastException ee)
            {
               throw new SpcfClassCastException(ee);
            }
         }
      }


      /// <summary>
      /// The actual derived type which represents this SpcfClass.
      /// We always manage a live reference to it, rather than any portable representation.
      /// </summary>
      public override Type EncapsulatedType
      {
         get
         {
            return mEncapsulatedType;
         }
         set
         {
            mEncapsulatedType = value;
         }
      }

      /// <summary>
      /// The fully qualified name of this class.
      /// </summary>
      public override String FullName
      {
         get
         {
            SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
            return mEncapsulatedType.FullName;
         }
      }

      #endregion
      #region Methods

      /// <summary>
      /// Whether or not this class is (un-unconditionally) assignable from the same or subclass
      /// of the class represented by the specified class.
      /// </summary>
      public override bool IsAssignableFrom(SpcfClass toCompare)
      {
         if (mEncapsulatedType == null || toCompare == null)
         {
            return false;
         }
         // The cast throws InvalidCastException if toCompare is some other SpcfClass
         // implementation.
         SpcfClassImpl impl = (SpcfClassImpl)toCompare;
         Type that = (Type)impl.EncapsulatedClassType;
         // This is reached only when the other wrapper holds no type, and it throws rather than
         // returning false.
         SpcfParamValidator.CheckIsNotNull(that, "encapsulated type of" + toCompare);

         // This returns true when a value of the other type can be assigned to this type. For
         // example, object.IsAssignableFrom(string) is true.
         return mEncapsulatedType.IsAssignableFrom(that);
      }

      #endregion
      #region Protected Methods

      /// <summary>
      /// Calls the IsAssignableFrom of the second <paramref name="c2"/> class, passing the first
      /// Type
      /// </summary>
      /// <param name="c1">First Type.</param>
      /// <param name="c2">Second Type.</param>
      /// <returns></returns>
      protected override bool DoAreAssignable(Type c1, Type c2)
      {
         // A null type on either side gives false rather than throwing.
         if (c1 == null || c2 == null)
         {
            return false;
         }
         return c1.IsAssignableFrom(c2);
      }

      /// <summary>
      /// Internal routine to create an instance from a Type.
      /// </summary>
      /// <param name="type">The Type to instantiate.</param>
      /// <returns>Object of the Type of the instance instance - or null.</returns>
      protected override Object DoCreateInstanceFromType(Type type)
      {
         SpcfParamValidator.CheckIsNotNull(type, "type");

         SpcfClass clazz = new SpcfClassImpl(type);
         // Empty parameter types select the parameterless constructor, including a non-public one.
         return clazz.CreateInstanceOfEncapsulatedClass(new Object[] { }, new Type[0]);
      }

      /// <summary>
      /// Internal routine to create an instance from a Type.
      /// </summary>
      /// <param name="type">The Type to instantiate.</param>
      /// <param name="args">The arguments to pass to the constructor.</param>
      /// <param name="argTypes">The parameter types indicating which constructor to use.</param>
      /// <returns>Object of the Type instance - or null.</returns>
      protected override Object DoCreateInstanceFromType(Type type, Object[] args,
         Type[] argTypes)
      {
         SpcfParamValidator.CheckIsNotNull(type, "type");

         SpcfClass clazz = new SpcfClassImpl(type);
         return clazz.CreateInstanceOfEncapsulatedClass(args, argTypes);
      }

      #endregion
      #region Public Methods

      /// <summary>
      /// Create an instance of the encapsulated class.
      /// </summary>
      /// <param name="args">The arguments to pass to the constructor.</param>
      /// <param name="paramTypes">The parameter types indicating which constructor to use.</param>
      /// <returns>An object of the encapsulated class type.</returns>
      public override Object CreateInstanceOfEncapsulatedClass(object[] args, Type[] paramTypes)
      {
         SpcfParamValidator.CheckIsNotNull(paramTypes, "parameter types");

         // The abstract check comes first, and IsAbstract is also true for interfaces, so either
         // kind fails here before a constructor is looked up.
         if (IsAbstract() || IsInterface())
         {
            throw new SpcfInstantiationException(new Exception());
         }

         // This throws when there is no matching constructor rather than returning null, so the
         // Invoke call is never made on null.
         SpcfConstructor c = GetDeclaredConstructor(paramTypes);

         return c.Invoke(args);
      }

      /// <summary>
      /// AreEqual. Compares the internal runtime types of these objects, and respond
      /// with true if they are precisely the same. "Same" is defined as the same 
      /// Assembly, and same Type within that Assembly.
      /// </summary>
      /// <param name="o1">Object to compare.</param>
      /// <param name="o2">Object to compare.</param>
      /// <returns>True if the objects have the same class type.</returns>
      protected override bool DoAreEqual(Object o1, Object o2)
      {
         // Two nulls are not considered equal.
         if (o1 == null || o2 == null) return false;
         Type t = o1.GetType();
         Type t2 = o2.GetType();
         // Comparing runtime types is exact. A derived instance and a base instance are not equal.
         return t.Equals(t2);
      }

      /// <summary>
      /// Create an Assembly Name given an Assembly Name and a Type.
      /// </summary>
      /// <param name="assemblyName">Name of assembly.</param>
      /// <param name="typeToUse">Type from which to extract an assembly. This Type
      /// is part of the Assembly in question.</param>
      /// <returns>The qualified name of the Assembly containing the specified Type.</returns>
      protected override string DoCreateAssemblyFullName(string assemblyName,
         Type typeToUse)
      {
         // AssemblyName.FullName
         // The display name of the assembly, also called the "fully qualified name" of the
         // assembly. It includes, if present, the simple name, version, culture, and public key
         // token.

         AssemblyName an = Assembly.GetAssembly(typeToUse).GetName();
         // Only the simple name is replaced. Version, culture and public key token are kept from
         // the assembly that holds typeToUse.
         an.Name = assemblyName;

         return an.FullName;
      }

      /// <summary>
      /// Return the .Net Runtime "Assembly-Qualified Name" of the class being
      /// represented by the specified type.
      /// </summary>
      protected override string DoGetTypeAssemblyQualifiedName(Type t)
      {
         SpcfParamValidator.CheckIsNotNull(t, "input type");
         return t.AssemblyQualifiedName;
      }

      /// <summary>
      /// Return the runtime "full name" of the class being
      /// represented by the specified type.
      /// </summary>
      protected override string DoGetFullName(Type c)
      {
         SpcfParamValidator.CheckIsNotNull(c, "input type");
         return c.FullName;
      }

      /// <summary>
      /// Retrieves the field of the class of the specified name.
      /// </summary>
      /// <param name="name">The name of the field.</param>
      /// <param name="includeNonPublic">Indicates whether or not to use private and
      /// protected fields.</param>
      /// <returns>Array of SpcfField objects corresponding to the fields of the class.</returns>
      public override SpcfField GetField(String name, bool includeNonPublic)
      {
         return GetField(name, includeNonPublic, false);
      }

      #endregion

      /// <summary>
      /// Retrieves the public field of the class of the specified name.
      /// </summary>
      /// <param name="name">The name of the field to retrieve.</param>
      /// <returns>SpcfField object corresponding to the specified public field of the class.
      /// </returns>
      public override SpcfField GetField(String name)
      {
         return GetField(name, false, false);
      }

      /// <summary>
      /// Retrieves the declared (public, protected, package and private) field of the class of
      /// the specified name.
      /// </summary>
      /// <param name="name">The name of the field to retrieve.</param>
      /// <returns>SpcfField object corresponding to the specified declared field of the class.
      /// </returns>
      public override SpcfField GetDeclaredField(String name)
      {
         return GetField(name, false, true);
      }

      /// <summary>
      /// Retrieves a public property with the specified name.
      /// </summary>
      /// <param name="name">The name of the property.</param>
      /// <returns>SpcfProperty object corresponding to the specified public property.</returns>
      public override SpcfProperty GetProperty(String name)
      {
         return GetProperty(name, false, false, false, true);
      }

      /// <summary>
      /// Retrieves a declared property with the specified name.
      /// </summary>
      /// <param name="name">The name of the property.</param>
      /// <returns>SpcfProperty object corresponding to the specified declared property.</returns>
      public override SpcfProperty GetDeclaredProperty(String name)
      {
         return GetProperty(name, false, true, false, true);
      }

      /// <summary>
      /// Retrieves a method of specified name and parameter types.
      /// </summary>
      /// <param name="name">The name of the method.</param>
      /// <param name="parameterTypes">The parameter types indicating which method to use.
      /// </param>
      /// <param name="usePortabilityResolver">True if the Portability Resolver should be used to
      /// find the specified type.</param>
      /// <returns>SpcfMethod object corresponding to the specified public method.</returns>
      public override SpcfMethod GetMethod(String name, Type[] parameterTypes,
         bool usePortabilityResolver)
      {
         return GetMethod(name, false, false, parameterTypes, usePortabilityResolver);
      }

      /// <summary>
      /// Retrieves a declared method of specified name and parameter types.
      /// </summary>
      /// <param name="name">The name of the method.</param>
      /// <param name="parameterTypes">The parameter types indicating which method to use.
      /// </param>
      /// <param name="usePortabilityResolver">True if the Portability Resolver should be used to
      /// find the specified type.</param>
      /// <returns>SpcfMethod object corresponding to the specified declared method.</returns>
      public override SpcfMethod GetDeclaredMethod(String name, Type[] parameterTypes, 
         bool usePortabilityResolver)
      {
         return GetMethod(name, false, true, parameterTypes, usePortabilityResolver);
      }

      /// <summary>
      /// Retrieves a declared method of specified name and parameter types.
      /// </summary>
      /// <param name="name">The name of the method.</param>
      /// <param name="parameterTypes">The parameter types indicating which method to use.
      /// </param>
      /// <returns>SpcfMethod object corresponding to the specified declared method.</returns>
      public override SpcfMethod GetDeclaredMethod(String name, Type[] parameterTypes)
      {
         return GetMethod(name, false, true, parameterTypes, false);
      }

      /// <summary>
      /// Retrieves a method of specified name and parameter types.
      /// </summary>
      /// <param name="name">The name of the method.</param>
      /// <param name="includeNonPublic">Indicates whether or not to return non-public methods.
      /// </param>
      /// <param name="parameterTypes">The parameter types indicating which method to use.
      /// </param>
      /// <param name="usePortabilityResolver">True if the Portability Resolver should be used to
      /// find the specified type.</param>
      /// <returns>SpcfMethod object corresponding to the specified public method.</returns>
      public override SpcfMethod GetMethod(String name, bool includeNonPublic, 
                          Type[] parameterTypes, bool usePortabilityResolver)
      {
         return GetMethod(name, includeNonPublic, false, parameterTypes, usePortabilityResolver);
      }

      /// <summary>
      /// Retrieves a method of specified name and parameter types.
      /// </summary>
      /// <param name="name">The name of the method.</param>
      /// <param name="includeNonPublic">Indicates whether or not to return non-public methods.
      /// </param>
      /// <param name="parameterTypes">The parameter types indicating which method to use.
      /// </param>
      /// <returns>SpcfMethod object corresponding to the specified public method.</returns>
      public override SpcfMethod GetMethod(String name, bool includeNonPublic, 
                          Type[] parameterTypes)
      {
         return GetMethod(name, includeNonPublic, false, parameterTypes, false);
      }

      /// <summary>
      /// Retrieves a method of specified name and parameter types.
      /// </summary>
      /// <param name="name">The name of the method.</param>
      /// <param name="parameterTypes">The parameter types indicating which method to use.
      /// </param>
      /// <returns>SpcfMethod object corresponding to the specified public method.</returns>
      public override SpcfMethod GetMethod(String name, Type[] parameterTypes)
      {
         return GetMethod(name, false, false, parameterTypes, false);
      }

      #region Public Methods

      /// <summary>
      /// Determines whether or not the encapsulated class is abstract.
      /// </summary>
      /// <returns>True if the encapsulated class is abstract.</returns>
      public override bool IsAbstract()
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         return mEncapsulatedType.IsAbstract;
      }

      /// <summary>
      /// Determines whether or not the encapsulated class is an array.
      /// </summary>
      /// <returns>True if the encapsulated class is an array.</returns>
      public override bool IsArray()
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         return mEncapsulatedType.IsArray;
      }

      /// <summary>
      /// Determines whether or not the encapsulated class is an enumerated type.
      /// </summary>
      /// <returns>True if the encapsulated class is an enumerated type.</returns>
      public override bool IsEnum()
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         return mEncapsulatedType.IsEnum;
      }

      /// <summary>
      /// Determines whether or not this class is an instance of this class.
      /// </summary>
      /// <param name="obj">Object to test.</param>
      /// <returns>True if the object is an instance of this class.</returns>
      public override bool IsInstance(object obj)
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         return mEncapsulatedType.IsInstanceOfType(obj);
      }

      /// <summary>
      /// Determines whether or not the encapsulated class represents an interface.
      /// </summary>
      /// <returns>True if the encapsulated class represents an interface.</returns>
      public override bool IsInterface()
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         return mEncapsulatedType.IsInterface;
      }

      /// <summary>
      /// Determines whether or not the encapsulated class is final.
      /// </summary>
      /// <returns>True if the encapsulated class is final.</returns>
      public override bool IsFinal()
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         return mEncapsulatedType.IsSealed;
      }

      /// <summary>
      /// Determines whether or not the encapsulated class is a primitive.
      /// </summary>
      /// <returns></returns>
      public override bool IsPrimitive()
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         return mEncapsulatedType.IsPrimitive;
      }

      /// <summary>
      /// Determines whether or not the encapsulated class is public.
      /// </summary>
      /// <returns>True if the encapsulated class is public.</returns>
      public override bool IsPublic()
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         return mEncapsulatedType.IsPublic;
      }

      /// <summary>
      /// Determines whether or not the encapsulated class is serializable.
      /// </summary>
      /// <returns>True if the encapsulated class is serializeable.</returns>
      public override bool IsSerializable()
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         return mEncapsulatedType.IsSerializable;
      }



      /// <summary>
      /// Returns a string representation of the encapsulated class.
      /// </summary>
      /// <returns>VM debugging representation of the specific class.</returns>
      public override string ToString()
      {
         if (mEncapsulatedType == null) return "";
         return mEncapsulatedType.ToString();
      }



      /// <summary>
      /// Retrieves the constructor of the class with the specified parameter types.
      /// </summary>
      /// <param name="parameterTypes">The parameter types indicating which constructor to use.
      /// </param>
      /// <returns>SpcfConstructor object corresponding to the specified constructor.</returns>
      public override SpcfConstructor GetConstructor(Type[] parameterTypes)
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         SpcfParamValidator.CheckIsNotNull(parameterTypes, "constructor parameter types");

         foreach (Type c in parameterTypes)
         {
            SpcfParamValidator.CheckIsNotNull(c, "parameterTypes array element");
         }

         try
         {
            ConstructorInfo ci = null;

            ci = mEncapsulatedType.GetConstructor(parameterTypes);

            if (ci == null)
            {
               ConstructorInfo[] cArray = mEncapsulatedType.GetConstructors();
               // The loose match runs only when the exact lookup fails, over public constructors
               // only.
               ci = matchConstructorWithGenericParameters(cArray, parameterTypes);
            }

            if (ci == null)
            {
               throw new SpcfClassNoSuchMethodException("no such constructor");
            }

            return new SpcfConstructorImpl(ci);
         }
         catch (ArgumentException e)
         {
            throw new SpcfIllegalArgumentException(e);
         }
      }



      /// <summary>
      /// Retrieves the declared constructor of the class with the specified parameter types.
      /// </summary>
      /// <param name="parameterTypes">The parameter types indicating which constructor to use.
      /// </param>
      /// <returns>SpcfConstructor object corresponding to the specified declared constructor.
      /// </returns>
      public override SpcfConstructor GetDeclaredConstructor(Type[] parameterTypes)
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         SpcfParamValidator.CheckIsNotNull(parameterTypes, "constructor parameter types");

         foreach (Type c in parameterTypes)
         {
            SpcfParamValidator.CheckIsNotNull(c, "parameterTypes array element");
         }

         try
         {
            ConstructorInfo ci = null;

            // The binder is null, so the default binder picks an exact match or a
            // widening-compatible one.
            ci = mEncapsulatedType.GetConstructor(
                     BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                     null, parameterTypes, null);

            if (ci == null)
            {
               ConstructorInfo[] cArray = mEncapsulatedType
                  .GetConstructors(BindingFlags.Instance | BindingFlags.Public |
                  BindingFlags.NonPublic);
               // The loose match covers the same public and non-public instance constructors.
               ci = matchConstructorWithGenericParameters(cArray, parameterTypes);
            }

            if (ci == null)
            {
               throw new SpcfClassNoSuchMethodException("no such constructor");
            }

            return new SpcfConstructorImpl(ci);
         }
         catch (ArgumentException e)
         {
            throw new SpcfIllegalArgumentException(e);
         }
      }

      /// <summary>
      /// Retrieves all public constructors of the encapsulated class.
      /// </summary>
      /// <returns>Array of SpcfConstructor object corresponding to all the public constructors 
      /// of the encapsulated class.</returns>
      public override SpcfConstructor[] Constructors
      {
         get
         {
            SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");

            ConstructorInfo[] a = mEncapsulatedType.GetConstructors();
            SpcfConstructor[] ps = new SpcfConstructorImpl[a.Length];
            for (int i = 0; i < a.Length; i++)
            {
               ps[i] = new SpcfConstructorImpl(a[i]);
            }
            return ps;
         }
      }

      /// <summary>
      /// Retrieves all declared constructors of the encapsulated class.
      /// </summary>
      /// <returns>Array of SpcfConstructor object corresponding to all the declared constructors 
      /// of the encapsulated class.</returns>
      public override SpcfConstructor[] DeclaredConstructors
      {
         get
         {
            SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");

            // DeclaredOnly adds nothing here, because constructors are never inherited.
            ConstructorInfo[] a = mEncapsulatedType
               .GetConstructors(BindingFlags.DeclaredOnly | BindingFlags.Instance |
               BindingFlags.Public | BindingFlags.NonPublic);
            SpcfConstructor[] ps = new SpcfConstructorImpl[a.Length];
            for (int i = 0; i < a.Length; i++)
            {
               ps[i] = new SpcfConstructorImpl(a[i]);
            }
            return ps;
         }
      }

      /// <summary>
      /// Gets the class that declares the encapsulated class.
      /// </summary>
      public override SpcfClass DeclaringClass
      {
         get
         {
            SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");

            Type t = mEncapsulatedType.DeclaringType;
            // Top-level types have no declaring type, so null is returned instead of an empty
            // wrapper.
            if (t == null) return null;

            return new SpcfClassImpl(t);
         }
      }


      /// <summary>
      /// Retrieves the fields of the class.
      /// </summary>
      /// <param name="includeNonPublic">Indicates whether or not to include non-public fields.
      /// </param>
      /// <returns>Array of SpcfField objects corresponding to the fields of the class.</returns>
      public override SpcfField[] GetFields(bool includeNonPublic)
      {
         return GetFields(includeNonPublic, false);
      }

      #region Properties


      /// <summary>
      /// Retrieves the public fields of the encapsulated class.
      /// </summary>
      public override SpcfField[] Fields
      {
         get
         {
            return GetFields(false, false);
         }
      }

      /// <summary>
      /// Retrieves the declared (public, protected, package and private) fields of the
      /// encapsulated class.
      /// </summary>
      public override SpcfField[] DeclaredFields
      {
         get
         {
            return GetFields(false, true);
         }
      }

      /// <summary>
      /// Retrieves the declared (public, protected, package and private) properties of the
      /// encapsulated class.
      /// </summary>
      public override SpcfProperty[] DeclaredProperties
      {
         get
         {
            return GetProperties(false, true, false);
         }
      }

      /// <summary>
      /// Retrieves the public properties of the encapsulated class.
      /// </summary>
      public override SpcfProperty[] Properties
      {
         get
         {
            return GetProperties(false, false, false);
         }
      }
      #endregion

      #region Public Methods



      /// <summary>
      /// Determines whether or not a property of the specified name exists.
      /// </summary>
      /// <param name="name">The name of the property.</param>
      /// <param name="includeNonPublic">True of non-public properties should be included in
      /// the search.</param>
      /// <returns>True if a property of the specified name exists.</returns>
      public override bool HasProperty(string name, bool includeNonPublic)
      {
         return HasProperty(name, includeNonPublic, false);
      }


      /// <summary>
      /// Determines whether or not an ancestor of the encapsulated class has a private property of
      /// the specified name.
      /// </summary>
      /// <param name="name">The name of a private ancestor property.</param>
      /// <returns>True if an ancestor of the class has a property of the specified name.</returns>
      public override bool HasAncestorPropertyWithPrivateAccessor(String name)
      {
         return HasProperty(name, true, true);
      }

      /// <summary>
      /// Retrieves the private ancestor property of the encapsulated class of the specified name.
      /// </summary>
      /// <param name="name">The name of a private ancestor property.</param>
      /// <returns>The private ancestor property of the specified name.</returns>
      public override SpcfProperty GetAncestorPropertyWithPrivateAccessor(String name)
      {
         return GetProperty(name, true, false, true, true);
      }

      #region Properties

      /// <summary>
      /// Retrieves all private ancestor properties of the encapsulate class.
      /// </summary>
      public override SpcfProperty[] AncestorPropertiesWithPrivateAccessor
      {
         get
         {
            return GetPrivateAncestorProperties();
         }
      }
      #endregion

      #region Methods



      /// <summary>
      /// Retrieves the property of the specified name.
      /// </summary>
      /// <param name="name">The name of the property to get.</param>
      /// <param name="includeNonPublic">Indicates whether or not to use non-public properties.
      /// </param>
      /// <returns>SpcfProperty object corresponding to the specified property.</returns>
      public override SpcfProperty GetProperty(string name, bool includeNonPublic)
      {
         return GetProperty(name, includeNonPublic, false, false, true);
      }

      /// <summary>
      /// Retrieves the properties of the encapsulated class of specified name.
      /// </summary>
      /// <param name="includeNonPublic">Indicates whether or not to include non-public properties.
      /// </param>
      /// <returns>Array of SpcfProperty objects corresponding to all of the class' properties.
      /// </returns>
      public override SpcfProperty[] GetProperties(bool includeNonPublic)
      {
         return GetProperties(includeNonPublic, false, false);
      }
      #endregion
      #region Properties


      /// <summary>
      /// Enumerates all the interfaces that the encapsulated interface implements.
      /// </summary>
      public override SpcfClass[] Interfaces
      {
         get
         {
            SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");

            Type[] iArray = mEncapsulatedType.GetInterfaces();
            // GetInterfaces returns an empty array and not null when there are no interfaces, so
            // the null check never fires.
            if (iArray == null || iArray.Length == 0)
            {
               return new SpcfClass[] { };
            }

            SpcfClass[] newArray = new SpcfClassImpl[iArray.Length];
            for (int i = 0; i < newArray.Length; i++)
            {
               newArray[i] = new SpcfClassImpl(iArray[i]);
            }

            return newArray;
         }
      }

      #endregion

      #region Public Methods



      /// <summary>
      /// Returns a hashcode for the encapsulated class.
      /// </summary>
      /// <returns>Integer hashcode for the encapsulated class.</returns>
      public override int GetHashCode()
      {
         if (mEncapsulatedType == null) return 0;
         return mEncapsulatedType.GetHashCode();
      }



      /// <summary>
      /// Retrieves the methods of the encapsulated method.
      /// </summary>
      /// <param name="includeNonPublic">Indicates whether or not to include non-public methods.
      /// </param>
      /// <returns>The array of SpcfMethod objects corresponding to the methods of the specific
      /// object.</returns>
      public override SpcfMethod[] GetMethods(bool includeNonPublic)
      {
         return GetMethods(includeNonPublic, false);
      }

      #region Properties

      /// <summary>
      /// Retrieves the public methods of the encapsulated class.
      /// </summary>
      public override SpcfMethod[] Methods
      {
         get
         {

            return GetMethods(false, false);
         }
      }

      /// <summary>
      /// Retrieves the declared (public, protected, package and private) methods of the
      /// encapsulated class.
      /// </summary>
      public override SpcfMethod[] DeclaredMethods
      {
         get
         {
            return GetMethods(false, true);
         }
      }

      /// <summary>
      /// Enumerates the superclass of the encapsulated class.
      /// </summary>
      public override SpcfClass SuperClass
      {
         get
         {
            SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");

            Type t = mEncapsulatedType.BaseType;
            if (t == null)
            {
               return null;
            }

            return new SpcfClassImpl(t);
         }
      }

      /// <summary>
      /// Retrieves the namespace of the encapsulated class.
      /// </summary>
      public override String PackageName
      {
         get
         {
            SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");

            return mEncapsulatedType.Namespace;
         }
      }

      /// <summary>
      /// Retrieves the name of the encapsulated class.
      /// </summary>
      public override String SimpleName
      {
         get
         {
            SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
            return mEncapsulatedType.Name;
         }
      }
      #endregion
      #region Methods

      /// <summary>
      /// Retrieve an interface implemented by the encapsulated class.
      /// </summary>
      /// <param name="name">Name of interface.</param>
      /// <returns>An interface implemented by the encapsulated class of the specified name.
      /// </returns>
      public override SpcfClass GetInterface(string name)
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         SpcfParamValidator.CheckIsNotNull(name, "interface name");

         // Type.GetInterface returns null when nothing matches, and null is returned then, as
         // SuperClass does.
         Type t = mEncapsulatedType.GetInterface(name);
         return t == null ? null : new SpcfClassImpl(t);
      }
      #endregion

      /// <summary>
      /// Convert the portable type into it's real .NET Type.
      /// Portable code cannot call EncapsulatedType without an "ifdef" and
      /// Implementation-specific dependencies.
      /// </summary>
      public System.Type ToSpecific()
      {
         return mEncapsulatedType;
      }
      #endregion

      #region Methods



      /// <summary>
      /// Determines whether or not the encapsulated class is generic.
      /// </summary>
      /// <returns>True if the encapsulated class is generic.</returns>
      public override bool IsGenericType()
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         return mEncapsulatedType.IsGenericType;
      }
      #endregion
      #region Properties


      /// <summary>
      /// Retrieves an array of the type parameters of the encapsulated class.
      /// </summary>
      public override String[] TypeParameters
      {
         get
         {
            SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
            // For a non-generic type this is empty, giving an empty names array. Closed types give
            // argument types, and open types give parameter names.
            Type[] a = mEncapsulatedType.GetGenericArguments();
            string[] names = new string[a.Length];
            for (int i = 0; i < a.Length; i++)
            {
               names[i] = a[i].ToString();
            }
            return names;
         }
      }
      #endregion

      #region Methods



      /// <summary>
      /// Determines whether or not the encapsulated class is a subclass of a specified type.
      /// </summary>
      /// <param name="c">A Runtime type</param>
      /// <returns>True if the encapsulated class is a subclass of the specified class.</returns>
      public override bool IsSubclassOf(Type c)
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         SpcfParamValidator.CheckIsNotNull(c, "c");
         // Java IsInstance: "same as X.isAssignableFrom(Y)", where "the class object
         // represented by X is either an interface or the class Y."

         return mEncapsulatedType.IsSubclassOf(c);
      }


      /// <summary>
      /// Calls IsSubclassOf unless this object and the parameter c are the same class.
      /// </summary>
      /// <param name="c">A Runtime type.</param>
      public override bool IsSameOrSubclassOf(Type c)
      {
         // This overload receives a Type, which Equals compares against the wrapped type directly.
         return Equals(c) || IsSubclassOf(c);
      }


      /// <summary>
      /// Calls IsSubclassOf with the EncapsulatedType of the specified class.
      /// </summary>
      /// <param name="c">A class, which must contain a live runtime type object.</param>
      public override bool IsSubclassOf(SpcfClass c)
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         SpcfParamValidator.CheckIsNotNull(c, "c");
         // Java IsInstance: "same as X.isAssignableFrom(Y)", where "the class object
         // represented by X is either an interface or the class Y."

         return IsSubclassOf(c.EncapsulatedType);
      }


      /// <summary>
      /// Calls IsSameOrSubclassOf with the specified class' EncapsulatedType.
      /// </summary>
      /// <param name="c">A portable class, which must contain a live runtime type stored in its
      /// EncapsulatedType member.</param>
      public override bool IsSameOrSubclassOf(SpcfClass c)
      {
         // Equals accepts another SpcfClassImpl, so a wrapper around the same type counts as
         // "same".
         return Equals(c) || IsSubclassOf(c);
      }
      #endregion

      /// <summary>
      /// Retrieves the location of the assembly file used to load the class.
      /// </summary>
      public String LocateSource()
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");

         Type cl = EncapsulatedType;
         Assembly a = Assembly.GetAssembly(cl);
         if (a == null)
         {
            throw new SpcfIOException("Cannot find an assembly file that defines " + cl.Name
               + " class");
         }

         // Location is an empty string for an assembly loaded from bytes or created dynamically.
         return a.Location;
      }


      /// <summary>
      /// Create a portable text representation of this live portable class which
      /// can be stored in a file or transferred over a network.
      /// </summary>
      public override String PortableRepresentation()
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");

         Type cl = EncapsulatedType;
         Assembly a = Assembly.GetAssembly(cl);
         if (a == null)
         {
            throw new SpcfIOException("Cannot find an assembly file that defines " + cl.Name
               + " class");
         }


         AssemblyName an = a.GetName();
         // FullName is the display name with version, culture and public key token, not the simple
         // name.
         string simpleName = an.FullName;

         return "AssemblySimpleName=" + simpleName + ", FullClassName=" + FullName;

      }

      #endregion

      #region Protected Methods

      /// <summary>
      /// Returns a MethodInfo from an array of MethodInfo's only if the paramTypes match the
      /// name/class pairs of a MethodInfo's ParameterInfo array.
      /// </summary>
      protected MethodInfo matchMethodWithGenericParameters(
         MethodInfo[] mArray, Type[] parameterTypes, String name, String newName)
      {
         // The first method whose name and parameter list both match wins, so the result depends
         // on the order GetMethods returns the members.
         MethodInfo returnValue = null;

         foreach (MethodInfo m in mArray)
         {
            if (m.Name == name || m.Name == newName)
            {
               ParameterInfo[] pArray = m.GetParameters();

               // Parameter counts must match exactly, so a method with optional or params
               // parameters only matches when every parameter is given.
               if (parameterTypes.Length == pArray.Length)
               {
                  int i;
                  for (i = 0; i < pArray.Length; i++)
                  {
                     Type parameterType = pArray[i].ParameterType;
                     Type inType = parameterTypes[i];

                     // Quick and dirty test.
                     if (parameterType.Name != inType.Name)
                     {
                        break;
                     }
                     // Quick and dirty test -- not sure!
                     if (!parameterType.Assembly.Equals(inType.Assembly))
                     {
                        break;
                     }
                  }
                  // The loop runs to the end only when every parameter passed both checks. Any
                  // break leaves i short of the length, and the method is skipped.
                  if (i == pArray.Length)
                  {
                     returnValue = m;
                     break;
                  }
               } // end parameterTypes.length = pArray.length
            } // end Method name matches
         } // end foreach

         return returnValue;
      }

      /// <summary>
      /// Returns a ConstructorInfo from an array of ConstructorInfo's only if the parameters
      /// match the name/class pairs of a ConstructorInfo's ParameterInfo array
      /// </summary>
      protected ConstructorInfo matchConstructorWithGenericParameters(
         ConstructorInfo[] cArray, Type[] parameterTypes)
      {
         // This is the constructor counterpart of matchMethodWithGenericParameters, using the same
         // name-and-assembly test and the same first-match rule.
         ConstructorInfo returnValue = null;

         foreach (ConstructorInfo c in cArray)
         {
            ParameterInfo[] pArray = c.GetParameters();

            if (parameterTypes.Length == pArray.Length)
            {
               int i;
               for (i = 0; i < pArray.Length; i++)
               {
                  Type parameterType = pArray[i].ParameterType;
                  Type inType = parameterTypes[i];

                  // Quick and dirty test.
                  if (parameterType.Name != inType.Name)
                  {
                     break;
                  }
                  // Quick and dirty test -- not sure!
                  if (!parameterType.Assembly.Equals(inType.Assembly))
                  {
                     break;
                  }
               }
               if (i == pArray.Length)
               {
                  returnValue = c;
                  break;
               }
            } // end check n's, t's match
         } // end foreach

         return returnValue;
      }
      #endregion

      /// <summary>
      /// Retrieves all annotations declared on encapsulated class and its ancestors.
      /// </summary>
      public override SpcfAnnotation[] Annotations
      {
         get
         {
            SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
            // Passing true includes attributes inherited from base classes that are marked as
            // inheritable.
            object[] all = mEncapsulatedType.GetCustomAttributes(true);
            SpcfAnnotation[] result = new SpcfAnnotation[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
               result[i] = new SpcfAnnotationImpl((Attribute)all[i]);
            }

            return result;
         }
      }

      #region Public Methods

      /// <summary>
      /// Retrieves the annotation for the specified annotation type declared on this class,
      /// if such an annotation is either declared or inherited, otherwise null.
      /// </summary>
      /// <param name="type"> Annotation type to retrieve.</param>
      /// <returns>The annotation for this class</returns>
      public override SpcfAnnotation GetAnnotation(Type type)
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         SpcfParamValidator.CheckIsNotNull(type, "type");

         SpcfAnnotation[] annotations = Annotations;
         foreach (SpcfAnnotation a in annotations)
         {
            // The match is exact. An attribute derived from the requested type is not returned,
            // and with duplicates the first one wins.
            if (a.AnnotationType().Equals(type))
            {
               return a;
            }
         }

         return null;
      }

      /// <summary>
      /// Determines whether or not a specified annotation type is present for this class.
      /// </summary>
      /// <param name="type">Type</param>
      /// <returns>True if the specified annotation type is present</returns>
      public override bool IsAnnotationPresent(Type type)
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         SpcfParamValidator.CheckIsNotNull(type, "type");

         if (GetAnnotation(type) == null)
         {
            return false;
         }
         else
         {
            return true;
         }
      }
      #endregion

      #endregion
      #region Private Methods

      /// <summary>
      /// declaredOnly takes precedence and always includes non-public members, so the
      /// includeNonPublic argument is ignored whenever declaredOnly is true. The other two cases
      /// add FlattenHierarchy so public static members of base types are returned as well.
      /// </summary>
      private BindingFlags GetBindingFlags(bool includeNonPublic, bool declaredOnly)
      {
         BindingFlags b;

         if (declaredOnly)
         {
            b = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static |
               BindingFlags.Public | BindingFlags.NonPublic;
         }
         else if (includeNonPublic)
         {
            b = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
               BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
         }
         else
         {
            b = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
               BindingFlags.FlattenHierarchy;
         }

         return b;
      }



      private Type[] ConvertTypes(String[] argTypes, bool usePortabilityResolver)
      {
         Type[] types = null;

         if (argTypes == null)
         {
            types = new Type[0];
         }
         else
         {
            var numberOfTypes = argTypes.Length;
            types = new Type[numberOfTypes];
            for (var i = 0; i < numberOfTypes; i++)
            {
               string className;
               if (usePortabilityResolver)
               {
                  className = SpcfPortabilityResolver.TranslateTypeFullName(argTypes[i]);
               }
               else
               {
                  className = argTypes[i];
               }

               // Type.GetType without an assembly qualifier only searches the calling assembly and
               // mscorlib. Names from other assemblies need the fallback below or an
               // assembly-qualified name.
               Type aType = Type.GetType(className);

               //
               // Handle assembly differences
               // *.IAP.dll -- Intuit.Spc.Foundations.Portability on the portable side, and
               // Intuit.Spc.Foundations.Portability.dll on the implementation.
               //

               if (aType == null && className.IndexOf(PortabilityLibrary) == 0)
               {
                  var asm = GetAssembly("Intuit.Spc.Foundations.Portability.dll");
                  aType = asm.GetType(className);
               }

               // An unresolved name leaves a null element here. The null is not reported at this
               // point and only surfaces when the array is used later.
               types[i] = aType;
            }
         }

         return types;
      }

      /// <summary>
      /// Retrieves the properties of the encapsulated method, given which type of properties should be
      /// returned.
      /// </summary>
      /// <param name="includeNonPublic">Indicate whether or not to include non-public properties.</param>
      /// <param name="declaredOnly">True if only regular declared properties should be returned. False 
      /// if inherited and indirectly specified properties should be included.</param>
      /// <param name="onlyPrivateAncestor">True if all private ancestors of the encapsulated class should
      /// be retrieved.</param>
      protected SpcfProperty[] GetProperties(bool includeNonPublic, bool declaredOnly, 
                                             bool onlyPrivateAncestor)
      {
         // This path ignores includeNonPublic and declaredOnly completely.
         if (onlyPrivateAncestor) return GetPrivateAncestorProperties();

         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");

         BindingFlags b = GetBindingFlags(includeNonPublic, declaredOnly);

         var a = mEncapsulatedType.GetProperties(b);
         if (a == null || a.Length == 0)
         {
            return new SpcfProperty[] { };
         }

         SpcfProperty[] newArray = new SpcfPropertyImpl[a.Length];
         for (int i = 0; i < newArray.Length; i++)
         {
            newArray[i] = new SpcfPropertyImpl(a[i]);
         }

         return newArray;
      }

      /// <summary>
      /// Retrieves all private ancestor properties of the encapsulated method, and returns them in an 
      /// array.
      /// </summary>
      protected SpcfProperty[] GetPrivateAncestorProperties()
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");

         // Handle root node in hierarchy.
         if (SuperClass == null)
         {
            return new SpcfProperty[] {};
         }

         // Populate reference list for unmatched and uniqued items in method from root class
         SpcfProperty[] thisMethodsArray = DeclaredProperties;
         List<SpcfProperty> thisMethod = new List<SpcfProperty>();
         List<SpcfProperty> rootMethod = new List<SpcfProperty>();

         int l = 0;
         for (; l < thisMethodsArray.Length; l++)
         {
            thisMethod.Add(thisMethodsArray[l]);
         }

         // The flags include only NonPublic and not Public, so a property whose accessors are all
         // public is never seen in an ancestor. A property with a public getter and a private
         // setter is only found if the property itself is reported as non-public.
         BindingFlags b = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static |
            BindingFlags.NonPublic;

         // Start climbing the hierarchy to find private accessors inherited
         SpcfClass sc = SuperClass;
         while (sc != null)
         {
            var properties = sc.EncapsulatedType.GetProperties(b);
            foreach (var p in properties)
            {
               bool foundPrivateAccessor = false;
               var impObject = new SpcfPropertyImpl(p);
               var leaf = (SpcfProperty)impObject;
               var getMethod = impObject.GetGetMethod(true);
               var setMethod = impObject.GetSetMethod(true);

               if (getMethod != null)
               {
                  // The property qualifies when either accessor is private. The setter is checked
                  // only when the getter did not already qualify.
                  foundPrivateAccessor = getMethod.IsPrivate();
               }

               if (!foundPrivateAccessor && setMethod != null)
               {
                  foundPrivateAccessor = setMethod.IsPrivate();
               }

               if (foundPrivateAccessor)
               {
                  // A property is skipped if a property with the same name and type is declared on
                  // this class, or if it was already collected from a lower ancestor. The nearest
                  // ancestor's copy is the one kept.
                  if (!impObject.MatchesNameAndType(thisMethod))
                  {
                     if (!impObject.MatchesNameAndType(rootMethod))
                     {
                        // Root not known so add it to unique and matching root list
                        rootMethod.Add(leaf);
                     }
                  }
               }
            }

            // Climb up one level in hierarchy
            sc = sc.SuperClass;
         }

         // Process all properties retrieved by search and return a non-matching
         // member array containing only the private accessor properties found in any superclass
         SpcfProperty[] retval = new SpcfProperty[rootMethod.Count];
         int j = 0;
         foreach (SpcfProperty item in rootMethod)
         {
            SpcfProperty leaf = item;
            retval[j++] = leaf;
         }
         return retval;

      }



      protected bool HasProperty(string name, bool includeNonPublic, bool onlyPrivateAncestor)
      {
         try
         {
            SpcfProperty foundProperty = GetProperty(name, includeNonPublic, false,
               onlyPrivateAncestor, false);
            // Any exception from the lookup counts as "not present", so a null name or a missing
            // type also gives false here rather than throwing.
            return (foundProperty != null); 
         }
         catch (Exception)
         {
            return false;
         }
      }



      /// <summary>
      /// throwException chooses between two behaviours for a null type or name and for a missing
      /// property: throwing, or returning null.
      /// </summary>
      protected SpcfProperty GetProperty(string name, bool includeNonPublic, bool declaredOnly, 
                                         bool onlyPrivateAncestor, bool throwException)
      {
         if (throwException)
         {
            SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
            SpcfParamValidator.CheckIsNotNull(name, "property name");
         }
         else
         {
            if (mEncapsulatedType == null) return null;
            if (name == null) return null;
         }

         // NOTE: onlyPrivateAncestor can only look for ancestors with private accessors. Otherwise,
         // no point in using it.
         // All tests below for not onlyPrivateAncestor are only done if the property cannot be found
         // in the declaredOnly method declaration above and return value is null.
         if (onlyPrivateAncestor)
         {
            // onlyPrivateAncestor forces a declared-only lookup on this class so the first probe
            // shows whether the class itself declares the name.
            declaredOnly = true;
         }

         BindingFlags b = GetBindingFlags(includeNonPublic, declaredOnly);
         PropertyInfo a = mEncapsulatedType.GetProperty(name, b);

         // At this point, we know we do not have a hit if declaredOnly 
         // is false...since the request is for propertyInfo in the current
         // class declaration only.
         if (onlyPrivateAncestor)
         {
            // if hit, then declared not true
            if (a != null)
            {
               a = null;
            }
            else
            {
               // Handle root node in hierarchy.
               if (SuperClass == null)
               {
                  a = null;
               }
               else {
                  // Otherwise, climb the hierarchy to find the property
                  // and make sure that the property found has privateAccessors
                  b = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static |
                     BindingFlags.NonPublic;

                  SpcfClass sc = SuperClass;
                  while (sc != null)
                  {
                     // This assignment is reached at every level, so if no level qualifies, a ends
                     // as the last lookup's result. For the root type that result is null.
                     a = sc.EncapsulatedType.GetProperty(name, b);

                     // if found in this class level, is it a private accessor?
                     if (a != null)
                     {
                        var impObject = new SpcfPropertyImpl(a);
                        SpcfMethod getMethod = impObject.GetGetMethod(true);
                        SpcfMethod setMethod = impObject.GetSetMethod(true);

                        bool validResult = false;
                        if (getMethod != null)
                        {
                           validResult = getMethod.IsPrivate();
                        }

                        if (!validResult && setMethod != null)
                        {
                           validResult = setMethod.IsPrivate();
                        }

                        // Only the first level, walking upward, that has the name and a private
                        // accessor is used. A level where the name exists but has no private
                        // accessor is passed over and the climb continues.
                        if (validResult)
                        {
                           // We have matched our criterion, so we are done...no need to go further.
                           break;
                        }
                     } // end we found a match at current class level

                     // try again at next level up
                     sc = sc.SuperClass;
                  } // end while climbing the hierarchy
               } // end SpcfClass is aPropertyInfo
            } // end of propertyInfo.
         } // end if onlyPrivateAncestor

         // propertyInfo from "this" class or SpcfClass above has private
         // accessor...but we aren't sure if they have a method.
         if (a != null)
         {
            return new SpcfPropertyImpl(a);
         }
         else
         {
            if (throwException)
            {
               throw new SpcfClassNoSuchMethodException("No such property: " + name);
            }

            return null;
         }
      }



      protected SpcfField GetField(string name, bool includeNonPublic, bool declaredOnly)
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         SpcfParamValidator.CheckIsNotNull(name, "field name");

         BindingFlags b = GetBindingFlags(includeNonPublic, declaredOnly);
         FieldInfo a = mEncapsulatedType.GetField(name, b);
         if (a == null)
         {
            // The message joins "field" and the name with no space between them.
            throw new SpcfClassNoSuchFieldException("no such field" + name);
         }

         return new SpcfFieldImpl(a);
      }


      public SpcfField[] GetFields(bool includeNonPublic, bool declaredOnly)
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");

         BindingFlags b = GetBindingFlags(includeNonPublic, declaredOnly);

         FieldInfo[] a = mEncapsulatedType.GetFields(b);

         SpcfField[] ps = new SpcfField[a.Length];
         for (int i = 0; i < a.Length; i++)
         {
            ps[i] = new SpcfFieldImpl(a[i]);
         }

         return ps;
      }



      /// <summary>
      /// Lookups are tried in order: exact name, rewritten accessor name, then a loose parameter
      /// match. A change in order changes which overload wins.
      /// </summary>
      protected SpcfMethod GetMethod(string name, bool includeNonPublic, bool declaredOnly,
                                     Type[] parameterTypes, bool usePortabilityResolver)
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         SpcfParamValidator.CheckIsNotNull(name, "method name");
         SpcfParamValidator.CheckIsNotNull(parameterTypes, "parameter types");

         foreach (Type p in parameterTypes)
         {
            SpcfParamValidator.CheckIsNotNull(p, "parameterTypes array element");
         }

         string translatedMethodName = name;

         // Translation happens before the accessor rewrites, so those rewrites apply to the
         // translated name.
         if (usePortabilityResolver)
         {
            translatedMethodName = SpcfPortabilityResolver.TranslateMethodName(name);
         }

         BindingFlags b = GetBindingFlags(includeNonPublic, declaredOnly);

         try
         {
            MethodInfo mi = null;
            // The binder and modifiers arguments are null, so the default binder applies. A failed
            // lookup returns null, while an ambiguous one throws AmbiguousMatchException, which is
            // caught below.
            mi = mEncapsulatedType.GetMethod(translatedMethodName, b, null, parameterTypes, null);

            string newTranslatedMethodName = translatedMethodName;
            if (mi == null)
            {
               // Two rewrites are tried when the exact name misses. "Get_Name" becomes "get_Name",
               // the form the compiler gives property accessors. "GetName" or "getName" becomes
               // "get_Name". For example, "SetTotal" turns into "set_Total".
               if (translatedMethodName.StartsWith("Get_") || translatedMethodName.StartsWith("Set_"))
               {
                  // Lower case the preceding G or S
                  newTranslatedMethodName = (translatedMethodName.Substring(0, 1)).ToLower() +
                     translatedMethodName.Substring(1);
               }
               else if(translatedMethodName.StartsWith("Get") || translatedMethodName.StartsWith("Set") || 
                  translatedMethodName.StartsWith("get") || translatedMethodName.StartsWith("set"))
               {
                  // Lower case g s Prefix
                  newTranslatedMethodName = translatedMethodName.Substring(0, 3).ToLower() + "_" +
                     translatedMethodName.Substring(3);
               }

               mi = mEncapsulatedType.GetMethod(newTranslatedMethodName, b, null, parameterTypes, 
                  null);
            }

            // This is the last resort after both exact lookups fail. It lists the members that fit
            // the same binding flags and compares them by parameter type name and assembly, under
            // either the original or the rewritten name.
            if (mi == null)
            {
               MethodInfo[] mArray = mEncapsulatedType.GetMethods(b);
               mi = matchMethodWithGenericParameters(mArray, parameterTypes,
                  translatedMethodName, newTranslatedMethodName);
            }

            if (mi == null)
            {
               throw new SpcfClassNoSuchMethodException("no such method: " + translatedMethodName);
            }

            return new SpcfMethodImpl(mi);
         }
         catch (ArgumentException e)
         {
            // ArgumentException and AmbiguousMatchException are both reported as no such method,
            // so callers cannot tell a bad argument from an ambiguous overload.
            throw new SpcfClassNoSuchMethodException(e);
         }
         catch (System.Reflection.AmbiguousMatchException aa)
         {
            throw new SpcfClassNoSuchMethodException(aa);
         }
      }


      public SpcfMethod[] GetMethods(bool includeNonPublic, bool declaredOnly)
      {
         SpcfParamValidator.CheckIsNotNull(mEncapsulatedType, "encapsulated type");
         BindingFlags b = GetBindingFlags(includeNonPublic, declaredOnly);

         MethodInfo[] a = mEncapsulatedType.GetMethods(b);
         SpcfMethod[] ps = new SpcfMethod[a.Length];
         for (int i = 0; i < a.Length; i++)
         {
            ps[i] = new SpcfMethodImpl(a[i]);
         }

         return ps;
      }



      /// <summary>
      /// This is shared by all DoInvokeMethod overloads. resolveClass chooses between looking the
      /// type up by library and class name and using the given type. checkTypes chooses between the
      /// caller's argTypes and types inferred from args.
      /// </summary>
      private object HandleInvokeMethod(Type type,
         String library, String fullClassName, String method, Object[] args, Type[] argTypes,
         Boolean checkTypes, Boolean resolveClass, Boolean usePortabilityResolver)
      {
         Type type2 = type;
         if (resolveClass)
         {
            SpcfParamValidator.CheckIsNotNull(library, "library name");
            SpcfParamValidator.CheckIsNotNull(fullClassName, "full class name");

            if (fullClassName == "")
            {
               throw new SpcfClassNotFoundException("full class name should not be an " +
                  "empty string");
            }
         }
         else
         {
            SpcfParamValidator.CheckIsNotNull(type, "class");
         }

         if (checkTypes)
         {
            SpcfParamValidator.CheckIsNotNull(argTypes, "argTypes");

            foreach (Type c in argTypes)
            {
               SpcfParamValidator.CheckIsNotNull(c, "argTypes array element");
            }
         }

         if (args != null)
         {
            for (int i = 0; i < args.Length; i++)
            {
               // Every argument must be non-null because, without argTypes, each argument's
               // runtime type is used to pick the overload. Null arguments are rejected even when
               // argTypes are supplied.
               SpcfParamValidator.CheckIsNotNull(args[i], "arguments[" + i + "]");
            }
         }

         SpcfParamValidator.CheckIsNotNull(method, "method name");

         try
         {
            if (resolveClass)
            {
               type2 = DoGetType(library, fullClassName, usePortabilityResolver);
               if (type2 == null)
               {
                  throw new SpcfClassNotFoundException("cannot find type " + fullClassName +
                     " in " + library);
               }
            }

            string translatedMethodName = method;
            if (usePortabilityResolver)
            {
               translatedMethodName = SpcfPortabilityResolver.TranslateMethodName(method);
            }

            Type[] types = null;
            if (checkTypes)
            {
               types = argTypes;
            }
            else if (args != null)
            {
               var aLen = args.Length;
               types = new Type[aLen];
               for (var j = 0; j < aLen; j++)
               {
                  // Runtime types are exact. A derived argument only matches a parameter of its
                  // base type through the default binder's widening, and a boxed int still matches
                  // an int parameter.
                  types[j] = args[j].GetType();
               }
            }
            else
            {
               types = new Type[] { };
            }

            SpcfClass clazz = new SpcfClassImpl(type2);

            // Non-public methods are always searched, and the resolver is not applied again here
            // because the name was already translated.
            var m = clazz.GetMethod(translatedMethodName, true, types);

            if (m != null)
            {
               // The target is null, so only static methods can be called this way. An instance
               // method found here would fail when invoked.
               return m.Invoke(null, args);
            }
            else
            {
               throw new SpcfClassNoSuchMethodException("Method not found");
            }
         }
         catch (SpcfClassNoSuchMethodException e)
         {
            // This rethrow resets the stack trace. Every other exception passes through unchanged.
            throw e;
         }
      }

      #endregion
   }
}
