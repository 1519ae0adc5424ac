/*
 * WebClient subclass that keeps one cookie container across all requests of an instance, can send
 * the current Windows credentials, and sets each request's timeout from a minute count.
 */
namespace LibConMas.Utility
{
    /// <summary>
    /// Web 処理の時間を指定できるように、タイムアウトを変更可能とした拡張
    /// クラス。
    /// </summary>
    public class WebClientEx : System.Net.WebClient
    {
        /// <summary>
        /// Shared by every request this client makes, so cookies a server sets, such as a session,
        /// are sent on later calls.
        /// </summary>
        System.Net.CookieContainer _cookieContainer = new System.Net.CookieContainer();

        public WebClientEx()
        {
            this.Timeout = 0;
            this.UseADAuthentication = false;
        }

        public int Timeout { get; set; }
        public bool UseADAuthentication { get; set; }

        protected override System.Net.WebRequest GetWebRequest(
            System.Uri address)
        {
            System.Net.WebRequest request = base.GetWebRequest(address);
            System.Net.HttpWebRequest httpWebRequest = request as System.Net.HttpWebRequest;
            if (httpWebRequest != null)
            {
                httpWebRequest.CookieContainer = _cookieContainer;

                if (this.UseADAuthentication)
                {
                    httpWebRequest.UseDefaultCredentials = false;
                    httpWebRequest.Credentials = System.Net.CredentialCache.DefaultCredentials;
                }
            }

            // Timeout counts minutes: 5 gives 5 × 60 × 1000 = 300000 ms; zero or negative falls
            // back to 100 seconds.
            if (this.Timeout > 0)
            {
                request.Timeout = Timeout * 60 * 1000;
            }
            else
            {
                request.Timeout = 100 * 1000;
            }

            return request;
        }
    }
}
