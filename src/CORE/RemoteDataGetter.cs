/*
 * Fetches text from the server with an HTTP GET run from a coroutine, and hands the answer back on
 * the frame loop: callback(hasConnection, answer, requestId). Any failure (no connection, a
 * timeout, a status other than 2xx) gives hasConnection false and an empty answer. When the
 * SERVER_URL setting is given, its scheme, host and port replace the URL's own, the path and query
 * are kept. While a request is pending, each frame waits up to a frame's time for it.
 */
using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace CORE
{
    public class RemoteDataGetter : SingletonGameObject<RemoteDataGetter>
    {
        private const int frameMilliseconds = 33;

        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        public void Get(string url, int requestId, Action<bool, string, int> callback)
        {
            StartCoroutine(get(redirect(url), requestId, callback));
        }

        private IEnumerator get(string url, int requestId, Action<bool, string, int> callback)
        {
            var task = request(url);
            while (!task.Wait(frameMilliseconds))
            {
                yield return null;
            }

            var answer = task.Result;
            callback(answer != null, answer ?? string.Empty, requestId);
        }

        private static async Task<string> request(string url)
        {
            try
            {
                using (var response = await client.GetAsync(url).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        return null;
                    }
                    return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string redirect(string url)
        {
            var server = Environment.GetEnvironmentVariable("SERVER_URL");
            if (string.IsNullOrEmpty(server))
            {
                return url;
            }
            return server.TrimEnd('/') + new Uri(url).PathAndQuery;
        }
    }
}
