// Stand-in for the JSONObject library (JSON for Unity): the members the scripts call, handed on
// to System.Text.Json.
using System.Text.Json.Nodes;

public class JSONObject
{
    private readonly JsonNode m_Node;

    private JSONObject(JsonNode node)
    {
        m_Node = node;
    }

    /// <summary>
    /// Empty text gives an empty object.
    /// </summary>
    public static JSONObject Create(string text)
    {
        return new JSONObject(string.IsNullOrEmpty(text) ? new JsonObject() : JsonNode.Parse(text));
    }

    public JSONObject this[string name] => new JSONObject(m_Node[name]);

    /// <summary>
    /// A string value's text; other values as JSON.
    /// </summary>
    public string str => m_Node is JsonValue value && value.TryGetValue(out string text) ? text : m_Node?.ToJsonString();

    public bool HasField(string name)
    {
        return m_Node is JsonObject obj && obj.ContainsKey(name);
    }

    public void AddField(string name, string value)
    {
        m_Node.AsObject().Add(name, value);
    }

    public void SetField(string name, string value)
    {
        m_Node[name] = value;
    }

    public void RemoveField(string name)
    {
        m_Node.AsObject().Remove(name);
    }

    public override string ToString()
    {
        return m_Node.ToJsonString();
    }
}
