using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using DaldeVel.Manager;

namespace Core.Helpers
{
    public static class ConstantsHelper
    {
        /// <summary>
        /// Reads the entries of the constants file named like T: GetData&lt;one_dialog&gt;() reads
        /// Constants/one_dialog. Every list of objects at the top of the file gives entries, in
        /// order; an object at the top gives one entry, whose name is its key when it has none.
        /// Each entry's public fields are filled from the values of the same name.
        /// </summary>
        public static List<T> GetData<T>(this DaldeVelConstantsManager constants) where T : new()
        {
            List<T> entries = new List<T>();
            Hashtable file = constants.Data[typeof(T).Name] as Hashtable;
            if (file == null)
            {
                return entries;
            }

            List<string> keys = new List<string>();
            foreach (object key in file.Keys)
            {
                keys.Add(Convert.ToString(key, CultureInfo.InvariantCulture));
            }
            keys.Sort(StringComparer.Ordinal);

            foreach (string key in keys)
            {
                object value = file[key];
                if (value is ArrayList)
                {
                    foreach (object item in (ArrayList)value)
                    {
                        if (item is Hashtable)
                        {
                            entries.Add(Fill<T>((Hashtable)item, null));
                        }
                    }
                }
                else if (value is Hashtable)
                {
                    entries.Add(Fill<T>((Hashtable)value, key));
                }
            }
            return entries;
        }

        private static T Fill<T>(Hashtable data, string name) where T : new()
        {
            T entry = new T();
            object boxed = entry;
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = data.ContainsKey(field.Name) ? data[field.Name] : null;
                if (value == null && field.Name == "name" && name != null)
                {
                    value = name;
                }
                if (value == null)
                {
                    continue;
                }

                if (field.FieldType.IsInstanceOfType(value))
                {
                    field.SetValue(boxed, value);
                }
                else if (field.FieldType.IsEnum)
                {
                    field.SetValue(boxed, Enum.Parse(field.FieldType, Convert.ToString(value, CultureInfo.InvariantCulture), true));
                }
                else if (value is IConvertible)
                {
                    field.SetValue(boxed, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                }
            }
            return (T)boxed;
        }
    }
}
