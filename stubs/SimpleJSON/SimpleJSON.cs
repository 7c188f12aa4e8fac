// Stands in for SimpleJSON, the JSON reading library: JSON.Parse hands the text to System.Text.Json,
// and JSONNode walks the result. A key or index that is not there gives a node that equals null.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return new JSONNode(JsonNode.Parse(text));
		}
	}

	public class JSONNode
	{
		readonly JsonNode node;

		internal JSONNode(JsonNode node) { this.node = node; }

		public JSONNode this[string key]
		{
			get
			{
				JsonObject o = node as JsonObject;
				return new JSONNode(o != null && o.ContainsKey(key) ? o[key] : null);
			}
		}

		public JSONNode this[int index]
		{
			get
			{
				JsonArray a = node as JsonArray;
				return new JSONNode(a != null && index >= 0 && index < a.Count ? a[index] : null);
			}
		}

		/// <summary>The text of a string value, the JSON text of any other value, "" when missing.</summary>
		public string Value
		{
			get
			{
				if (node == null) return "";
				if (node.GetValueKind() == JsonValueKind.String) return node.GetValue<string>();
				return node.ToJsonString();
			}
		}

		public int AsInt { get { return (int)AsDouble; } }

		public float AsFloat { get { return (float)AsDouble; } }

		double AsDouble
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
			}
		}

		public static explicit operator string(JSONNode n) { return n == null ? null : n.Value; }

		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null) return (object)a == null || a.node == null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		public override bool Equals(object obj) { return this == obj; }

		public override int GetHashCode() { return node == null ? 0 : node.GetHashCode(); }
	}
}
