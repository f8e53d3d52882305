// Stand-in for the small JSON helper: hands on to System.Text.Json. Decoding gives List<object>,
// Dictionary<string, object>, string, double, bool or null (null too for text that is not JSON).
using System;
using System.Collections.Generic;
using System.Text.Json;

public static class SelvoroJSON
{
	public static object jsonDecode(string pJson)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(pJson))
			{
				return ToObject(doc.RootElement);
			}
		}
		catch (Exception)
		{
			return null;
		}
	}

	public static string jsonEncode(object pValue)
	{
		return JsonSerializer.Serialize(pValue);
	}

	private static object ToObject(JsonElement pElement)
	{
		switch (pElement.ValueKind)
		{
			case JsonValueKind.Object:
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				foreach (JsonProperty property in pElement.EnumerateObject())
				{
					dictionary[property.Name] = ToObject(property.Value);
				}
				return dictionary;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in pElement.EnumerateArray())
				{
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.String: return pElement.GetString();
			case JsonValueKind.Number: return pElement.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
