// Stand-in for the engine, written for this project: not the real engine. Web requests sent for
// real with HttpClient on a background task; the frame loop sees the result once isDone is true.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        private readonly string name;
        private readonly byte[] data;
        public MultipartFormDataSection(string name, string data) : this(name, Encoding.UTF8.GetBytes(data ?? "")) { }
        public MultipartFormDataSection(string name, byte[] data) { this.name = name; this.data = data ?? Array.Empty<byte>(); }
        public string sectionName => name;
        public byte[] sectionData => data;
    }

    public class DownloadHandler
    {
        private byte[] m_Data;
        private string m_Text;
        internal void Set(byte[] bytes) { m_Data = bytes; m_Text = Encoding.UTF8.GetString(bytes); }
        public byte[] data => m_Data;
        public string text => m_Text;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation() { }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// All requests share one client with a 30-second timeout, while a Unity request has no
        /// timeout unless its timeout property is set.
        /// </summary>
        internal static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly List<IMultipartFormSection> sections;

        private UnityWebRequest(string url, List<IMultipartFormSection> sections) { this.url = url; this.sections = sections; }

        public string url { get; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections) =>
            new UnityWebRequest(uri, multipartFormSections ?? new List<IMultipartFormSection>());

        /// <summary>Sends a multipart/form-data POST in the background.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            var parts = sections.ToArray();
            Engine.SendInBackground(async () =>
            {
                try
                {
                    using var content = new MultipartFormDataContent();
                    foreach (IMultipartFormSection s in parts) content.Add(new ByteArrayContent(s.sectionData), s.sectionName);
                    using HttpResponseMessage response = await client.PostAsync(url, content);
                    downloadHandler.Set(await response.Content.ReadAsByteArrayAsync());
                }
                catch (Exception)
                {
                    // A failure leaves only an empty reply and records no error, while Unity's
                    // request reports the failure through its error and result properties.
                    downloadHandler.Set(Array.Empty<byte>());
                }
                op.done = true;
            });
            return op;
        }

        /// <summary>Nothing native to release here; the reply stays readable.</summary>
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    }

    /// <summary>A form POST sent in the background; yielding it waits until it is done.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private volatile bool m_Done;
        private string m_Text = "", m_Error;

        public WWW(string url, WWWForm form)
        {
            var fields = form?.fields.ToArray() ?? Array.Empty<KeyValuePair<string, string>>();
            Engine.SendInBackground(async () =>
            {
                try
                {
                    using var content = new FormUrlEncodedContent(fields);
                    using HttpResponseMessage response = await Networking.UnityWebRequest.client.PostAsync(url, content);
                    m_Text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) m_Error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
                }
                catch (Exception e) { m_Error = "Cannot connect to destination host: " + e.Message; }
                m_Done = true;
            });
        }

        public bool isDone => m_Done;
        public string error => m_Done ? m_Error : null;
        public string text => m_Done ? m_Text : "";
        public override bool keepWaiting => !m_Done;
        public void Dispose() { }
    }
}
