// Stands in for UnityEngine.WWW and WWWForm: file paths, file:// and http(s):// GET/POST,
// finished by the time the constructor returns, except an http(s) GET, which is fetched in the
// background (isDone, progress) as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed partial class WWW : IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        byte[] m_Bytes = new byte[0];
        AssetBundle m_AssetBundle;
        volatile bool m_Done = true;
        long m_Received;
        long m_Length;

        public string url { get; private set; }
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        public WWW(string url)
        {
            Fetch(url, null, null);
        }

        public WWW(string url, WWWForm form)
        {
            Fetch(url, form.data, form.headers);
        }

        public WWW(string url, byte[] postData)
        {
            Fetch(url, postData, null);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Fetch(url, postData, headers);
        }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            Dictionary<string, string> h = new Dictionary<string, string>();
            if (headers != null)
            {
                foreach (DictionaryEntry e in headers)
                {
                    h[e.Key.ToString()] = e.Value == null ? "" : e.Value.ToString();
                }
            }
            Fetch(url, postData, h);
        }

        void Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    if (postData == null)
                    {
                        m_Done = false;
                        System.Threading.Tasks.Task.Run(() => FetchInBackground(url, headers));
                        return;
                    }
                    FetchHttp(url, postData, headers);
                }
                else
                {
                    string path = url;
                    if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    {
                        path = Uri.UnescapeDataString(path.Substring(7));
                    }
                    if (!File.Exists(path))
                    {
                        error = "Couldn't open file " + path;
                        return;
                    }
                    m_Bytes = File.ReadAllBytes(path);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        void FetchInBackground(string url, Dictionary<string, string> headers)
        {
            try
            {
                FetchHttp(url, null, headers);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            m_Done = true;
        }

        void FetchHttp(string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            string contentType = "application/x-www-form-urlencoded";
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        contentType = h.Value;
                    }
                    else
                    {
                        request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
            }
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            using (HttpResponseMessage response = s_Http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult())
            {
                m_Length = response.Content.Headers.ContentLength ?? 0;
                MemoryStream received = new MemoryStream();
                using (Stream body = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                {
                    byte[] buffer = new byte[16384];
                    int n;
                    while ((n = body.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        received.Write(buffer, 0, n);
                        System.Threading.Interlocked.Exchange(ref m_Received, received.Length);
                    }
                }
                m_Bytes = received.ToArray();
                responseHeaders["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                {
                    responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                }
                foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                {
                    responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                }
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
        }

        public bool isDone
        {
            get { return m_Done; }
        }

        public float progress
        {
            get
            {
                if (m_Done)
                {
                    return 1f;
                }
                long length = System.Threading.Interlocked.Read(ref m_Length);
                return length > 0 ? (float)System.Threading.Interlocked.Read(ref m_Received) / length : 0f;
            }
        }

        public float uploadProgress
        {
            // This is always 1 in this stub, even while a background GET is running, unlike Unity,
            // which reports how much of the request has been sent.
            get { return 1f; }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public int bytesDownloaded
        {
            // This is 0 until a background GET has finished, because m_Bytes is only filled at the
            // end, while Unity counts bytes as they arrive.
            get { return m_Bytes.Length; }
        }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(m_Bytes);
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImage(m_Bytes);
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_AssetBundle == null && error == null && m_Bytes.Length > 0)
                {
                    m_AssetBundle = AssetBundle.CreateFromMemoryImmediate(m_Bytes);
                }
                return m_AssetBundle;
            }
        }

        /// <summary>
        /// Does nothing in this stub, so a background GET keeps running, unlike Unity, where
        /// Dispose aborts the request and frees its resources.
        /// </summary>
        public void Dispose()
        {
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }
    }

    public sealed partial class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
        readonly List<string> m_FileNames = new List<string>();
        readonly List<string> m_Types = new List<string>();
        readonly string m_Boundary = "standin" + Guid.NewGuid().ToString("N");
        bool m_Multipart;

        public void AddField(string fieldName, string value)
        {
            Add(fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null);
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream");
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, "application/octet-stream");
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            Add(fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType ?? "application/octet-stream");
        }

        void Add(string name, byte[] value, string fileName, string type)
        {
            m_Fields.Add(new KeyValuePair<string, byte[]>(name, value));
            m_FileNames.Add(fileName);
            m_Types.Add(type);
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        // The body: url-encoded fields, or multipart/form-data once binary data is added.
        public byte[] data
        {
            get
            {
                MemoryStream body = new MemoryStream();
                if (!m_Multipart)
                {
                    List<string> pairs = new List<string>();
                    foreach (KeyValuePair<string, byte[]> f in m_Fields)
                    {
                        pairs.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.Value)));
                    }
                    return Encoding.UTF8.GetBytes(string.Join("&", pairs));
                }
                for (int i = 0; i < m_Fields.Count; i++)
                {
                    StringBuilder head = new StringBuilder();
                    head.Append("--").Append(m_Boundary).Append("\r\n");
                    head.Append("Content-Disposition: form-data; name=\"").Append(m_Fields[i].Key).Append('"');
                    if (m_FileNames[i] != null)
                    {
                        head.Append("; filename=\"").Append(m_FileNames[i]).Append('"');
                    }
                    head.Append("\r\n");
                    head.Append("Content-Type: ").Append(m_Types[i] ?? "text/plain; charset=\"utf-8\"").Append("\r\n\r\n");
                    byte[] h = Encoding.UTF8.GetBytes(head.ToString());
                    body.Write(h, 0, h.Length);
                    body.Write(m_Fields[i].Value, 0, m_Fields[i].Value.Length);
                    body.Write(new byte[] { 13, 10 }, 0, 2);
                }
                byte[] end = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
                body.Write(end, 0, end.Length);
                return body.ToArray();
            }
        }
    }
}
