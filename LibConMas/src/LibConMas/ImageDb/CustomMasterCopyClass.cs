/*
 * Describes a custom-master copy. CustomMasterCopy holds the master's Id and Key, the parent
 * field's name, position, parameter text and custom field, plus a list of CustomMasterCopyList
 * entries. Each entry describes one child field with its own position, field, field type and name.
 * Both classes only store values. The constructor creates an empty ChildList so callers can add
 * children without a null check.
 */
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
	public class CustomMasterCopy
	{
		/// <summary>
		/// カスタムマスタコンストラクター
		/// </summary>
		public CustomMasterCopy() { 
			// The property has a public setter, so a caller can still replace this list or set it
			// to null.
			this.ChildList = new List<CustomMasterCopyList>();
		}

		/// <summary>
		/// カスタムマスタコピーに対して、
		/// テンプレートフォーマットで採ったCSVの
		/// 何処に書き込むかのIDが書いても良い権利がある
		/// カスタムマスタを選択した値（カスマス単語ID）
		/// </summary>
		public string CustomMasterId { get; set; }

		/// <summary>
		/// カスタムマスタコピーに対して、
		/// テンプレートフォーマットで採ったCSVの
		/// 何処に書き込むかのキーが書かれている権利がある
		/// カスタムマスタを選択した値（KeyID）
		/// </summary>
		public string CustomMasterKey { get; set; }

		/// <summary>
		/// カスタムマスタコピーの情報にある親枠フィールドまで
		/// マッピングされているのを取得する
		/// </summary>
		public string ParentInputParameter { get; set; }

		/// <summary>
		/// カスタムマスタコピーのネットワークの親情報のName
		/// </summary>
		public string ParentName { get; set; }

		/// <summary>
		/// カスタムマスタコピーのネットワークの親情報の
		/// 描画座標（上）
		/// </summary>
		public float ParentTop { get; set; }

		/// <summary>
		/// カスタムマスタコピーのネットワークの親情報の
		/// 描画座標（左）
		/// </summary>
		public float ParentLeft { get; set; }

		/// <summary>
		/// カスタムマスタコピーに対して、
		/// テンプレートフォーマットで採ったCSVの
		/// どれかの一つを集約する鍵になる
		/// 取込対象フィールドをドロップ&ドラッグしたテキストボックスの全クラスターNo.929
		/// （CSVを読み込んで、セレクトボックスを作成したカスタムマスタ）
		/// </summary>
		public string ParentCustomField { get; set; }

		/// <summary>
		/// カスタムマスタコピーに対して
		/// テンプレートフォーマットで採ったCSVの
		/// どれかの一つを集約する鍵になる
		/// 取込対象フィールドをドロップ&ドラッグしたテキストボックスのローカライズ済全ClusterNo.929
		/// （CSVを読み込んで、セレクトボックスを作成したカスタムマスタ） 
		/// </summary>
		public string ParentCustomFieldName { get; set; }

		/// <summary>
		/// カスタムマスタコピーの子枠のフィールド情報を保持している
		/// </summary>
		public List<CustomMasterCopyList> ChildList { get; set; }

		/// <summary>
		/// カスタムマスタコピーのテンプレートフォーマットのアクションを表す
		/// </summary>
		public string ActionPost { get; set; }
	}

	/// <summary>
	/// One child field of a copy. ChildTop and ChildLeft hold its drawing position as float
	/// coordinates, alongside its field strings and name.
	/// </summary>
	public class CustomMasterCopyList
	{
		/// <summary>
		/// 追加できるカスタムマスタコピーの子枠の情報の描画座標（上）
		/// SheetDataに入っている物と紐づいて、
		/// 挿入する子枠のTopを変える際に、座標をずらす根拠になる
		/// </summary>
		public float ChildTop { get; set; }

		/// <summary>
		/// 追加できるカスタムマスタコピーの子枠の情報の描画座標（左）
		/// SheetDataに入っている物と紐づいて、
		/// 挿入する子枠のLeftを変える際に、座標をずらす根拠になる
		/// </summary>
		public float ChildLeft { get; set; }

		/// <summary>
		/// カスタムマスタコピーに対して子枠までマッピングされているのを取得する
		/// </summary>
		public string CustomField { get; set; }

		/// <summary>
		/// ローカライズ済
		/// </summary>
		public string CustomFieldName { get; set; }

		/// <summary>
		/// 読書きセレクトによって枠がReadOnlyにされている/スタンプ属性ボタンで変更する
		/// </summary>
		public string CustomFieldType { get; set; }

		/// <summary>
		/// カスタムマスタコピーのネットワークの子の情報のName
		/// </summary>
		public string ChildName { get; set; }
	}
}
