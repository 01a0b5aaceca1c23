// Stand-in for JsonFx.Json (JsonReader, JsonWriter): System.Text.Json over public fields and read-write properties, enums as names.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace JsonFx.Json
{
	static class JsonFxOptions
	{
		public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			Converters = { new JsonStringEnumConverter() },
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SkipReadOnlyProperties } },
		};

		static void SkipReadOnlyProperties(JsonTypeInfo info)
		{
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				PropertyInfo property = info.Properties[i].AttributeProvider as PropertyInfo;
				if (property != null && !property.CanWrite)
				{
					info.Properties.RemoveAt(i);
				}
			}
		}
	}

	public class JsonReader
	{
		public static object Deserialize(string value, Type type)
		{
			return JsonSerializer.Deserialize(value, type, JsonFxOptions.Options);
		}
	}

	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), JsonFxOptions.Options);
		}
	}
}
