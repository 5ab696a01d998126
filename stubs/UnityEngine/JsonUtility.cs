/*
 * Stand-in for Unity's JsonUtility, on System.Text.Json held to Unity's rules: only fields are read,
 * public ones and [SerializeField] private ones (base class fields first), not static, readonly or
 * [NonSerialized] ones, and never properties; a field of a plain class type is read only if that
 * class is [Serializable]; arrays and List<T> work; members missing from the text keep the values
 * the constructor gave them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
		};

		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

		static void UnityFields(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			Type type = info.Type;
			if (info.CreateObject == null && !type.IsAbstract) info.CreateObject = () => Activator.CreateInstance(type, true);
			info.Properties.Clear();
			var chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
					Type ft = f.FieldType;
					bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
					if (ft.IsClass && ft != typeof(string) && !ft.IsArray && !list
						&& (ft.Assembly == typeof(object).Assembly || !ft.IsDefined(typeof(SerializableAttribute), false))) continue;
					JsonPropertyInfo p = info.CreateJsonPropertyInfo(ft, f.Name);
					p.Get = f.GetValue;
					p.Set = f.SetValue;
					info.Properties.Add(p);
				}
		}
	}
}
