namespace ConMasDesigner.Domain.ValueDefinitions
{
	/// <summary>
	/// 定数を定義
	/// </summary>
	public static class Constant
	{
		/// <summary>
		/// 読取条件の最大値
		/// </summary>
		public const int MaxOfReadingConditions = 30;

		/// <summary>
		/// シングルスキャン時の読取条件の最大値
		/// </summary>
		public const int MaxOfReadingConditionsInSingleScan = 1;

		/// <summary>
		/// 文字種設定の最大値
		/// </summary>
		public const int MaxOfCharacterTypeSettings = 32;

		/// <summary>
		/// 文字列挿入の最大値
		/// </summary>
		public const int MaxOfCustomString = 32;

		/// <summary>
		/// エリアタイトルの文字数制限
		/// </summary>
		// (注) Flexibleで記載は不要だが、プロパティの相互排他制御に必要なため追加
		public const int MaxAreaNameLength = 100;

		/// <summary>
		/// 正規表現: 大文字
		/// </summary>
		public const string RegexpUpperCase = "[A-Z]";

		/// <summary>
		/// 正規表現: 小文字
		/// </summary>
		public const string RegexpLowerCase = "[a-z]";

		/// <summary>
		/// 正規表現: アルファベット
		/// </summary>
		public const string RegexpAlphabet = "[A-Za-z]";

		/// <summary>
		/// 正規表現: 数字
		/// </summary>
		public const string RegexpDigit = "[0-9]";

		/// <summary>
		/// 正規表現: 英数
		/// </summary>
		public const string RegexpAlphanumeric = "[A-Za-z0-9]";

		/// <summary>
		/// 正規表現: 記号
		/// </summary>
		public const string RegexpSymbol = "[*?¥ =_\\$\\\\/!@+\\-%#:()<>.\\[\\],&`\"';^`{|}~〒※€・㈱]";

		/// <summary>
		/// 正規表現: カタカナ
		/// </summary>
		public const string RegexpKatakana = "[ァ-ンヴー-]";

		/// <summary>
		/// 正規表現: ひらがな
		/// </summary>
		public const string RegexpHiragana = "[ぁ-んー-]";

		/// <summary>
		/// 正規表現: ワイルドカード
		/// </summary>
		public const string RegexpWildCard = ".";

		/// <summary>
		///  正規表現: クラスタID("S{0}C{1}")
		/// </summary>
		public const string RegexpS1C0 = "^S(\\d+)C(\\d+)$";
		
		/// <summary>
		/// 正規表現: C0
		/// </summary>
		public const string RegexpC0 = "^C(\\d+)$";
		
		/// <summary>
		/// エビデンス領域番号
		/// </summary>
		public const int EvidenceImageAreaNo = 31;

		/// <summary>
		/// 背景画像拡大縮小率最大値
		/// </summary>
		public const double LogOfBGImageScaleMax = 3.32;

		/// <summary>
		/// 背景画像拡大縮小率最小値
		/// </summary>
		public const double LogOfBGImageScaleMin = -3.32;

		/// <summary>
		/// 背景画像対象外シートNo
		/// </summary>
		public const int NonExistentSheetNo = -1;

		/// <summary>
		/// 保存種別
		/// </summary>
		public static class SaveType
		{
			/// <summary>
			/// イメージ保存2016 未公開
			/// </summary>
			public const int Nonpublished = 0;

			/// <summary>
			/// イメージ保存2016 テスト
			/// </summary>
			public const int Test = 1;

			/// <summary>
			/// イメージ保存2016 公開
			/// </summary>
			public const int Published = 2;

			/// <summary>
			/// イメージ保存2016 ローカル
			/// </summary>
			public const int Local = 3;

			/// <summary>
			/// イメージ保存2016 保留
			/// </summary>
			public const int Temporarily = 4;
		}

		/// <summary>
		/// Scanditテーブル種別
		/// </summary>
		public static class ScanditTableType
		{
			/// <summary>
			/// 出力先テーブル
			/// </summary>
			public const int Output = 0;

			/// <summary>
			/// 不一致テーブル
			/// </summary>
			public const int UnmatchedData = 1;
		}

		/// <summary>
		/// シート複写可否
		/// </summary>
		public static class SheetCopyability
		{
			/// <summary>
			/// シートが複写可能
			/// </summary>
			public const int Enable = 0;

			/// <summary>
			/// シートが複写不可
			/// </summary>
			public const int Disable = 1;
		}
	}

