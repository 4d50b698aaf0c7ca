using System;
using System.Collections;
using System.Globalization;

namespace DaldeVel
{
    /// <summary>
    /// Reads parsed JSON by dotted path: "worlds.0.levels" walks the "worlds" key, then index 0 of
    /// that list, then its "levels" key. A missing step gives default(T).
    /// </summary>
    public static class HashtableExtensions
    {
        public static T GetElement<T>(this Hashtable table, string path)
        {
            object value;
            if (!TryFind(table, path, out value))
            {
                return default(T);
            }
            return ConvertTo<T>(value);
        }

        public static bool ContainsElement(this Hashtable table, string path)
        {
            object value;
            return TryFind(table, path, out value);
        }

        /// <summary>
        /// The index is text, as in a dotted path: "0" is the first entry.
        /// </summary>
        public static T GetElement<T>(this ArrayList list, string index)
        {
            object value;
            if (!TryFind(list, index, out value))
            {
                return default(T);
            }
            return ConvertTo<T>(value);
        }

        private static bool TryFind(object root, string path, out object value)
        {
            value = null;
            if (root == null || path == null)
            {
                return false;
            }
            return TryFind(root, path.Split('.'), 0, out value);
        }

        /// <summary>
        /// A key that itself holds dots is also found: each step tries the next part alone first,
        /// then joined with the parts after it.
        /// </summary>
        private static bool TryFind(object current, string[] parts, int start, out object value)
        {
            value = null;
            if (start == parts.Length)
            {
                value = current;
                return true;
            }

            Hashtable table = current as Hashtable;
            IList list = current as IList;
            string key = parts[start];
            for (int end = start; end < parts.Length; end++)
            {
                if (end > start)
                {
                    key = key + "." + parts[end];
                }

                object next;
                if (table != null)
                {
                    if (!table.ContainsKey(key))
                    {
                        continue;
                    }
                    next = table[key];
                }
                else if (list != null)
                {
                    int index;
                    if (!int.TryParse(key, NumberStyles.None, CultureInfo.InvariantCulture, out index) || index >= list.Count)
                    {
                        return false;
                    }
                    next = list[index];
                }
                else
                {
                    return false;
                }

                if (TryFind(next, parts, end + 1, out value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tables and lists come back as they are; other values are converted to T in the invariant
        /// culture (a parsed 2.0 read as int gives 2). A value that cannot be converted gives
        /// default(T).
        /// </summary>
        private static T ConvertTo<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }

            Type type = typeof(T);
            try
            {
                if (type == typeof(string))
                {
                    return (T)(object)Convert.ToString(value, CultureInfo.InvariantCulture);
                }
                if (type.IsEnum)
                {
                    if (value is string)
                    {
                        return (T)Enum.Parse(type, (string)value, true);
                    }
                    return (T)Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
                }
                if (value is IConvertible)
                {
                    return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                }
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
            catch (OverflowException)
            {
            }
            catch (ArgumentException)
            {
            }
            return default(T);
        }
    }
}
