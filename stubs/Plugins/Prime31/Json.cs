// Stands in for Prime31's Json and Utils helpers: decoding and encoding are handed to Newtonsoft.Json (objects become Dictionary<string, object>, arrays List<object>).
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Prime31
{
	public static class Json
	{
		public static object decode(string json)
		{
			return Plain(JToken.Parse(json));
		}

		public static string jsonEncode(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		static object Plain(JToken token)
		{
			if (token is JObject)
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JProperty property in ((JObject)token).Properties())
					dict[property.Name] = Plain(property.Value);
				return dict;
			}
			if (token is JArray)
			{
				List<object> list = new List<object>();
				foreach (JToken item in (JArray)token)
					list.Add(Plain(item));
				return list;
			}
			return ((JValue)token).Value;
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(Json.jsonEncode(obj));
		}
	}
}
