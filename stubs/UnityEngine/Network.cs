// Stand-in for Unity's WWW, WWWForm, AssetBundle and Caching: synchronous HTTP to GAME_SERVER (scheme+host replaced, path kept), bundles kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly StringBuilder fields = new StringBuilder();
        public void AddField(string fieldName, string value)
        {
            if (fields.Length > 0) fields.Append('&');
            fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        AssetBundle bundle;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { this.url = url; Request(postData, headers); }
        WWW(string url, byte[] cached) { this.url = url; bytes = cached; }

        public string url { get; }
        /// <summary>
        /// The request has already run in the constructor, so this is always true and progress
        /// always 1, unlike Unity, where isDone stays false until the download finishes.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public override bool keepWaiting { get { return false; } }
        /// <summary>
        /// Disposing does nothing here, unlike Unity, where it aborts an unfinished request and
        /// frees its resources.
        /// </summary>
        public void Dispose() { }

        void Request(byte[] postData, Dictionary<string, string> headers)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            try
            {
                if (string.IsNullOrEmpty(server)) throw new HttpRequestException();
                var uri = new Uri(url);
                // Runs of slashes in the path are collapsed to one before it is sent, which Unity
                // does not do to the URL it is given.
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, server.TrimEnd('/') + Regex.Replace(uri.AbsolutePath, "/+", "/") + uri.Query);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (req.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                        else if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using (HttpResponseMessage resp = client.Send(req))
                {
                    var body = new MemoryStream();
                    resp.Content.ReadAsStream().CopyTo(body);
                    bytes = body.ToArray();
                    foreach (var h in resp.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in resp.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    string status = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    responseHeaders["STATUS"] = "HTTP/1.1 " + status;
                    if (!resp.IsSuccessStatusCode) error = status;
                }
            }
            catch (HttpRequestException) { error = "Cannot connect to destination host"; }
            catch (Exception e) { error = e.Message; }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            if (Caching.store.TryGetValue(Caching.Key(url, version), out byte[] cached)) return new WWW(url, cached);
            var www = new WWW(url);
            if (www.error == null) Caching.store[Caching.Key(url, version)] = www.bytes;
            return www;
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle != null || bytes == null || error != null) return bundle;
                if (AssetBundle.loaded.Contains(url))
                {
                    Debug.LogError("The AssetBundle '" + url + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                    return null;
                }
                AssetBundle.loaded.Add(url);
                return bundle = new AssetBundle { url = url, data = bytes, name = url };
            }
        }
    }

    public sealed class AssetBundle : Object
    {
        internal static readonly HashSet<string> loaded = new HashSet<string>();
        internal string url;
        internal byte[] data;

        public T LoadAsset<T>(string name) where T : Object
        {
            if (typeof(T) == typeof(Sprite)) return new Sprite(name) as T;
            if (typeof(T) == typeof(AudioClip)) return AudioClip.FromWav(name, data) as T;
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(url); destroyed = true; }
    }

    public static class Caching
    {
        internal static readonly Dictionary<string, byte[]> store = new Dictionary<string, byte[]>();
        internal static string Key(string url, int version) { return version + " " + url; }
        public static bool IsVersionCached(string url, int version) { return store.ContainsKey(Key(url, version)); }
        public static bool CleanCache() { store.Clear(); return true; }
        internal static void Reset() { store.Clear(); AssetBundle.loaded.Clear(); }
    }
}
