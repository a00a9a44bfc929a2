// Stands in for the free "JSONObject" JSON DOM asset (global namespace) that the SDK's callbacks use
// to read native messages field by field; it hands the parsing on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    /// <summary>The value when this node is a JSON string, else null.</summary>
    public string str;
    /// <summary>The value when this node is a JSON number (a fraction is cut off), else 0.</summary>
    public long i;

    private JToken token;

    /// <summary>Text that does not parse gives a node with no value and no fields, printed as "null".</summary>
    public JSONObject(string json) : this(Parse(json))
    {
    }

    private JSONObject(JToken token)
    {
        this.token = token;
        if (token == null)
        {
            return;
        }
        if (token.Type == JTokenType.String)
        {
            str = (string)token;
        }
        else if (token.Type == JTokenType.Integer)
        {
            i = (long)token;
        }
        else if (token.Type == JTokenType.Float)
        {
            i = (long)(double)token;
        }
    }

    public bool HasField(string name)
    {
        JObject obj = token as JObject;
        return obj != null && obj.ContainsKey(name);
    }

    /// <summary>The field's node, or null when this is not an object or has no such field.</summary>
    public JSONObject GetField(string name)
    {
        JObject obj = token as JObject;
        JToken field;
        if (obj == null || !obj.TryGetValue(name, out field))
        {
            return null;
        }
        return new JSONObject(field);
    }

    /// <summary>This node as compact JSON text.</summary>
    public string Print()
    {
        return token == null ? "null" : token.ToString(Formatting.None);
    }

    private static JToken Parse(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            return JToken.Parse(json);
        }
        catch (JsonReaderException)
        {
            return null;
        }
    }
}
