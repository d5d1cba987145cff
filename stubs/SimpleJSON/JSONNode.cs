// Stand-in for SimpleJSON's JSONNode, JSONArray and JSONClass: a read-only view of text parsed by Newtonsoft.Json.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public class JSONNode
	{
		internal JToken token;

		internal static JSONNode Wrap(JToken t)
		{
			if (t == null) return null;
			JSONNode n = t is JArray ? new JSONArray() : t is JObject ? new JSONClass() : new JSONNode();
			n.token = t;
			return n;
		}

		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrEmpty(aJSON)) return null;
			using (var reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
				return Wrap(JToken.ReadFrom(reader));
		}

		// A missing key or index gives null.
		public JSONNode this[string aKey] { get { return token is JObject ? Wrap(token[aKey]) : null; } }
		public JSONNode this[int aIndex] { get { return token is JArray a && aIndex >= 0 && aIndex < a.Count ? Wrap(a[aIndex]) : null; } }

		public int Count { get { return token is JContainer c ? c.Count : 0; } }

		public string Value
		{
			get
			{
				var v = token as JValue;
				if (v == null || v.Value == null) return "";
				return v.Value is bool b ? (b ? "true" : "false") : Convert.ToString(v.Value, CultureInfo.InvariantCulture);
			}
		}

		public int AsInt { get { int r; return int.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out r) ? r : (int)AsFloat; } }
		public float AsFloat { get { float r; return float.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out r) ? r : 0f; } }
		public bool AsBool { get { bool r; return bool.TryParse(Value, out r) ? r : !string.IsNullOrEmpty(Value); } }
		public JSONArray AsArray { get { return this as JSONArray; } }

		public static explicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		public override string ToString() { return token.ToString(Formatting.None); }
	}

	public class JSONArray : JSONNode { }

	public class JSONClass : JSONNode { }
}
