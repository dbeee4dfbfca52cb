// Stand-in for the JSON plug-in (JSONObject): parses and writes JSON on System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>A JSON value: an object's fields by name, an object's or array's items by index, a number or a string.</summary>
public class JSONObject
{
    readonly JsonNode m_Node;

    public JSONObject() { m_Node = new JsonObject(); }

    public JSONObject(string json) { m_Node = JsonNode.Parse(json); }

    JSONObject(JsonNode node) { m_Node = node; }

    /// <summary>The field names of an object, in the order of the text.</summary>
    public List<string> keys
    {
        get { return m_Node is JsonObject o ? o.Select(p => p.Key).ToList() : new List<string>(); }
    }

    public int Count
    {
        get { return m_Node is JsonObject o ? o.Count : m_Node is JsonArray a ? a.Count : 0; }
    }

    public JSONObject this[int index]
    {
        get { return new JSONObject(m_Node is JsonArray a ? a[index] : m_Node.AsObject().GetAt(index).Value); }
    }

    public float f
    {
        get { return m_Node != null && m_Node.GetValueKind() == JsonValueKind.Number ? float.Parse(m_Node.ToJsonString(), CultureInfo.InvariantCulture) : 0f; }
    }

    public string str
    {
        get { return m_Node != null && m_Node.GetValueKind() == JsonValueKind.String ? m_Node.GetValue<string>() : null; }
    }

    public bool HasField(string name)
    {
        return m_Node is JsonObject o && o.ContainsKey(name);
    }

    /// <summary>The field's value, or null when the object has no such field.</summary>
    public JSONObject GetField(string name)
    {
        return HasField(name) ? new JSONObject(m_Node[name]) : null;
    }

    public void AddField(string name, int value) { m_Node.AsObject().Add(name, value); }

    public void AddField(string name, string value) { m_Node.AsObject().Add(name, value); }

    public override string ToString() { return m_Node == null ? "null" : m_Node.ToJsonString(); }
}
