/*
 * Adds nothing to the base authentication. It only delegates to BaseAuth.Authenticate.
 */
using Wellarix.Standard.Auth;

namespace Wellarix.BrilaTra.Auth
{
	public class CustomAuth : BaseAuth
	{
		public override void Authenticate()
		{
			base.Authenticate();
		}
	}
}
