// Stand-in for the Unity engine: WWW over real HTTP, PlayerPrefs saved to this device's
// file, and the device's Android classes, which print the intent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public void AddField(string name, string value) => fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] body = new byte[0];
        public string error { get; private set; }
        public bool isDone => task.IsCompleted;
        public string text => Encoding.UTF8.GetString(body);
        public byte[] bytes => body;
        public string url { get; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            task = Send(request);
            Player.Track(task);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using var response = await client.SendAsync(request);
                body = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }

        public Texture2D texture { get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
        public void LoadImageIntoTexture(Texture2D tex) { tex.data = body; tex.name = url; tex.width = tex.height = body.Length > 0 ? 1 : 0; }
        public void Dispose() { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        /// <summary>This device's prefs file: a setting (PREFS_FILE); none means nothing is saved.</summary>
        public static string File = Environment.GetEnvironmentVariable("PREFS_FILE");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!string.IsNullOrEmpty(File) && System.IO.File.Exists(File))
                    foreach (var p in JsonDocument.Parse(System.IO.File.ReadAllText(File)).RootElement.EnumerateObject())
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (p.Value.TryGetInt32(out var i) ? i : (object)p.Value.GetSingle()) : p.Value.GetString();
                return values;
            }
        }

        /// <summary>Forget what is in memory (a new device, or read the file again).</summary>
        public static void Reload() => values = null;
        public static IEnumerable<KeyValuePair<string, object>> All => Values.OrderBy(p => p.Key, StringComparer.Ordinal);

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void Save()
        {
            if (!string.IsNullOrEmpty(File)) System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }

    /// <summary>The device: Android classes record what the scripts set and print the intent they start.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        readonly List<string> parts = new List<string>();
        public string Value;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        static string Constant(string name) => name.StartsWith("ACTION_") ? "android.intent.action." + name.Substring(7) : name.StartsWith("EXTRA_") ? "android.intent.extra." + name.Substring(6) : name;

        public T GetStatic<T>(string field)
        {
            if (typeof(T) == typeof(string)) return (T)(object)Constant(field);
            return (T)(object)new AndroidJavaObject(field);
        }
        public T CallStatic<T>(string method, params object[] args) => (T)(object)new AndroidJavaObject(className) { Value = string.Join(",", args) };
        public T Call<T>(string method, params object[] args)
        {
            string Show(object a) => a is AndroidJavaObject o ? o.Value : a?.ToString();
            string name = method.StartsWith("set") ? method.Substring(3).ToLowerInvariant() : method == "putExtra" ? "extra" : method;
            parts.Add(name + "=" + string.Join(": ", args.Select(Show)).Replace("\n", " "));
            return (T)(object)this;
        }
        public void Call(string method, params object[] args)
        {
            if (method == "startActivity" && args.Length > 0 && args[0] is AndroidJavaObject intent)
                Player.Print("[device] intent " + string.Join(", ", intent.parts));
            else Player.Print("[device] " + className + "." + method);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
