// Stand-in for the Unity engine's web requests (WWW, WWWForm, UnityEngine.Networking). They make
// real HTTP requests with HttpClient in the background, so HTTP_PROXY points every fixed address
// the game names at the web host stand-in on this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly MultipartFormDataContent content = new MultipartFormDataContent();
        public void AddField(string fieldName, string value) { content.Add(new StringContent(value), fieldName); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            ByteArrayContent part = new ByteArrayContent(contents);
            part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
            content.Add(part, fieldName, fileName);
        }
    }

    internal sealed class WebResult
    {
        internal static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        internal string error;
        internal bool httpError;
        internal byte[] data = new byte[0];

        /// <summary>Runs the request; a failure becomes the error text, as Unity reports it.</summary>
        internal static async Task<WebResult> Run(Func<Task<HttpResponseMessage>> send)
        {
            WebResult r = new WebResult();
            try
            {
                using (HttpResponseMessage response = await send())
                {
                    r.data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        r.httpError = true;
                        r.error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                r.error = e.InnerException?.Message ?? e.Message;
            }
            return r;
        }
    }

    public class WWW : IDisposable
    {
        readonly Task<WebResult> request;

        public WWW(string url)
        {
            request = Task.Run(() => WebResult.Run(() => WebResult.client.GetAsync(url)));
        }

        public WWW(string url, WWWForm form)
        {
            request = Task.Run(() => WebResult.Run(() => WebResult.client.PostAsync(url, form.content)));
        }

        public bool isDone { get { return request.IsCompleted; } }
        /// <summary>A coroutine waiting on the request resumes once it is done: the frame waits for it,
        /// so a run of frames repeats exactly whatever the network's speed.</summary>
        internal bool Finish() { request.Wait(); return true; }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? request.Result.error : null; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(request.Result.data) : string.Empty; } }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] data = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        Task<WebResult> request;

        UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public AsyncOperation Send()
        {
            request = Task.Run(() => WebResult.Run(() => WebResult.client.GetAsync(url)));
            return new AsyncOperation();
        }

        bool Finished
        {
            get
            {
                if (request == null || !request.IsCompleted) return false;
                downloadHandler.data = request.Result.data;
                return true;
            }
        }
        public bool isDone { get { return Finished; } }
        public bool isNetworkError { get { return Finished && request.Result.error != null && !request.Result.httpError; } }
        public bool isHttpError { get { return Finished && request.Result.httpError; } }
        public string error { get { return Finished ? request.Result.error : null; } }
        public void Dispose() { }
    }
}
