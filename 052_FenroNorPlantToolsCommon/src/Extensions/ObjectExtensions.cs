using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace FenroNor.PlantToolsCommon.Extensions
{
    /// <summary>
    /// Reads a named value from an object whose type is only known at run time (a tree node's Tag,
    /// for example): a dictionary entry, else a public property or field of that name.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// The value named <paramref name="name"/> as a string, or null when the object is null or
        /// holds no such value.
        /// </summary>
        public static string GetStrValObjDy(this object obj, string name)
        {
            if (obj == null || string.IsNullOrEmpty(name))
                return null;

            object value = null;
            if (obj is IDictionary<string, object> dictionary)
                dictionary.TryGetValue(name, out value);
            else if (obj is IDictionary plain)
                value = plain.Contains(name) ? plain[name] : null;
            else
            {
                var type = obj.GetType();
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.GetIndexParameters().Length == 0)
                    value = property.GetValue(obj);
                else
                    value = type.GetField(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(obj);
            }

            return value?.ToString();
        }
    }
}
