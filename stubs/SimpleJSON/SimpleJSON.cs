// Stand-in for the SimpleJSON library: only what StorageSJSON calls. JSON text is read and written
// by System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[string key] {
			get { return null; }
			set { }
		}

		public virtual string Value { get; set; }

		public virtual void Add(string key, JSONNode node) { }

		public static implicit operator JSONNode(string s) { return new JSONNode { Value = s }; }

		public static implicit operator string(JSONNode node) { return ReferenceEquals(node, null) ? null : node.Value; }

		internal virtual object ToPlain() { return Value; }

		public override string ToString() { return JsonSerializer.Serialize(ToPlain()); }
	}

	/// <summary>A JSON object: named children, a key added again replacing its node.</summary>
	public class JSONClass : JSONNode
	{
		readonly Dictionary<string, JSONNode> m_children = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key] {
			// A missing key gives null here, where SimpleJSON returns a lazy-creator node.
			get { JSONNode n; return m_children.TryGetValue(key, out n) ? n : null; }
			set { m_children[key] = value; }
		}

		public override void Add(string key, JSONNode node) { m_children[key] = node; }

		internal override object ToPlain()
		{
			Dictionary<string, object> plain = new Dictionary<string, object>();
			foreach (var child in m_children)
				plain[child.Key] = child.Value.ToPlain();
			return plain;
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
				return From(doc.RootElement);
		}

		static JSONNode From(JsonElement e)
		{
			if (e.ValueKind == JsonValueKind.String)
				return e.GetString();
			// An array comes back as its raw text in a string node; SimpleJSON builds a JSONArray.
			if (e.ValueKind != JsonValueKind.Object)
				return e.GetRawText();
			JSONClass node = new JSONClass();
			foreach (JsonProperty p in e.EnumerateObject())
				node.Add(p.Name, From(p.Value));
			return node;
		}
	}
}
