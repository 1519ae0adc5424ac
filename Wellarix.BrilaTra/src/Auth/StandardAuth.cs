/*
 * Runs the base authentication and then requires AuthManager.UserInfo to be set, throwing
 * NoSessionException when it is not.
 */
using System.Runtime.CompilerServices;
using Wellarix.Standard.Auth;
using Newtonsoft.Json;
using System.Web;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;
using System.Security.Claims;
using Wellarix.BrilaTra.API;

namespace Wellarix.BrilaTra.Auth
{
	public class StandardAuth : BaseAuth
	{
		public override void Authenticate()
		{
			base.Authenticate();

			if (AuthManager.UserInfo == null)
			{
				AuthManager.UserInfo = null;
				// The thrown exception tells callers that no logged-in session exists, rather than
				// returning with a null user.
				throw new NoSessionException();
			}
		}

	}
}
