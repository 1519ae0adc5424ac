// Stand-in for Google.Apis.Auth.Mvc's AuthCallbackController (the package is not served): receives Google's redirect,
// exchanges the authorization code through Google.Apis.Auth's flow and goes back to the page named in "state".
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Google.Apis.Auth.OAuth2.Responses;

namespace Google.Apis.Auth.OAuth2.Mvc.Controllers
{
    public abstract class AuthCallbackController : Controller
    {
        /// <summary>The flow, user and callback path of this application.</summary>
        protected abstract FlowMetadata FlowData { get; }

        /// <summary>Called when Google answers an error instead of a code, or the exchange fails.</summary>
        protected virtual ActionResult OnTokenError(TokenErrorResponse errorResponse)
        {
            throw new TokenResponseException(errorResponse);
        }

        [AsyncTimeout(10000)]
        public virtual async Task<ActionResult> IndexAsync(AuthorizationCodeResponseUrl authorizationCode, CancellationToken taskCancellationToken)
        {
            if (string.IsNullOrEmpty(authorizationCode.Code))
            {
                var errorResponse = new TokenErrorResponse(authorizationCode);
                return OnTokenError(errorResponse);
            }

            // The redirect URI sent with the exchange must equal the one of the authorization request.
            string returnUrl = Request.Url.GetLeftPart(System.UriPartial.Authority) + Url.Content("~" + FlowData.AuthCallback);
            string userId = FlowData.GetUserId(this);
            try
            {
                await FlowData.Flow.ExchangeCodeForTokenAsync(userId, authorizationCode.Code, returnUrl, taskCancellationToken).ConfigureAwait(false);
            }
            catch (TokenResponseException ex)
            {
                return OnTokenError(ex.Error);
            }

            string state = authorizationCode.State;
            return new RedirectResult(string.IsNullOrEmpty(state) ? Url.Content("~/") : state);
        }
    }
}
