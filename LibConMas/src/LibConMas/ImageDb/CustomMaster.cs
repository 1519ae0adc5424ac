/*
 * Stores one custom-master mapping: a parent field and a child field, each given by sheet number,
 * index and name, together with the master's Id and Key and the field strings used with them. It
 * holds values only. The empty constructor leaves every string null and every number zero until a
 * caller sets them.
 */
namespace LibConMas.ImageDb
{
	public class CustomMaster
	{
		/// <summary>
		/// カスタムマスタコンストラクター
		/// </summary>
		public CustomMaster() { }

		/// <summary>
		/// Parent(テーブルNo)
		/// </summary>
		public int ParentSheetNo { get; set; }

		/// <summary>
		/// Parent(ID)
		/// </summary>
		public int ParentIndex { get; set; }

		/// <summary>
		/// Parent(Name)
		/// </summary>
		public string ParentName { get; set; }

		/// <summary>
		/// カスタムマスタで読込対象を選択する/手入力しない「ドロップダウンリスト」、
		/// 編集可能な「ドロップダウンリスト」、
		/// カスタムマスタをドロップ＆ドラッグした矩形（inputName=custom）のID
		/// </summary>
		public int ChildSheetNo { get; set; }

		/// <summary>
		/// カスタムマスタで読込対象を選択する/手入力しない「ドロップダウンリスト」、
		/// 編集可能な「ドロップダウンリスト」、
		/// カスタムマスタをドロップ＆ドラッグした矩形（inputName=custom）のID
		/// </summary>
		public int ChildIndex { get; set; }

		/// <summary>
		/// カスタムマスタで読込対象を選択する/手入力しない「ドロップダウンリスト」、
		/// 編集可能な「ドロップダウンリスト」、
		/// カスタムマスタをドロップ＆ドラッグした矩形（inputName=custom）のName
		/// </summary>
		public string ChildName { get; set; }

		/// <summary>
		/// カスタムマスタを選択した値
		/// 選択対象フィールドをドロップ＆ドラッグしたテキストボックスの全クラスターNo.929
		/// （FO2で作成されたカスタムマスタ・フォーマットだけでは
		/// 　カスタムマスタコピーをする場合には使えない。
		/// 　CSVの読み込みがされてないと機能しない。）
		/// </summary>
		public string CustomMasterId { get; set; }

		/// <summary>
		/// カスタムマスタを選択した値
		/// 選択対象フィールドをドロップ＆ドラッグしたテキストボックスの全クラスターNo.929
		/// （FO2で作成されたカスタムマスタ・フォーマットだけでは
		/// 　カスタムマスタコピーをする場合には使えない。
		/// 　CSVの読み込みがされてないと機能しない。）
		/// </summary>
		public string CustomMasterKey { get; set; }

		/// <summary>
		/// 取込対象フィールドをドロップ&ドラッグしたテキストボックスの全ClusterNo.929
		/// （CSVを読み込んで、セレクトボックスを作成したカスタムマスタ）
		/// </summary>
		public string CustomField { get; set; }

		/// <summary>
		/// 取込対象フィールドをドロップ&ドラッグしたテキストボックスのローカライズ済全ClusterNo.929
		/// （CSVを読み込んで、セレクトボックスを作成したカスタムマスタ）
		/// </summary>
		public string CustomFieldName { get; set; }
	}
}
