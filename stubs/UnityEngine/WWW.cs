// Stand-in for the engine's web requests: real HTTP GET, or POST of a form, on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>Reading text, bytes, texture or error waits for the request to end.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly UnityWebRequest request;
        public WWW(string url) { request = new UnityWebRequest(url, null); }
        public WWW(string url, WWWForm form) { request = new UnityWebRequest(url, form.fields); }

        public bool isDone => request.task.IsCompleted;
        public float progress => isDone ? 1 : request.progress;
        public override bool keepWaiting => !isDone;
        public byte[] bytes { get { request.task.Wait(); return request.data ?? new byte[0]; } }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public string error { get { request.task.Wait(); return request.error; } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>The transfer under WWW: a GET, or a POST of form fields.</summary>
    public class UnityWebRequest
    {
        /// <summary>
        /// Requests here give up after 20 seconds; a UnityWebRequest's default timeout of 0 means
        /// no limit.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        internal readonly Task task;
        internal byte[] data;
        internal string error;
        internal float progress;

        /// <summary>
        /// The transfer starts as soon as the object is built; Unity's UnityWebRequest sends only
        /// when SendWebRequest is called.
        /// </summary>
        public UnityWebRequest(string url, List<KeyValuePair<string, string>> form)
        {
            url = url.Trim();
            task = Task.Run(async () =>
            {
                try
                {
                    using var response = form == null ? await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form));
                    long total = response.Content.Headers.ContentLength ?? 0;
                    using var body = await response.Content.ReadAsStreamAsync();
                    var ms = new MemoryStream();
                    var buf = new byte[8192];
                    int n;
                    while ((n = await body.ReadAsync(buf, 0, buf.Length)) > 0)
                    {
                        ms.Write(buf, 0, n);
                        if (total > 0) progress = Math.Min(0.99f, (float)ms.Length / total);
                    }
                    data = ms.ToArray();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e.InnerException?.Message ?? e.Message;
                }
            });
        }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>The namespace that the parts panel imports; nothing in it is called.</summary>
    public enum ShadowCastingMode { Off, On }
}
