/*
 * Signals a failed OIDC step. It carries only a message for callers to catch.
 */
namespace Wellarix.BrilaTra.Auth.Azure
{
	public class OidcAuthFailureException : Wellarix.Standard.Util.BaseException
	{
		public OidcAuthFailureException() : base() { }

		public OidcAuthFailureException(string message) : base(message) { }
	}
}
