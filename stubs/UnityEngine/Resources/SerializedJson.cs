// Stand-in for the Unity engine: reads a ScriptableObject's serialized fields from JSON, as Unity's serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Fields: public ones and private ones marked [SerializeField] (not static, readonly or
	/// [NonSerialized]). Values: numbers, bools, strings, enums by name or number, vectors, colours
	/// and rects as objects, arrays and lists as arrays, [Serializable] types as nested objects, and
	/// engine objects as resource paths. After loading, strings, arrays, lists and [Serializable]
	/// classes are never null, as with Unity.
	/// </summary>
	internal static class SerializedJson
	{
		// Unity stops nesting [Serializable] classes at this depth.
		const int MaxDepth = 7;

		static readonly JsonDocumentOptions options = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip,
		};

		internal static ScriptableObject CreateScriptableObject(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}

		internal static void Fill(object target, string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, options))
			{
				if (doc.RootElement.ValueKind == JsonValueKind.Object)
					FillFields(target, doc.RootElement, 0);
				else
					FillDefaults(target, 0);
			}
		}

		internal static void CallOnEnable(ScriptableObject so)
		{
			for (Type t = so.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
				{
					// A virtual one runs its most derived override.
					m.Invoke(so, null);
					return;
				}
			}
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			var names = new HashSet<string>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					if (!IsSerializableType(f.FieldType))
						continue;
					if (names.Add(f.Name))
						yield return f;
				}
			}
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType)
				return false;
			if (t.IsValueType && t.Namespace == "UnityEngine")
				return true;
			return t.IsSerializable || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void FillFields(object target, JsonElement obj, int depth)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				JsonElement value;
				if (TryGetProperty(obj, f.Name, out value))
				{
					object current = f.GetValue(target);
					object read;
					bool ok;
					try
					{
						ok = TryRead(value, f.FieldType, current, depth, out read);
					}
					catch (Exception e) when (!(e is InvalidDataException))
					{
						throw new InvalidDataException(f.Name + ": " + value.GetRawText() + " is not a " + f.FieldType.Name + " (" + e.Message + ")", e);
					}
					catch (InvalidDataException e)
					{
						throw new InvalidDataException(f.Name + "." + e.Message, e.InnerException);
					}
					if (ok)
						f.SetValue(target, read);
				}
				FillDefault(target, f, depth);
			}
		}

		static void FillDefaults(object target, int depth)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
				FillDefault(target, f, depth);
		}

		// What Unity gives a field left null: "" for strings, empty arrays and lists, a fresh
		// instance of a [Serializable] class.
		static void FillDefault(object target, FieldInfo f, int depth)
		{
			if (f.GetValue(target) != null || f.FieldType.IsValueType)
				return;
			object fresh = Fresh(f.FieldType, depth);
			if (fresh != null)
				f.SetValue(target, fresh);
		}

		static object Fresh(Type t, int depth)
		{
			if (t == typeof(string))
				return "";
			if (t.IsArray)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(t);
			if (typeof(Object).IsAssignableFrom(t) || depth >= MaxDepth)
				return null;
			object o = New(t);
			FillDefaults(o, depth + 1);
			return o;
		}

		static object New(Type t)
		{
			if (t.IsValueType)
				return Activator.CreateInstance(t);
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}

		static bool TryGetProperty(JsonElement obj, string name, out JsonElement value)
		{
			if (obj.TryGetProperty(name, out value))
				return true;
			// When the exact name is missing, a key that differs only in case still fills the
			// field here. Unity's serializer matches field names exactly.
			foreach (JsonProperty p in obj.EnumerateObject())
			{
				if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					value = p.Value;
					return true;
				}
			}
			return false;
		}

		static bool TryRead(JsonElement e, Type t, object current, int depth, out object result)
		{
			result = null;
			if (e.ValueKind == JsonValueKind.Null || e.ValueKind == JsonValueKind.Undefined)
				return !t.IsValueType;

			if (t == typeof(string))
			{
				result = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
				return true;
			}
			if (t == typeof(bool))
			{
				if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
					result = e.GetBoolean();
				else if (e.ValueKind == JsonValueKind.Number)
					result = e.GetDouble() != 0;
				else if (e.ValueKind == JsonValueKind.String)
					result = bool.Parse(e.GetString());
				else
					return false;
				return true;
			}
			if (t.IsEnum)
			{
				if (e.ValueKind == JsonValueKind.String)
				{
					string s = e.GetString();
					long n;
					result = long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)
						? Enum.ToObject(t, n)
						: Enum.Parse(t, s, true);
				}
				else if (e.ValueKind == JsonValueKind.Number)
					result = Enum.ToObject(t, e.GetInt64());
				else
					return false;
				return true;
			}
			if (t.IsPrimitive || t == typeof(decimal))
			{
				if (e.ValueKind == JsonValueKind.Number)
				{
					if (t == typeof(long) || t == typeof(ulong))
						result = t == typeof(long) ? (object)e.GetInt64() : e.GetUInt64();
					else if (t == typeof(decimal))
						result = e.GetDecimal();
					else if (t == typeof(float) || t == typeof(double))
						result = Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
					else
						result = Convert.ChangeType(Math.Round(e.GetDouble()), t, CultureInfo.InvariantCulture);
				}
				else if (e.ValueKind == JsonValueKind.String)
				{
					string s = e.GetString();
					result = t == typeof(char) && s.Length == 1 ? s[0] : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
				}
				else if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
					result = Convert.ChangeType(e.GetBoolean() ? 1 : 0, t, CultureInfo.InvariantCulture);
				else
					return false;
				return true;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				// An engine object is named by its resource path.
				if (e.ValueKind != JsonValueKind.String)
					return false;
				string path = e.GetString();
				// Unlike Unity, which refers to other objects by file and GUID identifiers, this
				// stub takes a resource path and loads it through Resources.Load. A path that
				// finds nothing leaves the field null, and an empty string also gives null.
				result = string.IsNullOrEmpty(path) ? null : Resources.Load(path, t);
				return true;
			}
			if (t.IsArray)
			{
				if (e.ValueKind != JsonValueKind.Array)
					return false;
				Type et = t.GetElementType();
				Array a = Array.CreateInstance(et, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray())
				{
					object v;
					if (TryRead(item, et, null, depth, out v))
						a.SetValue(v, i);
					else if (!et.IsValueType)
						a.SetValue(Fresh(et, depth), i);
					i++;
				}
				result = a;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (e.ValueKind != JsonValueKind.Array)
					return false;
				Type et = t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement item in e.EnumerateArray())
				{
					object v;
					if (TryRead(item, et, null, depth, out v))
						list.Add(v);
					else
						list.Add(et.IsValueType ? Activator.CreateInstance(et) : Fresh(et, depth));
				}
				result = list;
				return true;
			}
			if (e.ValueKind == JsonValueKind.Object)
			{
				if (depth >= MaxDepth)
					return false;
				object o = current ?? New(t);
				if (t.IsValueType && t.Namespace == "UnityEngine" && !t.IsDefined(typeof(SerializableAttribute), false))
					FillMembers(o, e);
				else
					FillFields(o, e, depth + 1);
				result = o;
				return true;
			}
			return false;
		}

		// Engine structs (Vector2, Vector3, Color, Rect...) take their public fields or settable
		// properties by name.
		static void FillMembers(object boxed, JsonElement obj)
		{
			Type t = boxed.GetType();
			foreach (JsonProperty p in obj.EnumerateObject())
			{
				if (p.Value.ValueKind != JsonValueKind.Number)
					continue;
				FieldInfo f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public)
					?? t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (f != null && f.FieldType.IsPrimitive)
				{
					f.SetValue(boxed, Convert.ChangeType(p.Value.GetDouble(), f.FieldType, CultureInfo.InvariantCulture));
					continue;
				}
				PropertyInfo prop = t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public)
					?? t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (prop != null && prop.CanWrite && prop.PropertyType.IsPrimitive && prop.GetIndexParameters().Length == 0)
					prop.SetValue(boxed, Convert.ChangeType(p.Value.GetDouble(), prop.PropertyType, CultureInfo.InvariantCulture));
			}
		}
	}
}
