// Stand-in for JsonFx's JsonReader / JsonWriter (JsonFx.Json), handing on to Newtonsoft.Json. The rest of JsonFx is in src/JsonFx.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	public class JsonReader
	{
		// As JsonFx: public fields and properties; enums by name or number; untyped values become Dictionary<string, object> / object[];
		// a null read into a value type leaves its default.
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new NullToDefaultResolver(),
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			Converters = { new StringEnumConverter(), new PlainObjectConverter() },
		};

		readonly string input;

		public JsonReader(string input)
		{
			this.input = input;
		}

		public T Deserialize<T>()
		{
			return Deserialize<T>(input);
		}

		public object Deserialize(Type type)
		{
			return Deserialize(input, type);
		}

		public static T Deserialize<T>(string value)
		{
			return (T)Deserialize(value, typeof(T));
		}

		public static object Deserialize(string value)
		{
			return Deserialize(value, typeof(object));
		}

		public static object Deserialize(string value, Type type)
		{
			if (string.IsNullOrEmpty(value))
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			return JsonConvert.DeserializeObject(value, type, Settings);
		}

		class NullToDefaultResolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				if (property.PropertyType.IsValueType && Nullable.GetUnderlyingType(property.PropertyType) == null)
				{
					property.NullValueHandling = NullValueHandling.Ignore;
				}
				return property;
			}
		}

		class PlainObjectConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return objectType == typeof(object);
			}

			public override bool CanWrite { get { return false; } }

			public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				return Plain(JToken.ReadFrom(reader));
			}

			public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}

			static object Plain(JToken t)
			{
				switch (t.Type)
				{
				case JTokenType.Object:
					return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JTokenType.Array:
					return t.Select(Plain).ToArray();
				case JTokenType.Integer:
					long l = t.Value<long>();
					return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
				default:
					return ((JValue)t).Value;
				}
			}
		}
	}

	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonReader.Settings);
		}
	}
}
