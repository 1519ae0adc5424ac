// Stand-in for Google.Apis.Auth.Mvc's FlowMetadata (the package is not served): the members 007 overrides and the callback reads.
using System.Web.Mvc;
using Google.Apis.Auth.OAuth2.Flows;

namespace Google.Apis.Auth.OAuth2.Mvc
{
    /// <summary>
    /// The authorization code flow of one application, the user it runs for, and the path that Google redirects back to.
    /// </summary>
    public abstract class FlowMetadata
    {
        /// <summary>Path of the callback action, relative to the application root.</summary>
        public virtual string AuthCallback
        {
            get { return "/AuthCallback/IndexAsync"; }
        }

        /// <summary>The flow that exchanges the authorization code and stores the token.</summary>
        public abstract IAuthorizationCodeFlow Flow { get; }

        /// <summary>The key under which the flow's data store keeps this user's token.</summary>
        public abstract string GetUserId(Controller controller);
    }
}
