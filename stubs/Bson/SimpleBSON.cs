// Stand-in for Kernys.Bson (SimpleBSON, BSONValue, BSONObject, BSONArray): a read-only view of a BSON document parsed by Newtonsoft.Json.Bson.
using System;
using System.IO;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;

namespace Kernys.Bson
{
	public class BSONValue
	{
		internal JToken token;

		internal static BSONValue Wrap(JToken t)
		{
			BSONValue v = t is JArray ? new BSONArray() : t is JObject ? new BSONObject() : new BSONValue();
			v.token = t;
			return v;
		}

		// A missing key or index gives a value whose isNone is true.
		public BSONValue this[string key] { get { return Wrap(token is JObject ? token[key] : null); } }
		public BSONValue this[int index] { get { return Wrap(token is JArray a && index >= 0 && index < a.Count ? a[index] : null); } }

		public bool isNone { get { return token == null; } }
		public int Count { get { return token is JContainer c ? c.Count : 0; } }

		public int int32Value { get { return token == null ? 0 : Convert.ToInt32(((JValue)token).Value); } }
		public double doubleValue { get { return token == null ? 0.0 : Convert.ToDouble(((JValue)token).Value); } }
		public bool boolValue { get { return token != null && Convert.ToBoolean(((JValue)token).Value); } }
		public string stringValue { get { return token == null ? null : (string)token; } }
		public byte[] binaryValue { get { return token == null ? null : (byte[])token; } }
	}

	public class BSONObject : BSONValue { }

	public class BSONArray : BSONValue { }

	public static class SimpleBSON
	{
		public static BSONObject Load(byte[] buf)
		{
			using (var reader = new BsonDataReader(new MemoryStream(buf)))
				return (BSONObject)BSONValue.Wrap(JToken.ReadFrom(reader));
		}
	}
}
