// Stand-in for the SimpleJSON library: parsing is handed on to System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement element;
		readonly bool exists;
		internal JSONNode(JsonElement element, bool exists) { this.element = element; this.exists = exists; }
		public JSONNode this[string key]
		{
			get { return exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement e) ? new JSONNode(e, true) : new JSONNode(default, false); }
		}
		public string Value
		{
			get { return !exists ? string.Empty : element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText(); }
		}
		public float AsFloat { get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0; } }
		public int AsInt { get { return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : (int)AsFloat; } }
		/// <summary>
		/// Explicit here, while SimpleJSON's own conversion to string is implicit.
		/// </summary>
		public static explicit operator string(JSONNode node) { return node == null ? null : node.Value; }
	}

	public static class JSON
	{
		public static JSONNode Parse(string text) { return new JSONNode(JsonDocument.Parse(text).RootElement.Clone(), true); }
	}
}
