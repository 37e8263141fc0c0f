// Stand-in for the JSONObject library the scripts use: a JSON tree that hands on to
// Newtonsoft.Json.Linq. Text that is not JSON gives an object with no fields.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    readonly JToken token;

    JSONObject(JToken token) { this.token = token; }
    public JSONObject(Type type) { token = type == Type.ARRAY ? new JArray() : (JToken)new JObject(); }
    public JSONObject(string text) : this(Parse(text)) { }
    /// <summary>
    /// This stub ignores maxDepth, storeExcessLevels and strict and parses the whole text, while
    /// the JSONObject library stops at maxDepth.
    /// </summary>
    public JSONObject(string text, int maxDepth, bool storeExcessLevels, bool strict) : this(text) { }

    static JToken Parse(string text)
    {
        try { return JToken.Parse(text ?? ""); }
        catch (JsonException) { return new JObject(); }
    }

    public bool IsArray => token is JArray;
    public List<JSONObject> list => token is JContainer c ? c.Children().Select(t => new JSONObject(t is JProperty p ? p.Value : t)).ToList() : new List<JSONObject>();

    public bool HasField(string name) => token is JObject o && o.ContainsKey(name);
    public JSONObject GetField(string name) => HasField(name) ? new JSONObject(((JObject)token)[name]) : null;
    /// <summary>The callback runs only when the field is there.</summary>
    public void GetField(string name, Action<JSONObject> callback) { if (HasField(name)) callback(GetField(name)); }

    public void AddField(string name, string value) => ((JObject)token)[name] = value;
    public void AddField(string name, int value) => ((JObject)token)[name] = value;
    public void AddField(string name, bool value) => ((JObject)token)[name] = value;
    public void AddField(string name, JSONObject value) => ((JObject)token).Add(name, value.token);
    public void Add(string value) => ((JArray)token).Add(value);

    public override string ToString() => token.ToString(Formatting.None);
    public string print(bool pretty) => token.ToString(pretty ? Formatting.Indented : Formatting.None);
}
