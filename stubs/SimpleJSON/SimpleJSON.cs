// Replacement for SimpleJSON: JSON.Parse and JSONNode with its kinds; leaves keep their text (numbers, true, false and null included), parsing is done by System.Text.Json.
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Encodings.Web;

namespace SimpleJSON
{
	public class JSONNode
	{
		public JSONNode() { }
		/// <summary>
		/// A key looked up on a node that is not an object gives an empty node here, whose Value is
		/// an empty string, where SimpleJSON's base indexer gives null.
		/// </summary>
		public virtual JSONNode this[string aKey] { get { return new JSONNode(); } }
		public virtual string Value { get { return ""; } }
		public JSONArray AsArray { get { return this as JSONArray; } }
		public override string ToString() { return ""; }

		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		internal static string Quote(string s) => JsonSerializer.Serialize(s, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });

		internal static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var o = new JSONClass();
					foreach (var p in e.EnumerateObject())
						o.Add(p.Name, From(p.Value));
					return o;
				case JsonValueKind.Array:
					var a = new JSONArray();
					foreach (var v in e.EnumerateArray())
						a.Add(From(v));
					return a;
				case JsonValueKind.String:
					return new JSONData(e.GetString());
				default:
					return new JSONData(e.GetRawText());
			}
		}
	}

	public class JSONData : JSONNode
	{
		private string m_Data;
		public JSONData(string aData) { m_Data = aData; }
		public override string Value { get { return m_Data; } }
		public override string ToString() { return Quote(m_Data); }
	}

	public class JSONArray : JSONNode
	{
		private List<JSONNode> m_List = new List<JSONNode>();
		public void Add(JSONNode aItem) { m_List.Add(aItem); }
		public override string ToString() { return m_List.Count == 0 ? "[ ]" : "[ " + string.Join(", ", m_List) + " ]"; }
	}

	public class JSONClass : JSONNode
	{
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();
		private List<string> m_Keys = new List<string>();
		public override JSONNode this[string aKey]
		{
			get { JSONNode n; return m_Dict.TryGetValue(aKey, out n) ? n : new JSONNode(); }
		}
		public void Add(string aKey, JSONNode aItem)
		{
			if (!m_Dict.ContainsKey(aKey)) m_Keys.Add(aKey);
			m_Dict[aKey] = aItem;
		}
		public override string ToString()
		{
			var parts = new List<string>();
			foreach (var k in m_Keys) parts.Add(Quote(k) + ":" + m_Dict[k]);
			return "{" + string.Join(", ", parts) + "}";
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON)) return null;
			try
			{
				using (var doc = JsonDocument.Parse(aJSON, new JsonDocumentOptions { AllowTrailingCommas = true }))
					return JSONNode.From(doc.RootElement);
			}
			catch (JsonException)
			{
				// Text that isn't JSON (a server's plain message) is read as one bare value.
				return new JSONData(aJSON.Trim());
			}
		}
	}
}
