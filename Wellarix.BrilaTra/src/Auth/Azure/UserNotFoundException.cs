/*
 * Signals that no single mst_user row matches the Entra identity. Code tells an absent row
 * (NoRecord) apart from a conflicting link (Duplicate). The two login-result names are aliases
 * with the same underlying values.
 */
namespace Wellarix.BrilaTra.Auth.Azure
{
	public class UserNotFoundException : Wellarix.Standard.Util.BaseException
	{
		public enum ResultCode
		{
			/// <summary>
			/// 一致するレコードが存在しなかった
			/// </summary>
			NoRecord = 1,
			/// <summary>
			/// 一致するレコードが多重に存在する
			/// </summary>
			Duplicate = 2,
			/// <summary>
			/// 紐づくユーザーが存在しない(ログイン結果 1)
			/// </summary>
			NoAssociatedUserFailure = NoRecord,
			/// <summary>
			/// ConMas ユーザーを特定できない(重複・別の oid に紐づく。ログイン結果 9)
			/// </summary>
			NoConmasUserFailure = Duplicate,
		}

		/// <summary>
		/// Stays at its default 0, which matches no named member, when one of the constructors
		/// without a code is used.
		/// </summary>
		public UserNotFoundException.ResultCode Code { get; private set; }

		public UserNotFoundException() : base() { }

		public UserNotFoundException(string message) : base(message) { }

		public UserNotFoundException(UserNotFoundException.ResultCode code, string message) : base(message)
		{
			this.Code = code;
		}
	}
}
