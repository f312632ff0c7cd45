// Stands in for the LannoLin.JSON library (JSONObject, JSONArray): parsing is handed to Newtonsoft.Json; values print as JSON text.
using Newtonsoft.Json.Linq;

namespace LannoLin.JSON
{
	public class JSONObject
	{
		JObject json;

		public static JSONObject Parse(string text)
		{
			return new JSONObject { json = JObject.Parse(text) };
		}

		public object GetValue(string key)
		{
			return json.GetValue(key);
		}

		public override string ToString()
		{
			return json.ToString();
		}
	}

	public class JSONArray
	{
		JArray json;

		public static JSONArray Parse(string text)
		{
			return new JSONArray { json = JArray.Parse(text) };
		}

		public object this[int index]
		{
			get { return json[index]; }
		}

		public override string ToString()
		{
			return json.ToString();
		}
	}
}
