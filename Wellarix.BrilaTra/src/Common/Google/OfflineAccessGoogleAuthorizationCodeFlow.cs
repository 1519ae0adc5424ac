/*
 * Authorization-code flow whose request URL asks Google for offline access and always shows the
 * consent screen, so that the grant includes a refresh token.
 */
using Google.Apis.Auth.OAuth2.Flows;
using System;
using System.Linq;

namespace Wellarix.BrilaTra.Common.Google
{
  /// <summary>
  /// GoogleAuthorizationCodeFlowを継承したオフラインアクセスフロー
  /// </summary>
  public class OfflineAccessGoogleAuthorizationCodeFlow : GoogleAuthorizationCodeFlow
  {
    public OfflineAccessGoogleAuthorizationCodeFlow(Initializer initializer) : base(initializer)
    {
    }

    public override global::Google.Apis.Auth.OAuth2.Requests.AuthorizationCodeRequestUrl CreateAuthorizationCodeRequest(string redirectUri)
    {
      var ret = new global::Google.Apis.Auth.OAuth2.Requests.GoogleAuthorizationCodeRequestUrl(
        new Uri(AuthorizationServerUrl))
      {
        ClientId = ClientSecrets.ClientId,
        Scope = string.Join(" ", Scopes),
        RedirectUri = redirectUri,
        AccessType = "offline",
      };
      // Without a forced consent prompt, Google may omit the refresh token for an account that
      // already granted access.
      ret.Prompt = "consent";

      return ret;
    }

  }
}
