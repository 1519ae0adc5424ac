namespace Wellarix.BrilaTra.Auth
{
	/// <summary>
	/// Active Directory 認証(AuthType=AD)。セッションの認証は標準認証と同じです。
	/// </summary>
	public class ActiveDirAuth : StandardAuth
	{
	}
}
