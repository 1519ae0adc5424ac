/*
 * Sends a single HTTP GET with a bearer Authorization header and blocks until the response
 * arrives, returning null when anything fails. The request goes to the URL passed in. The base URL
 * and the timeout are static, so every instance and subclass shares them and the last value set
 * applies to all requests. Each call
 * creates its own cancellation source. Cancel can signal it only while that request is in flight,
 * because the finally block disposes and clears it afterwards.
 */
using System;
using System.Net;
using System.Net.Http;

namespace ConMasClient.Common
{
    public class ConMasIoTGatewayCommandBase
    {
        //送信先ベースURl
        private static string _baseCommandURL = String.Empty;

        public static TimeSpan Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public static string BaseCommandURL
        {
            get {
                return _baseCommandURL;
            }
            set { _baseCommandURL = value; }
        }

        private static String AUTHORIZATION = "Authorization";
        private static String AUTHORIZATION_VALUE = "Bearer {0}";

        //処理キャンセル用
        private System.Threading.CancellationTokenSource cts;
        private System.Threading.CancellationToken ct;
        /// <summary>
        /// Defaults to 100 seconds and is copied into each new HttpClient's Timeout.
        /// </summary>
        private static TimeSpan _timeout = new TimeSpan(0, 0, 0, 100);

        public void Cancel()
        {
            System.Threading.CancellationTokenSource source = cts;
            if(source != null)
            {
                try
                {
                    source.Cancel();
                }
                catch (ObjectDisposedException)
                {
                    //処理終了済み
                }
            }
        }

        protected HttpResponseMessage ExecuteGet(String url, String TokenText)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                //タイムアウトの設定
                cts = new System.Threading.CancellationTokenSource();
                ct = cts.Token;
                httpClient.Timeout = Timeout;
                try
                {
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
                    // The token fills "Bearer {0}", so a token "abc" yields the header value
                    // "Bearer abc".
                    request.Headers.Add(AUTHORIZATION, String.Format(AUTHORIZATION_VALUE, TokenText));
                    System.Threading.Tasks.Task<HttpResponseMessage>  ResponsTask = httpClient.SendAsync(request, ct);
                    // Timeouts, cancellation and network failures surface here wrapped in an
                    // AggregateException. The catch blocks below swallow it, so the method falls
                    // through to return null.
                    ResponsTask.Wait();

                    return ResponsTask.Result;
                }
                catch (AggregateException)
                {
                    //タスクの取消
                }
                catch (OperationCanceledException)
                {
                    //スレッドキャンセル
                }
                catch (System.Exception)
                {
                    //未知のエラーが発生
                }
                finally
                {
                    cts.Dispose();
                    cts = null;
                }
            }
            return null;
        }
    }
}
