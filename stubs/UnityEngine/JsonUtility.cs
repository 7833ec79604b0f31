// Stand-in for the Unity engine's JsonUtility (UnityEngine), with Unity's rules: public fields and
// [SerializeField] ones of [Serializable] classes, arrays, List<T>, nested classes, enums as numbers; no
// dictionaries or properties; [NonSerialized] skipped; fields absent from the JSON keep their defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			// Any type is created here, including ones derived from UnityEngine.Object; Unity's
			// FromJson throws an ArgumentException for MonoBehaviour and ScriptableObject types,
			// and only FromJsonOverwrite fills them.
			object result = Activator.CreateInstance(type, true);
			FromJsonOverwrite(json, result);
			return result;
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				Fill(objectToOverwrite, doc.RootElement);
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
			return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType));
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void Fill(object target, JsonElement json)
		{
			if (json.ValueKind != JsonValueKind.Object) return;
			foreach (FieldInfo f in Fields(target.GetType()))
				if (json.TryGetProperty(f.Name, out JsonElement value))
					f.SetValue(target, Read(value, f.FieldType, f.GetValue(target)));
		}

		static object Read(JsonElement json, Type type, object current)
		{
			if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.ValueKind == JsonValueKind.Null ? null : json.GetRawText();
			if (type == typeof(bool)) return json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.Number && json.GetDouble() != 0;
			if (type.IsEnum) return Enum.ToObject(type, json.ValueKind == JsonValueKind.Number ? (long)json.GetDouble() : 0L);
			if (type.IsPrimitive)
			{
				double d = json.ValueKind == JsonValueKind.Number ? json.GetDouble() : 0d;
				return Convert.ChangeType(type == typeof(float) || type == typeof(double) ? d : Math.Truncate(d), type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray || type.IsGenericType)
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				List<object> items = json.ValueKind == JsonValueKind.Array ? json.EnumerateArray().Select(e => Read(e, element, null)).ToList() : new List<object>();
				if (type.IsArray)
				{
					Array a = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				}
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in items) list.Add(item);
				return list;
			}
			object obj = current ?? Activator.CreateInstance(type, true);
			Fill(obj, json);
			return obj;
		}

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			StringBuilder sb = new StringBuilder();
			// A primitive, string, array or list passed in directly is written as a bare JSON
			// value in this stub. Unity's ToJson documents support only for plain objects at the
			// top level, not for primitives or arrays passed in directly.
			Write(sb, obj, obj.GetType(), prettyPrint, 0);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object value, Type type, bool pretty, int depth)
		{
			if (type == typeof(string)) { sb.Append(JsonSerializer.Serialize((string)value ?? "")); return; }
			if (type == typeof(bool)) { sb.Append((bool)value ? "true" : "false"); return; }
			if (type.IsEnum) { sb.Append(Convert.ToInt64(value)); return; }
			if (type == typeof(float)) { sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture)); return; }
			if (type == typeof(double)) { sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture)); return; }
			if (type.IsPrimitive) { sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture)); return; }
			string nl = pretty ? "\n" + new string(' ', 4 * (depth + 1)) : "", end = pretty ? "\n" + new string(' ', 4 * depth) : "";
			if (type.IsArray || type.IsGenericType)
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				sb.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)value ?? new object[0])
				{
					sb.Append(first ? "" : ",").Append(nl);
					Write(sb, item, element, pretty, depth + 1);
					first = false;
				}
				sb.Append(first ? "" : end).Append(']');
				return;
			}
			if (value == null) value = Activator.CreateInstance(type, true);
			sb.Append('{');
			bool firstField = true;
			foreach (FieldInfo f in Fields(value.GetType()))
			{
				sb.Append(firstField ? "" : ",").Append(nl).Append('"').Append(f.Name).Append(pretty ? "\": " : "\":");
				Write(sb, f.GetValue(value), f.FieldType, pretty, depth + 1);
				firstField = false;
			}
			sb.Append(firstField ? "" : end).Append('}');
		}
	}
}
