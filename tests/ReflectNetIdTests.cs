/*
 * Exercises the reflection, URL and unique-id wrappers against a small set of fixture types
 * declared here. MarkerAttribute, IShape, BaseShape and Square give known shapes to inspect: an
 * inheritable attribute, one interface, a base class with a private property, overloads, a static
 * method, a read-only property and a private field. ClassTests reach them through factory-made
 * SpcfClass instances and through SpcfClass's static name-based entry points, checking member
 * counts, case-insensitive lookups, and the exception raised for each missing type or member.
 * UrlTests and UniqueIdTests cover parsing, printing, equality and the rejection of malformed
 * input.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Net;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.PortabilitySpecific.Reflect;
using Xunit;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Tests
{
    /// <summary>
    /// Inherited = true lets the marker carry over to subclasses of a marked class; here Square
    /// carries it directly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class MarkerAttribute : Attribute
    {
    }

    public interface IShape
    {
        double Area();
    }

    public abstract class BaseShape
    {
        /// <summary>
        /// A public getter with a private setter. It is counted among Square's public properties,
        /// and HasProperty("Label", false) finds it through inheritance.
        /// </summary>
        public string Label { get; private set; } = "base";

        /// <summary>
        /// The private property that GetAncestorPropertyWithPrivateAccessor reaches from Square;
        /// invoked on a Square, its getter returns "hidden".
        /// </summary>
        private string Code { get; set; } = "hidden";
    }

    /// <summary>
    /// Being sealed, public and Serializable is what makes IsFinal, IsPublic and IsSerializable
    /// true in DescribesAClass.
    /// </summary>
    [Marker]
    [Serializable]
    public sealed class Square : BaseShape, IShape
    {
        /// <summary>
        /// The only public field, so Fields lists just "Side"; mHidden shows up only when
        /// non-public access is requested.
        /// </summary>
        public double Side;
        private int mHidden = 3;

        /// <summary>
        /// The parameterless constructor serves CreateInstanceFromType(typeof(Square)) and
        /// GetDeclaredConstructor(new Type[0]); with the double overload it makes the constructor
        /// count of two.
        /// </summary>
        public Square()
        {
        }

        public Square(double side)
        {
            Side = side;
        }

        /// <summary>
        /// There is no setter, so GetSetMethod returns null; the getter is also found under the
        /// name "getName".
        /// </summary>
        public string Name
        {
            get { return "square"; }
        }

        public double Area()
        {
            return Side * Side;
        }

        /// <summary>
        /// The two Scale overloads differ only in parameter type, so a lookup must pass the
        /// parameter types to get one of them.
        /// </summary>
        public double Scale(double factor)
        {
            return Side * factor;
        }

        public string Scale(string suffix)
        {
            // A double plus a string concatenates: Side 2 with "cm" gives "2cm".
            return Side + suffix;
        }

        /// <summary>
        /// A static method, so the name-based InvokeMethod calls can run it with no target
        /// instance.
        /// </summary>
        public static int Twice(int n)
        {
            return 2 * n;
        }

        /// <summary>
        /// Exposes the private field so a test can see the value that reflection wrote into it.
        /// </summary>
        public int Hidden()
        {
            return mHidden;
        }
    }

    public class ClassTests
    {
        /// <summary>
        /// Serves both as the namespace expected from PackageName and as the assembly simple name
        /// given to the static lookups.
        /// </summary>
        private const string Library = "Intuit.Spc.Foundations.PortabilitySpecific.Tests";
        private const string SquareName = "Intuit.Spc.Foundations.PortabilitySpecific.Tests.Square";

        [Fact]
        public void DescribesAClass()
        {
            SpcfClass square = Spcf.Factory.CreateClass(typeof(Square));
            Assert.Equal(SquareName, square.FullName);
            Assert.Equal("Square", square.SimpleName);
            Assert.Equal(Library, square.PackageName);
            // IsFinal follows from sealed; SimpleName drops the namespace that FullName includes.
            Assert.True(square.IsPublic() && square.IsFinal() && square.IsSerializable());
            Assert.False(square.IsAbstract() || square.IsInterface() || square.IsArray() || square.IsEnum() || square.IsPrimitive() || square.IsGenericType());
            Assert.True(Spcf.Factory.CreateClass(typeof(IShape)).IsInterface());
            Assert.True(Spcf.Factory.CreateClass(typeof(int)).IsPrimitive());
            Assert.True(square.IsInstance(new Square()));
            Assert.Equal(typeof(BaseShape), square.SuperClass.EncapsulatedType);
            // Interfaces lists only what Square implements: just IShape.
            Assert.Equal(typeof(IShape), Assert.Single(square.Interfaces).EncapsulatedType);
            // GetInterface looks an interface up by simple name and returns null when the class
            // does not implement it.
            Assert.Equal(typeof(IShape), square.GetInterface("IShape").EncapsulatedType);
            Assert.Null(square.GetInterface("IDisposable"));
            SpcfClass shape = Spcf.Factory.CreateClass(typeof(BaseShape));
            Assert.True(square.IsSubclassOf(shape));
            Assert.True(square.IsSameOrSubclassOf(typeof(Square)));
            Assert.True(shape.IsAssignableFrom(square));
            Assert.False(square.IsAssignableFrom(shape));
            // Equality and hash code follow the wrapped type, not the instance. Two Squares with
            // different sides give equal SpcfClass objects, while BaseShape gives an unequal one.
            Assert.Equal(square, Spcf.Factory.CreateClassFromInstance(new Square(2)));
            Assert.Equal(square.GetHashCode(), Spcf.Factory.CreateClassFromInstance(new Square()).GetHashCode());
            Assert.NotEqual(square, shape);
            // The portable form opens with the assembly simple name and version and ends with the
            // full class name.
            Assert.StartsWith("AssemblySimpleName=" + Library + ", Version=", square.PortableRepresentation());
            Assert.EndsWith("FullClassName=" + SquareName, square.PortableRepresentation());
            // Annotations are the class's attributes; GetAnnotation returns the one matching the
            // given attribute type.
            Assert.Equal(typeof(MarkerAttribute), square.GetAnnotation(typeof(MarkerAttribute)).AnnotationType());
            Assert.Contains(square.Annotations, a => a.AnnotationType() == typeof(MarkerAttribute));
            Assert.True(square.IsAnnotationPresent(typeof(MarkerAttribute)));
            Assert.False(square.IsAnnotationPresent(typeof(ObsoleteAttribute)));

            // A class with no type set yet throws on FullName; once a Type is assigned it equals
            // the factory-made wrapper.
            SpcfClass empty = Spcf.Factory.CreateClass();
            Assert.Throws<SpcfArgumentNullException>(() => empty.FullName);
            empty.EncapsulatedClassType = typeof(Square);
            Assert.Equal(square, empty);
            // The setter accepts an object, and anything that is not a Type raises
            // SpcfClassCastException.
            Assert.Throws<SpcfClassCastException>(() => empty.EncapsulatedClassType = "Square");
        }

        [Fact]
        public void ReachesConstructorsMethodsFieldsAndProperties()
        {
            SpcfClass square = Spcf.Factory.CreateClass(typeof(Square));
            Square two = (Square)square.GetConstructor(new[] { typeof(double) }).Invoke(new object[] { 2.0 });
            Assert.Equal(2.0, two.Side);
            Assert.Equal(4.0, square.GetMethod("Area", new Type[0]).Invoke(two, new object[0]));
            // The third argument ignores case, so "scale" with a double parameter resolves to
            // Scale(double): 2 × 3 = 6.
            Assert.Equal(6.0, square.GetMethod("scale", new[] { typeof(double) }, true).Invoke(two, new object[] { 3.0 }));
            Assert.Equal("2cm", square.GetMethod("Scale", new[] { typeof(string) }).Invoke(two, new object[] { "cm" }));
            // The Java-style name "getName" resolves to the getter of the Name property.
            Assert.Equal("square", square.GetMethod("getName", new Type[0]).Invoke(two, new object[0]));
            Assert.Throws<SpcfClassNoSuchMethodException>(() => square.GetMethod("Missing", new Type[0]));
            Assert.Throws<SpcfClassNoSuchMethodException>(() => square.GetConstructor(new[] { typeof(string) }));

            SpcfField side = square.GetField("Side");
            side.SetValue(two, 5.0);
            Assert.Equal(5.0, side.GetValue(two));
            // The extra true is needed to reach the private field; writing 9 is then visible
            // through Hidden().
            SpcfField hidden = square.GetField("mHidden", true);
            hidden.SetValue(two, 9);
            Assert.Equal(9, two.Hidden());
            // Setting a double field to a string raises SpcfIllegalArgumentException.
            Assert.Throws<SpcfIllegalArgumentException>(() => side.SetValue(two, "text"));

            // GetGetMethod(false) returns only a public getter; Name has one.
            Assert.Equal("square", square.GetProperty("Name").GetGetMethod(false).Invoke(two, null));
            Assert.Null(square.GetProperty("Name").GetSetMethod(true));
            SpcfProperty code = square.GetAncestorPropertyWithPrivateAccessor("Code");
            Assert.True(code.GetGetMethod(true).IsPrivate());
            Assert.Equal("hidden", code.GetGetMethod(true).Invoke(two, null));
            Assert.True(square.HasAncestorPropertyWithPrivateAccessor("Code"));
            // Code is the only property counted as an ancestor property with a private accessor.
            Assert.Single(square.AncestorPropertiesWithPrivateAccessor);
            Assert.False(square.HasProperty("Nope", true));
        }

        [Fact]
        public void ListsMembers()
        {
            SpcfClass square = Spcf.Factory.CreateClass(typeof(Square));
            // Both constructors are public, so the public list and the declared list each have
            // two.
            Assert.Equal(2, square.Constructors.Length);
            Assert.Equal(2, square.DeclaredConstructors.Length);
            Assert.IsType<Square>(square.GetDeclaredConstructor(new Type[0]).Invoke(new object[0]));
            Assert.Equal(4.0, ((Square)square.CreateInstanceOfEncapsulatedClass(new object[] { 4.0 }, new[] { typeof(double) })).Side);
            Assert.Equal(new[] { "Side" }, Array.ConvertAll(square.Fields, f => ((Reflect.SpcfFieldImpl)f).ToSpecific().Name));
            // Non-public access adds mHidden to Side, giving 2.
            Assert.Equal(2, square.GetFields(true).Length);
            Assert.Equal(2, square.DeclaredFields.Length);
            Assert.NotNull(square.GetDeclaredField("mHidden"));
            // The public properties are Name plus the inherited Label; DeclaredProperties holds
            // only Name.
            Assert.Equal(2, square.Properties.Length);
            Assert.Single(square.DeclaredProperties);
            Assert.Equal(2, square.GetProperties(true).Length);
            Assert.NotNull(square.GetDeclaredProperty("Name"));
            Assert.NotNull(square.GetProperty("Name", false));
            Assert.True(square.HasProperty("Label", false));
            // Methods includes the static Twice. GetMethods(true) also reaches the inherited
            // protected MemberwiseClone, while DeclaredMethods leaves out inherited ones such as
            // ToString.
            Assert.Contains(square.Methods, m => ((Reflect.SpcfMethodImpl)m).ToSpecific().Name == "Twice");
            Assert.Contains(square.GetMethods(true), m => ((Reflect.SpcfMethodImpl)m).ToSpecific().Name == "MemberwiseClone");
            Assert.DoesNotContain(square.DeclaredMethods, m => ((Reflect.SpcfMethodImpl)m).ToSpecific().Name == "ToString");
            Assert.NotNull(square.GetDeclaredMethod("Area", new Type[0]));
            Assert.NotNull(square.GetDeclaredMethod("area", new Type[0], true));
            // The true before the types asks for non-public methods, and a trailing true adds
            // case-insensitive matching.
            Assert.NotNull(square.GetMethod("MemberwiseClone", true, new Type[0]));
            Assert.NotNull(square.GetMethod("memberwiseClone", true, new Type[0], true));
            // A top-level class has no declaring class; the nested one reports ClassTests.
            Assert.Null(square.DeclaringClass);
            Assert.Equal(typeof(ClassTests), Spcf.Factory.CreateClass(typeof(Nested)).DeclaringClass.EncapsulatedType);
            // TypeParameters holds the full names of the generic arguments.
            Assert.Equal(new[] { "System.String" }, Spcf.Factory.CreateClass(typeof(System.Collections.Generic.List<string>)).TypeParameters);
            Assert.True(square.IsSubclassOf(typeof(BaseShape)));
            Assert.True(square.IsSameOrSubclassOf(square));
            Assert.Equal(SquareName, square.ToString());
        }

        private class Nested
        {
        }

        [Fact]
        public void StaticEntryPointsFindTypesByName()
        {
            Assert.Equal(typeof(Square), SpcfClass.GetType(Library, SquareName, false));
            // With the ignore-case flag set, a namespace written in other casing still resolves to
            // Square.
            Assert.Equal(typeof(Square), SpcfClass.GetType(Library, "intuit.spc.foundations.portabilitySpecific.tests.Square", true));
            // Looking an assembly up by its file location returns the assembly already loaded, not
            // a second copy.
            Assert.Same(typeof(Square).Assembly, SpcfClassImpl.GetAssembly(typeof(Square).Assembly.Location));
            Assert.IsType<Square>(SpcfClass.CreateInstanceFromName(Library, SquareName, false));
            // Name-based invocation of the static Twice: 7 gives 14. The first call finds it
            // ignoring case, and the second picks the overload by parameter type names.
            Assert.Equal(14, SpcfClass.InvokeMethod(Library, SquareName, "twice", new object[] { 7 }, true));
            Assert.Equal(14, SpcfClass.InvokeMethod(Library, SquareName, "Twice", new object[] { 7 }, new[] { "System.Int32" }, false));
            Assert.Equal(6, SpcfClass.InvokeMethod(typeof(Square), "Twice", new object[] { 3 }, false));
            Assert.Equal(6, SpcfClass.InvokeMethod(typeof(Square), "Twice", new object[] { 3 }, new[] { typeof(int) }, false));
            Square three = (Square)SpcfClass.CreateInstanceFromType(typeof(Square), new object[] { 3.0 }, new[] { typeof(double) });
            Assert.Equal(3.0, three.Side);
            Assert.IsType<Square>(SpcfClass.CreateInstanceFromType(typeof(Square)));
            Assert.True(SpcfClass.AreAssignable(typeof(IShape), typeof(Square)));
            // AreEqual compares runtime types, not values: Squares with sides 3 and 0 are equal,
            // while a string is not.
            Assert.True(SpcfClass.AreEqual(three, new Square()));
            Assert.False(SpcfClass.AreEqual(three, "x"));
            Assert.Equal(SquareName, SpcfClass.GetFullName(typeof(Square)));
            Assert.Equal(typeof(Square).AssemblyQualifiedName, SpcfClass.GetTypeAssemblyQualifiedName(typeof(Square)));
            // Builds an assembly full name with the given simple name followed by a version.
            Assert.StartsWith("Other, Version=", SpcfClass.CreateAssemblyFullName("Other", typeof(Square)));

            // An unknown type, or an unknown assembly, both raise SpcfClassNotFoundException.
            Assert.Throws<SpcfClassNotFoundException>(() => SpcfClass.GetType(Library, "No.Such.Type", false));
            Assert.Throws<SpcfClassNotFoundException>(() => SpcfClass.GetType("No.Such.Library", SquareName, false));
            Assert.Throws<SpcfClassNoSuchMethodException>(() => SpcfClass.InvokeMethod(Library, SquareName, "Missing", new object[0], false));
            // An abstract class cannot be instantiated, which raises SpcfInstantiationException.
            Assert.Throws<SpcfInstantiationException>(() => SpcfClass.CreateInstanceFromType(typeof(BaseShape)));
        }

        [Fact]
        public void GetClassNameGivesTheRuntimeTypesFullName()
        {
            Assert.Equal("System.String", SpcfClass.GetClassName("abc"));
            Assert.Equal(typeof(System.Collections.Generic.List<int>).FullName, SpcfClass.GetClassName(new System.Collections.Generic.List<int>()));
            Assert.Throws<SpcfArgumentNullException>(() => SpcfClass.GetClassName(null));
        }

        [Fact]
        public void ResolverTranslatesPortableNames()
        {
            SpcfPortabilityResolver resolver = Spcf.Factory.CreatePortabilityResolver();
            Assert.NotNull(resolver);
            // Method names have their first letter raised, and names already in that form pass
            // unchanged.
            Assert.Equal("ToString", SpcfPortabilityResolver.TranslateMethodName("toString"));
            Assert.Equal("ToString", SpcfPortabilityResolver.TranslateMethodName("ToString"));
            // Lower-case namespace segments are mapped to their .NET casing, while a name already
            // in .NET form is returned unchanged.
            Assert.Equal("Intuit.Spc.Foundations.Portability.Collections.SpcfArrayList",
                SpcfPortabilityResolver.TranslateTypeFullName("intuit.spc.foundations.portability.collections.SpcfArrayList"));
            Assert.Equal("System.String", SpcfPortabilityResolver.TranslateTypeFullName("System.String"));
        }
    }

    public class UrlTests
    {
        [Fact]
        public void UrlParts()
        {
            // Path, File and Query come back percent-decoded. File is the path plus "?" and the
            // query, and Authority is host and port without the user info.
            SpcfURL url = Spcf.Factory.CreateURL("http://user@example.com:8080/dir/a%20b.txt?q=x%20y#part");
            Assert.Equal("http", url.Protocol);
            Assert.Equal("example.com", url.Host);
            Assert.Equal(8080, url.Port);
            // DefaultPort comes from the protocol: 80 for http, even with 8080 given explicitly.
            Assert.Equal(80, url.DefaultPort);
            Assert.Equal("/dir/a b.txt", url.Path);
            Assert.Equal("/dir/a b.txt?q=x y", url.File);
            Assert.Equal("q=x y", url.Query);
            Assert.Equal("part", url.Ref);
            Assert.Equal("user", url.UserInfo);
            Assert.Equal("example.com:8080", url.Authority);

            SpcfURL plain = Spcf.Factory.CreateURL("https", "example.org", "/index.html");
            // Without an explicit port, Port is -1, while DefaultPort for https is 443; the query,
            // fragment and user info are null.
            Assert.Equal(-1, plain.Port);
            Assert.Equal(443, plain.DefaultPort);
            Assert.Equal("https://example.org/index.html", plain.ToString());
            Assert.Null(plain.Query);
            Assert.Null(plain.Ref);
            Assert.Null(plain.UserInfo);
            Assert.Equal(2121, Spcf.Factory.CreateURL("ftp", "files.example.org", 2121, "/pub").Port);
        }

        [Fact]
        public void MalformedUrlsAreRefused()
        {
            // Rejected cases: a scheme alone, a host containing a space with a port above 65535,
            // mailto, gopher, and a blank host.
            Assert.Throws<SpcfMalformedURLException>(() => Spcf.Factory.CreateURL("http"));
            Assert.Throws<SpcfMalformedURLException>(() => Spcf.Factory.CreateURL("http://exa mple.com:99999/"));
            Assert.Throws<SpcfMalformedURLException>(() => Spcf.Factory.CreateURL("mailto:someone@example.com"));
            Assert.Throws<SpcfMalformedURLException>(() => Spcf.Factory.CreateURL("gopher", "example.org", "/"));
            Assert.Throws<SpcfMalformedURLException>(() => Spcf.Factory.CreateURL("http", " ", "/"));
        }

        [Fact]
        public void EncoderAndDecoderRoundTrip()
        {
            Assert.NotNull(Spcf.Factory.CreateURLEncoder());
            Assert.NotNull(Spcf.Factory.CreateURLDecoder());
            string encoded = SpcfURLEncoder.Encode("a b&c=d/é");
            // Form-style encoding: a space becomes '+', '&', '=' and '/' are percent-encoded, and
            // é becomes its two UTF-8 bytes, %C3%A9.
            Assert.Equal("a+b%26c%3Dd%2F%C3%A9", encoded);
            Assert.Equal("a b&c=d/é", SpcfURLDecoder.Decode(encoded));
            // Both directions map null to null rather than throwing.
            Assert.Null(SpcfURLEncoder.Encode(null));
            Assert.Null(SpcfURLDecoder.Decode(null));
        }
    }

    public class UniqueIdTests
    {
        [Fact]
        public void IdsParsePrintAndCompare()
        {
            // Passing true yields a new random id each time; false, or no argument, yields the
            // all-zero id.
            SpcfUniqueId a = Spcf.Factory.CreateUniqueId(true);
            SpcfUniqueId b = Spcf.Factory.CreateUniqueId(true);
            Assert.NotEqual(a, b);
            // StandardFormatString is the 36-character dashed form: 32 hex digits and 4 dashes.
            Assert.Equal(36, a.StandardFormatString.Length);
            Assert.Equal("00000000-0000-0000-0000-000000000000", Spcf.Factory.CreateUniqueId(false).StandardFormatString);
            Assert.Equal("00000000-0000-0000-0000-000000000000", Spcf.Factory.CreateUniqueId().ToString());

            SpcfUniqueId braced = Spcf.Factory.CreateUniqueId("{0020679C-F818-4B58-A514-AC338F7371B7}");
            SpcfUniqueId bare = Spcf.Factory.CreateUniqueId("0020679cf8184b58a514ac338f7371b7");
            // The id parsed from braced upper-case text prints with braces through ToString, while
            // StandardFormatString is lower case without braces.
            Assert.Equal("{0020679C-F818-4B58-A514-AC338F7371B7}", braced.ToString());
            Assert.Equal("0020679c-f818-4b58-a514-ac338f7371b7", braced.StandardFormatString);
            // Braced-and-dashed and bare 32-digit inputs parse to equal ids with equal hash codes.
            Assert.Equal(braced, bare);
            Assert.Equal(braced.GetHashCode(), bare.GetHashCode());
            Assert.Equal(36, SpcfUniqueId.GenerateRandomUniqueIdString().Length);
        }

        [Fact]
        public void MalformedIdsAreRefused()
        {
            // Rejected inputs: an empty string, too few groups, mismatched brackets, an underscore
            // in place of a dash, and a non-hex digit; null raises SpcfArgumentNullException
            // instead.
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateUniqueId(""));
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateUniqueId("0020679c-f818-4b58-a514"));
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateUniqueId("{0020679cf8184b58a514ac338f7371b7)"));
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateUniqueId("0020679c-f818_4b58-a514-ac338f7371b7"));
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateUniqueId("0020679cf8184b58a514ac338f7371bz"));
            Assert.Throws<SpcfArgumentNullException>(() => Spcf.Factory.CreateUniqueId((string)null));
        }
    }
}
