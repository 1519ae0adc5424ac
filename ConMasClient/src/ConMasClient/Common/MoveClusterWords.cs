/*
 * Holds the data for moving words between cluster and select items. Each constructor starts its
 * lists empty rather than null, so callers can add entries at once.
 */
using System.Collections.Generic;

namespace ConMasClient.Common
{
	/// <summary>
	/// 移動用クラスターワードクラス
	/// </summary>
	public class MoveClusterWords
	{
		/// <summary>
		/// Both lists start empty so callers can call Add without checking for null.
		/// </summary>
		public MoveClusterWords()
		{
			this.AddWords = new List<string>();
			this.SelectItems = new List<int>();
		}
		public int SheetNo { get; set; }
		public int ClusterId { get; set; }
		public string AnswerBack { get; set; }
		public int inputAnswerBack { get; set; }
		public string inputAnswerBackSuffix { get; set; }
		public List<string> AddWords { get; set; }
		public List<int> SelectItems { get; set; }
	}

	/// <summary>
	/// 移動用選択項目ワードクラス
	/// </summary>
	public class SelectItemWords
	{
		public SelectItemWords()
		{
			this.AddWords = new List<string>();
		}
		public int ItemIndex { get; set; }
		public string Item { get; set; }
		public string Label { get; set; }
		public string AnswerBack { get; set; }
		public List<string> AddWords { get; set; }
	}

}
