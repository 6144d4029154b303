// Stand-in for the SimpleJSON script library: JSONNode, JSONArray, JSONClass and JSONData with the members the
// game calls. Parse reads real JSON text through System.Text.Json; a missing key reads as a node equal to null.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		/// <summary>
		/// A read through a missing key gets a JSONLazyCreator, which keeps these empty setters. So
		/// node["a"]["b"] = x on a missing "a" is lost here, whereas SimpleJSON's lazy creator adds
		/// the new node to its parent.
		/// </summary>
		public virtual JSONNode this[int index] { get { return new JSONLazyCreator(); } set { } }
		public virtual JSONNode this[string key] { get { return new JSONLazyCreator(); } set { } }
		public virtual int Count => 0;
		public virtual string Value { get { return ""; } set { } }
		public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
		public virtual void Add(string key, JSONNode item) { }
		public virtual void Add(JSONNode item) => Add("", item);
		public virtual JSONNode Remove(string key) => null;
		public virtual JSONNode Remove(int index) => null;

		public virtual int AsInt
		{
			get
			{
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0;
			}
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		public virtual float AsFloat
		{
			get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		public virtual double AsDouble
		{
			get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		public virtual bool AsBool
		{
			get { return bool.TryParse(Value, out bool b) ? b : !string.IsNullOrEmpty(Value); }
			set { Value = value ? "true" : "false"; }
		}
		public virtual JSONArray AsArray => this as JSONArray;
		public virtual JSONClass AsObject => this as JSONClass;

		public static implicit operator JSONNode(string s) => new JSONData(s);
		public static implicit operator JSONNode(int i) => new JSONData(i);
		public static implicit operator JSONNode(float f) => new JSONData(f);
		public static implicit operator JSONNode(bool b) => new JSONData(b);
		public static implicit operator string(JSONNode d) => d == null ? null : d.Value;
		public static bool operator ==(JSONNode a, object b)
		{
			bool an = ReferenceEquals(a, null) || a is JSONLazyCreator;
			bool bn = ReferenceEquals(b, null) || b is JSONLazyCreator;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) => !(a == b);
		public override bool Equals(object o) => this == o;
		public override int GetHashCode() => base.GetHashCode();

		public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
		internal abstract void Write(StringBuilder sb);
		internal static void Quote(StringBuilder sb, string s) => sb.Append(JsonSerializer.Serialize(s ?? ""));

		public static JSONNode Parse(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				return From(doc.RootElement);
		}
		static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var c = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject()) c[p.Name] = From(p.Value);
					return c;
				case JsonValueKind.Array:
					var a = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray()) a.Add(From(item));
					return a;
				case JsonValueKind.String: return new JSONData(e.GetString());
				case JsonValueKind.Number: return new JSONData(e.GetRawText(), false);
				case JsonValueKind.True: return new JSONData(true);
				case JsonValueKind.False: return new JSONData(false);
				default: return new JSONData("null", false);
			}
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> list = new List<JSONNode>();
		public override JSONNode this[int index]
		{
			get { return index < 0 || index >= list.Count ? new JSONLazyCreator() : list[index]; }
			// Setting past the end pads the list with empty string nodes up to the index, whereas
			// SimpleJSON appends the value once when the index is out of range.
			set
			{
				while (list.Count <= index) list.Add(new JSONData(""));
				if (index < 0) list.Add(value); else list[index] = value;
			}
		}
		public override JSONNode this[string key] { get { return new JSONLazyCreator(); } set { list.Add(value); } }
		public override int Count => list.Count;
		public override IEnumerable<JSONNode> Childs => list;
		public override void Add(string key, JSONNode item) => list.Add(item);
		/// <summary>
		/// An out-of-range index throws here, where SimpleJSON returns null.
		/// </summary>
		public override JSONNode Remove(int index) { JSONNode n = list[index]; list.RemoveAt(index); return n; }
		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); list[i].Write(sb); }
			sb.Append(']');
		}
	}

	public class JSONClass : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();
		int IndexOf(string key) => items.FindIndex(kv => kv.Key == key);
		public override JSONNode this[string key]
		{
			get { int i = IndexOf(key); return i < 0 ? new JSONLazyCreator() : items[i].Value; }
			set
			{
				int i = IndexOf(key);
				if (i < 0) items.Add(new KeyValuePair<string, JSONNode>(key, value));
				else items[i] = new KeyValuePair<string, JSONNode>(key, value);
			}
		}
		public override JSONNode this[int index]
		{
			get { return index < 0 || index >= items.Count ? new JSONLazyCreator() : items[index].Value; }
			// An out-of-range index throws here, where SimpleJSON ignores the assignment.
			set { items[index] = new KeyValuePair<string, JSONNode>(items[index].Key, value); }
		}
		public override int Count => items.Count;
		public override IEnumerable<JSONNode> Childs => items.Select(kv => kv.Value);
		public IEnumerable<string> Keys => items.Select(kv => kv.Key);
		public override void Add(string key, JSONNode item) => this[key] = item;
		public override JSONNode Remove(string key)
		{
			int i = IndexOf(key);
			if (i < 0) return null;
			JSONNode n = items[i].Value;
			items.RemoveAt(i);
			return n;
		}
		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				Quote(sb, items[i].Key);
				sb.Append(':');
				items[i].Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	public class JSONData : JSONNode
	{
		string data;
		readonly bool isString;
		public JSONData(string s) : this(s, true) { }
		internal JSONData(string s, bool isString) { data = s; this.isString = isString; }
		public JSONData(int i) : this(i.ToString(CultureInfo.InvariantCulture), false) { }
		public JSONData(float f) : this(f.ToString(CultureInfo.InvariantCulture), false) { }
		public JSONData(bool b) : this(b ? "true" : "false", false) { }
		public override string Value { get { return data; } set { data = value; } }
		internal override void Write(StringBuilder sb) { if (isString) Quote(sb, data); else sb.Append(data); }
	}

	// What a missing key or index reads as: equal to null, empty, and zero as a number.
	internal class JSONLazyCreator : JSONNode
	{
		internal override void Write(StringBuilder sb) { }
	}

	public static class JSON
	{
		public static JSONNode Parse(string json) => JSONNode.Parse(json);
	}
}
