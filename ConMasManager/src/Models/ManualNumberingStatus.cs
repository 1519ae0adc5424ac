using Wellarix.Standard.Db;
using System;

namespace ConMasManager.Models {

	/// <summary>
	/// 手動採番の状態
	/// </summary>
	[Serializable]
	public struct ManualNumberingStatus {

		/// <summary>
		/// 表示が許可されているかどうか
		/// </summary>
		public bool IsAllowedToDisplay { get; set; }

        /// <summary>
        /// 実行できるかどうか
        /// </summary>
        public bool IsAllowedToExecute { get; set; }

        /// <summary>
        /// 確認メッセージ
        /// </summary>
        public string ConfirmMessage { get; set; }
    }
}
