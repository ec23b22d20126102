// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm doing real HTTP requests.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>
    /// A GET, or a POST of the form's fields (application/x-www-form-urlencoded), started at construction;
    /// a coroutine yielding it waits until the answer is in. The host's frames run faster than real
    /// time, so the frame that checks a loading request waits for its answer (10 s at most).
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<(byte[] bytes, string error)> request;

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form) { request = Fetch(url, form); }

        static async Task<(byte[], string)> Fetch(string url, WWWForm form)
        {
            try
            {
                using HttpResponseMessage answer = form == null
                    ? await client.GetAsync(url)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                byte[] body = await answer.Content.ReadAsByteArrayAsync();
                return (body, answer.IsSuccessStatusCode ? null : (int)answer.StatusCode + " " + answer.ReasonPhrase);
            }
            catch (Exception e)
            {
                return (new byte[0], e.InnerException?.Message ?? e.Message);
            }
        }

        public bool isDone => request.IsCompleted;
        public override bool keepWaiting => !request.Wait(TimeSpan.FromSeconds(10));
        public byte[] bytes => isDone ? request.Result.bytes : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public string error => isDone ? request.Result.error : null;

        public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
        // The download holds no native buffer here.
        public void Dispose() { }
    }
}
