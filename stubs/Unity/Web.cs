// Stand-in for the Unity engine: WWW and WWWForm make a real HTTP POST of the form's fields. The
// setting TADPOLE_SERVER_URL (a base URL) replaces the scheme and host of every request, so that the
// game's fixed server names reach a server on this machine; unset, a request goes where the code says.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    /// <summary>The request completes while it is made, so a coroutine that yields it resumes the next frame.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string url { get; private set; }
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public WWW(string url, WWWForm form)
        {
            this.url = Redirect(url);
            try
            {
                using (HttpResponseMessage response = client.PostAsync(this.url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult())
                {
                    text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is UriFormatException)
            {
                error = e.Message;
                text = string.Empty;
            }
            isDone = true;
        }

        static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("TADPOLE_SERVER_URL");
            if (string.IsNullOrEmpty(server))
            {
                return url;
            }
            Uri original = new Uri(url);
            return server.TrimEnd('/') + original.PathAndQuery;
        }
    }
}
