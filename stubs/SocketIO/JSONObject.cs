// Stand-in for Socket.IO for Unity: its JSONObject (global namespace), parsed by System.Text.Json and written out as compact JSON.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Encodings.Web;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public double n;
	public bool b;

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.ARRAY || t == Type.OBJECT) list = new List<JSONObject>();
		if (t == Type.OBJECT) keys = new List<string>();
	}

	public JSONObject(string json)
	{
		using (var doc = JsonDocument.Parse(json))
			Read(doc.RootElement);
	}

	JSONObject() { }

	void Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>();
				foreach (var p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(Of(p.Value)); }
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY; list = new List<JSONObject>();
				foreach (var v in e.EnumerateArray()) list.Add(Of(v));
				break;
			case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
			case JsonValueKind.Number: type = Type.NUMBER; n = e.GetDouble(); break;
			case JsonValueKind.True: case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
		}
	}

	static JSONObject Of(JsonElement e) { var o = new JSONObject(); o.Read(e); return o; }

	public int Count { get { return list == null ? -1 : list.Count; } }
	public JSONObject this[int index] { get { return list[index]; } }

	public void Add(JSONObject obj)
	{
		if (type != Type.ARRAY) { type = Type.ARRAY; list = new List<JSONObject>(); keys = null; }
		// A null argument is added here as a JSON null element, where the library's JSONObject.Add
		// skips a null argument and adds nothing.
		list.Add(obj ?? new JSONObject(Type.NULL));
	}

	public void Add(string val) { Add(val == null ? null : new JSONObject { type = Type.STRING, str = val }); }
	public void Add(int val) { Add(new JSONObject { type = Type.NUMBER, n = val }); }

	public override string ToString()
	{
		var sb = new StringBuilder();
		Write(sb);
		return sb.ToString();
	}

	void Write(StringBuilder sb)
	{
		switch (type)
		{
			case Type.STRING: Quote(sb, str); break;
			case Type.NUMBER: sb.Append(n.ToString("R", CultureInfo.InvariantCulture)); break;
			case Type.BOOL: sb.Append(b ? "true" : "false"); break;
			case Type.NULL: sb.Append("null"); break;
			default:
				bool obj = type == Type.OBJECT;
				sb.Append(obj ? '{' : '[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					if (obj) { Quote(sb, keys[i]); sb.Append(':'); }
					list[i].Write(sb);
				}
				sb.Append(obj ? '}' : ']');
				break;
		}
	}

	static void Quote(StringBuilder sb, string s) => sb.Append(JsonSerializer.Serialize(s, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
}
