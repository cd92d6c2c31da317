/*
 * Base for class-based enumerations: a subclass declares public static fields holding instances of
 * itself. GetAll collects those instances by reflection and caches the sequence per type.
 * FromValue, FromDisplayName and FromProperty return the first match in that sequence, or else
 * null or the given default. Instances are equal when their Id and Name match and their types are
 * linked by implicit conversions. They hash and order by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Beldevex.Designer.MediaExplorer.Utils
{
    [Serializable]
    public abstract class Enumeration : EnumerationBase, IComparable
    {
        protected Enumeration() { }

        protected Enumeration(EnumerationBase enumeration) : this(enumeration.Id, enumeration.Name) { }

        /// <summary>
        /// The object detour lets the cast compile. For enums whose underlying type isn't int, it
        /// throws InvalidCastException.
        /// </summary>
        protected Enumeration(System.Enum @enum) : this((int)(object)@enum, @enum.ToString()) { }

        protected Enumeration(int id, string name, Type baseType = null) : base(id, name, baseType) { }

        public override string ToString()
        {
            return Name;
        }

        static Dictionary<Type, IEnumerable<Enumeration>> Items = new Dictionary<Type, IEnumerable<Enumeration>>();

        static Dictionary<Type, System.Collections.IEnumerable> Cache = new Dictionary<Type, System.Collections.IEnumerable>();
        static object getAllLock = new object();

        /// <summary>
        /// The lock covers only the lookup or build of the sequence. The cached sequence is a
        /// deferred LINQ query, so every enumeration reads the static fields again by reflection.
        /// </summary>
        public static IEnumerable<T> GetAll<T>() where T : Enumeration
        {
            System.Collections.IEnumerable result;
            lock (getAllLock)
            {

                if (!Cache.TryGetValue(typeof(T), out result))
                {
                    result = GetAllNoCache<T>();
                    Cache.Add(typeof(T), result);
                }
            }

            foreach (var item in result)
                yield return (T)item;
        }

        static object getAllNoCacheLock = new object();

        static IEnumerable<T> GetAllNoCache<T>() where T : Enumeration
        {
            System.Diagnostics.Debug.WriteLine("Type: " + typeof(T).Name);

            IEnumerable<T> toAdd = null;
            lock (getAllNoCacheLock)
            {
                IEnumerable<Enumeration> result;
                if (Items.TryGetValue(typeof(T), out result))
                    return result.Cast<T>();

                // DeclaredOnly limits the search to fields declared on T itself. A field of type T
                // or a derived type qualifies, and null values are dropped.
                toAdd = typeof(T)
                    .GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)
                        .Where(x => typeof(T).IsAssignableFrom(x.FieldType))
                        .Select(p => p.GetValue(null) as T).Where(p => p != null);

                // A public method named GetAllFromBase is invoked with no target and no arguments,
                // so it must be static and parameterless. Its items come before T's own fields.
                var getAllFromBase = typeof(T).GetMethods().FirstOrDefault(p => p.Name == "GetAllFromBase");

                if (getAllFromBase != null)
                {
                    toAdd = ((IEnumerable<T>)getAllFromBase.Invoke(null, new object[0])).Concat(toAdd);
                }

                Items.Add(typeof(T), toAdd);
            }

            return toAdd;
        }

        public static IEnumerable<T> Cast<T>(object obj)
        {
            return (IEnumerable<T>)obj;
        }

        /// <summary>
        /// Example: B declares an implicit conversion from A. The type sets are {A} and {B, A}, so
        /// A(1, "Png") equals B(1, "Png").
        /// </summary>
        public override bool Equals(object obj)
        {
            Enumeration otherValue = obj as Enumeration;

            if (otherValue == null)
            {
                return false;
            }

            bool typeMatches = GetType().Equals(obj.GetType()) ||
                GetAllTypesOfEnumaration(GetType())
                .Intersect(GetAllTypesOfEnumaration(obj.GetType()))
                .Any();
            bool valueMatches = Id.Equals(otherValue.Id) && Name.Equals(otherValue.Name);

            return typeMatches && valueMatches;
        }

        /// <summary>
        /// Collects the type, then recursively the parameter types of its public op_Implicit
        /// methods. A type that isn't an Enumeration yields an empty set.
        /// </summary>
        IEnumerable<Type> GetAllTypesOfEnumaration(Type type)
        {
            if (!typeof(Enumeration).IsAssignableFrom(type))
                return new Type[0];

            return new Type[] { type }
            .Concat(type.
                GetMethods()
                .Where(p => p.Name == "op_Implicit")
                .Select(p => p.GetParameters().FirstOrDefault().ParameterType)
                .SelectMany(p => GetAllTypesOfEnumaration(p)));
        }

        public static bool operator ==(Enumeration lhs, Enumeration rhs)
        {
            if (ReferenceEquals(lhs, null) && ReferenceEquals(rhs, null)) // null == null = true.
                return true;
            else if (ReferenceEquals(lhs, null)) // Only the left side is null.
                return false;
            else
                return lhs.Equals(rhs);
        }

        public static bool operator !=(Enumeration lhs, Enumeration rhs)
        {
            if (ReferenceEquals(lhs, null) && ReferenceEquals(rhs, null)) // Both null return false
                return false;
            else if (ReferenceEquals(lhs, null)) // Only left is null return true
                return true;
            else
                return !lhs.Equals(rhs);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public static int AbsoluteDifference(Enumeration firstValue, Enumeration secondValue)
        {
            var absoluteDifference = Math.Abs(firstValue.Id - secondValue.Id);
            return absoluteDifference;
        }

        /// <summary>
        /// Items from GetAllFromBase come first, so they win over T's own fields that have the same
        /// Id.
        /// </summary>
        public static T FromValue<T>(int value) where T : Enumeration
        {
            var matchingItem = parse<T, int>(value, "value", item => item.Id == value);
            return matchingItem;
        }

        public static T FromValue<T>(int value, T defaultIfNotFound) where T : Enumeration
        {
            var matchingItem = parse<T, int>(value, "value", item => item.Id == value);
            return matchingItem ?? defaultIfNotFound;
        }

        public static T FromDisplayName<T>(string displayName) where T : Enumeration
        {
            var matchingItem = parse<T, string>(displayName, "display name", item => item.Name == displayName);
            return matchingItem;
        }

        public static T FromDisplayName<T>(string displayName, T defaultIfNotFound) where T : Enumeration
        {
            return FromDisplayName<T>(displayName) ?? defaultIfNotFound;
        }

        /// <summary>
        /// Uses Equals, so the boxed types must agree: FromProperty&lt;T&gt;("Id", 1) finds Id 1,
        /// but 1L does not. An unknown property throws ArgumentException, and a null property value
        /// never matches.
        /// </summary>
        public static T FromProperty<T>(string propertyName, object value) where T : Enumeration
        {
            PropertyInfo propertyInfo = typeof(T).GetProperty(propertyName);
            if (propertyInfo == null)
                throw new ArgumentException("Property name <" + propertyName + "> not found in <T>.");

            var matchingItem = parse<T, object>(value, propertyName, item =>
            {
                return propertyInfo.GetValue(item) != null && propertyInfo.GetValue(item).Equals(value);
            });
            return matchingItem;
        }

        public static T FromProperty<T>(string propertyName, object value, T defaultIfNotFound) where T : Enumeration
        {
            return FromProperty<T>(propertyName, value) ?? defaultIfNotFound;
        }

        private static T parse<T, K>(K value, string description, Func<T, bool> predicate) where T : Enumeration
        {
            var matchingItem = GetAll<T>().FirstOrDefault(predicate);

            return matchingItem;
        }

        /// <summary>
        /// A null or non-Enumeration argument throws.
        /// </summary>
        public int CompareTo(object other) => Id.CompareTo(((Enumeration)other).Id);

        public static implicit operator int(Enumeration enumeration) => enumeration.Id;
    }
}
