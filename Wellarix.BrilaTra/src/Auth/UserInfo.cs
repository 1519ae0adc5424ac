using System;
using System.Xml.Linq;
using Wellarix.Standard.Auth;

namespace Wellarix.BrilaTra.Auth
{
	[Serializable()]
	public class UserInfo : BaseUserInfo
	{
		/// <summary>
		/// メールアドレス
		/// </summary>
		public string Email { get; set; }

		/// <summary>
		/// 承認サインデータ
		/// </summary>
		public string ApprovalSign { get; set; }

		/// <summary>
		/// 開始日時
		/// </summary>
		public DateTime StartTime { get; set; }

		/// <summary>
		/// 終了日時
		/// </summary>
		public DateTime EndTime { get; set; }

		/// <summary>
		/// ユーザーグループ
		/// </summary>
		public string Group { get; set; }

		/// <summary>
		/// AmivoiceEveryone利用フラグ
		/// </summary>
		public string AmiVoiceEnable { get; set; }

		/// <summary>
		/// Serializes only approvalSign and group on top of the base element; Email, times and
		/// AmiVoiceEnable are left out.
		/// </summary>
		public override XElement ToXElement()
		{
			XElement el = base.ToXElement();
			el.Add(new XElement("approvalSign", ApprovalSign));
			el.Add(new XElement("group", Group));
			return el;
		}

	}
}
