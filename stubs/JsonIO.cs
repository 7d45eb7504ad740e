// Replacement for the JsonIO library (no registry serves it): hands on to Newtonsoft.Json, writing
// and reading only the fields marked [DataName], under those names.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonIO
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public class DataSerializableAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class DataNameAttribute : Attribute
	{
		public readonly string name;
		public DataNameAttribute(string name) { this.name = name; }
	}

	class DataNameResolver : DefaultContractResolver
	{
		protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
		{
			var list = new List<JsonProperty>();
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				var a = f.GetCustomAttribute<DataNameAttribute>();
				if (a == null) continue;
				var p = CreateProperty(f, memberSerialization);
				p.PropertyName = a.name;
				p.Readable = p.Writable = true;
				list.Add(p);
			}
			return list;
		}
	}

	static class Settings
	{
		public static readonly JsonSerializerSettings value = new JsonSerializerSettings {
			ContractResolver = new DataNameResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
		};
	}

	public static class JsonReader
	{
		public static T ReadFromString<T>(string text)
		{
			return JsonConvert.DeserializeObject<T>(text, Settings.value);
		}

		// o is the instance the caller offers; the value read is returned.
		public static object ReadFromString(string text, object o, Type type)
		{
			return JsonConvert.DeserializeObject(text, type, Settings.value);
		}
	}

	public static class JsonWriter
	{
		public static string WriteToString(object o)
		{
			return JsonConvert.SerializeObject(o, Settings.value);
		}
	}
}
