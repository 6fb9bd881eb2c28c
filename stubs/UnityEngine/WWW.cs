// Stand-in for the Unity engine: WWW and WWWForm, real HTTP (GET, or form-urlencoded POST) on a background task.
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Unity's WWWForm can also carry binary data as multipart. This stub holds only text fields
    /// and is always sent form-urlencoded.
    /// </summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        internal string Encode()
        {
            var sb = new StringBuilder();
            foreach (var f in fields) sb.Append(sb.Length > 0 ? "&" : "").Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
            return sb.ToString();
        }
    }

    /// <summary>
    /// Unity's WWW also exposes bytes, texture and response headers. This stub gives back only url,
    /// isDone, text and error.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        volatile bool done;
        string body = "", err;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r;
                    if (form == null) r = await client.GetAsync(url);
                    else
                    {
                        var content = new ByteArrayContent(Encoding.ASCII.GetBytes(form.Encode()));
                        content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                        r = await client.PostAsync(url, content);
                    }
                    body = await r.Content.ReadAsStringAsync();
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (System.Exception e) { err = e.InnerException != null ? e.InnerException.Message : e.Message; if (string.IsNullOrEmpty(err)) err = "Couldn't connect to host"; }
                done = true;
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string text { get { return done ? body : ""; } }
        public string error { get { return done ? err : null; } }

        // Form encoding as Unity's WWW does it: UTF-8 bytes, space as '+', others as %xx.
        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
                if (b >= 'a' && b <= 'z' || b >= 'A' && b <= 'Z' || b >= '0' && b <= '9' || b == '-' || b == '_' || b == '.' || b == '*') sb.Append((char)b);
                else if (b == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            return sb.ToString();
        }

        public static string UnEscapeURL(string s)
        {
            if (s == null) return null;
            var bytes = new List<byte>();
            var run = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                bool hex = c == '%' && i + 2 < s.Length && System.Uri.IsHexDigit(s[i + 1]) && System.Uri.IsHexDigit(s[i + 2]);
                if (c != '+' && !hex) { run.Append(c); continue; }
                bytes.AddRange(Encoding.UTF8.GetBytes(run.ToString()));
                run.Clear();
                if (hex) { bytes.Add(System.Convert.ToByte(s.Substring(i + 1, 2), 16)); i += 2; }
                else bytes.Add((byte)' ');
            }
            bytes.AddRange(Encoding.UTF8.GetBytes(run.ToString()));
            return Encoding.UTF8.GetString(bytes.ToArray());
        }
    }
}
