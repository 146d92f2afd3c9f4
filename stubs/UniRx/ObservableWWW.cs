// Stand-in for UniRx's ObservableWWW (neuecc), not the real library: a real HTTP GET (System.Net.Http) in
// the background whose result reaches subscribers on the main thread (MainThreadDispatcher). A non-success
// status or a failed request arrives as WWWErrorException. Disposing the subscription cancels the request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UniRx
{
    public interface IProgress<T>
    {
        void Report(T value);
    }

    public static class ObservableWWW
    {
        static readonly HttpClient client = new HttpClient();

        public static IObservable<string> Get(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
            => Observable.Create<string>(observer =>
            {
                var cancel = new CancellationTokenSource();
                int epoch = MainThreadDispatcher.epoch;
                Request(url, headers, cancel.Token).ContinueWith(task => MainThreadDispatcher.Post(_ =>
                {
                    if (cancel.IsCancellationRequested || epoch != MainThreadDispatcher.epoch) return;
                    if (task.IsFaulted)
                    {
                        observer.OnError(task.Exception.InnerException);
                        return;
                    }
                    // Progress is reported once, as 1, and only on success. UniRx's ObservableWWW
                    // reports the download's progress repeatedly while the download runs.
                    progress?.Report(1f);
                    observer.OnNext(task.Result);
                    observer.OnCompleted();
                }, null));
                return new Disposable(cancel.Cancel);
            });

        static async Task<string> Request(string url, Dictionary<string, string> headers, CancellationToken token)
        {
            WWWErrorException error;
            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Get, url);
                if (headers != null)
                    foreach (var header in headers) request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                using var response = await client.SendAsync(request, token);
                if (response.IsSuccessStatusCode) return await response.Content.ReadAsStringAsync(token);
                var responseHeaders = response.Headers.Concat(response.Content.Headers)
                    .ToDictionary(h => h.Key, h => string.Join(", ", h.Value));
                error = new WWWErrorException((int)response.StatusCode + " " + response.ReasonPhrase, response.StatusCode, responseHeaders);
            }
            catch (Exception e) when (!token.IsCancellationRequested)
            {
                error = new WWWErrorException(e.Message, null, new Dictionary<string, string>());
            }
            throw error;
        }
    }

    public class WWWErrorException : Exception
    {
        public string RawErrorMessage { get; private set; }
        public bool HasResponse { get; private set; }
        public HttpStatusCode StatusCode { get; private set; }
        public Dictionary<string, string> ResponseHeaders { get; private set; }

        internal WWWErrorException(string rawErrorMessage, HttpStatusCode? statusCode, Dictionary<string, string> responseHeaders)
            : base(rawErrorMessage)
        {
            RawErrorMessage = rawErrorMessage;
            HasResponse = statusCode.HasValue;
            StatusCode = statusCode ?? default(HttpStatusCode);
            ResponseHeaders = responseHeaders;
        }
    }
}
