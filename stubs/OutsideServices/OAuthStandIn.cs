// Stand-in for the identity providers the project's code talks to: the Microsoft identity platform (OpenID
// discovery, JWKS, authorize with id_token/form_post, token, logout), Google OAuth (auth, token, userinfo), Graph's
// /me (and Direct's users/me), and the token endpoints of Box, Autodesk (BIM360), Direct and IWpro. Codes and tokens are issued for the
// user named at the authorize step (login_hint, or the form it shows) and are checked when they come back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    /// <summary>RS256 signing key with its certificate (made once with openssl into the data folder).</summary>
    public class TokenSigner
    {
        public X509Certificate2 Certificate { get; }
        public string Kid => Certificate.Thumbprint;

        public TokenSigner(string data)
        {
            Directory.CreateDirectory(data);
            var pfx = Path.Combine(data, "signing.pfx");
            if (!File.Exists(pfx))
            {
                var key = Path.Combine(data, "signing-key.pem");
                var cert = Path.Combine(data, "signing-cert.pem");
                Run("openssl", $"req -x509 -newkey rsa:2048 -nodes -keyout \"{key}\" -out \"{cert}\" -days 3650 -subj /CN=outside-services");
                Run("openssl", $"pkcs12 -export -in \"{cert}\" -inkey \"{key}\" -out \"{pfx}\" -passout pass:outside -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
            }
            Certificate = new X509Certificate2(pfx, "outside", X509KeyStorageFlags.Exportable);
        }

        private static void Run(string file, string args)
        {
            var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardError = true });
            p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0) throw new InvalidOperationException(file + " " + args + " failed");
        }

        public string Sign(JObject payload)
        {
            var header = new JObject { ["alg"] = "RS256", ["typ"] = "JWT", ["kid"] = Kid, ["x5t"] = B64(Certificate.GetCertHash()) };
            var input = B64(Encoding.UTF8.GetBytes(header.ToString(Newtonsoft.Json.Formatting.None))) + "." +
                        B64(Encoding.UTF8.GetBytes(payload.ToString(Newtonsoft.Json.Formatting.None)));
            var sig = Certificate.GetRSAPrivateKey().SignData(Encoding.ASCII.GetBytes(input), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return input + "." + B64(sig);
        }

        public JObject Jwk()
        {
            var p = Certificate.GetRSAPublicKey().ExportParameters(false);
            return new JObject
            {
                ["kty"] = "RSA", ["use"] = "sig", ["alg"] = "RS256", ["kid"] = Kid,
                ["x5t"] = B64(Certificate.GetCertHash()), ["n"] = B64(p.Modulus), ["e"] = B64(p.Exponent),
                ["x5c"] = new JArray(Convert.ToBase64String(Certificate.RawData)),
            };
        }

        public static string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        public static byte[] UnB64(string s)
        {
            s = s.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }
    }

    public class OAuthStandIn : IHandler
    {
        private class Grant
        {
            public string ClientId, User, Scope, RedirectUri, Nonce, Tenant;
        }

        private readonly string baseUrl;
        private readonly TokenSigner signer;
        private readonly Dictionary<string, Grant> codes = new Dictionary<string, Grant>();
        private readonly Dictionary<string, Grant> refreshTokens = new Dictionary<string, Grant>();

        /// <summary>The issuer the Microsoft-style id_token carries: {IssuerBase}/{tenant}/v2.0 (the value 001 validates).</summary>
        public static string IssuerBase = "https://login.microsoftonline.com";

        public OAuthStandIn(string baseUrl, TokenSigner signer)
        {
            this.baseUrl = baseUrl;
            this.signer = signer;
        }

        public Resp Handle(Req r)
        {
            var p = r.Path.TrimEnd('/');
            var s = r.Segments;
            // "/{tenant}/oauth2/..." and "/{tenant}/discovery/..." carry a tenant
            var tenant = s.Length > 1 && (s[1] == "oauth2" || s[1] == "discovery" || s[1] == "v2.0" || s[1] == ".well-known") ? s[0] : null;

            if (p.EndsWith("/.well-known/openid-configuration")) return Discovery(tenant);
            if (p.EndsWith("/discovery/v2.0/keys") || p.EndsWith("/discovery/keys") || p.EndsWith("/oauth2/v3/certs"))
                return Resp.Json(new JObject { ["keys"] = new JArray(signer.Jwk()) });
            if (p.EndsWith("/oauth2/logout") || p.EndsWith("/oauth2/v2.0/logout"))
                return r["post_logout_redirect_uri"] != null ? Resp.Redirect(r["post_logout_redirect_uri"]) : Resp.Html("<p>signed out</p>");
            if (s.Length > 0 && (s.Last() == "authorize" || p == "/o/oauth2/v2/auth" || p == "/o/oauth2/auth")) return Authorize(r, tenant);
            if (r.Method == "POST" && s.Length > 0 && (s.Last() == "token" || p == "/authentication/v1/authenticate")) return Token(r, tenant);
            if (p == "/oauth2/v2/userinfo" || p == "/oauth2/v3/userinfo" || p == "/v1/userinfo" || p == "/v1.0/me" || p == "/userinfo" || p.EndsWith("/albero-app-server/users/me"))
            {
                var user = UserOf(r);
                if (user == null) return Resp.Error(401, "invalid_token", "no valid bearer token");
                return Resp.Json(new JObject
                {
                    ["id"] = Oid(user), ["sub"] = Oid(user), ["email"] = user, ["verified_email"] = true, ["email_verified"] = true,
                    ["mail"] = user, ["userPrincipalName"] = user, ["displayName"] = user, ["name"] = user, ["display_name"] = user,
                });
            }
            return null;
        }

        private Resp Discovery(string tenant)
        {
            var b = baseUrl + (tenant == null ? "" : "/" + tenant);
            return Resp.Json(new JObject
            {
                ["issuer"] = Issuer(tenant),
                ["authorization_endpoint"] = b + "/oauth2/v2.0/authorize",
                ["token_endpoint"] = b + "/oauth2/v2.0/token",
                ["end_session_endpoint"] = b + "/oauth2/v2.0/logout",
                ["jwks_uri"] = b + "/discovery/v2.0/keys",
                ["userinfo_endpoint"] = baseUrl + "/userinfo",
                ["response_types_supported"] = new JArray("code", "id_token", "code id_token"),
                ["response_modes_supported"] = new JArray("query", "fragment", "form_post"),
                ["subject_types_supported"] = new JArray("pairwise"),
                ["id_token_signing_alg_values_supported"] = new JArray("RS256"),
                ["scopes_supported"] = new JArray("openid", "profile", "email", "offline_access"),
            });
        }

        private string Issuer(string tenant) => tenant == null ? baseUrl : IssuerBase + "/" + tenant + "/v2.0";

        private Resp Authorize(Req r, string tenant)
        {
            var redirectUri = r["redirect_uri"];
            if (string.IsNullOrEmpty(redirectUri)) return Resp.Error(400, "invalid_request", "redirect_uri is required");
            if (string.IsNullOrEmpty(r["client_id"])) return Resp.Error(400, "invalid_request", "client_id is required");
            var user = r["login_hint"];
            if (string.IsNullOrEmpty(user))
            {
                // sign-in page: asks who signs in and comes back here with login_hint
                var hidden = string.Concat(r.Query.AllKeys.Where(k => k != null && k != "login_hint")
                    .Select(k => $"<input type=\"hidden\" name=\"{Enc(k)}\" value=\"{Enc(r.Query[k])}\"/>"));
                return Resp.Html($"<html><body><form method=\"get\" action=\"{Enc(r.Path)}\">{hidden}" +
                                 "<label>user <input name=\"login_hint\"/></label><button type=\"submit\">sign in</button></form></body></html>");
            }

            var grant = new Grant { ClientId = r["client_id"], User = user, Scope = r["scope"], RedirectUri = redirectUri, Nonce = r["nonce"], Tenant = tenant };
            var answer = new List<KeyValuePair<string, string>>();
            var responseType = r["response_type"] ?? "code";
            if (responseType.Split(' ').Contains("code"))
            {
                var code = NewToken("code", user);
                codes[code] = grant;
                answer.Add(new KeyValuePair<string, string>("code", code));
            }
            if (responseType.Split(' ').Contains("id_token")) answer.Add(new KeyValuePair<string, string>("id_token", IdToken(grant)));
            if (r["state"] != null) answer.Add(new KeyValuePair<string, string>("state", r["state"]));

            switch (r["response_mode"] ?? (responseType == "code" ? "query" : "fragment"))
            {
                case "form_post":
                    var fields = string.Concat(answer.Select(a => $"<input type=\"hidden\" name=\"{a.Key}\" value=\"{Enc(a.Value)}\"/>"));
                    return Resp.Html($"<html><body onload=\"document.forms[0].submit()\"><form method=\"post\" action=\"{Enc(redirectUri)}\">{fields}" +
                                     "<noscript><button type=\"submit\">continue</button></noscript></form></body></html>");
                case "fragment":
                    return Resp.Redirect(redirectUri + "#" + Query(answer));
                default:
                    return Resp.Redirect(redirectUri + (redirectUri.Contains("?") ? "&" : "?") + Query(answer));
            }
        }

        private Resp Token(Req r, string tenant)
        {
            var f = r.Form();
            // Autodesk's v1 authenticate and plain JSON bodies carry the same fields
            if (r.ContentType.StartsWith("application/json"))
                foreach (var kv in r.Json()) f[kv.Key] = kv.Value.ToString();
            Grant grant;
            string refresh = null;
            switch (f["grant_type"])
            {
                case "authorization_code":
                    if (f["code"] == null || !codes.TryGetValue(f["code"], out grant)) return Resp.Error(400, "invalid_grant", "unknown or used code");
                    if (f["redirect_uri"] != null && f["redirect_uri"] != grant.RedirectUri) return Resp.Error(400, "invalid_grant", "redirect_uri does not match");
                    if (f["client_id"] != null && f["client_id"] != grant.ClientId) return Resp.Error(400, "invalid_client", "client_id does not match");
                    codes.Remove(f["code"]);
                    refresh = NewToken("rt", grant.User);
                    break;
                case "refresh_token":
                    if (f["refresh_token"] == null || !refreshTokens.TryGetValue(f["refresh_token"], out grant))
                    {
                        // a refresh token from before a restart still names its user
                        var user = UserOfToken(f["refresh_token"], "rt");
                        if (user == null) return Resp.Error(400, "invalid_grant", "unknown refresh token");
                        grant = new Grant { ClientId = f["client_id"], User = user, Scope = f["scope"], Tenant = tenant };
                    }
                    refresh = f["refresh_token"];
                    break;
                case "client_credentials":
                    if (string.IsNullOrEmpty(f["client_id"])) return Resp.Error(401, "invalid_client", "client_id is required");
                    grant = new Grant { ClientId = f["client_id"], User = f["client_id"], Scope = f["scope"], Tenant = tenant };
                    break;
                case "password":
                    grant = new Grant { ClientId = f["client_id"], User = f["username"], Scope = f["scope"], Tenant = tenant };
                    refresh = NewToken("rt", grant.User);
                    break;
                case "urn:ietf:params:oauth:grant-type:jwt-bearer":
                    // a service account's signed assertion: the account is its "iss", the scopes its "scope"
                    var parts = (f["assertion"] ?? "").Split('.');
                    if (parts.Length != 3) return Resp.Error(400, "invalid_grant", "assertion is not a JWT");
                    var claims = JObject.Parse(Encoding.UTF8.GetString(TokenSigner.UnB64(parts[1])));
                    grant = new Grant { ClientId = (string)claims["iss"], User = (string)claims["sub"] ?? (string)claims["iss"], Scope = (string)claims["scope"], Tenant = tenant };
                    break;
                default:
                    return Resp.Error(400, "unsupported_grant_type", f["grant_type"]);
            }
            if (refresh != null) refreshTokens[refresh] = grant;

            var answer = new JObject
            {
                ["access_token"] = NewToken("at", grant.User),
                ["token_type"] = "Bearer",
                ["expires_in"] = 3600,
                ["scope"] = grant.Scope ?? "",
            };
            if (refresh != null) answer["refresh_token"] = refresh;
            if ((grant.Scope ?? "").Split(' ').Contains("openid")) answer["id_token"] = IdToken(grant);
            return Resp.Json(answer);
        }

        private string IdToken(Grant g)
        {
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var payload = new JObject
            {
                ["iss"] = Issuer(g.Tenant), ["aud"] = g.ClientId, ["sub"] = Oid(g.User), ["oid"] = Oid(g.User),
                ["preferred_username"] = g.User, ["email"] = g.User, ["name"] = g.User,
                ["iat"] = now, ["nbf"] = now, ["exp"] = now + 3600, ["ver"] = "2.0",
            };
            if (g.Tenant != null) payload["tid"] = g.Tenant;
            if (g.Nonce != null) payload["nonce"] = g.Nonce;
            return signer.Sign(payload);
        }

        /// <summary>Object id of a user: the same user always gets the same GUID.</summary>
        public static string Oid(string user)
        {
            using (var md5 = MD5.Create()) return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(user.ToLowerInvariant()))).ToString();
        }

        /// <summary>Tokens name their user (kind.user.random), so they still answer after a restart.</summary>
        private static string NewToken(string kind, string user)
        {
            var random = new byte[18];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(random);
            return kind + "." + TokenSigner.B64(Encoding.UTF8.GetBytes(user ?? "")) + "." + TokenSigner.B64(random);
        }

        private static string UserOfToken(string token, string kind)
        {
            var parts = (token ?? "").Split('.');
            if (parts.Length != 3 || parts[0] != kind) return null;
            try { return Encoding.UTF8.GetString(TokenSigner.UnB64(parts[1])); } catch { return null; }
        }

        /// <summary>The user of the request's bearer token, or null when it has none this server issued.</summary>
        public static string UserOf(Req r) => UserOfToken(r.Bearer, "at");

        private static string Enc(string s) => WebUtility.HtmlEncode(s ?? "");

        private static string Query(IEnumerable<KeyValuePair<string, string>> kv) =>
            string.Join("&", kv.Select(a => a.Key + "=" + Uri.EscapeDataString(a.Value)));
    }
}
