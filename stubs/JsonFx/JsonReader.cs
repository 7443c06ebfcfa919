// Stands in for the JsonFx library's JsonReader and hands the work to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	/// <summary>
	/// Reads JSON (double- or single-quoted) into objects.
	/// </summary>
	public class JsonReader
	{
		#region Fields

		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new JsonFxContractResolver(),
			// members are set with what the JSON holds, never merged into the defaults
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			// '/Date(...)/' and other date-like strings stay strings
			DateParseHandling = DateParseHandling.None,
			FloatParseHandling = FloatParseHandling.Double,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			NullValueHandling = NullValueHandling.Include,
			Formatting = Formatting.None
		};

		#endregion Fields

		#region Static Methods

		/// <summary>
		/// Reads the JSON untyped: objects become Dictionary&lt;String, Object&gt;, arrays become
		/// arrays, whole numbers Int32 (Int64 when too large), other numbers Double.
		/// An empty or null string gives null.
		/// </summary>
		public static object Deserialize(string value)
		{
			return JsonReader.Deserialize(value, null);
		}

		/// <summary>
		/// Reads the JSON into the given Type, by the names of its public fields and properties.
		/// Unknown names are ignored; members missing from the JSON keep their defaults.
		/// </summary>
		public static object Deserialize(string value, Type type)
		{
			if (String.IsNullOrEmpty(value))
			{
				return null;
			}

			JsonSerializer serializer = JsonSerializer.Create(JsonReader.Settings);
			using (JsonTextReader reader = new JsonTextReader(new StringReader(value)))
			{
				return serializer.Deserialize(reader, type ?? typeof(object));
			}
		}

		#endregion Static Methods
	}

	/// <summary>
	/// Public fields and the public properties with a getter and a setter, as JsonFx reads and writes them;
	/// values typed Object are read untyped.
	/// </summary>
	internal class JsonFxContractResolver : DefaultContractResolver
	{
		private static readonly UntypedConverter Untyped = new UntypedConverter();

		protected override JsonContract CreateContract(Type objectType)
		{
			JsonContract contract = base.CreateContract(objectType);
			if (objectType == typeof(object))
			{
				contract.Converter = JsonFxContractResolver.Untyped;
			}
			return contract;
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			PropertyInfo info = member as PropertyInfo;
			if (info != null && !info.CanWrite)
			{
				property.Ignored = true;
			}
			return property;
		}
	}

	/// <summary>
	/// Reads any JSON value into plain .NET values the way JsonFx does when no Type is given.
	/// </summary>
	internal class UntypedConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(object);
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return UntypedConverter.ReadValue(reader);
		}

		private static object ReadValue(Newtonsoft.Json.JsonReader reader)
		{
			switch (reader.TokenType)
			{
				case JsonToken.StartObject:
				{
					Dictionary<string, object> dict = new Dictionary<string, object>();
					while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
					{
						string name = (string)reader.Value;
						reader.Read();
						dict[name] = UntypedConverter.ReadValue(reader);
					}
					return dict;
				}
				case JsonToken.StartArray:
				{
					ArrayList items = new ArrayList();
					Type itemType = null;
					while (reader.Read() && reader.TokenType != JsonToken.EndArray)
					{
						object item = UntypedConverter.ReadValue(reader);
						Type type = (item == null) ? typeof(object) : item.GetType();
						itemType = (itemType == null || itemType == type) ? type : typeof(object);
						items.Add(item);
					}
					// all items of one Type give an array of that Type, e.g. Dictionary<String, Object>[]
					return items.ToArray(itemType ?? typeof(object));
				}
				case JsonToken.Integer:
					if (reader.Value is long)
					{
						long number = (long)reader.Value;
						if (number >= Int32.MinValue && number <= Int32.MaxValue)
						{
							return (int)number;
						}
						return number;
					}
					return Convert.ToDouble(reader.Value);
				default:
					return reader.Value;
			}
		}
	}
}
