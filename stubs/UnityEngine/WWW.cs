// Stands in for UnityEngine.WWW and WWWForm: real HTTP through HttpWebRequest on a background thread; file:// urls read the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly string requestUrl;
        volatile bool finished;
        byte[] body = new byte[0];
        string failure;
        Dictionary<string, string> headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            requestUrl = url;
            Dictionary<string, string> sent = headers != null ? new Dictionary<string, string>(headers) : new Dictionary<string, string>();
            new Thread(() => Run(postData, sent)) { IsBackground = true, Name = "WWW " + url }.Start();
        }

        public bool isDone { get { return finished; } }
        public override bool keepWaiting { get { return !finished; } }

        /// <summary>Null on success, else the failure ("404 Not Found" for an HTTP status).</summary>
        public string error { get { return finished ? failure : null; } }
        public byte[] bytes { get { return finished ? body : new byte[0]; } }
        public string text { get { return finished ? Encoding.UTF8.GetString(body) : ""; } }
        public Dictionary<string, string> responseHeaders { get { return finished ? headers : new Dictionary<string, string>(); } }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            // On data that is not an image this stub logs an error, unlike Unity, which puts a
            // small question-mark image into the texture.
            if (!texture.LoadImage(bytes)) Debug.LogError("WWW: the downloaded data is not an image this texture can load: " + requestUrl);
        }

        void Run(byte[] postData, Dictionary<string, string> sent)
        {
            try
            {
                Uri uri = new Uri(requestUrl);
                if (uri.IsFile)
                {
                    body = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                HttpWebRequest r = (HttpWebRequest)WebRequest.Create(uri);
                r.Method = postData != null ? "POST" : "GET";
                foreach (KeyValuePair<string, string> h in sent)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) r.ContentType = h.Value;
                    else if (string.Equals(h.Key, "User-Agent", StringComparison.OrdinalIgnoreCase)) r.UserAgent = h.Value;
                    else if (string.Equals(h.Key, "Accept", StringComparison.OrdinalIgnoreCase)) r.Accept = h.Value;
                    else r.Headers[h.Key] = h.Value;
                }
                if (postData != null)
                {
                    if (r.ContentType == null) r.ContentType = "application/x-www-form-urlencoded";
                    r.ContentLength = postData.Length;
                    using (Stream s = r.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)r.GetResponse();
                }
                catch (WebException e)
                {
                    response = e.Response as HttpWebResponse;
                    if (response == null) throw;
                }
                using (response)
                {
                    ReadResponse(response);
                    int code = (int)response.StatusCode;
                    if (code < 200 || code >= 300) failure = code + " " + response.StatusDescription;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            finally
            {
                finished = true;
            }
        }

        void ReadResponse(HttpWebResponse response)
        {
            Dictionary<string, string> h = new Dictionary<string, string>();
            h["STATUS"] = "HTTP/" + response.ProtocolVersion + " " + (int)response.StatusCode + " " + response.StatusDescription;
            foreach (string key in response.Headers.AllKeys) h[key.ToUpperInvariant()] = response.Headers[key];
            using (Stream s = response.GetResponseStream())
            using (MemoryStream m = new MemoryStream())
            {
                s.CopyTo(m);
                body = m.ToArray();
            }
            headers = h;
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        /// <summary>The fields as application/x-www-form-urlencoded bytes.</summary>
        public byte[] data
        {
            get
            {
                string s = string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)).ToArray());
                return Encoding.UTF8.GetBytes(s);
            }
        }
    }
}