	/// <summary>
	/// 文言値定義
	/// </summary>
	public static class Literals
	{
		/// <summary>
		/// クラスタ種別：EdgeOCR
		/// </summary>
		public const string EdgeOCR = "EdgeOCR";

		/// <summary>
		/// 右揃え・右寄せ・右詰め
		/// </summary>
		public const string Right = "Right";

		/// <summary>
		/// 水平位置：中央
		/// </summary>
		public const string Center = "Center";
	
		/// <summary>
		/// 垂直位置：上詰め
		/// </summary>
		public const string Top = "Top";
	
		/// <summary>
		/// 左揃え・左寄せ・左詰め
		/// </summary>
		public const string Left = "Left";
	
		/// <summary>
		/// 垂直位置：下詰め
		/// </summary>
		public const string Bottom = "Bottom";

		/// <summary>
		/// 標準
		/// </summary>
		public const string Normal = "Normal";

		/// <summary>
		/// 太字
		/// </summary>
		public const string Bold = "Bold";

		/// <summary>
		/// 斜体
		/// </summary>
		public const string Italic = "Italic";

		// ウィンドウタグ
		/// <summary>
		/// フレキシブル EdgeOCR読取エリア設定
		/// </summary>
		public const string FlexibleEdgeOCRScanSettingWindow = "FlexibleEdgeOCRScanSettingWindow";

		/// <summary>
		/// FixedEdgeOCR読取エリア設定
		/// </summary>
		public const string FixedAreaEdgeOCRScanSettingWindow = "FixedAreaEdgeOCRScanSettingWindow";

		/// <summary>
		/// シングルスキャンEdgeOCR読取エリア設定
		/// </summary>
		public const string SingleScanEdgeOCRScanSettingWindow = "SingleScanEdgeOCRScanSettingWindow";

		/// <summary>
		/// 辞書選択
		/// </summary>
		public const string SelectDictionaryWindow = "SelectDictionaryWindow";

		/// <summary>
		/// 時刻判定設定
		/// </summary>
		public const string TimeDecisionSettingWindow = "TimeDecisionSettingWindow";

		/// <summary>
		/// マッピング設定
		/// </summary>
		public const string MappingSettingWindow = "MappingSettingWindow";

		/// <summary>
		/// 日本語
		/// </summary>
		public const string japanese = "japanese";

		/// <summary>
		/// 英語
		/// </summary>
		public const string english = "english";

		/// <summary>
		/// 中文
		/// </summary>
		public const string chinese = "chinese";

		/// <summary>
		/// 繁体中文
		/// </summary>
		public const string traditionalChinese = "traditionalChinese";

		/// <summary>
		/// 文字種設定
		/// </summary>
		public const string CharacterTypeSettingWindow = "CharacterTypeSettingWindow";

		/// <summary>
		/// 2分割項目使用時のEdgeOCR読取エリア設定
		/// </summary>
		public const string DividedEdgeOCRWindow = "DividedEdgeOCRWindow";
	
		/// <summary>
		/// 外部システム連動　接続規格
		/// </summary>
		public const string None = "None";

		/// <summary>
		/// 外部システム連動　接続規格
		/// </summary>
		public const string Text = "Text";
	}

	/// <summary>
	/// 対象外クラスタのキー値
	///  メニュー登録用キー値
	/// </summary>
    public static class UnsupportedTypeKeys
    {
		/// <summary>
		/// 複写
		/// </summary>
		public const string DocumentCopy = "DocumentCopy";
		/// <summary>
		/// 移動コピー 複写
		/// </summary>
		public const string CarbonCopy = "CarbonCopy";
		/// <summary>
		/// Scandit・EdgeOCR連動クラスタ
		/// </summary>
		public const string CooperationCluster = "CooperationCluster";
		/// <summary>
		/// 移動コピー設定
		/// </summary>
		public const string MoveCopySetting = "MoveCopy";
		/// <summary>
		/// 参照クラスタ設定
		/// </summary>
		public const string ReferencedCluster = "ReferencedCluster";
		/// <summary>
		/// 備考参照前クラスタ設定
		/// </summary>
		public const string RemarksReferencedCluster = "RemarksReferencedCluster";
		/// <summary>
		/// 一括消込連携設定
		/// </summary>
		public const string TargetToBulkClearAction = "TargetTofBulkClearAction";
		/// <summary>
		/// 外部システム連動クラスタ
		/// </summary>
		public const string TargetToLinkGateway = "TargetToLinkGateway"; 
	}
}
